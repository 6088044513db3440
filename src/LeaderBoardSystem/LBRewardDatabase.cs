/*
 * Stores the leaderboard reward brackets as an asset, created from the asset menu and loaded by
 * LBManager.
 */
using System.Collections.Generic;
using Common.Utilities;
using UnityEngine;

namespace LeaderBoardSystem
{
	[CreateAssetMenu(fileName = "Leaderboard Reward Data", menuName = "Leaderboard Reward Data")]
	public class LBRewardDatabase : ScriptableObject
	{
		[SerializeField]
		private List<LBRewardData> rewardList;
	    public List<LBRewardData> RewardList
	    {
		    // Goes through DeepClone; "as" gives null if the result is not a List<LBRewardData>.
		    get { return rewardList.DeepClone() as List<LBRewardData>; }
            set { rewardList = value; }
        }
	}
}
