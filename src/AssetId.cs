/// <summary>
/// The player's spendable assets. The numbers are stored in data assets (item and spin reward ids),
/// so members keep their values.
/// </summary>
public enum AssetId
{
    GOLD_ID = 0,
    GEM_ID = 1,
    STAMINA_ID = 2,
    CHIP_ID = 3
}
