/*
 * In Start, wires cross-promotion callbacks to Firebase Analytics events, and claimed rewards also
 * add gems to the player's assets. ShowCrossPromotion first asks whether every reward for the
 * domain has been claimed. If not, it shows the promotion; otherwise it opens the ad offerwall
 * instead.
 */
using Firebase.Analytics;
using System;
using UnityEngine;

namespace crosspromotion
{
    public class MoreGame : MonoBehaviour
    {
        /// <summary>
        /// Both the claim check and the Show call use this shared static domain.
        /// </summary>
        public static string domain = "https://crosspromo-service.example";

        private static Action<Error, string> onErrorAction;

        private static Action<string, int> claimRewardAction;

        private static Action onOpenAction;

        private static Action<Interact, CrossPromotionItemConfig> interactAction;

        private static Action onCloseAction;

        private static Action<bool> listenHasClaimedAllReward;

        private void Start()
        {
            /*
             * Register Action when CrossPromotionView is showed.
             * You can track envent with FireBase.
             */
            CrossPromotion.ListenError((error, message) =>
            {
                FirebaseAnalytics.LogEvent("CrossPromotion_Erro", "error", message);
            });

            CrossPromotion.ListenClaimReward((type, value) =>
            {
                FirebaseAnalytics.LogEvent("CrossPromotion_ClaimReward", new Parameter("type",type), new Parameter("value", value));
				// The same value is both logged as the reward amount and added as gems.
				GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, value, true);

			});

            CrossPromotion.ListenOnOpenAction(() =>
            {
                FirebaseAnalytics.LogEvent("CrossPromotion_Open");	
            });

            CrossPromotion.ListenInteractAction((interact, appConfig) =>
            {
                //How user interact
                switch (interact)
                {
                    // The switch logs an event specific to the interaction type, and the combined
                    // event below is then logged for every interaction.
                    case Interact.InstallApp:
                        FirebaseAnalytics.LogEvent("CrossPromotion_InteractAction_InstallApp", "InstallApp", appConfig.name);
                        break;
                    case Interact.ClaimReward:
                        FirebaseAnalytics.LogEvent("CrossPromotion_InteractAction_ClaimReward", "ClaimReward", appConfig.name);
                        break;
                    default:
                        break;
                }
                // Any value other than InstallApp, including unlisted ones, is labelled
                // "ClaimReward".
                FirebaseAnalytics.LogEvent("CrossPromotion_InteractAction", new Parameter("interact", interact == Interact.InstallApp ? "InstallApp" : "ClaimReward"),new Parameter("appName",appConfig.name));
            });

            CrossPromotion.ListenOnCloseAction(() =>
            {
                FirebaseAnalytics.LogEvent("CrossPromotion_Close");
                });
        }

        public void ShowCrossPromotion()
        {
            // The result arrives in the callback, so the choice between promotion and offerwall is
            // made only when the check completes.
            CrossPromotion.HasClaimedAllReward(domain, (claimed) =>
            {
                if(!claimed)
                {
                    CrossPromotion.Show(domain);                
                }
                else
                {
                    // Once every reward has been claimed, the offerwall takes the place of the
                    // promotion.
                    Services.AdsManager.ShowOfferwall();
                }
            });
        }
    }
}
