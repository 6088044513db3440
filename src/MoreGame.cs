/*
 * Offers a one-time gem reward for opening another app's store link, tracking progress in the
 * PlayerPrefs key "getRewarded": 0 means not clicked, 1 means the link was opened and 2 means the
 * gems were granted. OpenUrl moves the state from 0 to 1, and the next OnApplicationPause call
 * moves it from 1 to 2 through getReward. Start shows the button only while the target package has
 * no launch intent and the state is still 0.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoreGame : MonoBehaviour
{
    public  GameObject popup_Moregame;
    public string url_Moregame;
    public Button moreGame;
    /// <summary>
    /// Static, so zeroing it in getReward affects every instance for the rest of the process, and a
    /// later Awake would display "+0".
    /// </summary>
    public static int reward = 250;
    public Text txtReward;

    private string packageName = "com.pelvetro.HeroLegend.KingdomDefense.EmpireWarrior";

    private void Awake()
    {
        txtReward.text = "+" + reward;
        if (!PlayerPrefs.HasKey("getRewarded"))
        {
            PlayerPrefs.SetInt("getRewarded", 0);
        }
    }

    void Start()
    {
        // States 1 and 2 leave the button's active state untouched.
        if (isAppInstalled(packageName) == false && PlayerPrefs.GetInt("getRewarded") <= 0)
        {
            moreGame.gameObject.SetActive(true);
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is not checked, so the grant happens on the first pause or resume callback
        // after the link opens.
        if(PlayerPrefs.GetInt("getRewarded") == 1)
        {
            // player get reward
            getReward();
        }
    }


    public void OpenUrl()
    {
        if (isInternetConnection())
        {
            FirebaseAnalytics.LogEvent("click_download");
            moreGame.gameObject.SetActive(false);
            popup_Moregame.gameObject.SetActive(false);
            Application.OpenURL(url_Moregame);
            // player set download
            PlayerPrefs.SetInt("getRewarded", 1);
        }
    }

    public void getReward()
    {
        GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GEM_ID, reward, true);
        PlayerPrefs.SetInt("getRewarded", 2);
        reward = 0;
    }

    public bool isInternetConnection()
    {
        bool isConnected = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isConnected = false;
        }
        return isConnected;
    }
    public bool isAppInstalled(string packagename)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            // A null result means the package has no launchable entry, and any Java exception is
            // caught and also counts as not installed.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packagename);
        }
        catch (System.Exception)
        { }
        // The Java references are released before either return path.
        unityPlayer.Dispose();
        currentActivity.Dispose();
        packageManager.Dispose();
        if (launchIntent == null)
            return false;
        launchIntent.Dispose();
        return true;
    }

    public void ClosePopup()
    {
        popup_Moregame.SetActive(false);
    }

    public void OpenPopup()
    {
        FirebaseAnalytics.LogEvent("click_free_gem");
        popup_Moregame.SetActive(true);
    }

}
