using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each power-up's cooldown in a run and its gameplay button icon.
/// </summary>
public class ManualPowerUpData : ScriptableObject
{
    [SerializeField]
    private List<PowerUpItem> listPowerUpItem;

    public PowerUpItem GetPowerUpItem(EPowerUp powerUp)
    {
        return listPowerUpItem.Find(item => item.powerUp == powerUp);
    }

    public Sprite GetPowerUpGameplayItem(EPowerUp powerUp)
    {
        return GetPowerUpItem(powerUp).gameplayIcon;
    }
}

[Serializable]
public class PowerUpItem
{
    public EPowerUp powerUp;
    /// <summary>
    /// Seconds before the power-up's button can be used again.
    /// </summary>
    public int cooldown;
    public Sprite gameplayIcon;
}
