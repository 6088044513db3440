/*
 * Hooks the cross-promotion panel into the game. Claimed rewards are added to the player's gold,
 * and opens, installs and claims are logged to Firebase Analytics. The handlers are registered in
 * Start, before ShowMoreGame opens the panel with the configured domain. Errors and closing are
 * received but ignored.
 */
using Common.Utilities;
using crosspromotion;
using Firebase.Analytics;
using UnityEngine;

namespace Publish
{
    public class MoreGame : MonoBehaviour
    {
        [SerializeField]
        private CanvasAsset canvasAsset;
        string domain = "https://crosspromo.example/";
        void Start()
        {
            CrossPromotion.ListenError(
                (error, message) =>
                {
                });

            CrossPromotion.ListenClaimReward(
                (type, value) =>
                {
                    // The reward value is always added as gold, whatever reward type is reported.
                    GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, value, true);
                });

            CrossPromotion.ListenOnOpenAction(() =>
            {
                FirebaseAnalytics.LogEvent("CrossPromotion.Open");
            });



            CrossPromotion.ListenInteractAction((action, info) =>
            {
                // Only installs and claims are logged; any other interaction falls through the
                // switch without a log entry.
                switch (action)
                {
                    case Interact.InstallApp:
                        // The reward is cast to long to match a Firebase numeric parameter, and
                        // the Android link is logged as the URL.
                        FirebaseAnalytics.LogEvent("CrossPromotion.Interact", new[]
                        {
                            new Firebase.Analytics.Parameter("name",info.name),
                            new Firebase.Analytics.Parameter("rewardType", info.rewardType),
                            new Firebase.Analytics.Parameter("rewardValue",(long)info.reward),
                            new Firebase.Analytics.Parameter("url",info.androidLink),
                        });
                        break;
                    case Interact.ClaimReward:
                        FirebaseAnalytics.LogEvent("CrossPromotion.Recevie", new[]
                        {
                            new Firebase.Analytics.Parameter("name",info.name),
                            new Firebase.Analytics.Parameter("rewardType", info.rewardType),
                            new Firebase.Analytics.Parameter("rewardValue",(long)info.reward),
                            new Firebase.Analytics.Parameter("url",info.androidLink),
                        });
                        break;
                        
                }
            });

            CrossPromotion.ListenOnCloseAction(() =>
            {
            });
        }

        public void ShowMoreGame()
        {
            // Opens the panel; the callbacks registered in Start handle everything that follows.
            CrossPromotion.Show(domain);
        }
    }

}
