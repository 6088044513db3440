/*
 * Event payload that names a changed power-up and says how listeners should react. By default the
 * view refreshes at once, and JustUpdateView asks every shower to redraw whatever its power-up is.
 */
using GameEvent.Contracts;

public class PowerUpChangedEvent : IGameEvent
{
    public PowerUpChangedEvent(EPowerUp powerUp, bool updateImediately = true, bool justUpdateView = false)
    {
        this.PowerUp = powerUp;
        this.UpdateImediately = updateImediately;
        this.JustUpdateView = justUpdateView;
    }

    public EPowerUp PowerUp
    {
        get;
        set;
    }

    public bool UpdateImediately
    {
        get;
        set;
    }

    public bool JustUpdateView
    {
        get;
        set;
    }
}
