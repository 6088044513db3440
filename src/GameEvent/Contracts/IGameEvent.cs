namespace GameEvent.Contracts
{
    /// <summary>
    /// Marks a class as an event that EventDispatcher delivers.
    /// </summary>
    public interface IGameEvent
    {
    }
}
