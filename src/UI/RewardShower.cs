using System;
using System.Collections.Generic;
using SpinWheel.Model;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Popup listing won rewards, one slot each, with an OK button.
    /// </summary>
    public class RewardShower : MonoBehaviour
    {
        [SerializeField]
        private List<RewardSlotShower> rewardSlots;

        private Action onOk;

        /// <summary>
        /// Opens the popup; rewards beyond the slot count are not shown and unused slots are hidden.
        /// onOk runs when the OK button is pressed.
        /// </summary>
        public void ShowReward(List<SpinRewardItem> rewards, Action onOk)
        {
            this.onOk = onOk;
            gameObject.SetActive(true);
            for (int i = 0; i < rewardSlots.Count; i++)
            {
                if (i < rewards.Count)
                {
                    var icon = ScriptableObjectData.ItemDatabase.GetItemIcon(rewards[i].itemType, rewards[i].itemId);
                    rewardSlots[i].ShowReward(icon, rewards[i].value);
                }
                else
                {
                    rewardSlots[i].Enable(false);
                }
            }
        }

        /// <summary>
        /// OK button: closes before invoking, so an action that opens the popup again is not undone.
        /// </summary>
        public void OnOkClicked()
        {
            Close();
            if (onOk != null)
            {
                onOk.Invoke();
            }
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
