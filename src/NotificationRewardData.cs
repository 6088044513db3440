/*
 * Serializable holder that pairs a reward key with an integer amount and adds an optional flag;
 * the two private values are reached only through plain get and set properties.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class NotificationRewardData
{
    private string rewardKey;
    private int rewardValue;
    /// <summary>
    /// OptionalField lets data serialized before this field existed still deserialize, leaving the
    /// flag false.
    /// </summary>
    [OptionalField]
    public bool isForceShowSaleOffPanel = false;

    public string RewardKey
    {
        get
        {
            return rewardKey;
        }

        set
        {
            rewardKey = value;
        }
    }

    public int RewardValue
    {
        get
        {
            return rewardValue;
        }

        set
        {
            rewardValue = value;
        }
    }
}
