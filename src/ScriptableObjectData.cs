/*
 * Keeps one cached instance per data asset, each behind a read-only property. The property loads
 * the asset through Utilities.LoadScriptableObject on its first read and returns the same object
 * on later reads. Nothing is loaded up front, so an asset whose property is never read is never
 * loaded. If a load yields null, the field stays null and the next read tries the load again.
 */
using Common.Utilities;
using Inventory;
using SpinWheel.Model;

/// <summary>
/// The game's data assets, each loaded from Resources on first use and shared after that.
/// GameplayConstructor and MainCharacterData also carry run-time values between the menu and the
/// gameplay scene.
/// </summary>
public static class ScriptableObjectData
{
    /// <summary>
    /// Paths handed to LoadScriptableObject. All of them sit under Data except the item database,
    /// which is under Items.
    /// </summary>
    private const string GAMEPLAY_CONSTRUCTOR_PATH = "Data/Gameplay Constructor";
    private const string MAIN_CHARACTER_DATA_PATH = "Data/Main Character Data";
    private const string MANUAL_MAIN_QUEST_PATH = "Data/Manual Main Quest";
    private const string MANUAL_DAILY_QUEST_PATH = "Data/Manual Daily Quest";
    private const string DAILY_REWARD_PATH = "Data/Daily Reward";
    private const string SPIN_REWARD_DATA_PATH = "Data/Spin Reward Data";
    private const string ITEM_DATABASE_PATH = "Items/Item Database";
    private const string MANUAL_POWER_UP_DATA_PATH = "Data/Manual Power Up Data";

    /// <summary>
    /// Cache fields stay null until their property's first read. This class never clears them, so
    /// once an asset loads, its property returns that same object from then on.
    /// </summary>
    private static GameplayConstructor gameplayConstructor;
    private static MainCharacterData mainCharacterData;
    private static ManualMainQuest manualMainQuest;
    private static ManualDailyQuest manualDailyQuest;
    private static DailyReward dailyReward;
    /// <summary>
    /// Backs the SpineRewardData property; the type it holds is SpinRewardData.
    /// </summary>
    private static SpinRewardData spineRewardData;
    private static ItemDatabase itemDatabase;
    private static ManualPowerUpData manualPowerUpData;

    public static GameplayConstructor GameplayConstructor
    {
        get
        {
            // This null check alone decides whether to load, so a successful load is never
            // repeated.
            if (gameplayConstructor == null)
            {
                gameplayConstructor = Utilities.LoadScriptableObject<GameplayConstructor>(GAMEPLAY_CONSTRUCTOR_PATH);
            }
            return gameplayConstructor;
        }
    }

    public static MainCharacterData MainCharacterData
    {
        get
        {
            if (mainCharacterData == null)
            {
                mainCharacterData = Utilities.LoadScriptableObject<MainCharacterData>(MAIN_CHARACTER_DATA_PATH);
            }
            return mainCharacterData;
        }
    }

    public static ManualMainQuest ManualMainQuest
    {
        get
        {
            if (manualMainQuest == null)
            {
                manualMainQuest = Utilities.LoadScriptableObject<ManualMainQuest>(MANUAL_MAIN_QUEST_PATH);
            }
            return manualMainQuest;
        }
    }

    public static ManualDailyQuest ManualDailyQuest
    {
        get
        {
            if (manualDailyQuest == null)
            {
                manualDailyQuest = Utilities.LoadScriptableObject<ManualDailyQuest>(MANUAL_DAILY_QUEST_PATH);
            }
            return manualDailyQuest;
        }
    }

    public static DailyReward DailyReward
    {
        get
        {
            // Example: on the first read, dailyReward is null, so "Data/Daily Reward" is loaded
            // and stored. A second read finds the field set and returns it without loading.
            if (dailyReward == null)
            {
                dailyReward = Utilities.LoadScriptableObject<DailyReward>(DAILY_REWARD_PATH);
            }
            return dailyReward;
        }
    }

    public static SpinRewardData SpineRewardData
    {
        get
        {
            if (spineRewardData == null)
            {
                spineRewardData = Utilities.LoadScriptableObject<SpinRewardData>(SPIN_REWARD_DATA_PATH);
            }
            return spineRewardData;
        }
    }

    public static ItemDatabase ItemDatabase
    {
        get
        {
            if (itemDatabase == null)
            {
                itemDatabase = Utilities.LoadScriptableObject<ItemDatabase>(ITEM_DATABASE_PATH);
            }
            return itemDatabase;
        }
    }

    public static ManualPowerUpData ManualPowerUpData
    {
        get
        {
            if (manualPowerUpData == null)
            {
                manualPowerUpData = Utilities.LoadScriptableObject<ManualPowerUpData>(MANUAL_POWER_UP_DATA_PATH);
            }
            return manualPowerUpData;
        }
    }
}
