/// <summary>
/// Defines four constants valued 0 to 3 in declaration order, so reordering them changes their
/// numbers.
/// </summary>
public enum EDailyLoginReward
{
    GOLD,
    STAMINA,
    FIRETAILMATERIAL,
    ICESTONEMATERERIAL
}
