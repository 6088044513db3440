/*
 * Defines one rank bracket of leaderboard rewards: IsRank tests a rank against rankRange, and
 * OnRewardClaimed adds the item list through InventoryManager without showing a popup.
 */
using System.Collections.Generic;
using Common.Utilities;
using Inventory;
using UnityEngine;

namespace LeaderBoardSystem
{
    [System.Serializable]
    public class LBRewardData : IReward
    {
        [SerializeField]
        private int[] rankRange;
        [SerializeField]
        List<Item> itemList;

        public int[] RankRange
        {
            get { return rankRange; }
        }

        public List<Item> ItemList
        {
            get { return itemList; }
        }

        public void OnRewardClaimed()
        {
            Debug.Log("LBRewardData -> OnRewardClaimed");
            InventoryManager.Instance.AddResources(itemList);
        }

        public bool IsRank(int rank)
        {
            // Needs at least two entries. Equal bounds match that one rank ([1,1] matches 1);
            // otherwise the range is half-open, so [4,10] matches 4 to 9.
            if (rankRange[1] == rankRange[0])
            {
                return rank == rankRange[0];
            }
            else
            {
                return rank >= rankRange[0] && rank < rankRange[1];
            }
        }
    }
}
