/// <summary>
/// Event data carrying only the AssetId of an asset to warn about.
/// </summary>
public class AssetInvaidWarning : GameEvent.Contracts.IGameEvent
{
    public AssetId AssetId { get; set; }
    public AssetInvaidWarning(AssetId assetId)
    {
        AssetId = assetId;
    }
}
