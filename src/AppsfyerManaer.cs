/*
 * Keeps this object alive across scene loads and, on start, sets the AppsFlyer key and app ID
 * before initialising the SDK.
 */
using UnityEngine;
using Common.Utilities;
using AppsFlyerSDK;

public class AppsfyerManaer : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
        AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY_PLACEHOLDER");
        AppsFlyer.setAppID("APP_ID_PLACEHOLDER");
        AppsFlyer.init("APPSFLYER_DEV_KEY_PLACEHOLDER");
    }
}
