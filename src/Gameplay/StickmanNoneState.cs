/*
 * Provides a stickman state that does nothing: the constructor ignores its controller, and every
 * update, pointer and transition method has an empty body, so while it is active the character
 * reacts to nothing.
 */
namespace Gameplay {
    /// <summary>
    /// 比较杂乱 就是死亡状态无法跳转会创建毫无意义状态
    /// </summary>
    public class StickmanNoneState : IStickmanState {

        public StickmanNoneState(StickmanController stickmanController) {

        }

        public void Update() {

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
        public void ToRunState() {

        }

        public void FinishAttackAnimation() {

        }
        #endregion
    }
}
