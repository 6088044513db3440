/// <summary>
/// Event data saying that the asset with AssetId changed, with two flags that are set on
/// construction and default to true and false respectively.
/// </summary>
public class AssetChangedEvent : GameEvent.Contracts.IGameEvent
{
    public AssetId AssetId { get; set; }

    public bool UpdateImediately { get; set; }

    public bool JustUpdateView { get; set; }

    public AssetChangedEvent(AssetId assetId, bool updateImediately = true, bool justUpdateView = false)
    {
        AssetId = assetId;
        UpdateImediately = updateImediately;
        JustUpdateView = justUpdateView;
    }
}
