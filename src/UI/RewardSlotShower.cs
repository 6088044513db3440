/*
 * Displays one reward slot as a sprite with a numeric value and activates its GameObject when
 * shown. Enable(false) hides the slot again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RewardSlotShower : MonoBehaviour
    {
        [SerializeField]
        private Image rewardImage;
        [SerializeField]
        private Text rewardValue;

        public void ShowReward(Sprite image, int value)
        {
            rewardImage.sprite = image;
            rewardValue.text = value.ToString();
            Enable(true);
        }

        public void Enable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
