// Stand-in for the cross-promotion SDK: keeps the game's listeners and one promoted app; the panel's buttons are stand-in-only methods.
using System;
using UnityEngine;

namespace crosspromotion
{
    public static class CrossPromotion
    {
        private static Action<Error, string> errorListener;
        private static Action<string, int> claimRewardListener;
        private static Action openListener;
        private static Action<Interact, CrossPromotionItemConfig> interactListener;
        private static Action closeListener;

        private static bool isOpen;
        private static bool claimed;

        static CrossPromotion()
        {
            Clear();
            EngineLoop.Resetting += Clear;
        }

        /// <summary>Stand-in only: the promoted app the panel shows.</summary>
        public static CrossPromotionItemConfig StandInItem { get; private set; }

        // Each kind keeps one listener: a later registration replaces the earlier one.
        public static void ListenError(Action<Error, string> callback)
        {
            errorListener = callback;
        }

        public static void ListenClaimReward(Action<string, int> callback)
        {
            claimRewardListener = callback;
        }

        public static void ListenOnOpenAction(Action callback)
        {
            openListener = callback;
        }

        public static void ListenInteractAction(Action<Interact, CrossPromotionItemConfig> callback)
        {
            interactListener = callback;
        }

        public static void ListenOnCloseAction(Action callback)
        {
            closeListener = callback;
        }

        public static void Show(string domain)
        {
            isOpen = true;
            Debug.Log("[CrossPromotion] Show " + domain + ": " + StandInItem.name + ", +" + StandInItem.reward + " " + StandInItem.rewardType);
            openListener?.Invoke();
        }

        public static void HasClaimedAllReward(string domain, Action<bool> callback)
        {
            callback(claimed);
        }

        /// <summary>Stand-in only: the panel's install button, which opens the promoted app's store page.</summary>
        public static void StandInInstall()
        {
            if (!PanelOpen())
            {
                return;
            }
            Debug.Log("[CrossPromotion] Install " + StandInItem.name + ": " + StandInItem.androidLink);
            interactListener?.Invoke(Interact.InstallApp, StandInItem);
        }

        /// <summary>Stand-in only: the panel's claim button; the reward is given once.</summary>
        public static void StandInClaimReward()
        {
            if (!PanelOpen())
            {
                return;
            }
            if (claimed)
            {
                Debug.Log("[CrossPromotion] Claim " + StandInItem.name + ": already claimed");
                return;
            }
            claimed = true;
            Debug.Log("[CrossPromotion] Claim " + StandInItem.name + ": +" + StandInItem.reward + " " + StandInItem.rewardType);
            interactListener?.Invoke(Interact.ClaimReward, StandInItem);
            claimRewardListener?.Invoke(StandInItem.rewardType, StandInItem.reward);
        }

        /// <summary>Stand-in only: the panel's close button.</summary>
        public static void StandInClose()
        {
            if (!PanelOpen())
            {
                return;
            }
            isOpen = false;
            Debug.Log("[CrossPromotion] Close");
            closeListener?.Invoke();
        }

        private static bool PanelOpen()
        {
            if (!isOpen)
            {
                Debug.Log("[CrossPromotion] The panel is not open");
            }
            return isOpen;
        }

        private static void Clear()
        {
            errorListener = null;
            claimRewardListener = null;
            openListener = null;
            interactListener = null;
            closeListener = null;
            isOpen = false;
            claimed = false;
            StandInItem = new CrossPromotionItemConfig
            {
                name = "Promoted Game",
                rewardType = "gem",
                reward = 100,
                androidLink = "https://play.google.com/store/apps/details?id=com.example.promotedgame"
            };
        }
    }
}
