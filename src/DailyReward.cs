using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The login reward of each day of the week (GameStatistics.dayPerWeek entries).
/// </summary>
public class DailyReward : ScriptableObject
{
    public List<DailyRewardEntry> listReward;
}

[Serializable]
public class DailyRewardEntry
{
    public AssetId assetId;
    public int value;
}
