/*
 * Builds the daily login reward panel on the menu canvas. The panel gets an animator, the asset
 * and pet canvases, the two state sprites and a hidden board with one day button per entry of the
 * daily reward list. The confirm popup holds the claim and double-by-video buttons. The per-day
 * button, value and check-icon lists are filled in reward-list order, so index i of each belongs
 * to day i + 1. The panel is stored on the context, and the reward-notification panel is built
 * last, with the same asset and pet canvases.
 */
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The daily login reward panel (seven days and the claim popup) and the panel that grants the reward of the
/// notification that opened the game.
/// </summary>
public static partial class MainScene
{
    public const string DailyLoginRewardController = "Animators/Daily Login Reward";

    private const string DailyRewardArt = "Texture/Daily Reward/";

    /// <summary>
    /// Active with the scene so that its OnEnable checks the day; its board stays hidden until
    /// OpenDailyRewardPanel raises activatePanelEvent, and its hide clip ends by deactivating it.
    /// </summary>
    static partial void BuildDailyLoginReward(Context context)
    {
        var panel = SceneKit.Ui<CanvasDailyLoginReward>("Canvas Daily Reward", context.Canvas);
        SceneKit.AddAnimator(panel.gameObject, DailyLoginRewardController);
        SceneKit.Set(panel, "canvasAsset", context.Asset);
        SceneKit.Set(panel, "canvasPet", context.Pet);
        SceneKit.Set(panel, "rewardReceivedSprite", Resources.Load<Sprite>(DailyRewardArt + "Received"));
        SceneKit.Set(panel, "availableRewardSprite", Resources.Load<Sprite>(DailyRewardArt + "Available"));

        // Created inactive, and the panel gets no direct reference to it: the listener below is
        // the only thing in this code that shows it.
        GameObject board = SceneKit.Inactive(SceneKit.UiNode("Panel", panel.transform));
        var activatePanelEvent = new UnityEvent();
        activatePanelEvent.AddListener(() => board.SetActive(true));
        SceneKit.Set(panel, "activatePanelEvent", activatePanelEvent);

        var buttons = new List<Image>();
        var values = new List<Text>();
        var checkIcons = new List<GameObject>();
        List<DailyRewardEntry> rewards = ScriptableObjectData.DailyReward.listReward;
        for (int i = 0; i < rewards.Count; i++)
        {
            // A per-iteration copy, so each day's click handler passes its own index; capturing i
            // would hand every button the count reached after the loop.
            int day = i;
            // The same name labels the node and picks the icon art, as in "Texture/Daily
            // Reward/Day 1".
            string name = "Day " + (i + 1);
            var dayButton = SceneKit.Ui<Image>(name, board.transform);
            dayButton.gameObject.AddComponent<ButtonDay>();
            dayButton.sprite = Resources.Load<Sprite>(DailyRewardArt + "Day");
            dayButton.raycastTarget = false;
            // Buttons sit 120 apart around the board's centre: i = 0 gives x = -360, i = 3 gives
            // 0, i = 6 gives 360.
            dayButton.transform.localPosition = new Vector3(120f * (i - 3), 0f, 0f);
            dayButton.gameObject.AddComponent<Button>().onClick.AddListener(() => panel.ShowPopupConfirm(day));
            SceneKit.Ui<Image>("Reward Icon", dayButton.transform).sprite = Resources.Load<Sprite>(DailyRewardArt + name);
            var value = SceneKit.Ui<Text>("Reward Value", dayButton.transform);
            value.text = rewards[i].value.ToString();
            buttons.Add(dayButton);
            values.Add(value);
            // One hidden check icon per day, kept in the same order as the buttons and values.
            checkIcons.Add(SceneKit.Inactive(SceneKit.UiNode("Check Icon", dayButton.transform)));
        }
        SceneKit.Set(panel, "listRewardButton", buttons);
        SceneKit.Set(panel, "listRewardValue", values);
        SceneKit.Set(panel, "listCheckIcon", checkIcons);

        // The focus particles start inactive; the panel receives only their transform.
        var particleFocus = SceneKit.Ui<ParticleSystem>("Particle Focus", board.transform);
        particleFocus.gameObject.SetActive(false);
        SceneKit.Set(panel, "particleFocus", particleFocus.transform);
        SceneKit.Ui<Button>("Button Close", board.transform).onClick.AddListener(panel.CloseDailyRewardPanel);

        GameObject confirmPanel = SceneKit.UiNode("Confirm Panel", panel.transform);
        SceneKit.Set(panel, "confirmPanel", confirmPanel);
        SceneKit.Set(panel, "rewardClaimImage", SceneKit.Ui<Image>("Reward Claim Icon", confirmPanel.transform));
        SceneKit.Set(panel, "rewardClaimTextValue", SceneKit.Ui<Text>("Reward Claim Value", confirmPanel.transform));
        // Claim passes 1 to GetDailyReward, while the video button goes through
        // ShowAdsToGetx2Reward instead.
        SceneKit.Ui<Button>("Button Claim", confirmPanel.transform).onClick.AddListener(() => panel.GetDailyReward(1));
        SceneKit.Ui<Button>("Button Video x2", confirmPanel.transform).onClick.AddListener(panel.ShowAdsToGetx2Reward);
        // Hidden only after its icon, value and buttons have been built and handed to the panel.
        confirmPanel.SetActive(false);

        context.DailyLoginReward = panel;
        BuildRewardNotification(context);
    }

    /// <summary>
    /// Always active so that its Start reads the notification; with no reward it stays transparent and
    /// ignores input. Its hide clip ends by calling DeactivatePanel.
    /// </summary>
    private static void BuildRewardNotification(Context context)
    {
        var panel = SceneKit.Ui<CanvasRewardNotification>("Canvas Reward Notification", context.Canvas);
        // Shares the animator controller named by SaleOffPanelController rather than the daily
        // reward one.
        SceneKit.AddAnimator(panel.gameObject, SaleOffPanelController);
        // The CanvasGroup is added here and handed to the panel, which uses it to stay transparent
        // and ignore input.
        SceneKit.Set(panel, "canvasGroup", panel.gameObject.AddComponent<CanvasGroup>());
        SceneKit.Set(panel, "canvasAsset", context.Asset);
        SceneKit.Set(panel, "canvasPet", context.Pet);
        SceneKit.Set(panel, "rewardIcon", SceneKit.Ui<Image>("Reward Icon", panel.transform));
        SceneKit.Set(panel, "rewardValue", SceneKit.Ui<Text>("Reward Value", panel.transform));
        SceneKit.Ui<Button>("Button Claim", panel.transform).onClick.AddListener(panel.ClosePanel);
    }
}
