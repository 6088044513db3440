namespace Gameplay
{
    /// <summary>
    /// A state of the stickman. StickmanController forwards its Update and the attack button's
    /// press to the current one.
    /// </summary>
    public interface IStickmanState
    {
        void Update();

        void PointerDownAttack();
    }
}
