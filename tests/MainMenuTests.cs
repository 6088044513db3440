/*
 * Drives the main scene through EngineLoop and checks the behaviour the main menu shows: its
 * delayed first appearance, canvas switching, the hard-mode gate, the quit popup, settings,
 * stamina regeneration and the ScreenCover overlays. Each test loads the scene, advances simulated
 * time in measured steps, then reads canvas state, saved data or captured log text. The Canvas
 * helper finds a menu by type in CanvasController.Instance.listCanvas, so every menu must already
 * be registered there when a test reads it.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using Publish;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// First() throws if no canvas of type T is registered, so a missing menu fails the test at
    /// lookup instead of later on a null.
    /// </summary>
    private static T Canvas<T>() where T : MenuCanvas => CanvasController.Instance.listCanvas.OfType<T>().First();

    [Fact]
    public void GameStartsWithItsDataAndSignInAndShowsTheMainMenuSixTenthsLater()
    {
        SceneManager.LoadScene(GameScene.MAIN);
        // 0.55 s is just short of the delay the test name gives; the menu must still be inactive
        // here and become active within the next 0.1 s.
        EngineLoop.Run(0.55f);
        var mainMenu = Canvas<CanvasMainMenu>();
        Assert.False(mainMenu.gameObject.activeSelf);

        EngineLoop.Run(0.1f);

        Assert.True(mainMenu.gameObject.activeSelf);
        Assert.Contains("Play", mainMenu.GetComponentsInChildren<Text>().Select(text => text.text));
        Assert.NotNull(Object.FindObjectOfType<GameInit>());
        // A fresh start is expected to hold exactly GameConfig.INIT_GOLD, so earlier tests must
        // not carry their gold over.
        Assert.Equal(GameConfig.INIT_GOLD, Gold);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void SwitchToCanvasShowsTheAskedOneAfterItsDelayAndHidesTheShowingOneAtTheEndOfItsClip()
    {
        LoadMain();
        var mainMenu = Canvas<CanvasMainMenu>();
        var setting = Canvas<CanvasSetting>();

        mainMenu.SwitchToCanvas((int)EMenuCanvas.SETTING);
        // After 0.2 s the main menu has stopped counting as showing but is still active, because
        // it stays visible until its own clip ends.
        EngineLoop.Run(0.2f);
        Assert.False(mainMenu.isShowing);
        Assert.True(mainMenu.gameObject.activeSelf);
        Assert.False(setting.gameObject.activeSelf);

        // By 0.35 s in total the swap is complete, and the asset canvas is expected to show
        // alongside the settings canvas.
        EngineLoop.Run(0.15f);
        Assert.False(mainMenu.gameObject.activeSelf);
        Assert.True(setting.gameObject.activeSelf);
        Assert.True(Canvas<CanvasAsset>().gameObject.activeSelf);
    }

    [Fact]
    public void MainMenuGuardsHardModeShowsTheHeroBadgeGrantsVideoRewardsAndLogs()
    {
        LoadMain();
        var mainMenu = Canvas<CanvasMainMenu>();
        GameplayConstructor constructor = ScriptableObjectData.GameplayConstructor;

        // With HighStage below 3 the request is refused: only the toast appears and the game mode
        // stays NORMAL.
        mainMenu.PrepareForTheRun(true);
        Assert.Equal("Reach stage 3 to unlock Hard Mode", ToastText);
        Assert.Equal(GameMode.NORMAL, constructor.GameMode);

        // A HighStage of exactly 3 is enough, so the second request switches to HARD and opens the
        // POWERUP canvas within 0.35 s.
        Data.GameStatistics.HighStage = 3;
        mainMenu.PrepareForTheRun(true);
        EngineLoop.Run(0.35f);
        Assert.Equal(GameMode.HARD, constructor.GameMode);
        Assert.True(CanvasController.Instance.listCanvas.Single(canvas => canvas.thisCanvas == EMenuCanvas.POWERUP).gameObject.activeSelf);

        Assert.True(SceneKit.Get<RectTransform>(mainMenu, "newNoti").gameObject.activeSelf);
        int gold = Gold;
        int stamina = Data.PlayerInGameAsset.Stamina;
        // Each video call is expected to add its reward from the constructor once and hide its
        // button, which blocks a second claim.
        mainMenu.ShowAdsToGetGold();
        mainMenu.ShowAdsToGetStamina();
        Assert.Equal(gold + constructor.VideoGoldReward, Gold);
        Assert.Equal(stamina + constructor.VideoStaminaReward, Data.PlayerInGameAsset.Stamina);
        Assert.False(SceneKit.Get<GameObject>(mainMenu, "videoGoldButton").activeSelf);
        Assert.False(SceneKit.Get<GameObject>(mainMenu, "videoStaminaButton").activeSelf);

        string log = CaptureLog(() =>
        {
            mainMenu.LogPassStage();
            mainMenu.LogTimePass();
        });
        Assert.Contains("Time_Pass_Stage_2 seconds=120", log);
        // Split returns one more piece than there are separators, so subtracting 1 counts the
        // "Time_Pass_Stage_" entries; exactly two are expected across the two log calls.
        Assert.Equal(2, log.Split("Time_Pass_Stage_").Length - 1);
    }

    [Fact]
    public void BackInTheMainMenuOpensTheQuitPopupATenthLaterAndQuitKeepsAClaimForTheNextStart()
    {
        LoadMain();
        // 600 meets the first main-quest target, so ClaimQuestReward(0) succeeds; gold is read
        // after the claim so the final check covers only the quit and restart.
        Data.GameStatistics.DistanceRunAGame = 600;
        Canvas<CanvasQuest>().ClaimQuestReward(0);
        int gold = Gold;
        Transform popup = Canvas<CanvasMainMenu>().transform.Find("Popup Quit Game");

        EngineLoop.PressKey(KeyCode.Escape);
        // A single step is too soon: the popup should show only after about a tenth of a second.
        EngineLoop.Step();
        Assert.False(popup.gameObject.activeSelf);
        EngineLoop.Run(0.12f);
        Assert.True(popup.gameObject.activeSelf);
        popup.Find("Button Close").GetComponent<Button>().onClick.Invoke();
        Assert.False(popup.gameObject.activeSelf);

        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.Run(0.12f);
        popup.Find("Button Quit").GetComponent<Button>().onClick.Invoke();
        // Quit is expected to end the application only through the popup's Quit button, not
        // through the first Escape.
        Assert.True(Application.StandInHasQuit);

        NewRun();
        LoadMain();
        // After NewRun and a fresh load the claim must have persisted, leaving quest 0 at target
        // index 1 and the gold unchanged.
        Assert.Equal(1, Data.MainQuestData.listMainQuestStatus[0].CurrentTargetIndex);
        Assert.Equal(gold, Gold);
    }

    [Fact]
    public void SettingTogglesChangeAndSaveTheirSettingsAndTheLanguageSwitchesTheTexts()
    {
        LoadMain();
        var setting = Canvas<CanvasSetting>();
        // Leaving for QUEST and coming back, 0.4 s each way, makes the settings canvas refresh its
        // version text and toggles on re-entry.
        setting.SwitchToCanvas((int)EMenuCanvas.QUEST);
        EngineLoop.Run(0.4f);
        setting.SwitchToCanvas((int)EMenuCanvas.SETTING);
        EngineLoop.Run(0.4f);
        Assert.Equal("Version: 1.0", setting.textVersion.text);
        Assert.True(setting.toggleLanguage.isOn);

        setting.toggleMusic.isOn = false;
        setting.toggleSound.isOn = false;
        setting.toggleVibrate.isOn = false;
        // Each toggle change is expected to write gameSetting.json at once, since the file is read
        // right afterwards with no save call in between.
        setting.toggleLanguage.isOn = false;

        var saved = JsonMapper.ToObject<GameSettingData>(File.ReadAllText(Path.Combine(DataPath, "gameSetting.json")));
        Assert.False(saved.musicOn || saved.soundOn || saved.vibrateOn || saved.engOn);
        // Turning the language toggle off stores "VIE" as the current language.
        Assert.Equal("VIE", saved.currentLanguage);
        Assert.False(SoundManager.musicOn || SoundManager.soundOn || SoundManager.vibrateOn);
        Canvas<CanvasMainMenu>().PrepareForTheRun(true);
        // Both the toast and the daily-quest refresh text must come back in the "VIE" language,
        // which shows that already-built UI is redrawn as well as new text.
        Assert.Equal("Đạt màn 3 để mở khóa chế độ Khó", ToastText);
        Assert.Equal("Mỗi ngày có một nhiệm vụ mới", Canvas<CanvasQuest>().refreshDailyQuest.text);
    }

    [Fact]
    public void StaminaComesBackOnePer300SecondsAwayAndOnlineWhileBelowFive()
    {
        LoadMain();
        // Taking 4 stamina from the starting amount leaves the player below the limit, so
        // regeneration can run.
        Data.PlayerInGameAsset.ModifyAsset(AssetId.STAMINA_ID, -4);
        // 840 s away holds two whole 300 s periods, with 240 s left over, so the reload is
        // expected to add 2 and reach 3.
        Data.GameStatistics.LastLogin = DateTime.Now.AddSeconds(-840);

        SceneManager.LoadScene(GameScene.MAIN);
        EngineLoop.Run(1f);
        Assert.Equal(3, Data.PlayerInGameAsset.Stamina);

        Data.GameStatistics.LastLogin = DateTime.Now.AddSeconds(-310);
        // 310 s holds one whole period, so regaining focus adds 1 and reaches 4.
        EngineLoop.SendApplicationFocus(true);
        Assert.Equal(4, Data.PlayerInGameAsset.Stamina);

        // A timeScale of 30 speeds up game time so the online timer can grant the last point in a
        // short run; the result is expected to reach 5 and go no higher.
        Time.timeScale = 30f;
        EngineLoop.Run(20f);
        Assert.Equal(5, Data.PlayerInGameAsset.Stamina);
    }

    [Fact]
    public void ScreenCoverShowsToastsTheProcessCoverTheLoadingFadeAndStackedPopups()
    {
        LoadMain();
        ScreenCover.ShowToast("Saved");
        Assert.Equal("Saved", ToastText);
        // Just over 2 s is expected to be long enough for the toast to destroy itself.
        EngineLoop.Run(2.05f);
        Assert.Null(Object.FindObjectOfType<ToastMessage>());

        ScreenCover.EnableProcessCover(true);
        EngineLoop.Run(2.05f);
        Assert.Equal("Please wait a second.", Object.FindObjectOfType<ProcessCover>().GetComponentInChildren<Text>().text);
        // While the process cover is up, ApplicationHandler.IsAllowBack is false, so Escape cannot
        // leave the screen; hiding the cover sets it back to true.
        Assert.False(ApplicationHandler.IsAllowBack);
        ScreenCover.EnableProcessCover(false);
        Assert.True(ApplicationHandler.IsAllowBack);

        int loads = 0;
        var loadingImage = SceneKit.Get<Image>(Object.FindObjectOfType<ScreenCover>().transform.Find("Loading Cover").GetComponent<LoadingCover>(), "loadingImage");
        // The loading image is set to the default sprite first, so the final Assert.Same shows the
        // cover puts that sprite back after any change it makes.
        Sprite defaultImage = loadingImage.sprite = Resources.Load<Sprite>("Loading Image/Loading Default");
        ScreenCover.ShowLoading(() => loads++);
        var fade = Object.FindObjectOfType<LoadingCover>().GetComponentInChildren<CanvasGroup>();
        EngineLoop.Run(0.3f);
        // The callback must not run within 0.3 s but must run exactly once by 0.5 s, so it is
        // called while the screen is fully covered.
        Assert.Equal(0, loads);
        EngineLoop.Run(0.2f);
        Assert.Equal(1, loads);
        EngineLoop.Run(0.6f);
        Assert.Equal(0f, fade.alpha);
        // By 1.1 s the fade has reached alpha 0 and the loading cover has destroyed itself.
        Assert.Null(Object.FindObjectOfType<LoadingCover>());
        Assert.Same(defaultImage, loadingImage.sprite);

        var cover = SceneKit.Get<Canvas>(Object.FindObjectOfType<ScreenCover>(), "coverCanvas");
        RectTransform first = SceneKit.UiNode("First", null).GetComponent<RectTransform>();
        RectTransform second = SceneKit.UiNode("Second", null).GetComponent<RectTransform>();
        ScreenCover.ShowUiElement(new UiElementShowUp(first, true));
        ScreenCover.ShowUiElement(new UiElementShowUp(second, true));
        // With two stacked popups the cover sits at sortingOrder 3, just under the second popup at
        // 4, so only the top popup is above the dim.
        Assert.Equal(3, cover.sortingOrder);
        Assert.Equal(4, second.GetComponent<Canvas>().sortingOrder);

        ScreenCover.ShowUiElement(new UiElementShowUp(second, false));
        Assert.False(second.gameObject.activeSelf);
        // Hiding the top popup drops the cover back to 1, under the first popup; hiding the last
        // one turns the cover off.
        Assert.Equal(1, cover.sortingOrder);
        ScreenCover.ShowUiElement(new UiElementShowUp(first, false));
        Assert.False(cover.enabled);

        // A popup shown outside the stack takes the cover away when it hides.
        ScreenCover.ShowUiElement(new UiElementShowUp(second, true, false));
        Assert.Equal(99, cover.sortingOrder);
        ScreenCover.ShowUiElement(new UiElementShowUp(second, false, false));
        Assert.False(cover.enabled);
    }
}
