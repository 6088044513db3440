/*
 * Covers the pet screen: row filling at load, summoning with gold or headstone material,
 * selecting, exchanging stamina for material and the pet bonuses applied when gameplay loads.
 * Tests set up unlocks and assets through Data, open CanvasPet, call its public actions, and check
 * both the row widgets in listVisualPetInfo and the saved pet data.
 * ScriptableObjectData.GameplayConstructor.PetID is the selected pet that gameplay reads, with -1
 * meaning none.
 */
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PetTests : GameTest
{
    /// <summary>
    /// Every pet test must start with the main scene loaded before the PET canvas can be opened.
    /// </summary>
    private static CanvasPet OpenPetScreen()
    {
        LoadMain();
        return Open<CanvasPet>(EMenuCanvas.PET);
    }

    [Fact]
    public void AtLoadTheScreenFillsEveryRowOverTheFirstPhysicsStepsLockedPetsDarkWithTheirPrice()
    {
        Data.UnlockPet(2);
        Data.PlayerInGameAsset.HeadstoneMaterial = 3;
        SceneManager.LoadScene(GameScene.MAIN);
        // After one step, row 5 still has an empty name, so rows are filled over the first steps
        // and not at construction.
        EngineLoop.Step();
        CanvasPet canvasPet = Object.FindObjectOfType<CanvasPet>();
        Assert.Equal("", canvasPet.listVisualPetInfo[5].name.text);

        EngineLoop.Run(0.2f);

        List<VisualPetInfo> rows = canvasPet.listVisualPetInfo;
        Assert.Equal("Lucky Cat", rows[0].name.text);
        Assert.Equal("1/5", rows[0].level.text);
        // Pet 0 is bought with gold and shows a plain price, 3000; locked rows show Summon and are
        // tinted black.
        Assert.Equal("3000", rows[0].textSummonPrice.text);
        Assert.True(rows[0].buttonSummon.activeSelf);
        Assert.False(rows[0].buttonSelect.activeSelf);
        Assert.Equal(Color.black, rows[0].skeletonGraphic.color);
        // Pet 1 is bought with material and shows owned/needed, so the 3 headstones set above read
        // "3/10".
        Assert.Equal("3/10", rows[1].textSummonPrice.text);
        Assert.Equal("Ice Stone", rows[5].name.text);
        Assert.True(rows[2].buttonSelect.activeSelf);
        Assert.False(rows[2].buttonSummon.activeSelf);
        Assert.Equal(Color.white, rows[2].skeletonGraphic.color);
    }

    [Fact]
    public void SummonWithEnoughUnlocksCountsAndSelectsThePetAfterItsEffect()
    {
        CanvasPet canvasPet = OpenPetScreen();
        // The added 2000 is expected to pay for pet 0 exactly, because no gold is left afterwards.
        Data.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 2000);
        Data.PlayerInGameAsset.HeadstoneMaterial = 12;

        canvasPet.SummonAPet(0);
        canvasPet.SummonAPet(1);
        // The selection does not change at once; it waits for the summon effect, which has ended
        // by 0.6 s.
        Assert.NotEqual(1, ScriptableObjectData.GameplayConstructor.PetID);
        EngineLoop.Run(0.6f);

        Assert.True(Data.GetPetData(0).Available);
        Assert.True(Data.GetPetData(1).Available);
        Assert.False(Data.PlayerInGameAsset.IsAssetAvailable(AssetId.GOLD_ID, 1, false));
        // 12 headstones minus pet 1's cost of 10 leaves 2.
        Assert.Equal(2, Data.PlayerInGameAsset.HeadstoneMaterial);
        Assert.Equal(2, Data.GameStatistics.GetData(EMainQuest.UNLOCKPET));
        Assert.Equal(1, ScriptableObjectData.GameplayConstructor.PetID);
        Assert.Equal(1, Data.SelectedPlayCharacter.PetID);
        VisualPetInfo row = canvasPet.listVisualPetInfo[1];
        Assert.True(row.buttonSelect.activeSelf);
        Assert.False(row.buttonSummon.activeSelf);
        Assert.True(row.buttonUpgrade.activeSelf);
        // Only the selected pet shows Upgrade, so pet 0, also owned, does not.
        Assert.False(canvasPet.listVisualPetInfo[0].buttonUpgrade.activeSelf);
        Assert.Equal(Color.white, row.skeletonGraphic.color);
    }

    [Fact]
    public void SummonWithoutEnoughOnlyPlaysTheErrorSoundAndFlashesAMaterialPrice()
    {
        CanvasPet canvasPet = OpenPetScreen();

        canvasPet.SummonAPet(0);
        // Pet 0 costs gold; with only the starting amount the summon is refused and only the error
        // sound plays.
        Assert.Equal("SFX UI " + SoundDefine.SFX_ERROR, LastUiSound);
        canvasPet.SummonAPet(3);
        EngineLoop.Step();

        // Pet 3 costs material, so its price is flashed in a colour that is not white, then set
        // back to white by 0.5 s.
        Assert.NotEqual(Color.white, canvasPet.listVisualPetInfo[3].textSummonPrice.color);
        Assert.False(Data.GetPetData(0).Available);
        Assert.False(Data.GetPetData(3).Available);
        Assert.True(Data.PlayerInGameAsset.IsAssetAvailable(AssetId.GOLD_ID, GameConfig.INIT_GOLD, false));
        Assert.Equal(0, Data.GameStatistics.GetData(EMainQuest.UNLOCKPET));
        // A refused summon selects nothing, so PetID stays -1.
        Assert.Equal(-1, ScriptableObjectData.GameplayConstructor.PetID);
        EngineLoop.Run(0.5f);
        Assert.Equal(Color.white, canvasPet.listVisualPetInfo[3].textSummonPrice.color);
    }

    [Fact]
    public void SelectingAPetSavesItAndSetsTheConstructorANegativeIdChangesNothing()
    {
        Data.UnlockPet(2);
        Data.UnlockPet(4);
        CanvasPet canvasPet = OpenPetScreen();

        canvasPet.SelectMainPet(2);
        canvasPet.SelectMainPet(4);
        // -1 is ignored, leaving pet 4 selected.
        canvasPet.SelectMainPet(-1);

        Assert.Equal(4, ScriptableObjectData.GameplayConstructor.PetID);
        Assert.True(canvasPet.listVisualPetInfo[4].buttonUpgrade.activeSelf);
        Assert.False(canvasPet.listVisualPetInfo[2].buttonUpgrade.activeSelf);
        // A new BinaryDataManager loads from storage, so reading pet 4 from it shows the selection
        // was saved, not just held in memory.
        Assert.Equal(4, new GameObject("Saved").AddComponent<BinaryDataManager>().SelectedPlayCharacter.PetID);
    }

    [Fact]
    public void ExchangeBuysOneMaterialAtItsRateAndIsRefusedWithoutStamina()
    {
        CanvasPet canvasPet = OpenPetScreen();

        canvasPet.ExchangeMaterial(1);
        // The first exchange costs 4 stamina for one headstone; the second, index 5, is refused
        // with the error sound and leaves ice stone at 0.
        canvasPet.ExchangeMaterial(5);

        Assert.Equal(GameConfig.INIT_STAMINA - 4, Data.PlayerInGameAsset.Stamina);
        Assert.Equal(1, Data.PlayerInGameAsset.HeadstoneMaterial);
        Assert.Equal(0, Data.PlayerInGameAsset.IceStoneMaterial);
        Assert.Equal("SFX UI " + SoundDefine.SFX_ERROR, LastUiSound);
        // The row price and the headstone counter both pick up the new headstone at once.
        Assert.Equal("1/10", canvasPet.listVisualPetInfo[1].textSummonPrice.text);
        Assert.Equal("x1", SceneKit.Get<UnityEngine.UI.Text>(canvasPet, "textHeadstoneValue").text);
    }

    [Fact]
    public void LoadingGameplayAddsTheSelectedPetsAbilitiesAndNothingWithoutAPet()
    {
        CanvasPet canvasPet = OpenPetScreen();
        Data.UnlockPet(5);
        MainCharacterData main = ScriptableObjectData.MainCharacterData;
        var scoreSources = SceneKit.Get<List<ScoreSourceBonus>>(main, "listScoreSourceBonus");

        // ResetData before each LoadGameplay clears earlier bonuses, so the second load differs
        // from the first only by the pet.
        main.ResetData();
        CanvasController.Instance.LoadGameplay();
        float gold = main.GoldBonusFactor;
        int health = main.Health;
        int sourceCount = scoreSources.Count;
        Assert.Equal(0f, main.ReduceCoolDownFactor);
        Assert.Equal(0f, main.IncreaseDurationFactor);

        canvasPet.SelectMainPet(5);
        main.ResetData();
        CanvasController.Instance.LoadGameplay();

        // Pet 5 adds 0.15 to the gold factor, 1 health, 0.15 to cooldown reduction and to
        // duration, and one score source labelled "Pet Ice Stone".
        Assert.Equal(gold + 0.15, main.GoldBonusFactor, 3);
        Assert.Equal(health + 1, main.Health);
        Assert.Equal(0.15, main.ReduceCoolDownFactor, 3);
        Assert.Equal(0.15, main.IncreaseDurationFactor, 3);
        Assert.Equal(sourceCount + 1, scoreSources.Count);
        Assert.Contains(scoreSources, source => source.sourceLabel == "Pet Ice Stone" && Mathf.Approximately(source.bonus, 0.15f));
    }
}
