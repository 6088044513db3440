// Stand-in for Unity Ads (UnityEngine.Advertisements, 3.x): an ad is always ready and runs to its end when shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Stand-in only: whether an ad is ready (a test may clear it).</summary>
        public static bool StandInReady = true;

        /// <summary>Stand-in only: how a shown ad ends.</summary>
        public static ShowResult StandInResult = ShowResult.Finished;

        static Advertisement()
        {
            EngineLoop.Resetting += () =>
            {
                StandInReady = true;
                StandInResult = ShowResult.Finished;
            };
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[Ads] Initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return StandInReady;
        }

        /// <summary>Shows the ad and reports how it ended before returning.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = StandInReady ? StandInResult : ShowResult.Failed;
            Debug.Log("[Ads] Show " + placementId + ": " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
