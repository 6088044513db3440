/// <summary>
/// What a grantable item's id names: an AssetId or an EPowerUp.
/// </summary>
public enum ItemType
{
    Asset = 0,
    PowerUp = 1
}
