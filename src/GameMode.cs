/// <summary>
/// How the next run is played: normal, hard, or a trial of a locked hero.
/// </summary>
public enum GameMode
{
    NORMAL,
    HARD,
    TRYCHARACTER
}
