/*
 * Registers cross-promotion callbacks once in Start. A claimed reward of any type is added to
 * gold, opens and interactions are logged to Firebase Analytics, and the error and close callbacks
 * do nothing. ShowMoreGame shows the promotion from the stored host, and pause changes are passed
 * on to the IronSource agent.
 */
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;

using crosspromotion;

namespace UI
{
	public class MoreGame : MonoBehaviour
	{
		[SerializeField] private CanvasAsset canvasAsset;
		
		private string domain = "https://promotion-host.example/";

		void Start ()
		{
			CrossPromotion.ListenError (delegate (Error error, string message) {
			});

			// The type argument is not read; every claimed value goes to gold.
			CrossPromotion.ListenClaimReward (delegate (string type, int value) {
				canvasAsset.ModifyGoldAsset (value);
			});

			CrossPromotion.ListenOnOpenAction (delegate {
				FirebaseAnalytics.LogEvent ("CrossPromotion.Open");
			});

			// Installs and reward claims log the same four parameters under different event names;
			// other actions are not logged.
			CrossPromotion.ListenInteractAction (delegate (Interact action, CrossPromotionItemConfig info) {
				switch (action) {
					case Interact.InstallApp:
						FirebaseAnalytics.LogEvent ("CrossPromotion.Interact", new Parameter[] {
							new Parameter ("name", info.name),
							new Parameter ("rewardType", info.rewardType),
							new Parameter ("rewardValue", info.reward),
							new Parameter ("url", info.androidLink)
						});
						break;
					case Interact.ClaimReward:
						FirebaseAnalytics.LogEvent ("CrossPromotion.Recevie", new Parameter[] {
							new Parameter ("name", info.name),
							new Parameter ("rewardType", info.rewardType),
							new Parameter ("rewardValue", info.reward),
							new Parameter ("url", info.androidLink)
						});
						break;
				}
			});

			CrossPromotion.ListenOnCloseAction (delegate {
			});
		}

		public void ShowMoreGame ()
		{
			CrossPromotion.Show (domain);
		}

		/// <summary>
		/// Passes every pause and resume of the app on to the IronSource agent.
		/// </summary>
		void OnApplicationPause (bool isPaused)
		{
			IronSource.Agent.onApplicationPause (isPaused);      // For Rewarded Video
		}
	}
}
