/*
 * Keeps a text field showing how many of one power-up the player owns. While enabled it listens
 * for PowerUpChangedEvent on the shared EventDispatcher. It also redraws on each enable, so the
 * count is current after the object has been hidden.
 */
using Common.Utilities;
using DG.Tweening;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpShower : MonoBehaviour
{
    [SerializeField]
    private Text txtVolume;
    [SerializeField]
    private EPowerUp powerUp;

    private Tweener effectTweener;

    public EPowerUp PowerUp
    {
        get
        {
            return powerUp;
        }
        set
        {
            powerUp = value;
        }
    }

    private void OnEnable()
    {
        Singleton<EventDispatcher>.Instance.AddListener<PowerUpChangedEvent>(this.OnPowerUpChanged);
        this.ShowOwnedPowerUp();
    }

    private void OnPowerUpChanged(PowerUpChangedEvent @event)
    {
        // JustUpdateView refreshes regardless of the power-up. Otherwise only an event for this
        // power-up with UpdateImediately set refreshes, so events with it false change nothing
        // here.
        if (@event.JustUpdateView)
        {
            this.ShowOwnedPowerUp();
            return;
        }

        if (@event.PowerUp != this.powerUp)
        {
            return;
        }

        if (@event.UpdateImediately)
        {
            this.ShowOwnedPowerUp();
        }
    }

    private void ShowOwnedPowerUp()
    {
        this.txtVolume.text = GameInit.Instance.GameDataManager.BoughtPowerUpData.GetPowerUpItemValue(this.powerUp).ToString();
    }

    private void OnDisable()
    {
        // Pairs with the AddListener in OnEnable, so a disabled shower no longer receives events.
        Singleton<EventDispatcher>.Instance.RemoveListener<PowerUpChangedEvent>(this.OnPowerUpChanged);
    }
}
