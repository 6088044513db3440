using System;
using Common.Utilities;
using GameEvent;
using UnityEngine;

/// <summary>
/// The player's assets (gold, gems, stamina, chips) and pet materials. Every change is saved at
/// once through the owner's save action.
/// </summary>
[Serializable]
public class PlayerInGameAsset
{
    [SerializeField]
    private int gold;
    [SerializeField]
    private int gem;
    [SerializeField]
    private int stamina;
    [SerializeField]
    private int chip;

    [SerializeField]
    private int headstoneMaterial;
    [SerializeField]
    private int dogBoneMaterial;
    [SerializeField]
    private int hotdogMaterial;
    [SerializeField]
    private int fireTailMaterial;
    [SerializeField]
    private int iceStoneMaterial;

    [NonSerialized]
    private Action onChanged;

    public PlayerInGameAsset(int gold, int gem, int stamina, int chip)
    {
        this.gold = gold;
        this.gem = gem;
        this.stamina = stamina;
        this.chip = chip;
    }

    /// <summary>
    /// Called after every change; the data manager sets it to its save.
    /// </summary>
    internal Action OnChanged
    {
        set
        {
            onChanged = value;
        }
    }

    public int Stamina
    {
        get
        {
            return stamina;
        }
    }

    #region Material
    public int HeadstoneMaterial
    {
        get
        {
            return headstoneMaterial;
        }
        set
        {
            headstoneMaterial = value;
            Changed();
        }
    }

    public int DogBoneMaterial
    {
        get
        {
            return dogBoneMaterial;
        }
        set
        {
            dogBoneMaterial = value;
            Changed();
        }
    }

    public int HotdogMaterial
    {
        get
        {
            return hotdogMaterial;
        }
        set
        {
            hotdogMaterial = value;
            Changed();
        }
    }

    public int FireTailMaterial
    {
        get
        {
            return fireTailMaterial;
        }
        set
        {
            fireTailMaterial = value;
            Changed();
        }
    }

    public int IceStoneMaterial
    {
        get
        {
            return iceStoneMaterial;
        }
        set
        {
            iceStoneMaterial = value;
            Changed();
        }
    }
    #endregion

    /// <summary>
    /// Adds value (negative to spend) to the asset, saves, and raises AssetChangedEvent;
    /// updateImmediately tells the views whether to redraw now.
    /// </summary>
    public void ModifyAsset(AssetId assetId, int value, bool updateImmediately = true)
    {
        SetAsset(assetId, GetAsset(assetId) + value);
        Changed();
        Singleton<EventDispatcher>.Instance.Dispatch(new AssetChangedEvent(assetId, updateImmediately));
    }

    /// <summary>
    /// True when the player holds at least value of the asset. When short and warn is set,
    /// raises AssetInvaidWarning.
    /// </summary>
    public bool IsAssetAvailable(AssetId assetId, int value, bool warn)
    {
        bool isAvailable = GetAsset(assetId) >= value;
        if (!isAvailable && warn)
        {
            Singleton<EventDispatcher>.Instance.Dispatch(new AssetInvaidWarning(assetId));
        }
        return isAvailable;
    }

    /// <summary>
    /// Adds stamina earned while away, but never past GameConfig.MAX_STAMINA; stamina already at
    /// or above it is left as it is.
    /// </summary>
    public void GetOfflineStamina(int amount)
    {
        if (amount <= 0 || stamina >= GameConfig.MAX_STAMINA)
        {
            return;
        }

        ModifyAsset(AssetId.STAMINA_ID, Mathf.Min(amount, GameConfig.MAX_STAMINA - stamina));
    }

    private int GetAsset(AssetId assetId)
    {
        switch (assetId)
        {
            case AssetId.GOLD_ID:
                return gold;
            case AssetId.GEM_ID:
                return gem;
            case AssetId.STAMINA_ID:
                return stamina;
            case AssetId.CHIP_ID:
                return chip;
            default:
                throw new ArgumentOutOfRangeException(nameof(assetId), assetId, null);
        }
    }

    private void SetAsset(AssetId assetId, int value)
    {
        switch (assetId)
        {
            case AssetId.GOLD_ID:
                gold = value;
                break;
            case AssetId.GEM_ID:
                gem = value;
                break;
            case AssetId.STAMINA_ID:
                stamina = value;
                break;
            case AssetId.CHIP_ID:
                chip = value;
                break;
        }
    }

    private void Changed()
    {
        if (onChanged != null)
        {
            onChanged();
        }
    }
}
