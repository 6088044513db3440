/*
 * Handles the stickman's death by ignoring triggers and all pointer input, and by checking in each
 * Update whether the controller's movement component reports it grounded. On landing it disables
 * movement, clears the grounded flag and asks the canvas controller to show the save-me screen.
 */
using UnityEngine;

namespace Gameplay {
    public class StickmanDieState : IStickmanState {

        private StickmanController character;
        /// <summary>
        /// Keeps the controller so that Update can read its movement and canvas components.
        /// </summary>
        public StickmanDieState(StickmanController stickmanController) {
            this.character = stickmanController;
        }


        public void Update() {
            if (character.playerMovement.isGrounded) {
                HitGroundOnDie();
            }
        }


        public void OnTriggerEnter2D(Collider2D col) {

        }

        #region Pointer Events
        public void PointerDownAttack() {

        }

        public void PointerDownJump() {

        }

        public void PointerDownSkill(int skill) {

        }

        public void PointerEndDrag() {

        }
        #endregion


        #region  情境处理
        private void HitGroundOnDie() {
            character.playerMovement.enabled = false;
            // Clearing the flag with movement already disabled keeps later Update calls from
            // opening the canvas again.
            character.playerMovement.isGrounded = false;

            //死亡后弹出结算界面 即续命界面
            character.canvasController.InvokeSpecifyCanvas(EGameplayCanvas.SAVEME);
        }


        public void ToRunState() {

        }

        public void FinishAttackAnimation() {

        }
        #endregion
    }
}
