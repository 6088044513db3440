using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using UnityEngine;

/// <summary>
/// How many of each power-up the player owns. Every change is saved at once.
/// </summary>
[Serializable]
public class BoughtPowerUpData
{
    /// <summary>
    /// Count per power-up, keyed by the EPowerUp value; a power-up never bought has no entry.
    /// </summary>
    private Dictionary<int, int> powerUpValues = new Dictionary<int, int>();

    [NonSerialized]
    private Action onChanged;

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

    public int GetPowerUpItemValue(EPowerUp powerUp)
    {
        int value;
        powerUpValues.TryGetValue((int)powerUp, out value);
        return value;
    }

    /// <summary>
    /// Adds value (negative to use) to the power-up's count, never below 0, saves, and raises
    /// PowerUpChangedEvent.
    /// </summary>
    public void ModifyPowerUpItem(EPowerUp powerUp, int value)
    {
        powerUpValues[(int)powerUp] = Mathf.Max(0, GetPowerUpItemValue(powerUp) + value);
        if (onChanged != null)
        {
            onChanged();
        }
        Singleton<EventDispatcher>.Instance.Dispatch(new PowerUpChangedEvent(powerUp));
    }
}
