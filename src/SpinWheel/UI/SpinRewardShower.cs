/*
 * Reward popup that also keeps a spin-again callback. OnSpinClicked closes the popup first and
 * then runs that callback.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;
using DG.Tweening;
using GameEvent;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace SpinWheel.UI
{
	public class SpinRewardShower:RewardShower
	{
		private System.Action onSpinClicked = ()=>{};

		public void ShowReward(List<Model.SpinRewardItem> rewards, System.Action onOk, System.Action onSpinNext)
		{
			base.ShowReward(rewards, onOk);
			// Each ShowReward replaces the callback, so only the latest one runs.
			onSpinClicked = onSpinNext;
		}

		public void OnSpinClicked()
		{
			Close();
			if(onSpinClicked != null)
			{
				onSpinClicked.Invoke();
			}
		}
	}
}
