/*
 * Tests of the hero screen: preview texts, the snapping icon carousel, unlocking with gems or a
 * store purchase, skill upgrades, selecting and trying a hero, and the new-hero badges.
 * OpenHeroScreen loads the main menu, opens the character canvas and keeps CanvasHero and the
 * carousel in fields. ShowHero picks a hero on the carousel and runs one second so the snap and
 * the preview update are done before the asserts. Skills reads the screen's private skill list
 * through SceneKit on every access, so it always matches what is shown.
 */
using System.Collections.Generic;
using Publish;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : GameTest
{
    private CanvasHero hero;
    private ScrollViewIconCharacter carousel;

    private List<VisualSkillInfo> Skills => SceneKit.Get<List<VisualSkillInfo>>(hero, "listSkillInfo");

    private void OpenHeroScreen()
    {
        LoadMain();
        hero = Open<CanvasHero>(EMenuCanvas.CHARACTER);
        carousel = Object.FindObjectOfType<ScrollViewIconCharacter>();
    }

    /// <summary>Taps the carousel icon and waits for the snap and the preview switch.</summary>
    private void ShowHero(int heroId)
    {
        carousel.SelectSpecificCharacter(heroId);
        EngineLoop.Run(1f);
    }

    [Fact]
    public void OpeningShowsThePlayHeroAndTheCarouselSnapsToTheHeroInFocus()
    {
        OpenHeroScreen();

        // With fresh save data, the screen shows hero 0, "Zed": 3 HP, first skill at level 1 of 5,
        // a 12 s cooldown and a next upgrade price of 300.
        Assert.Equal("Zed", hero.heroName.text);
        Assert.Equal("HP: <color=#08F700FF>3</color>", hero.textHealth.text);
        Assert.Equal("Score: <color=#08F700FF>+0%</color>", hero.textScoreBonus.text);
        Assert.Equal("Shadow Slash", Skills[0].skillName.text);
        Assert.Equal("Level: <color=#08F700FF>1/5</color>", Skills[0].levelSkill.text);
        Assert.Equal("Cooldown: <color=#08F700FF>12s</color>", Skills[0].cooldown.text);
        Assert.Equal("300", Skills[0].price.text);

        ShowHero(1);
        // Hero 1 costs 100 gold, and its gold-bonus line is hidden.
        Assert.Equal("100", hero.textGoldPrice.text);
        Assert.False(hero.textGoldBonus.gameObject.activeSelf);
        ShowHero(3);
        // Hero 3 sits at x = -600, so icons are 200 apart and hero n snaps to n × -200.
        Assert.Equal(-600f, carousel.contentRectTrans.anchoredPosition3D.x);
        Assert.Equal("Ichigo", hero.heroName.text);
        Assert.True(hero.textGoldBonus.gameObject.activeSelf);
        Assert.Equal("Gold: <color=#08F700FF>+10%</color>", hero.textGoldBonus.text);

        // A drag left the content between heroes 6 and 7, nearer 7.
        carousel.contentRectTrans.anchoredPosition3D = new Vector3(-1330f, 0f, 0f);
        // -1330 is 130 past hero 6 at -1200 and 70 short of hero 7 at -1400, so PointerUp snaps to
        // -1400.
        carousel.PointerUp();
        EngineLoop.Run(1f);
        Assert.Equal(-1400f, carousel.contentRectTrans.anchoredPosition3D.x);
        Assert.Equal("Spartan", hero.heroName.text);

        // Four upgrades take hero 7's skill 1 from level 1 to 5, the top. The detail panel then
        // has no next level and no next cooldown to show.
        for (int i = 0; i < 4; i++)
        {
            Data.UpgradeCharacterSkill(7, 1);
        }
        hero.ShowSkillInfoDetail(1);
        Assert.True(hero.skillDetailPanel.activeSelf);
        Assert.Equal("Level 5", hero.currentLevel.text);
        Assert.Equal(string.Empty, hero.nextLevel.text);
        Assert.Equal(string.Empty, hero.nextCooldown.text);
    }

    [Fact]
    public void GemUnlockTakesTheGemsAndSelectsTheHeroOrOnlyPlaysTheErrorSound()
    {
        OpenHeroScreen();
        // The unlock count is read first, so the end can check that it rose by exactly one.
        int unlocked = Data.GameStatistics.GetData(EMainQuest.UNLOCKCHARACTER);

        ShowHero(5);
        hero.UnlockCharacter();
        EngineLoop.Run(0.5f);
        // The UI sound clip is named "SFX UI " plus the enum's integer value. Here it is the
        // disabled sound, and the gems, the lock and the selection all stay unchanged.
        Assert.Equal("SFX UI " + (int)ESFXUI.DISABLE_SOUND, LastUiSound);
        Assert.False(Data.GetCharacterData(5).Available);
        Assert.Equal(100, Gems);
        Assert.Equal(0, Data.SelectedPlayCharacter.HeroID);

        // Hero 1 costs exactly the 100 gems held. Unlocking it leaves 0 gems, selects hero 1 and
        // updates its lock and selected icons.
        ShowHero(1);
        hero.UnlockCharacter();
        EngineLoop.Run(0.5f);
        Assert.True(Data.GetCharacterData(1).Available);
        Assert.Equal(0, Gems);
        Assert.Equal(1, Data.SelectedPlayCharacter.HeroID);
        Assert.False(hero.listVisualCharacterInfo[1].iconLock.activeSelf);
        Assert.True(hero.listVisualCharacterInfo[1].iconSelected.activeSelf);
        Assert.Equal(unlocked + 1, Data.GameStatistics.GetData(EMainQuest.UNLOCKCHARACTER));
    }

    [Fact]
    public void PurchaseUnlocksOnlyWhenTheStorePays()
    {
        OpenHeroScreen();
        ShowHero(2);
        // Hero 2 is priced in USD through the store, not in gems or gold.
        Assert.True(hero.textPrice.gameObject.activeSelf);
        Assert.StartsWith("<color=#FFD827FF>USD ", hero.textPrice.text);

        // Without a paid purchase the hero stays locked and the unlock button stays on.
        hero.UnlockCharacter();
        Assert.False(Data.GetCharacterData(2).Available);
        Assert.True(hero.buttonUnlock.activeSelf);

        // After PayNextPurchase the same call unlocks hero 2 at once, hides the unlock button and
        // selects the hero.
        UnityEngine.Purchasing.StandInStore.PayNextPurchase();
        hero.UnlockCharacter();
        Assert.True(Data.GetCharacterData(2).Available);
        Assert.False(hero.buttonUnlock.activeSelf);
        Assert.Equal(2, Data.SelectedPlayCharacter.HeroID);
    }

    [Fact]
    public void SkillUpgradeSpendsGoldAndRedrawsButIsRefusedForALockedHeroOrWithoutGold()
    {
        OpenHeroScreen();

        // The first upgrade of skill 0 costs the 300 shown, leaving 700 of the starting 1000 gold.
        // The next level costs 600.
        hero.TryUpgradeSkill(0);
        Assert.Equal(700, Gold);
        Assert.Equal("Level: <color=#08F700FF>2/5</color>", Skills[0].levelSkill.text);
        Assert.Equal("600", Skills[0].price.text);
        Data.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 4000);
        // The loop waits 1.1 s before each try. The three upgrades take skill 0 from level 2 to 5,
        // the top, which shows the max icon and hides the upgrade button.
        for (int i = 0; i < 3; i++)
        {
            EngineLoop.Run(1.1f);
            hero.TryUpgradeSkill(0);
        }
        Assert.Equal(5, Data.GetCharacterData(0).LevelSkill[0]);
        Assert.True(Skills[0].maxIcon.activeSelf);
        Assert.False(Skills[0].buttonUpgrade.activeSelf);

        // Subtracting the whole balance leaves 0 gold, so the skill 1 upgrade is refused and only
        // the disabled sound plays.
        Data.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, -Gold);
        hero.TryUpgradeSkill(1);
        Assert.Equal(1, Data.GetCharacterData(0).LevelSkill[1]);
        Assert.Equal("SFX UI " + (int)ESFXUI.DISABLE_SOUND, LastUiSound);

        // Hero 4 is locked, so the upgrade is refused even with 1000 gold. The unlock button's
        // colour instead leaves white within 0.1 s.
        Data.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, 1000);
        ShowHero(4);
        hero.TryUpgradeSkill(0);
        EngineLoop.Run(0.1f);
        Assert.NotEqual(Color.white, hero.buttonUnlock.GetComponent<Image>().color);
        Assert.Equal(1, Data.GetCharacterData(4).LevelSkill[0]);
        Assert.Equal(1000, Gold);
    }

    [Fact]
    public void SelectMakesTheHeroThePlayHeroAndTryStartsATrialWithTopLevelSkills()
    {
        Data.UnlockCharacter(1);
        OpenHeroScreen();
        ShowHero(1);
        // Selecting hero 1 saves it as the play hero, writes it to GameplayConstructor, hides the
        // select button and clears hero 0's selected icon.
        hero.SelectMainCharacter();
        Assert.Equal(1, Data.SelectedPlayCharacter.HeroID);
        Assert.Equal(1, ScriptableObjectData.GameplayConstructor.HeroID);
        Assert.False(hero.buttonSelect.activeSelf);
        Assert.False(hero.listVisualCharacterInfo[0].iconSelected.activeSelf);

        ShowHero(8);
        // Trying hero 8 sets the run's mode and hero but keeps hero 1 as the saved play hero.
        hero.TryCharacter();
        Assert.Equal(GameMode.TRYCHARACTER, ScriptableObjectData.GameplayConstructor.GameMode);
        Assert.Equal(8, ScriptableObjectData.GameplayConstructor.HeroID);
        Assert.Equal(1, Data.SelectedPlayCharacter.HeroID);
        // Health for the trial is the hero's Health plus 2. Skills use SkillDataLevel[4], the
        // fifth and top level.
        Assert.Equal(2 + Data.GetCharacterData(8).Health, ScriptableObjectData.MainCharacterData.Health);
        var topLevel = Skills[2].manualSkillData.SkillDataLevel[4];
        Assert.Equal(topLevel.Cooldown, ScriptableObjectData.MainCharacterData.ListSkill[2].Cooldown);
        Assert.Equal(topLevel.Duration, ScriptableObjectData.MainCharacterData.ListSkill[2].Duration);

        // After 3.6 s the hero screen is no longer showing and a loading cover exists.
        EngineLoop.Run(3.6f);
        Assert.False(hero.isShowing);
        Assert.NotNull(Object.FindObjectOfType<LoadingCover>());
    }

    [Fact]
    public void NewHeroBadgesFollowAvailabilityEachTimeTheScreenOpens()
    {
        OpenHeroScreen();
        // The badge is a child of the icon named "Hero 1 New". It shows for locked hero 1 and is
        // hidden for owned hero 0.
        GameObject badge = carousel.listIconTransform[1].Find("Hero 1 New").gameObject;
        Assert.True(badge.activeSelf);
        Assert.False(carousel.listIconTransform[0].Find("Hero 0 New").gameObject.activeSelf);

        // After hero 1 is unlocked, leaving the screen and opening it again hides the same badge
        // object, so badges are worked out again on every open.
        Data.UnlockCharacter(1);
        Open<CanvasMainMenu>(EMenuCanvas.MAINMENU);
        Open<CanvasHero>(EMenuCanvas.CHARACTER);
        Assert.False(badge.activeSelf);
    }
}
