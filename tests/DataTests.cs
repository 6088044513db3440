/*
 * Tests check the saved player data: starting amounts, earning and spending assets with their
 * events, hero and pet unlocks, and inventory grants. They also cover spin data, offline stamina
 * and daily quest resets. Changes are made through Data or the managers and are often read back
 * after EngineLoop.Reset or a fresh manager's LoadData. A value passes only if it was written to
 * the files under DataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Utilities;
using GameEvent;
using Inventory;
using SpinWheel.Model;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    /// <summary>
    /// The loop and the expected lists both enumerate these keys, so their orders line up.
    /// </summary>
    private static readonly Dictionary<AssetId, int> startingAmounts = new Dictionary<AssetId, int>
    {
        { AssetId.GOLD_ID, GameConfig.INIT_GOLD },
        { AssetId.GEM_ID, GameConfig.INIT_GEM },
        { AssetId.STAMINA_ID, GameConfig.INIT_STAMINA },
        { AssetId.CHIP_ID, GameConfig.INIT_CHIP },
    };

    /// <summary>Exactly amount held, read as the menus read it.</summary>
    private static void AssertAmount(AssetId assetId, int amount)
    {
        PlayerInGameAsset asset = Data.PlayerInGameAsset;
        // The false argument asks for no warning on a shortfall, so the amount + 1 check raises no
        // AssetInvaidWarning.
        Assert.True(asset.IsAssetAvailable(assetId, amount, false), assetId + " below " + amount);
        Assert.False(asset.IsAssetAvailable(assetId, amount + 1, false), assetId + " above " + amount);
    }

    #region Jobs

    [Fact]
    public void FirstRunCreatesTheStartingDataAndANewRunLoadsTheChangesBack()
    {
        foreach (var start in startingAmounts)
        {
            AssertAmount(start.Key, start.Value);
        }
        // The first run writes gameData.dat, and hero 0 with pet -1 is the starting selection.
        Assert.True(File.Exists(Path.Combine(DataPath, "gameData.dat")));
        Assert.Equal((0, -1), (Data.SelectedPlayCharacter.HeroID, Data.SelectedPlayCharacter.PetID));

        Data.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, -300);
        Data.PlayerInGameAsset.FireTailMaterial += 4;
        Data.BoughtPowerUpData.ModifyPowerUpItem(EPowerUp.SHIELD, 2);
        Data.GameStatistics.HighScore = 1234;
        Data.MainQuestData.listMainQuestStatus[2] = new SMainQuestStatus { eMainQuest = EMainQuest.KILLAGAME, CurrentTargetIndex = 1 };
        // Statistics and quest status are written when the game goes to the background.
        EngineLoop.SendApplicationPause(true);

        // Reset starts a new run that reads the files back, so each assertion below shows what was
        // saved.
        EngineLoop.Reset();
        AssertAmount(AssetId.GOLD_ID, GameConfig.INIT_GOLD - 300);
        AssertAmount(AssetId.GEM_ID, GameConfig.INIT_GEM);
        Assert.Equal(4, Data.PlayerInGameAsset.FireTailMaterial);
        Assert.Equal(2, Data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.SHIELD));
        Assert.Equal(1234, Data.GameStatistics.HighScore);
        Assert.Equal(1, Data.MainQuestData.listMainQuestStatus[2].CurrentTargetIndex);
    }

    [Fact]
    public void EachAssetIsEarnedAndSpentWithItsEventsAndAShortfallWarnsOnlyWhenAsked()
    {
        PlayerInGameAsset asset = Data.PlayerInGameAsset;
        var changes = new List<(AssetId, bool)>();
        var warnings = new List<AssetId>();
        // ModifyAsset with false records UpdateImediately false, and the two-argument call records
        // true.
        Singleton<EventDispatcher>.Instance.AddListener<AssetChangedEvent>(e => changes.Add((e.AssetId, e.UpdateImediately)));
        Singleton<EventDispatcher>.Instance.AddListener<AssetInvaidWarning>(e => warnings.Add(e.AssetId));

        foreach (var start in startingAmounts)
        {
            asset.ModifyAsset(start.Key, 50, false);
            asset.ModifyAsset(start.Key, -20);
            // For example, gold starts at INIT_GOLD, and +50 then -20 leaves INIT_GOLD + 30.
            int held = start.Value + 30;
            // With enough held, asking for a warning raises none. Only the held + 1 call with true
            // does, once per asset.
            Assert.True(asset.IsAssetAvailable(start.Key, held, true));
            Assert.False(asset.IsAssetAvailable(start.Key, held + 1, false));
            Assert.False(asset.IsAssetAvailable(start.Key, held + 1, true));
        }

        // Each asset yields two events in order: (id, false) for the +50 and (id, true) for the
        // -20.
        Assert.Equal(startingAmounts.Keys.SelectMany(id => new[] { (id, false), (id, true) }), changes);
        Assert.Equal(startingAmounts.Keys, warnings);
    }

    [Fact]
    public void HeroesAndPetsUnlockUpgradeAndSelectAndHeroDataJoinsItsInitialization()
    {
        // Of heroes 0 to 2 only hero 0 starts unlocked, and Firetail starts locked.
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Data.GetCharacterData(i).Available));
        Assert.False(Data.GetPetData((int)EPetName.FIRETAIL).Available);

        Data.UnlockCharacter(3);
        // Skills start at level 1, so upgrading skill 1 of hero 3 gives levels 1, 2, 1.
        Data.UpgradeCharacterSkill(3, 1);
        Data.SelectedPlayCharacter.HeroID = 3;
        Data.UnlockPet((int)EPetName.FIRETAIL);
        Data.SelectedPlayCharacter.PetID = (int)EPetName.FIRETAIL;

        EngineLoop.Reset();
        CharacterData hero = Data.GetCharacterData(3);
        CharacterInitialization initialization = Data.GetCharacterInitialization(3);
        Assert.True(hero.Available);
        Assert.Equal(new[] { 1, 2, 1 }, hero.LevelSkill);
        Assert.Equal(("Ichigo", 4), (initialization.HeroName, initialization.Health));
        // The hero's health and bonuses equal its initialization entry, which is Ichigo with
        // health 4.
        Assert.Equal((initialization.Health, initialization.ScoreBonus, initialization.GoldBonus), (hero.Health, hero.ScoreBonus, hero.GoldBonus));
        Assert.Equal((3, (int)EPetName.FIRETAIL), (Data.SelectedPlayCharacter.HeroID, Data.SelectedPlayCharacter.PetID));
        // An unlocked pet starts at level 1, and both selections survive the reset.
        Assert.Equal((true, 1), (Data.GetPetData((int)EPetName.FIRETAIL).Available, Data.GetPetData((int)EPetName.FIRETAIL).Level));
    }

    [Fact]
    public void AddResourcesGrantsEveryAssetAndPowerUpItem()
    {
        var items = new List<Item>
        {
            new Item { itemType = ItemType.Asset, id = AssetId.GEM_ID, value = 25 },
            new Item { itemType = ItemType.PowerUp, PowerUpId = EPowerUp.MAGNET, value = 2 },
            new Item { itemType = ItemType.Asset, id = AssetId.GOLD_ID, value = 250 },
            new Item { itemType = ItemType.PowerUp, PowerUpId = EPowerUp.MAGNET, value = 1 },
        };

        // Items are routed by itemType, and the two magnet entries add up: 2 + 1 = 3.
        Singleton<InventoryManager>.Instance.AddResources(items);

        AssertAmount(AssetId.GEM_ID, GameConfig.INIT_GEM + 25);
        AssertAmount(AssetId.GOLD_ID, GameConfig.INIT_GOLD + 250);
        Assert.Equal(3, Data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.MAGNET));
    }

    [Fact]
    public void SpinDataStartsWithFiveRefreshesAndKeepsRewardsAndClampedRefreshesAcrossRuns()
    {
        var spin = new SpinDataManager();
        // Loading with no file creates spinData.dat with 5 refreshes and no selected rewards.
        spin.LoadData();
        Assert.True(File.Exists(Path.Combine(DataPath, "spinData.dat")));
        Assert.Equal(5, spin.GetAvailableRefresh());
        Assert.Empty(spin.GetSelectedSpinReward());

        var item = new SpinRewardItem { itemType = ItemType.PowerUp, itemId = (int)EPowerUp.SHIELD, value = 2 };
        spin.SaveSelectedSpinReward(new List<SelectedSpinReward> { new SelectedSpinReward { Rate = 12.5f, RewardItem = item } });
        // A fresh manager reads back 5 - 2 = 3 refreshes and the saved reward.
        spin.ModifyAvailableRefesh(-2);

        spin = new SpinDataManager();
        spin.LoadData();
        Assert.Equal(3, spin.GetAvailableRefresh());
        SelectedSpinReward reward = Assert.Single(spin.GetSelectedSpinReward());
        Assert.Equal((12.5f, item), (reward.Rate, reward.RewardItem));

        // Refreshes are kept between 0 and 5: 3 + 9 gives 5, and 5 - 9 gives 0. The 0 is what the
        // next load reads.
        spin.ModifyAvailableRefesh(9);
        Assert.Equal(5, spin.GetAvailableRefresh());
        spin.ModifyAvailableRefesh(-9);
        spin = new SpinDataManager();
        spin.LoadData();
        Assert.Equal(0, spin.GetAvailableRefresh());
    }

    #endregion

    #region Rules the jobs rest on

    [Fact]
    public void OfflineStaminaFillsUpToTheCapAndLeavesMoreThanTheCapAlone()
    {
        PlayerInGameAsset asset = Data.PlayerInGameAsset;
        // Adding 1 - INIT_STAMINA leaves exactly 1 stamina.
        asset.ModifyAsset(AssetId.STAMINA_ID, 1 - GameConfig.INIT_STAMINA);

        // 1 + 2 = 3, and a further 10 stops at MAX_STAMINA. Once stamina is above the cap after +
        // 3, offline stamina adds nothing.
        asset.GetOfflineStamina(2);
        AssertAmount(AssetId.STAMINA_ID, 3);
        asset.GetOfflineStamina(10);
        AssertAmount(AssetId.STAMINA_ID, GameConfig.MAX_STAMINA);
        asset.ModifyAsset(AssetId.STAMINA_ID, 3);
        asset.GetOfflineStamina(1);
        AssertAmount(AssetId.STAMINA_ID, GameConfig.MAX_STAMINA + 3);
    }

    [Fact]
    public void DailyQuestsStartAgainOnlyOnANewDayAndKeepTheirPlaceAcrossRuns()
    {
        DailyQuestManager quests = GameInit.Instance.DailyQuestManager;
        GameStatistics statistics = Data.GameStatistics;
        // The day's quests follow the order in ManualDailyQuest.
        Assert.Equal(ScriptableObjectData.ManualDailyQuest.listDailyQuest.Select(q => q.eDailyQuest), quests.DailyQuestData.listDailyQuest.Select(q => q.eDailyQuest));
        quests.NextToDailyQuest();
        // This is 23:30 yesterday. The refresh at 23:50 falls on the same day, so quest 1 and the
        // last login stay.
        DateTime lateYesterday = DateTime.Today.AddMinutes(-30);
        statistics.LastLogin = lateYesterday;

        quests.RefreshDailyQuest(lateYesterday.AddMinutes(20));
        Assert.Equal((1, lateYesterday), (quests.DailyQuestData.CurrentDailyQuestID, statistics.LastLogin));

        // The quest index survives a new run. LastLogin is set back to yesterday before the next
        // refresh.
        EngineLoop.Reset();
        quests = GameInit.Instance.DailyQuestManager;
        Assert.Equal(1, quests.DailyQuestData.CurrentDailyQuestID);
        Data.GameStatistics.LastLogin = lateYesterday;

        // 00:01 today is a new day, so quests restart at 0 with no progress and LastLogin becomes
        // the refresh time.
        DateTime justAfterMidnight = DateTime.Today.AddMinutes(1);
        quests.RefreshDailyQuest(justAfterMidnight);
        Assert.Equal((0, 0), (quests.DailyQuestData.CurrentDailyQuestID, quests.CurrentProgress));
        Assert.Equal(justAfterMidnight, Data.GameStatistics.LastLogin);
    }

    #endregion
}
