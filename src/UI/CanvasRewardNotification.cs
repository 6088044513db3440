/*
 * Shows a one-off reward from NotificationManager's notificationRewardData, checked on Start and
 * again whenever the app regains focus. When a key other than "Sale Off" is present, the icon
 * named by that key is loaded and the panel animates open. Closing the panel grants the value to
 * gold, stamina or a pet material, then clears the key and value so the same reward is not shown
 * or granted again. Hiding works through the CanvasGroup rather than by disabling the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class CanvasRewardNotification : MonoBehaviour
	{
		[SerializeField] private Image rewardIcon;
		[SerializeField] private Text rewardValue;
		[SerializeField] private CanvasGroup canvasGroup;
		
		[SerializeField] private CanvasAsset canvasAsset;
		[SerializeField] private CanvasPet canvasPet;

		private void Start ()
		{
			ActivateRewardPanel ();
		}

		/// <summary>
		/// Activates the panel if there is a reward notification
		/// </summary>
		public void ActivateRewardPanel ()
		{
			// Input is turned on first; the branches below either open the panel or undo this
			// through DeactivatePanel.
			ActivatePanel ();
			
			// Any exception while reading the notification data or setting up the panel leaves it
			// hidden instead of propagating.
			try {
				if (NotificationManager.Instance.notificationRewardData.RewardKey != null &&
				    NotificationManager.Instance.notificationRewardData.RewardKey != "" &&
				    NotificationManager.Instance.notificationRewardData.RewardKey != "Sale Off") {
					
					// The key doubles as a sprite name under Texture/Reward Notification;
					// Resources.Load returns null when no sprite has that name.
					rewardIcon.sprite = Resources.Load<Sprite> ("Texture/Reward Notification/" + NotificationManager.Instance.notificationRewardData.RewardKey);
					rewardIcon.SetNativeSize ();
					Animator notificationAnim = GetComponent<Animator> ();
					notificationAnim.enabled = true;
					notificationAnim.SetTrigger ("Open");
					// A value of 5 is shown as "x5".
					rewardValue.text = string.Format ("x{0}", NotificationManager.Instance.notificationRewardData.RewardValue);
				} else {
					DeactivatePanel ();
				}
			} catch {
				DeactivatePanel ();
			}
		}
		
		public void ClosePanel ()
		{
			// The close animation starts first, whatever the key is.
			GetComponent<Animator> ().SetTrigger ("Close");
			
			// Keys without a case here, such as "Sale Off", grant nothing but are still cleared
			// below.
			switch (NotificationManager.Instance.notificationRewardData.RewardKey) {
				case "Gold" :
					canvasAsset.ModifyGoldAsset (NotificationManager.Instance.notificationRewardData.RewardValue);
					break;
				case "Stamina" :
					canvasAsset.ModifyStaminaAsset (NotificationManager.Instance.notificationRewardData.RewardValue);
					break;
				case "Material Headstone" :
					// Materials are added only while that pet's Available flag is false; otherwise
					// the panel is just hidden. Headstone through Ice Stone map to pets 1 to 5,
					// which are also the indexes passed to PresentMaterialAsset.
					if (!BinaryDataManager.Instance.Pet1Data.Available) {
						BinaryDataManager.Instance.PlayerInGameAsset.HeadstoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;
						canvasPet.PresentMaterialValue ();
						canvasPet.PresentMaterialAsset (1);
					} else {
						DeactivatePanel ();
					}
					break;
				case "Material Dog Bone" :
					if (!BinaryDataManager.Instance.Pet2Data.Available) {
						BinaryDataManager.Instance.PlayerInGameAsset.DogBoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;
						canvasPet.PresentMaterialValue ();
						canvasPet.PresentMaterialAsset (2);
					} else {
						DeactivatePanel ();
					}
					break;
				case "Material Hot Dog" :
					if (!BinaryDataManager.Instance.Pet3Data.Available) {
						BinaryDataManager.Instance.PlayerInGameAsset.HotdogMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;
						canvasPet.PresentMaterialValue ();
						canvasPet.PresentMaterialAsset (3);
					} else {
						DeactivatePanel ();
					}
					break;
				case "Material Fire Tail" :
					if (!BinaryDataManager.Instance.Pet4Data.Available) {
						BinaryDataManager.Instance.PlayerInGameAsset.FireTailMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;
						canvasPet.PresentMaterialValue ();
						canvasPet.PresentMaterialAsset (4);
					} else {
						DeactivatePanel ();
					}
					break;
				case "Material Ice Stone" :
					if (!BinaryDataManager.Instance.Pet5Data.Available) {
						BinaryDataManager.Instance.PlayerInGameAsset.IceStoneMaterial += NotificationManager.Instance.notificationRewardData.RewardValue;
						canvasPet.PresentMaterialValue ();
						canvasPet.PresentMaterialAsset (5);
					} else {
						DeactivatePanel ();
					}
					break;
				case "" :
					DeactivatePanel ();
					break;
			}
			
			// Clearing the key and value makes the next focus check find no reward, so each reward
			// is granted once.
			NotificationManager.Instance.notificationRewardData.RewardKey = string.Empty;
			NotificationManager.Instance.notificationRewardData.RewardValue = 0;
		}

		/// <summary>
		/// Regaining focus re-runs the check, so reward data set while the app was unfocused is
		/// picked up.
		/// </summary>
		void OnApplicationFocus (bool focus)
		{
			if (focus) {
				ActivateRewardPanel ();
			}
		}
		
		/// <summary>
		/// Deactivates the panel to prevent input
		/// </summary>
		public void DeactivatePanel ()
		{
			// Disabling the animator keeps it from driving the panel while hidden;
			// ActivateRewardPanel enables it again before opening.
			GetComponent<Animator> ().enabled = false;
			canvasGroup.alpha = 0;
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
			rewardValue.text = string.Empty;
		}
		
		public void ActivatePanel ()
		{
			// Restores input only; alpha is left unchanged here.
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
	}
}
