using System;
using System.Collections.Generic;
using Common.Utilities;
using UnityEngine;

/// <summary>
/// The player's data, kept in one binary file under the persistent data path. The first run
/// creates it with GameConfig's starting amounts; later runs load it. It loads in Awake, or on
/// first use if something asks earlier.
/// </summary>
public class BinaryDataManager : MonoBehaviour
{
    private const string GAME_DATA_FILE_PATH = "/gameData.dat";
    private const string CHARACTER_INITIALIZATION_PATH = "Character Initialization/Character {0}";
    private const int NUMBER_CHARACTER = 9;
    private const int NUMBER_PET = 6;
    private const int NUMBER_SKILL = 3;

    private GameData gameData;
    private CharacterInitialization[] characterInitializations;

    #region Properties
    public PlayerInGameAsset PlayerInGameAsset
    {
        get
        {
            return Data.playerInGameAsset;
        }
    }

    public GameStatistics GameStatistics
    {
        get
        {
            return Data.gameStatistics;
        }
    }

    public MainQuestData MainQuestData
    {
        get
        {
            return Data.mainQuestData;
        }
    }

    public SelectedPlayCharacter SelectedPlayCharacter
    {
        get
        {
            return Data.selectedPlayCharacter;
        }
    }

    public BoughtPowerUpData BoughtPowerUpData
    {
        get
        {
            return Data.boughtPowerUpData;
        }
    }

    private GameData Data
    {
        get
        {
            if (gameData == null)
            {
                LoadData();
            }
            return gameData;
        }
    }
    #endregion

    #region Monobehaviour Callbacks
    private void Awake()
    {
        if (gameData == null)
        {
            LoadData();
        }
    }

    /// <summary>
    /// Statistics and quest status are changed through their properties without a save, so they
    /// are written when the game goes to the background or quits.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && gameData != null)
        {
            SaveData();
        }
    }

    private void OnApplicationQuit()
    {
        if (gameData != null)
        {
            SaveData();
        }
    }
    #endregion

    #region Characters and pets
    /// <summary>
    /// The hero's saved state combined with its CharacterInitialization; heroes are 0 to 8.
    /// </summary>
    public CharacterData GetCharacterData(int heroId)
    {
        return Data.listCharacterData[heroId];
    }

    public CharacterInitialization GetCharacterInitialization(int heroId)
    {
        if (characterInitializations == null)
        {
            LoadCharacterInitializations();
        }
        return characterInitializations[heroId];
    }

    /// <summary>
    /// Pets are 0 to 5.
    /// </summary>
    public PetData GetPetData(int petId)
    {
        return Data.listPetData[petId];
    }

    public void UnlockCharacter(int heroId)
    {
        Data.listCharacterData[heroId].Available = true;
        SaveData();
    }

    public void UnlockPet(int petId)
    {
        Data.listPetData[petId].Available = true;
        SaveData();
    }

    /// <summary>
    /// Raises the skill one level; the menu checks the top level and the price first.
    /// </summary>
    public void UpgradeCharacterSkill(int heroId, int skillId)
    {
        Data.listCharacterData[heroId].LevelSkill[skillId]++;
        SaveData();
    }
    #endregion

    /// <summary>
    /// Grants an item: an asset by AssetId or a power-up by EPowerUp. updateImmediately goes to
    /// the asset's change event (a caller granting several items may refresh the views itself).
    /// </summary>
    public void AddItem(ItemType itemType, int itemId, int value, bool updateImmediately = true)
    {
        switch (itemType)
        {
            case ItemType.Asset:
                PlayerInGameAsset.ModifyAsset((AssetId)itemId, value, updateImmediately);
                break;
            case ItemType.PowerUp:
                BoughtPowerUpData.ModifyPowerUpItem((EPowerUp)itemId, value);
                break;
        }
    }

    public void SaveGameStatisticsData()
    {
        SaveData();
    }

    #region Load and save
    private void LoadData()
    {
        gameData = SaveLoadDataFileHeler.LoadPlayerResourceFromFile<GameData>(GAME_DATA_FILE_PATH);
        bool isFirstRun = gameData == null;
        if (isFirstRun)
        {
            gameData = CreateGameData();
        }

        Action save = SaveData;
        gameData.playerInGameAsset.OnChanged = save;
        gameData.selectedPlayCharacter.OnChanged = save;
        gameData.boughtPowerUpData.OnChanged = save;
        for (int i = 0; i < gameData.listCharacterData.Count; i++)
        {
            gameData.listCharacterData[i].CharacterInitialization = GetCharacterInitialization(i);
        }

        if (isFirstRun)
        {
            SaveData();
        }
    }

    private void SaveData()
    {
        SaveLoadDataFileHeler.SaveDataToFile(gameData, GAME_DATA_FILE_PATH);
    }

    private GameData CreateGameData()
    {
        GameData data = new GameData();
        data.playerInGameAsset = new PlayerInGameAsset(GameConfig.INIT_GOLD, GameConfig.INIT_GEM, GameConfig.INIT_STAMINA, GameConfig.INIT_CHIP);
        data.gameStatistics = new GameStatistics();
        // The first day counts as seen, so the first run earns no offline stamina.
        data.gameStatistics.LastLogin = DateTime.Now;

        data.mainQuestData = new MainQuestData();
        data.mainQuestData.listMainQuestStatus = new List<SMainQuestStatus>();
        foreach (EMainQuest eMainQuest in Enum.GetValues(typeof(EMainQuest)))
        {
            SMainQuestStatus status = new SMainQuestStatus();
            status.eMainQuest = eMainQuest;
            data.mainQuestData.listMainQuestStatus.Add(status);
        }

        data.listCharacterData = new List<CharacterData>();
        int firstFreeHero = -1;
        for (int i = 0; i < NUMBER_CHARACTER; i++)
        {
            bool isFree = GetCharacterInitialization(i).IsFreeCharacter;
            data.listCharacterData.Add(new CharacterData(isFree, NUMBER_SKILL));
            if (isFree && firstFreeHero < 0)
            {
                firstFreeHero = i;
            }
        }

        data.listPetData = new List<PetData>();
        for (int i = 0; i < NUMBER_PET; i++)
        {
            data.listPetData.Add(new PetData());
        }

        data.selectedPlayCharacter = new SelectedPlayCharacter(firstFreeHero, -1);
        data.boughtPowerUpData = new BoughtPowerUpData();
        return data;
    }

    private void LoadCharacterInitializations()
    {
        characterInitializations = new CharacterInitialization[NUMBER_CHARACTER];
        for (int i = 0; i < NUMBER_CHARACTER; i++)
        {
            characterInitializations[i] = Resources.Load<CharacterInitialization>(string.Format(CHARACTER_INITIALIZATION_PATH, i));
        }
    }

    /// <summary>
    /// Everything saved in the data file.
    /// </summary>
    [Serializable]
    private class GameData : SaveableClass
    {
        public PlayerInGameAsset playerInGameAsset;
        public GameStatistics gameStatistics;
        public MainQuestData mainQuestData;
        public SelectedPlayCharacter selectedPlayCharacter;
        public BoughtPowerUpData boughtPowerUpData;
        public List<CharacterData> listCharacterData;
        public List<PetData> listPetData;
    }
    #endregion
}
