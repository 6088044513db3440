/*
 * Reward table for the wheel, stored as a ScriptableObject. It holds a free-chip delay in seconds
 * and a list of groups, each with a rate and candidate items. SelectedSpinReward pairs one item
 * picked from a group with that group's rate at runtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpinWheel.Model
{
	public class SpinRewardData: ScriptableObject
	{
		[SerializeField]
		private int delayForFreeChip;
		[SerializeField]
		private List<SpinRewardGroup> spineRewards;

		public List<SpinRewardGroup> SpineRewards
		{

			get
			{ 
				return spineRewards;
			}
		}

		public int DelayForFreeChip
		{
			get
			{
				return delayForFreeChip;
			}
		}
	}

	[Serializable]
	public class SpinRewardGroup
	{
		/// <summary>
		/// SpinWheel sums these rates in list order and compares the total against a roll between 0
		/// and 100, so rates act as percentages.
		/// </summary>
		[SerializeField]
		private float rate;
		[SerializeField]
		private List<SpinRewardItem> rewardGroup;

		public float Rate
		{
			get
			{
				return rate;
			}
		}

		public List<SpinRewardItem> RewardGroup
		{
			get
			{
				return rewardGroup;
			}

		}

	}
	[Serializable]
	public class SelectedSpinReward
	{
		[SerializeField]
		private float rate;
		[SerializeField]
		private SpinRewardItem rewardItem;

		public float Rate
		{
			get
			{
				return rate;
			}

			set
			{
				rate = value;
			}
		}

		public SpinRewardItem RewardItem
		{
			get
			{
				return rewardItem;
			}

			set
			{
				rewardItem = value;
			}
		}
	}
}
