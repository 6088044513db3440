/// <summary>
/// What a pet ability adds to the main character.
/// </summary>
public enum EPetAbility
{
    BONUS_GOLD,
    BONUS_SCORE,
    BONUS_HEALTH,
    REDUCECOOLDOWN,
    INCREASEDURATION
}
