using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The day's quests, done one after another, kept in a binary file under the persistent data
/// path. A new day starts the list again from ManualDailyQuest.
/// </summary>
public class DailyQuestManager : MonoBehaviour
{
    private const string DAILY_QUEST_FILE_PATH = "/dailyQuestData.dat";

    private DailyQuestData dailyQuestData;

    public DailyQuestData DailyQuestData
    {
        get
        {
            if (dailyQuestData == null)
            {
                LoadData();
            }
            return dailyQuestData;
        }
    }

    /// <summary>
    /// Progress of the current quest toward its target.
    /// </summary>
    public int CurrentProgress
    {
        get
        {
            return DailyQuestData.CurrentProgress;
        }
    }

    private void Awake()
    {
        if (dailyQuestData == null)
        {
            LoadData();
        }
    }

    /// <summary>
    /// Moves on to the next quest of the day with no progress; past the last one the day's list is
    /// cleared.
    /// </summary>
    public void NextToDailyQuest()
    {
        DailyQuestData.CurrentDailyQuestID++;
        dailyQuestData.CurrentProgress = 0;
        SaveData();
    }

    /// <summary>
    /// Starts the day's list again once now falls on a later day than GameStatistics.LastLogin,
    /// and marks now as the last day seen.
    /// </summary>
    public void RefreshDailyQuest(DateTime now)
    {
        BinaryDataManager gameDataManager = GameInit.Instance.GameDataManager;
        if (now.Date <= gameDataManager.GameStatistics.LastLogin.Date)
        {
            return;
        }

        StartNewDay();
        gameDataManager.GameStatistics.LastLogin = now;
        gameDataManager.SaveGameStatisticsData();
    }

    private void StartNewDay()
    {
        dailyQuestData = new DailyQuestData();
        dailyQuestData.listDailyQuest = new List<DailyQuestUnit>();
        foreach (DailyQuestDef dailyQuestDef in ScriptableObjectData.ManualDailyQuest.listDailyQuest)
        {
            DailyQuestUnit dailyQuestUnit = new DailyQuestUnit();
            dailyQuestUnit.eDailyQuest = dailyQuestDef.eDailyQuest;
            dailyQuestUnit.dailyQuestTarget = dailyQuestDef.dailyQuestTarget;
            dailyQuestData.listDailyQuest.Add(dailyQuestUnit);
        }
        SaveData();
    }

    /// <summary>
    /// A missing file is the first run: it starts the first day's list and saves it.
    /// </summary>
    private void LoadData()
    {
        string filepath = Application.persistentDataPath + DAILY_QUEST_FILE_PATH;
        if (!File.Exists(filepath))
        {
            StartNewDay();
            return;
        }

        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Open(filepath, FileMode.Open))
        {
            dailyQuestData = (DailyQuestData)bf.Deserialize(file);
        }
    }

    private void SaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + DAILY_QUEST_FILE_PATH))
        {
            bf.Serialize(file, dailyQuestData);
        }
    }
}
