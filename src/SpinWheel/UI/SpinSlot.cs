/*
 * One wheel segment. It stores the reward and rate assigned to it and shows the item's icon and
 * amount. It also reports its sibling index, which SpinWheel multiplies by the per-slot angle to
 * find where the wheel should stop.
 */
using SpinWheel.Model;
using UnityEngine;
using UnityEngine.UI;


namespace SpinWheel.UI
{
    public class SpinSlot:MonoBehaviour
    {
        [SerializeField]
        private Image rewardImage;
        [SerializeField]
        private Text rewardValue;
        [SerializeField]
        private float rate;
        [SerializeField]
        private SpinRewardItem reward;

        public void SetReward(SpinRewardItem rewardItem, float rate)
        {
            reward = rewardItem;
            this.rate = rate;
            // rewardItem's type and id pick the icon.
            rewardImage.sprite = ScriptableObjectData.ItemDatabase.GetItemIcon(rewardItem.itemType, rewardItem.itemId);
            rewardValue.text = rewardItem.value.ToString();
        }


        public int GetChildIndex()
        {
            return transform.GetSiblingIndex();
        }

    }
}
