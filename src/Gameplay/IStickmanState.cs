namespace Gameplay
{
    /// <summary>
    /// A state of the stickman. StickmanController forwards its Update to the current one.
    /// </summary>
    public interface IStickmanState
    {
        void Update();
    }
}
