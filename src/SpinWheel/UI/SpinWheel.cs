/*
 * Spin wheel menu. Awake picks one item per reward group and places the picks on distinct,
 * randomly chosen slots. PressSpin spends 1 or 10 chips. StartRotateTheWheel then picks the
 * rewards and grants them before the wheel moves, and DoSpin animates the rotation along a curve
 * and finally opens the reward popup, whose spin button calls PressSpin again. A separate
 * free-chip path offers one chip for a rewarded video once DelayForFreeChip seconds have passed
 * since LastTimeSpinReward, with a per-second countdown until then.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;
using SpinWheel.Model;
using Publish;
using SpinWheel.UI;

namespace SpinWheel.UI
{
    public class SpinWheel:MenuCanvas
    {
        [SerializeField]
        private RectTransform spineRect;
		[SerializeField]
		private GameObject buttonVideoSpin;
		[SerializeField]
		private Text txtTimeCounter;

		[SerializeField]
		private SpinRewardShower rewardShower;
		[SerializeField]
		private GameObject gemUi;

		private SpinRewardData spinRewardData;
		public AnimationCurve singleSpinCurve;
		public AnimationCurve multiSpinCurve;
		private bool spinning = false;
        private float startAngle = 0;
        private float endAngle = 0;
        private int numberOfSlot = 12;
        private int angle360 = 360;
        [SerializeField]
        private int endSpinIndex = 0;
        /// <summary>
        /// Upper bound in degrees of the random offset that stops the wheel off the slot's exact
        /// angle. The int Random.Range gives -12 to 11 for the default.
        /// </summary>
        [SerializeField]
        private int deltaAngle = 12;
        /// <summary>
        /// Number of full turns added to the spin before it reaches the target angle.
        /// </summary>
        [SerializeField]
        private int roundToStop = 5;
        private int angle;
        private int anglePerslot;
        [SerializeField]
        private List<SelectedSpinReward> selectedSpinRewards;
        /// <summary>
        /// Maps each pick to the slot showing it, so a single spin can find the stop index.
        /// </summary>
        private Dictionary<SelectedSpinReward, SpinSlot> slotDict = new Dictionary<SelectedSpinReward, SpinSlot>();
		private const int singleTurn = 1;
		private const int multiTurn = 10;
		[SerializeField]
		private List<Model.SpinRewardItem> listRewards;

        private void Awake()
        {
        	numberOfSlot = spineRect.childCount;
            // Integer division: 12 slots give 30 degrees each, and 7 slots give 51.
            anglePerslot = angle360 / numberOfSlot;
            SetUpSpinRewardDataAndView();
        }

		private void OnEnable()
		{
			ApplicationHandler.AddBackPressListenner(OnBack, gameObject);
			// The video button is offered only when an ad is ready and the free-chip delay has
			// passed.
			buttonVideoSpin.SetActive(IsVideoChipRewardAvailable());

			var isReachTimeForFreeChip = IsReachTimeForFreeChip();
			EnableFreeChipTextCounter(!isReachTimeForFreeChip);

			if (!isReachTimeForFreeChip)
			{
				StartCoroutine(DoChipRewardTimeCounter());
			}
			gemUi.SetActive(false);
		}
		private void OnDisable()
		{
			gemUi.SetActive(true);
		}

		public void OnBack()
		{
			// Back is ignored while the wheel turns.
			if (spinning)
				return;
			SwitchToCanvas((int)EMenuCanvas.MAINMENU);
		}

        private void Start()
        {
            spinning = false;
            spineRect.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, angle360)); ;
        }

        [ContextMenu("SelectReward")]
        private void SetUpSpinRewardDataAndView()
        {
            selectedSpinRewards = new List<SelectedSpinReward>();
            var spinRewardData = ScriptableObjectData.SpineRewardData;

            var slotList = spineRect.GetComponentsInChildren<SpinSlot>().ToList();
            foreach (var spinRewardGroup in spinRewardData.SpineRewards)
            {
                var selectedSpinReward = new SelectedSpinReward();
                selectedSpinReward.Rate = spinRewardGroup.Rate;
                // The int Random.Range excludes its maximum, so the index always falls inside the
                // group.
                selectedSpinReward.RewardItem = spinRewardGroup.RewardGroup[(UnityEngine.Random.Range(0, spinRewardGroup.RewardGroup.Count))];
                selectedSpinRewards.Add(selectedSpinReward);
            }

            foreach (var selectedReward in selectedSpinRewards)
            {
                // This needs at least as many SpinSlot children as reward groups. Each used slot
                // is removed from the list, so no slot gets two rewards.
                var slot = slotList[UnityEngine.Random.Range(0, slotList.Count)];
                slot.SetReward(selectedReward.RewardItem, selectedReward.Rate);
                slotList.Remove(slot);
                slotDict.Add(selectedReward, slot);
            }
        }

        public void PressSpin(bool isSingleSpin = true)
        {
            if (spinning)
                return;

			if (!IsTurnAvailable(isSingleSpin))
            {
			    ScreenCover.ShowToast("Not enough chips");
                return;
            }
			// Chips are taken here, before the coroutine starts, and the return value is not
			// checked.
			GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset (AssetId.CHIP_ID, -(isSingleSpin? singleTurn: multiTurn), true);

            StartCoroutine(StartRotateTheWheel(isSingleSpin));
        }

        public void OnVideoSpinClicked()
        {
			Services.AdsManager.ShowVideoAds(OnRewardedVideoAdRewarded, OnRewardedVideoAdClosed, OnRewardedVideoAdFailed, "Spin");
        }

		[ContextMenu("OnVideoSpinClosed")]
		private void OnRewardedVideoAdRewarded()
		{
			GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, 1, true);
			// Resetting the timestamp starts the next free-chip delay.
			GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward = System.DateTime.Now;
			GameInit.Instance.GameDataManager.SaveGameStatisticsData();
			// Right after the reset the delay has not passed unless it is zero or less, so the
			// countdown is shown.
			EnableFreeChipTextCounter(!IsReachTimeForFreeChip());
			StartCoroutine(DoChipRewardTimeCounter());
			ScreenCover.ShowToast("You claimed 1 chip");
			buttonVideoSpin.SetActive(false);
			AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsSpin);
		}

		private void OnRewardedVideoAdFailed()
		{
			ScreenCover.ShowToast("Video Reward Failed");
		}

		private void OnRewardedVideoAdClosed()
		{
			// Closing before the ad ended counts as a skip and grants nothing.
			if (!Services.AdsManager.IsAdsEnded)
			{
				ScreenCover.ShowToast("Video Reward Skipped");
			}
		}

		private bool IsTurnAvailable(bool isSingleSpin)
		{
			return GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(
				AssetId.CHIP_ID,
				isSingleSpin? singleTurn : multiTurn,
				true);
		}

		#region Spin

		private void SelectReward(bool isSingleSpin)
		{
			listRewards = new List<Model.SpinRewardItem>();
			if(!isSingleSpin)
			{
				// For ten spins the stop slot is random and unrelated to the ten rewards drawn
				// below.
				endSpinIndex = UnityEngine.Random.Range(0, spineRect.childCount);
				for (int i = 0; i < multiTurn; i++)
				{
					listRewards.Add(GetAReward());
				}
			}
			else
			{
				// Weighted pick: with rates 50, 30 and 20 and a roll of 62, the running total is
				// 50, which is below 62, then 80, which is at least 62, so the second pick wins.
				var percent = Random.Range(0, 100.0f);
				var rate = 0.0f;
				foreach (var selectedReward in selectedSpinRewards)
				{
					rate += selectedReward.Rate;
					if (rate >= percent)
					{
						endSpinIndex = slotDict[selectedReward].GetChildIndex();
						listRewards.Add(selectedReward.RewardItem);
						break;
					}
				}
			}
			// Rewards reach player data before the wheel moves, so they are kept even if the
			// animation is cut short.
			AddRewardToPlayerData();
		}

		private Model.SpinRewardItem GetAReward()
		{
			var percent = UnityEngine.Random.Range(0, 100.0f);
			var rate = 0.0f;
			foreach(var selectedReward in selectedSpinRewards)
			{
				rate += selectedReward.Rate;
				if (rate >= percent)
				{
					return selectedReward.RewardItem;
				} 
			}
			// Used only when the rates sum below the roll.
			return selectedSpinRewards[0].RewardItem;
		}

		private IEnumerator StartRotateTheWheel(bool isSingleSpin = true)
		{
			ApplicationHandler.IsAllowBack = false;
			SelectReward(isSingleSpin);
			// Waits one frame after granting rewards before turning.
			yield return null;
			if(isSingleSpin)
			{
				// Only single spins snap to the reset angle; ten spins start from wherever the
				// wheel rests.
				Reset();
			}
			startAngle = spineRect.localEulerAngles.z;
            int deltaAngle = UnityEngine.Random.Range(-this.deltaAngle, this.deltaAngle);
			// For example, slot index 3 with 30-degree slots and an offset of -5 gives 85. With
			// roundToStop 5, DoSpin receives 85 - 1800 = -1715.
			angle = (endSpinIndex * anglePerslot) + deltaAngle;
            float spinDuration = UnityEngine.Random.Range(5.0f, 7.0f);
            StartCoroutine(DoSpin(spinDuration, angle - angle360 * roundToStop, isSingleSpin ? singleSpinCurve: multiSpinCurve));
		}

        /// <summary>
        /// Each frame adds curve(progress) times the total angle to startAngle, where progress runs
        /// from 0 to 1, so the curve shapes the easing.
        /// </summary>
        public IEnumerator DoSpin(float time, int angle, AnimationCurve curve)
        {
            spinning = true;
            var timer = 0.0f;
            while (timer < time)
            {
                endAngle = curve.Evaluate(timer / time)* angle;
                spineRect.localEulerAngles = new Vector3(0, 0, endAngle + startAngle);
                timer += Time.deltaTime;
                yield return null;
            }
            // Full progress is drawn once the timer has passed the duration.
            endAngle = curve.Evaluate(1f) * angle;
            spineRect.localEulerAngles = new Vector3(0, 0, endAngle + startAngle);

            spinning = false;
            // Back is allowed again only after the final angle is set.
            ApplicationHandler.IsAllowBack = true;
			ShowRewardOnFinish();
		}


        public void ResetSpining()
        {
            spinning = false;
        }

        public void Reset()
        {
            // With 30-degree slots this is 345, half a slot short of a full turn.
            spineRect.localEulerAngles = new Vector3(0, 0, angle360 - anglePerslot / 2);
        }

		private void AddRewardToPlayerData()
		{
			for (var i = 0; i < listRewards.Count; i++)
			{
				GameInit.Instance.GameDataManager.AddItem(listRewards[i].itemType, listRewards[i].itemId, listRewards[i].value, false);
			}

		}

		private void ShowRewardOnFinish()
		{
			rewardShower.ShowReward(listRewards, OnOk, OnSpinNext);
			// Raises an asset change for gold once the popup opens.
			Singleton<EventDispatcher>.Instance.Dispatch<AssetChangedEvent>(new AssetChangedEvent(AssetId.GOLD_ID, false, true));
		}

		private void OnSpinNext()
		{
			PressSpin();
		}

		private void OnOk()
		{
		}

		#endregion

		#region FreeChip
		private bool IsVideoChipRewardAvailable()
		{
			return Services.AdsManager.IsAvailable() && IsReachTimeForFreeChip();
		}

		private bool IsReachTimeForFreeChip()
		{
			// For example, a last reward at 12:00:00 with a delay of 300 makes the chip available
			// from 12:05:00.
			return GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward.AddSeconds(ScriptableObjectData.SpineRewardData.DelayForFreeChip) <= System.DateTime.Now;
		}

		private IEnumerator DoChipRewardTimeCounter()
		{
			var waitForSec = new WaitForSeconds(1.0f);
			var nextFreeChipTime = GameInit.Instance.GameDataManager.GameStatistics.LastTimeSpinReward.AddSeconds(ScriptableObjectData.SpineRewardData.DelayForFreeChip);
			var now = System.DateTime.Now;
			// Fractional seconds are truncated toward zero.
			var totalSec = (int)(nextFreeChipTime - now).TotalSeconds;
			var counterPrefix = "Next free chip in";
			while (totalSec > 0)
			{
				// The count drops before it is shown. With 90 seconds left, TimeSpan gives
				// "00:01:29", and removing the first three characters shows "Next free chip in:
				// 01:29s".
				totalSec--;
				System.TimeSpan timeLeft = System.TimeSpan.FromSeconds(totalSec);
				txtTimeCounter.text = string.Format("{0}: {1}s", counterPrefix, timeLeft.ToString().Remove(0, 3));
				yield return waitForSec;
			}
			EnableFreeChipTextCounter(false);
			// The video button returns only if an ad is available when the countdown ends.
			if (Services.AdsManager.IsAvailable())
			{
				buttonVideoSpin.SetActive(true);
			}
		}

		private void EnableFreeChipTextCounter(bool isEnable)
		{
			// Toggles the counter's parent object, so the whole timer group shows or hides
			// together.
			txtTimeCounter.transform.parent.gameObject.SetActive(isEnable);
		}

        #endregion
    }
}
