/*
 * Popup that lists reward items. SetRewardData stores the items, then Refresh makes sure enough
 * item views exist under the container, fills one view per item and hides the rest. Init collects
 * the views already in the container so they are reused.
 */
using System.Collections.Generic;
using Extensions;
using Inventory;
using Publish.Common;
using Publish.Common.Popups;
using UnityEngine;

namespace UI.Common.Popups
{
    public class ShowRewardPopup : BasePopup
    {
        [SerializeField]
        private RectTransform rewardContainer;

        [SerializeField]
        private List<ItemVisualUi> rewardUiList;
        [SerializeField]
        private GameObject rewardUiPrefab;

        private List<Item> rewardDataList = new List<Item>();

        protected override void Init()
        {
            // Falls back to an empty list when no views are found, so that Refresh can add to it.
            rewardUiList = rewardContainer.GetListComponent<ItemVisualUi>();
            if (rewardUiList == null)
            {
                rewardUiList = new List<ItemVisualUi>();
            }
        }

        /// <summary>
        /// The list is kept by reference, not copied, and Refresh must be called to display it.
        /// </summary>
        public void SetRewardData(List<Item> rewardDataList)
        {
            this.rewardDataList = rewardDataList;
        }

        public void Refresh()
        {
            //add missing item
            rewardUiList.AddRange(rewardDataList.AddMissingItem(rewardUiList, rewardUiPrefab, rewardContainer, Vector3.one));

            //show item
            var dataCount = rewardDataList.Count;
            // Walks every view, not only the data, so views left over from a longer earlier list
            // get hidden. For example, with 5 views and 3 items, views 0 to 2 are shown and 3 to 4
            // are hidden.
            for (var i = 0; i < rewardUiList.Count; i++)
            {
                rewardUiList[i].SetActive(i < dataCount);
                if (i < dataCount)
                {
                    rewardUiList[i].itemData = rewardDataList[i];
                    rewardUiList[i].Refresh(true);
                }
            }
        }
    }
}
