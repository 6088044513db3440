namespace Gameplay
{
    /// <summary>
    /// The gameplay screens GameplayCanvasController opens, in the order of its canvas list.
    /// </summary>
    public enum EGameplayCanvas
    {
        SAVEME
    }
}
