/*
 * Sends the game's events to Firebase Analytics: ad shows by placement, main-menu clicks by
 * canvas, category/action/label events, hero unlocks and the seconds spent in each stage. Each
 * method logs a single event with one or two parameters.
 */
using Firebase.Analytics;

/// <summary>
/// Sends the game's analytics events to Firebase Analytics.
/// </summary>
public static class AnalyticsManager
{
    #region Ads placements

    /// <summary>
    /// Placement names passed to LogAdsShowSuccess as its "placement" parameter.
    /// </summary>
    public const string adsDaily = "DailyReward";
    public const string adsFreeGold = "Free_Gold";
    public const string adsFreeStamina = "Free_Stamina";
    public const string adsSpin = "Spin";

    #endregion

    public static void LogAdsShowSuccess(string placement)
    {
        FirebaseAnalytics.LogEvent("Ads_Show_Success", "placement", placement);
    }

    public static void OnClickMainMenuAnalytic(string canvasName)
    {
        FirebaseAnalytics.LogEvent("Main_Menu_Click", "canvas", canvasName);
    }

    /// <summary>
    /// A category/action/label event; the category, with spaces made underscores, names the event.
    /// </summary>
    public static void SendEvent(string category, string action, string label)
    {
        // For example, category "Level Up" logs an event named "Level_Up".
        FirebaseAnalytics.LogEvent(category.Replace(' ', '_'), new Parameter("action", action), new Parameter("label", label));
    }

    public static void UnlockHero(int heroId)
    {
        FirebaseAnalytics.LogEvent("Unlock_Hero", new Parameter("hero_id", heroId));
    }

    #region Time passed in a stage

    /// <summary>
    /// Each numbered method forwards to LogTimePassStage with its own stage number.
    /// </summary>
    public static void LogTimePassStage1(int seconds)
    {
        LogTimePassStage(1, seconds);
    }

    public static void LogTimePassStage2(int seconds)
    {
        LogTimePassStage(2, seconds);
    }

    public static void LogTimePassStage3(int seconds)
    {
        LogTimePassStage(3, seconds);
    }

    public static void LogTimePassStage4(int seconds)
    {
        LogTimePassStage(4, seconds);
    }

    public static void LogTimePassStage5(int seconds)
    {
        LogTimePassStage(5, seconds);
    }

    public static void LogTimePassStage6(int seconds)
    {
        LogTimePassStage(6, seconds);
    }

    private static void LogTimePassStage(int stage, int seconds)
    {
        // The stage number is appended to the event name, so LogTimePassStage3(45) logs
        // "Time_Pass_Stage_3" with seconds set to 45.
        FirebaseAnalytics.LogEvent("Time_Pass_Stage_" + stage, new Parameter("seconds", seconds));
    }

    #endregion
}
