using System;

/// <summary>
/// One of the day's quests: what to do and how much of it.
/// </summary>
[Serializable]
public class DailyQuestUnit
{
    public EDailyQuest eDailyQuest;
    public int dailyQuestTarget;
}
