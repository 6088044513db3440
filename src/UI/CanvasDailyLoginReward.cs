/*
 * Shows a daily login reward panel. On Awake it removes itself when offline; otherwise it waits a
 * second and compares the device clock with the saved last-claim time. Once a new calendar day has
 * begun, it highlights the next day's reward and opens the panel. Claiming, either plain or
 * doubled after an IronSource rewarded video with the "DailyReward" placement, adds the reward to
 * gold, stamina or a pet material. It then saves the claim time and the next index to
 * BinaryDataManager's statistics and plays the close animation; OnDestroy removes the ad handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;

using DG.Tweening;

using Firebase.Analytics;

namespace UI
{
	public class CanvasDailyLoginReward : MonoBehaviour
	{
		[SerializeField] private GameObject confirmPanel;
		
		/// <summary>
		/// Holds one button image per day, with index 0 for day 1; its count sets the cycle length
		/// that currentReward wraps around.
		/// </summary>
		[SerializeField] private List<Image> listRewardButton;
		[SerializeField] private List<Text> listRewardValue;
		/// <summary>
		/// Uses the same per-day index as listRewardButton; each check icon is shown once that day
		/// is received.
		/// </summary>
		[SerializeField] private List<GameObject> listCheckIcon;
		
		[SerializeField] private UnityEvent activatePanelEvent;
		
		[SerializeField] private DailyLoginReward dailyLoginReward;
		[SerializeField] private CanvasAsset canvasAsset;
		[SerializeField] private CanvasPet canvasPet;
		
		[SerializeField] private Sprite rewardReceivedSprite;
		[SerializeField] private Sprite availableRewardSprite;
		
		[SerializeField] private Image rewardClaimImage;
		[SerializeField] private Text rewardClaimTextValue;
		
		[SerializeField] private Transform particleFocus;
		
		/// <summary>
		/// Zero-based index of the next day to claim; PresentListReward loads it from saved
		/// statistics and GetDailyReward advances it.
		/// </summary>
		private int currentReward;
		
		private int secondToNextDay = 3;
		
		/// <summary>
		/// Starts at the Unix epoch; GetTimeServer overwrites it, and GetDailyReward saves it as
		/// the claim time.
		/// </summary>
		private System.DateTime currentServerTime = new System.DateTime (1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

		/// <summary>
		/// Writes each configured reward value into the Text at "Canvas Daily Reward/Panel/Day
		/// N/Reward Value", where N is the 1-based day. The context menu entry lets it run from the
		/// Inspector. GameObject.Find returns null for a missing path, so GetComponent would then
		/// throw.
		/// </summary>
		[ContextMenu ("Set Up Reward Vision")]
		public void SetUpRewardVision ()
		{
			Text textHolder = null;
			for (int i = 0; i < dailyLoginReward.listReward.Count; i++) {
				textHolder = GameObject.Find ("Canvas Daily Reward/Panel/Day " + (i + 1) + "/Reward Value").GetComponent<Text> ();
				textHolder.text = dailyLoginReward.listReward [i].value.ToString ();
			}
		}

		private void Awake ()
		{
			// Without a network the panel is removed, but Destroy only takes effect at the end of
			// the frame. The lines below still run, and OnDestroy later removes the handlers they
			// add.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Destroy (gameObject);
			} else {
				StartCoroutine (GetTimeServer ());
			}
			SetUpRewardVision ();
			
			// These are static events, so OnDestroy must remove the same handlers; otherwise a
			// destroyed panel would keep being called.
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		}

		private void RewardedVideoAvailabilityChangedEvent(bool canShowAd) {
		}
		
		private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
			// Grants double the current reward only when the video this panel showed was watched
			// to its end.
			if (placement.getPlacementName () != "DailyReward") {
				return;
			}
			// Factor 2 doubles the granted amount, matching the doubled value that
			// PresentListReward displays. Firebase and Unity Analytics both receive the same
			// "watch_vod" event.
			GetDailyReward (2);
			// Firebase
			FirebaseAnalytics.LogEvent ("watch_vod", "source", "DailyRewardx2");
			// Analytics
			Analytics.CustomEvent ("watch_vod", new Dictionary<string, object> {
				{ "source", "DailyRewardx2" }
			});
		}

		public void OpenDailyRewardPanel ()
		{
			activatePanelEvent.Invoke ();
			GetComponent<Animator> ().SetTrigger ("Open");
		}
		
		/// <summary>
		/// Shows the popup confirm reward claim manual.
		/// </summary>
		/// <param name="day">Day.</param>
		public void ShowPopupConfirm (int day)
		{
			// Shows the confirm panel and hides the focus particle over the current day.
			confirmPanel.SetActive (true);
			particleFocus.gameObject.SetActive (false);
		}

		public void ShowAdsToGetx2Reward ()
		{
			// Without a loaded video, a toast tells the player and nothing else happens. Otherwise
			// a UI sound plays and the video is shown under the "DailyReward" placement, which
			// RewardedVideoAdRewardedEvent filters on.
			if (!IronSource.Agent.isRewardedVideoAvailable ()) {
				AndroidToast.ShowToastNotification ("Video not available!");
				return;
			}
			
			SoundManager.Instance.MakeSFXUISound (1);

			if (IronSource.Agent.isRewardedVideoAvailable()) {
				IronSource.Agent.showRewardedVideo ("DailyReward");
			}
		}

		/// <summary>
		/// Gets the daily reward.
		/// </summary>
		/// <param name="factor">Reward multiplier.</param>
		public void GetDailyReward (int factor)
		{
			// Grants reward currentReward multiplied by factor; for example, a GOLD entry of 50
			// with factor 2 adds 100 gold. Types outside the four cases grant nothing but still
			// advance the day below.
			SDailyLoginRewardUnit rewardUnitHolder = dailyLoginReward.listReward [currentReward];
			switch (rewardUnitHolder.eDailyLoginReward) {
				case EDailyLoginReward.GOLD:
					canvasAsset.ModifyGoldAsset (rewardUnitHolder.value * factor);
					break;
				case EDailyLoginReward.STAMINA:
					canvasAsset.ModifyStaminaAsset (rewardUnitHolder.value * factor);
					break;
				case EDailyLoginReward.FIRETAILMATERIAL:
					canvasPet.ModifySpecificMaterialAsset (EPetMaterial.FIRETAIL, rewardUnitHolder.value * factor);
					break;
				case EDailyLoginReward.ICESTONEMATERERIAL:
					canvasPet.ModifySpecificMaterialAsset (EPetMaterial.ICESTONE, rewardUnitHolder.value * factor);
					break;
				default:
					break;
			}

			// Saving this time as the claim time keeps GetTimeServer from opening the panel again
			// until the next calendar day.
			BinaryDataManager.Instance.GameStatistics.ServerTimeStamp = currentServerTime;
			
			// Turns off taps on the claimed day's button so it cannot be claimed twice while this
			// panel exists.
			listRewardButton [currentReward].raycastTarget = false;
			
			// Wraps to the first day after the last; with seven buttons, index 6 becomes 0.
			currentReward = (currentReward + 1) % listRewardButton.Count;
			
			BinaryDataManager.Instance.GameStatistics.CurrentLoginReward = currentReward;
			confirmPanel.SetActive (false);
			
			GetComponent<Animator> ().SetTrigger ("Close");
		}

		private IEnumerator GetTimeServer ()
		{
			// The clock is read one second after start; until then the panel stays unopened.
			yield return new WaitForSeconds (1f);
			
			currentServerTime = System.DateTime.Now;
			
			System.DateTime lastLogin = BinaryDataManager.Instance.GameStatistics.ServerTimeStamp;
			
			// The reference time is the device clock. The panel opens only after the midnight that
			// follows the saved claim day: a claim at 23:50 allows the next one from 00:00, while
			// a claim at 00:10 waits almost a full day.
			if (lastLogin.Date.AddDays (1) < currentServerTime) {
				PresentListReward ();
				OpenDailyRewardPanel ();
			}
		}

		/// <summary>
		/// Presents the list reward.
		/// </summary>
		private void PresentListReward ()
		{
			// Re-reads the saved index, so the highlighted day is the one GetDailyReward stored
			// last.
			currentReward = BinaryDataManager.Instance.GameStatistics.CurrentLoginReward;
			
			// Only the current day's button becomes tappable and shows the available sprite;
			// SetNativeSize resizes it to that sprite.
			listRewardButton [currentReward].raycastTarget = true;
			
			listRewardButton [currentReward].sprite = availableRewardSprite;
			listRewardButton [currentReward].SetNativeSize ();
			
			// Moves the focus particle onto the current day's button and starts its pulse.
			particleFocus.localPosition = listRewardButton [currentReward].transform.localPosition;
			particleFocus.gameObject.SetActive (true);
			StartCoroutine (DoScaleOnAvailable (listRewardButton [currentReward].rectTransform));
			
			// The claim popup shows the doubled amount the video offers, so a value of 30 reads
			// "x60". The icon is copied from the button's "Reward Icon" child.
			rewardClaimTextValue.text = string.Format ("x{0}", dailyLoginReward.listReward [currentReward].value * 2);
			rewardClaimImage.sprite = listRewardButton [currentReward].transform.FindChild ("Reward Icon").GetComponent<Image> ().sprite;
			
			// Every earlier day gets the received sprite and check mark; later days keep their
			// scene look.
			for (int i = 0; i < currentReward; i++) {
				listRewardButton [i].sprite = rewardReceivedSprite;
				listCheckIcon [i].SetActive (true);
			}
		}

		public void CloseDailyRewardPanel ()
		{
			confirmPanel.SetActive (false);
			
			GetComponent<Animator> ().SetTrigger ("Close");
		}
		
		/// <summary>
		/// Called by animator to destory when close panel
		/// </summary>
		public void DestroyPanelOnClose ()
		{
			Destroy (gameObject);
		}

		void OnDestroy ()
		{
			IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
		}

		/// <summary>
		/// Pulses the given button without end: up to scale 1.025 over 0.25 s, down to 0.975 over
		/// 0.5 s, then back to 1 over 0.25 s, so one cycle takes about a second. It stops only when
		/// this object's coroutines stop, such as on destroy.
		/// </summary>
		public IEnumerator DoScaleOnAvailable (RectTransform rectTransform)
		{
			while (true) {
				rectTransform.DOScale (1.025f, 0.25f);
				yield return new WaitForSeconds (0.255f);
				rectTransform.DOScale (0.975f, 0.5f);
				yield return new WaitForSeconds (0.5f);
				rectTransform.DOScale (1, 0.25f);
				yield return new WaitForSeconds (0.25f);
			}
		}
	}
}
