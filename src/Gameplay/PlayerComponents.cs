/*
 * Gathers the player's gameplay components from its own GameObject and exposes them through
 * read-only properties, on top of what the Character base class already collects. When
 * GetComponents runs, the base lookups happen first, then each player component is fetched, and
 * finally the stickman controller is handed this object to cache what it needs. On destruction the
 * body's soft body is unregistered from DefinedImpactableObject.
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class PlayerComponents : Character.Character
    {
        private PlayerMovement playerMovement;
        private PlayerInput playerInput;
        private PlayerScoreManager playerScoreManager;
        private PlayerGoldManager playerGoldManager;
        private StickmanController stickmanController;
        private PlayerHealth playerHealth;
        /// <summary>
        /// These two are assigned in the inspector, not looked up, so GetComponents leaves them
        /// untouched.
        /// </summary>
        [SerializeField] private PlayerBaseAttack playerBaseAttack;
        [SerializeField] private Animator playerAnimator;
        private Rigidbody2D rigid2D;

        #region Getter

        public PlayerMovement PlayerMovement => playerMovement;
        public PlayerInput PlayerInput => playerInput;
        public PlayerScoreManager PlayerScoreManager => playerScoreManager;
        
        public PlayerGoldManager PlayerGoldManager => playerGoldManager;
        public StickmanController PlayerController => stickmanController;

        public PlayerHealth PlayerHealth => playerHealth;

        /// <summary>
        /// Returns the body's pivot from the base class, not this GameObject's own transform.
        /// </summary>
        public Transform Transform => body.BodyPivot;

        public PlayerBaseAttack PlayerBaseAttack => playerBaseAttack;

        public Animator PlayerAnimator => playerAnimator;

        public Rigidbody2D Rigid2D => rigid2D;

        #endregion

        protected override void GetComponents()
        {
            // Base lookups run first, so whatever the base class sets is already in place when the
            // controller caches components below.
            base.GetComponents();
            playerMovement = GetComponent<PlayerMovement>();
            playerInput = GetComponent<PlayerInput>();
            playerScoreManager = GetComponent<PlayerScoreManager>();
            playerGoldManager = GetComponent<PlayerGoldManager>();
            playerHealth = GetComponent<PlayerHealth>();
            stickmanController = GetComponent<StickmanController>();
            rigid2D = GetComponent<Rigidbody2D>();
            // This is called last, after every field above is filled, so the controller sees them
            // all set.
            stickmanController.CacheComponents(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes this player's soft body from DefinedImpactableObject after the base cleanup
            // has run.
            DefinedImpactableObject.RemoveImpactableObject(body.SoftBody);
        }
    }
}
