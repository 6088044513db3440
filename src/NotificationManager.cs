using Common.Utilities;

/// <summary>
/// Holds the reward of the notification that opened the game, for the menus to grant. One
/// instance lives for the whole run, made on first use.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public const string SALE_OFF_KEY = "Sale Off";

    public NotificationRewardData notificationRewardData = new NotificationRewardData();

    /// <summary>
    /// Called by the notification service when the player opens the game from a notification:
    /// rewardKey is "Gold", "Stamina", "Material ..." or "Sale Off" (which opens the sale panel).
    /// </summary>
    public void OnNotificationOpened(string rewardKey, int rewardValue)
    {
        notificationRewardData.RewardKey = rewardKey;
        notificationRewardData.RewardValue = rewardValue;
        notificationRewardData.isForceShowSaleOffPanel = rewardKey == SALE_OFF_KEY;
    }
}
