using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The player's controls: whether they are on, and which skill holds the player.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        public bool isSkillInUse;

        private int skillNumberInUse;

        private bool isControlUnlocked = true;

        /// <summary>
        /// True while this component is enabled and no skill has locked the controls.
        /// </summary>
        public bool CanControl => enabled && isControlUnlocked;

        /// <summary>
        /// Only the skill that took the player can release it.
        /// </summary>
        public void IsSkillInUse(bool inUse, int skillNumber)
        {
            if (inUse)
            {
                isSkillInUse = true;
                skillNumberInUse = skillNumber;
            }
            else if (skillNumberInUse == skillNumber)
            {
                isSkillInUse = false;
            }
        }

        /// <summary>
        /// true turns the controls on, false locks them.
        /// </summary>
        public void SetLockControl(bool enable)
        {
            isControlUnlocked = enable;
        }
    }
}
