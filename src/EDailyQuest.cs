/// <summary>
/// Kinds of daily quest.
/// </summary>
public enum EDailyQuest
{
    KILLADAY,
    KILLAGAME,
    RUNAGAME,
    KILLBOSS,
    USESAVEME,
    USEPOWERUP
}
