using System;
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DailyRewardTests : GameTest
{
    private static CanvasDailyLoginReward Panel => Object.FindObjectOfType<CanvasDailyLoginReward>();

    private static CanvasRewardNotification Notification => Object.FindObjectOfType<CanvasRewardNotification>();

    /// <summary>
    /// Reads the child named Panel, so it is false while the component's own object is active but
    /// the board is still hidden.
    /// </summary>
    private static bool BoardShown(CanvasDailyLoginReward panel) => panel.transform.Find("Panel").gameObject.activeSelf;

    /// <summary>Makes the last claim yesterday's and opens the panel again, as the leaderboard's button does.</summary>
    private static void NextDay(CanvasDailyLoginReward panel)
    {
        Data.GameStatistics.ServerTimeStamp = DateTime.Now.AddDays(-1);
        panel.gameObject.SetActive(true);
        EngineLoop.Run(1.1f);
    }

    [Fact]
    public void ANewDayOpensThePanelAfterASecondAndAClaimGrantsThatDayUntilTheWeekStartsAgain()
    {
        SceneManager.LoadScene(GameScene.MAIN);
        // 0.9 and then 0.2 seconds straddle the one-second delay: the board is hidden just before
        // it and shown just after.
        EngineLoop.Run(0.9f);
        CanvasDailyLoginReward panel = Panel;
        Assert.False(BoardShown(panel));
        EngineLoop.Run(0.2f);
        Assert.True(BoardShown(panel));
        var days = SceneKit.Get<List<Image>>(panel, "listRewardButton");
        Assert.Same(Resources.Load<Sprite>("Texture/Daily Reward/Available"), days[0].sprite);
        Assert.Equal(days[0].transform.localPosition, SceneKit.Get<Transform>(panel, "particleFocus").localPosition);
        Assert.Equal("x400", SceneKit.Get<Text>(panel, "rewardClaimTextValue").text);
        int gold = Gold;

        // Confirming day 0 and then calling GetDailyReward(1) grants 200 gold. The counter then
        // holds 0, the index of the day just claimed, and the stamp becomes today.
        panel.ShowPopupConfirm(0);
        panel.GetDailyReward(1);
        EngineLoop.Run(0.4f);

        Assert.Equal(gold + 200, Gold);
        Assert.Equal(0, Data.GameStatistics.CurrentClaimedLoginReward);
        Assert.Equal(DateTime.Now.Date, Data.GameStatistics.ServerTimeStamp.Date);
        Assert.Same(Resources.Load<Sprite>("Texture/Daily Reward/Received"), days[0].sprite);
        Assert.True(SceneKit.Get<List<GameObject>>(panel, "listCheckIcon")[0].activeSelf);
        Assert.False(panel.gameObject.activeSelf);

        // In a new run on the same day the board stays hidden even after 1.5 seconds, because
        // today's claim is already stamped.
        NewRun();
        SceneManager.LoadScene(GameScene.MAIN);
        EngineLoop.Run(1.5f);
        panel = Panel;
        Assert.False(BoardShown(panel));
        Assert.Equal(0, Data.GameStatistics.CurrentClaimedLoginReward);

        // Counter 6 is the last day of the week, so the next day's claim wraps to day 0. It grants
        // another 200, gold + 400 in all, and leaves the counter at 0.
        Data.GameStatistics.CurrentClaimedLoginReward = 6;
        panel.gameObject.SetActive(false);
        NextDay(panel);
        panel.GetDailyReward(1);
        Assert.Equal(gold + 400, Gold);
        Assert.Equal(0, Data.GameStatistics.CurrentClaimedLoginReward);
    }

    [Fact]
    public void TheVideoDoublesTheRewardAFailedOneGrantsItOnceAndAMissingOneOnlyToasts()
    {
        LoadMain();
        EngineLoop.Run(0.2f);
        CanvasDailyLoginReward panel = Panel;
        int gold = Gold;

        Advertisement.StandInReady = false;
        panel.ShowAdsToGetx2Reward();
        Assert.Equal("Video not available", ToastText);
        Assert.Equal(gold, Gold);

        Advertisement.StandInReady = true;
        // A failed video still grants the single reward, gold + 200, beside the toast. The 0.4
        // seconds then let the panel close.
        Advertisement.StandInResult = ShowResult.Failed;
        panel.ShowAdsToGetx2Reward();
        Assert.Equal("Rewared Video Ad Failed", ToastText);
        Assert.Equal(gold + 200, Gold);
        EngineLoop.Run(0.4f);

        // A finished video on the next day claims day index 1 and adds 6 stamina, which the test's
        // name calls that day's reward doubled.
        Advertisement.StandInResult = ShowResult.Finished;
        int stamina = Data.PlayerInGameAsset.Stamina;
        NextDay(panel);
        panel.ShowAdsToGetx2Reward();
        Assert.Equal(stamina + 6, Data.PlayerInGameAsset.Stamina);
        Assert.Equal(1, Data.GameStatistics.CurrentClaimedLoginReward);
    }

    [Fact]
    public void ANotifiedRewardShowsAndIsGrantedOnceOnClose()
    {
        LoadMain();
        CanvasGroup canvasGroup = SceneKit.Get<CanvasGroup>(Notification, "canvasGroup");
        Assert.False(canvasGroup.interactable);

        // The opened notification shows only on the next application focus, with its amount as
        // x500 and the icon sprite picked by its key.
        NotificationManager.Instance.OnNotificationOpened("Gold", 500);
        EngineLoop.SendApplicationFocus(true);
        Assert.True(canvasGroup.interactable);
        Assert.Equal("x500", SceneKit.Get<Text>(Notification, "rewardValue").text);
        Assert.Same(Resources.Load<Sprite>("Texture/Reward Notification/Gold"), SceneKit.Get<Image>(Notification, "rewardIcon").sprite);
        int gold = Gold;

        // Closing grants the amount once, checked after 0.4 seconds. A second close and focus
        // grant nothing more and leave the panel hidden.
        Notification.ClosePanel();
        EngineLoop.Run(0.4f);
        Assert.Equal(gold + 500, Gold);
        Assert.False(canvasGroup.interactable);
        Notification.ClosePanel();
        EngineLoop.SendApplicationFocus(true);
        Assert.Equal(gold + 500, Gold);
        Assert.False(canvasGroup.interactable);

        // The Sale Off key with amount 0 does not bring the panel up.
        NotificationManager.Instance.OnNotificationOpened("Sale Off", 0);
        EngineLoop.SendApplicationFocus(true);
        Assert.False(canvasGroup.interactable);
    }

    [Fact]
    public void ANotifiedMaterialIsGrantedOnlyWhileItsPetIsLocked()
    {
        // Opened before the scene loads, the notification is showing as soon as LoadMain returns,
        // without a focus event.
        NotificationManager.Instance.OnNotificationOpened("Material Headstone", 3);
        LoadMain();
        Assert.True(SceneKit.Get<CanvasGroup>(Notification, "canvasGroup").interactable);

        // The grant is checked right after ClosePanel, with no time run, and the stored reward key
        // is cleared to empty.
        Notification.ClosePanel();
        Assert.Equal(3, Data.PlayerInGameAsset.HeadstoneMaterial);
        Assert.Equal(string.Empty, NotificationManager.Instance.notificationRewardData.RewardKey);

        // With the dog unlocked, its bone material notification grants nothing, and the panel is
        // not showing after the close.
        Data.UnlockPet((int)EPetName.DOG);
        NotificationManager.Instance.OnNotificationOpened("Material Dog Bone", 3);
        EngineLoop.SendApplicationFocus(true);
        Notification.ClosePanel();
        Assert.Equal(0, Data.PlayerInGameAsset.DogBoneMaterial);
        Assert.False(SceneKit.Get<CanvasGroup>(Notification, "canvasGroup").interactable);
    }
}
