// Stand-in for the AppsFlyer SDK: prints each call and keeps the values the game set.
using UnityEngine;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        static AppsFlyer()
        {
            EngineLoop.Resetting += () =>
            {
                StandInDevKey = null;
                StandInAppId = null;
                StandInStarted = false;
            };
        }

        /// <summary>Stand-in only: the dev key last given.</summary>
        public static string StandInDevKey { get; private set; }

        /// <summary>Stand-in only: the app id last given.</summary>
        public static string StandInAppId { get; private set; }

        /// <summary>Stand-in only: whether init was called.</summary>
        public static bool StandInStarted { get; private set; }

        public static void setAppsFlyerKey(string key)
        {
            StandInDevKey = key;
            Debug.Log("[AppsFlyer] setAppsFlyerKey " + key);
        }

        public static void setAppID(string appId)
        {
            StandInAppId = appId;
            Debug.Log("[AppsFlyer] setAppID " + appId);
        }

        public static void init(string devKey)
        {
            StandInDevKey = devKey;
            StandInStarted = true;
            Debug.Log("[AppsFlyer] init " + devKey);
        }
    }
}
