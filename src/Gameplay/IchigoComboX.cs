/*
 * Runs a melee combo skill that holds the player in the air. Triggering marks the skill in use,
 * starts its cooldown UI and animation, and turns gravity off with vertical speed zeroed.
 * MakeDamage switches on a damage impacter, and LaunchProjectTileX sends one scene copy of a
 * projectile forward. FinishCastingSkill, or a game state that ends play, gives gravity and the
 * skill slot back.
 */
using Gameplay.Combat;
using Gameplay.Projectile;
using UnityEngine;

namespace Gameplay
{
    public class IchigoComboX : CharacterSkill
    {
        [SerializeField] private SkillImpacter impacter; // deal damage on impact with skill
        [SerializeField] private Projectile.Projectile projectileX;
        [SerializeField] private Transform launchPos;
        [SerializeField] private float speed;
        [SerializeField] private float timeLife;
        
        protected override void Awake()
        {
            base.Awake();
            // Replaces the prefab reference with a scene instance, so every launch moves this one
            // object rather than a new one.
            projectileX = Instantiate(projectileX);
            GameStateManager.gameStateChanged += GameStateManagerOnGameStateChanged;
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateManagerOnGameStateChanged;
        }
        
         void GameStateManagerOnGameStateChanged(GameState gameState)
        {
            // Listed states with no body are ignored, and the end-of-play states share one reset.
            // Any GameState value not listed throws ArgumentOutOfRangeException.
            switch (gameState)
            {
                case GameState.START:
                    break;
                case GameState.PAUSE:
                    break;
                case GameState.RESTART:
                    break;
                case GameState.RESUME:
                    break;
                case GameState.INVOKEBOSS:
                    break;
                case GameState.REBORN:
                    break;
                case GameState.KILLEDBOSS:
                case GameState.COMEINPORTAL:
                case GameState.COMEOUTPORTAL:
                case GameState.SWITCHSTAGE:
                case GameState.BOSSEXPLOSE:
                case GameState.FINISHBOSS:
                case GameState.LOSE:
                case GameState.CLEARSTAGE:
                    playerInput.IsSkillInUse(false, skillNumber);
                    playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
                    SoundManager.StopSound(mainSound);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(gameState), gameState, null);
            }
        }
        
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                isReady = false;
                ShowCooldownUI();
                playerInput.IsSkillInUse(true, skillNumber);
                playerComponents.PlayerController.CurrentState = playerComponents.PlayerController.noneState;
                anim.SetTrigger(HashAnim.skill1HashAnim);
                playerComponents.PlayerMovement.SetNormalGravityMultiplier(0);
                // Keeps horizontal speed but zeroes vertical speed, so with gravity at 0 the
                // player neither rises nor falls during the combo.
                playerComponents.PlayerMovement.Velocity = new Vector2(playerComponents.PlayerMovement.Velocity.x, 0);
                PlayMainSound();
            }
        }

        public override void MakeDamage()
        {
            // Only switches the impacter on. Nothing switches it off again.
            impacter.SetActive(true);
        }

        public void LaunchProjectTileX()
        {
            projectileX.Launch(launchPos.position, Vector2.right, speed, timeLife);
        }

        /// <summary>
        /// Undoes the gravity and in-use changes made in OnTriggerSkill.
        /// </summary>
        public override void FinishCastingSkill()
        {
            base.FinishCastingSkill();
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
            playerInput.IsSkillInUse(false, skillNumber);
        }
    }
}
