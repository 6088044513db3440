namespace Gameplay
{
    /// <summary>
    /// The states of a run that GameStateManager announces. IchigoComboX handles each one and
    /// throws on any other value, so a new state must be added there too.
    /// </summary>
    public enum GameState
    {
        START,
        PAUSE,
        RESTART,
        RESUME,
        INVOKEBOSS,
        REBORN,
        KILLEDBOSS,
        COMEINPORTAL,
        COMEOUTPORTAL,
        SWITCHSTAGE,
        BOSSEXPLOSE,
        FINISHBOSS,
        LOSE,
        CLEARSTAGE
    }
}
