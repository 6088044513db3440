using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Services
{
    /// <summary>
    /// Rewarded video ads over Unity Ads, started on first use. The callers' placement names
    /// ("DailyReward", "Free_Gold", "Free_Stamina", "Spin") are the Unity Ads placement ids.
    /// </summary>
    public static class AdsManager
    {
        private const string GAME_ID = "UNITY_ADS_GAME_ID_PLACEHOLDER";
        private const string REWARDED_VIDEO_PLACEMENT = "rewardedVideo";
        private const string OFFERWALL_PLACEMENT = "offerwall";

        private static bool isInitialized = false;

        /// <summary>
        /// Whether the last video was watched to its end; the close callback reads it to tell a
        /// skipped video.
        /// </summary>
        public static bool IsAdsEnded { get; private set; }

        public static bool IsAvailable()
        {
            Init();
            return Advertisement.IsReady(REWARDED_VIDEO_PLACEMENT);
        }

        /// <summary>
        /// Finished: onRewarded, then onClosed. Skipped: onClosed with IsAdsEnded false. Failed or
        /// not ready: onFailed.
        /// </summary>
        public static void ShowVideoAds(Action onRewarded, Action onClosed, Action onFailed, string placement)
        {
            Init();
            IsAdsEnded = false;
            if (!Advertisement.IsReady(placement))
            {
                onFailed();
                return;
            }

            var options = new ShowOptions();
            options.resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        IsAdsEnded = true;
                        onRewarded();
                        onClosed();
                        break;
                    case ShowResult.Skipped:
                        onClosed();
                        break;
                    case ShowResult.Failed:
                        onFailed();
                        break;
                }
            };
            Advertisement.Show(placement, options);
        }

        /// <summary>
        /// Shows the offerwall placement when it is ready; it gives no reward here.
        /// </summary>
        public static void ShowOfferwall()
        {
            Init();
            if (!Advertisement.IsReady(OFFERWALL_PLACEMENT))
            {
                Debug.Log("Offerwall not available");
                return;
            }

            var options = new ShowOptions();
            options.resultCallback = result => Debug.Log("Offerwall " + result);
            Advertisement.Show(OFFERWALL_PLACEMENT, options);
        }

        private static void Init()
        {
            if (!isInitialized)
            {
                Advertisement.Initialize(GAME_ID, false);
                isInitialized = true;
            }
        }
    }
}
