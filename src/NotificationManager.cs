using UnityEngine;

/// <summary>
/// Holds the reward of the notification that opened the game, for the menus to grant. One
/// instance lives for the whole run; it is made on first use when no scene holds one.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    public const string SALE_OFF_KEY = "Sale Off";

    private static NotificationManager instance;

    public NotificationRewardData notificationRewardData = new NotificationRewardData();

    public static NotificationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NotificationManager>();
                if (instance == null)
                {
                    instance = new GameObject("NotificationManager").AddComponent<NotificationManager>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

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
