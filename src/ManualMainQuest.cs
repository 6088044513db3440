using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main quests, in EMainQuest order; each has a row of targets reached one after another,
/// each with its reward.
/// </summary>
public class ManualMainQuest : ScriptableObject
{
    public List<MainQuestDef> listMainQuest;
}

[Serializable]
public class MainQuestDef
{
    public EMainQuest eMainQuest;
    /// <summary>
    /// Localisation key stem: the name shown is the string "{questName} word".
    /// </summary>
    public string questName;
    public List<QuestTargetAndReward> listQuestTargetAndReward;
}

[Serializable]
public class QuestTargetAndReward
{
    public int target;
    /// <summary>
    /// Reward 0 is gold.
    /// </summary>
    public List<QuestReward> listReward;
}

[Serializable]
public class QuestReward
{
    public int rewardValue;
}
