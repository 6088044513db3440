/*
 * A character skill that, when it is triggered and available, sends the helicopter into its attack
 * for the skill's duration. It pulls the helicopter out early when the game state reaches a loss,
 * a boss kill or finish, or a portal entry.
 */
using UnityEngine;

namespace Gameplay
{
    public class CaptainBackup : CharacterSkill
    {
        [SerializeField]
        CaptainHelicopter helicopter;

        protected override void Awake()
        {
            base.Awake();
            // The handler is attached to a static event, so it must be paired with the removal in
            // OnDestroy.
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void OnDestroy()
        {
            // Without this removal the static event would keep calling into a destroyed object
            // whose helicopter reference is gone.
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                // The helicopter times its own appear, fire and leave phases from this duration,
                // so the skill does not need to track it.
                helicopter.Invoke(duration);
            }
        }

        void GameStateCallback(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.LOSE:
                case GameState.KILLEDBOSS:
                case GameState.COMEINPORTAL:
                case GameState.FINISHBOSS:
                    helicopter.Stop();
                    break;
                default:
                    break;
            }
        }
    }
}
