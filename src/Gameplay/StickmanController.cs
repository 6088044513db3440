using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Holds the stickman's state. Skills put it in the none state while their clip plays; running
    /// out of health puts it in the die state. There is no run state, so between those
    /// CurrentState is null and no state logic runs.
    /// </summary>
    public class StickmanController : MonoBehaviour
    {
        public static int BladeNumber;

        public PlayerMovement playerMovement;

        public GameplayCanvasController canvasController;

        public IStickmanState noneState;

        private IStickmanState dieState;

        private PlayerInput playerInput;

        private PlayerComponents playerComponents;

        public IStickmanState CurrentState { get; set; }

        private void Awake()
        {
            noneState = new StickmanNoneState(this);
            dieState = new StickmanDieState(this);
        }

        /// <summary>
        /// Called by PlayerComponents once it has fetched the player's parts.
        /// </summary>
        public void CacheComponents(PlayerComponents playerComponents)
        {
            this.playerComponents = playerComponents;
            playerMovement = playerComponents.PlayerMovement;
            playerInput = playerComponents.PlayerInput;
            playerComponents.Stat.OnRunOutOfHealth += OnRunOutOfHealth;
        }

        private void Update()
        {
            if (CurrentState != null)
            {
                CurrentState.Update();
            }
        }

        /// <summary>
        /// The attack button's press: a state takes it; with none, the attack clip plays while the
        /// controls are on, and its event fires the base attack.
        /// </summary>
        public void PointerDownAttack()
        {
            if (CurrentState != null)
            {
                CurrentState.PointerDownAttack();
            }
            else if (playerInput.CanControl)
            {
                playerComponents.PlayerAnimator.SetTrigger("Attack");
            }
        }

        /// <summary>
        /// Called when an attack or skill clip ends. Only the none state is left; a dead stickman
        /// stays dead.
        /// </summary>
        public void OnFinishAttackAnim()
        {
            if (CurrentState == noneState)
            {
                CurrentState = null;
            }
        }

        /// <summary>
        /// The controls switch off and the body falls with normal gravity, even if a skill held it
        /// in the air; the die state then waits for the landing.
        /// </summary>
        private void OnRunOutOfHealth()
        {
            CurrentState = dieState;
            playerInput.enabled = false;
            playerMovement.SetNormalGravityMultiplier(1);
        }
    }
}
