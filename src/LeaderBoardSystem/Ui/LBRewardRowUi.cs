/*
 * Shows one reward tier. It fills as many item slots as there are items, up to the slot count, and
 * shows the rank range the tier covers. A single top-three rank appears as a sprite instead of
 * text. The reward field must be set before Refresh, which reads it directly.
 */
using System.Collections.Generic;
using Inventory;
using LeaderBoardSystem.Models;
using Publish.Common;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderBoardSystem.Ui
{
    public class LBRewardRowUi : MonoBehaviour
    {
        [SerializeField] private List<ItemVisualUi> rewardVisualList;
        [SerializeField] private Text rankText;
        
        [SerializeField] private Image rankImage;

        [SerializeField] private Sprite[] rankSprites;
        
        public LBRewardData reward;

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
        
        public void Refresh()
        {
            List<Item> items = reward.ItemList;
            var countData = items.Count;
            // Items beyond the slot count are not shown, and slots beyond the item count are
            // hidden.
            for (int i = 0; i < rewardVisualList.Count; i++)
            {
                rewardVisualList[i].SetActive(i < countData);
                if (i < countData)
                {
                    rewardVisualList[i].itemData = items[i];
                    rewardVisualList[i].Refresh(true);
                }
            }

            // RankRange holds the first and last rank, so [4, 10] reads 4-10 and [2, 2] reads 2.
            bool isRange = (reward.RankRange[0] != reward.RankRange[1]);
            string rankString = isRange ? string.Format("{0}-{1}", reward.RankRange[0], reward.RankRange[1]) : string.Format("{0}", reward.RankRange[0]);
            rankText.text = rankString;

            if (!isRange && reward.RankRange[0] <= 3)
            {
                rankText.gameObject.SetActive(false);
                rankImage.gameObject.SetActive(true);
                // Single rank 1 uses rankSprites[0], so three sprites cover ranks 1 to 3.
                rankImage.sprite = rankSprites[reward.RankRange[0] - 1];
            }
            else
            {
                rankText.gameObject.SetActive(true);
                rankImage.gameObject.SetActive(false);
            }
        }
    }
}
