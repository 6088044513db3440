using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quests every day starts with, in order, and their rewards.
/// </summary>
public class ManualDailyQuest : ScriptableObject
{
    public List<DailyQuestDef> listDailyQuest;
}

[Serializable]
public class DailyQuestDef
{
    public EDailyQuest eDailyQuest;
    public int dailyQuestTarget;
    /// <summary>
    /// Reward 0 is gold, reward 1 is stamina.
    /// </summary>
    public List<QuestReward> listReward;
}
