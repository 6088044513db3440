/*
 * Builds the leaderboard screen's object tree in code and also builds the three row prefabs that
 * its panels instantiate at run time. BuildLeaderBoard first creates the persistent LB Manager,
 * then fills the leaderboard canvas in this order: the main panel with its scroll list, the user's
 * own rank row, the reset text, the reward tiers panel, the buttons, and last the reward popup on
 * the main canvas. Each component's parts are handed over through SceneKit.Set under a name
 * string, so each string must match the name the component uses. The prefab builders reuse
 * PlayerRankRow, ItemVisual and Medals, so instantiated rows and the in-scene user row share one
 * layout.
 */
using System.Collections.Generic;
using LeaderBoardSystem;
using LeaderBoardSystem.Ui;
using LeaderBoardSystem.Ui.Test;
using Publish;
using Publish.Common;
using UI.Common.Popups;
using UIControlder;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The leaderboard's panels on its canvas (the ranked list, the user's own row, the reset countdown, the reward
/// tiers panel and the test buttons), the manager that keeps the rank data, and the reward popup; with the row
/// prefabs they instantiate: "Prefabs/Leaderboard/Player Rank Row", "Prefabs/Leaderboard/Reward Row" and
/// "Prefabs/Items/Item Visual".
/// </summary>
public static partial class MainScene
{
    /// <summary>
    /// Resources.Load below reads these paths, and BuildPlayerRankRowPrefab, BuildRewardRowPrefab
    /// and BuildItemVisualPrefab make the objects for them; Resources.Load returns null if nothing
    /// is stored at a path.
    /// </summary>
    public const string PlayerRankRowPath = "Prefabs/Leaderboard/Player Rank Row";
    public const string RewardRowPath = "Prefabs/Leaderboard/Reward Row";
    public const string ItemVisualPath = "Prefabs/Items/Item Visual";

    /// <summary>
    /// Needs its trailing slash, because sprite names such as "Default Avatar" and "Rank 1" are
    /// appended to it directly.
    /// </summary>
    private const string LeaderBoardArt = "Texture/Leaderboard/";
    /// <summary>
    /// Medals loads ranks 1 to this value, so its list has three entries, with index 0 holding the
    /// rank 1 medal.
    /// </summary>
    private const int MedalCount = 3;
    /// <summary>
    /// Every reward row prefab gets exactly this many item slots, named "Item 0" to "Item 2".
    /// </summary>
    private const int RewardRowItemCount = 3;

    static partial void BuildLeaderBoard(Context context)
    {
        // Kept for the whole run, so it is listening when the sign-in result arrives.
        GameObject manager = SceneKit.Node("LB Manager");
        manager.AddComponent<LBManager>();
        manager.AddComponent<DontDestroyOnLoadScript>();

        // context.LeaderBoard is assigned in BuildMenus, so BuildMenus must run before this or
        // this line throws a NullReferenceException.
        Transform root = context.LeaderBoard.transform;
        var panel = SceneKit.Ui<LBPanelUi>("Panel LeaderBoard", root);
        // The loading node is created inactive, so the panel starts without it showing.
        SceneKit.Set(panel, "loading", SceneKit.Inactive(SceneKit.UiNode("Loading", panel.transform)));

        // The list follows the usual ScrollRect tree of Scroll View, Viewport and Content.
        var scrollRect = SceneKit.Ui<ScrollRect>("Scroll View", panel.transform);
        GameObject viewport = SceneKit.UiNode("Viewport", scrollRect.transform);
        var listContainer = (RectTransform)SceneKit.UiNode("Content", viewport.transform).transform;
        listContainer.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 10f;
        // Without this assignment the scroll view has no content to move, so dragging would not
        // scroll the rows.
        scrollRect.content = listContainer;
        SceneKit.Set(panel, "scrollRect", scrollRect);
        SceneKit.Set(panel, "listContainer", listContainer);
        // UpdateScrollSize goes on the same Content object as the layout group that stacks the
        // rows 10 units apart.
        SceneKit.Set(panel, "updateScrollSize", listContainer.gameObject.AddComponent<UpdateScrollSize>());
        SceneKit.Set(panel, "playerRankRowPrefab", Resources.Load<GameObject>(PlayerRankRowPath));

        // The user's own row comes from the same builder as the ranked rows, so it has the same
        // fields, medals and 900 by 120 size.
        SceneKit.Set(panel, "useRankUi", PlayerRankRow("User Rank", panel.transform));
        SceneKit.Set(panel, "resetTimeText", SceneKit.Ui<Text>("Text Reset Time", panel.transform));
        // The reward panel is parented to the canvas root, not to this panel, so it is the panel's
        // sibling and only referenced by it.
        SceneKit.Set(panel, "panelRewardList", BuildLBRewardPanel(root).transform);
        // The daily reward panel is not built here: it comes from context.DailyLoginReward, which
        // must already exist.
        SceneKit.Set(panel, "panelDailyReward", context.DailyLoginReward.transform);

        LeaderBoardButton(panel.transform, "Button Reward", "Rewards", panel.ShowRewardPanel);
        LeaderBoardButton(panel.transform, "Button Daily Reward", "Daily Reward", panel.ShowDailyReward);
        // SwitchToCanvas takes an int, hence the cast of the enum value.
        LeaderBoardButton(panel.transform, "Button Back", "Back", () => context.LeaderBoard.SwitchToCanvas((int)EMenuCanvas.MAINMENU));

        var testButton = SceneKit.Ui<LBTestButton>("Test Buttons", panel.transform);
        LeaderBoardButton(testButton.transform, "Button Push Score", "Push Score", testButton.PushScore);
        LeaderBoardButton(testButton.transform, "Button Show LB", "Google Play Leaderboard", testButton.ShowLb);

        // Built last and placed on the main canvas rather than on the leaderboard canvas.
        BuildShowRewardPopup(context);
    }

    /// <summary>The reward tiers, shown over the leaderboard through the screen cover.</summary>
    private static LBRewardPanel BuildLBRewardPanel(Transform parent)
    {
        var rewardPanel = SceneKit.Ui<LBRewardPanel>("Panel Reward", parent);
        GameObject viewport = SceneKit.UiNode("Viewport", SceneKit.UiNode("Scroll View", rewardPanel.transform).transform);
        var container = (RectTransform)SceneKit.UiNode("Content", viewport.transform).transform;
        container.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 10f;
        SceneKit.Set(rewardPanel, "container", container);
        SceneKit.Set(rewardPanel, "updateScrollSize", container.gameObject.AddComponent<UpdateScrollSize>());
        SceneKit.Set(rewardPanel, "rowPrefab", Resources.Load<GameObject>(RewardRowPath));
        SceneKit.Set(rewardPanel, "resetTimeText", SceneKit.Ui<Text>("Text Reset Time", rewardPanel.transform));
        LeaderBoardButton(rewardPanel.transform, "Button Close", "Close", rewardPanel.Close);
        // Hidden when built; the main panel's Rewards button and this panel's Close button are its
        // only ways in and out.
        rewardPanel.gameObject.SetActive(false);
        return rewardPanel;
    }

    /// <summary>The popup that lists rewarded items; hidden until its receiver on the canvas shows it through the screen cover.</summary>
    private static void BuildShowRewardPopup(Context context)
    {
        var popup = SceneKit.Ui<ShowRewardPopup>("Show Reward Popup", context.Canvas);
        SceneKit.Set(popup, "textTitle", SceneKit.Ui<Text>("Text Title", popup.transform));
        // The title is fixed here, while the content text is left for the popup to fill.
        SceneKit.Get<Text>(popup, "textTitle").text = "Reward";
        SceneKit.Set(popup, "textContent", SceneKit.Ui<Text>("Text Content", popup.transform));
        // Both buttons get null listeners, so LeaderBoardButton adds none and the popup wires them
        // itself.
        SceneKit.Set(popup, "btnClose", LeaderBoardButton(popup.transform, "Button Close", "X", null));
        SceneKit.Set(popup, "btnConfirm", LeaderBoardButton(popup.transform, "Button Confirm", "OK", null));
        GameObject container = SceneKit.UiNode("Reward Container", popup.transform);
        container.AddComponent<HorizontalLayoutGroup>().spacing = 10f;
        SceneKit.Set(popup, "rewardContainer", container.transform);
        // Starts as an empty list for the item visuals the popup creates from rewardUiPrefab.
        SceneKit.Set(popup, "rewardUiList", new List<ItemVisualUi>());
        SceneKit.Set(popup, "rewardUiPrefab", Resources.Load<GameObject>(ItemVisualPath));
        popup.gameObject.SetActive(false);
        // The receiver sits on the always-present canvas, so something still holds the popup while
        // the popup itself is inactive.
        SceneKit.Set(context.Canvas.gameObject.AddComponent<RewardPopupReceiver>(), "showRewardPopup", popup);
    }

    /// <summary>The "Prefabs/Leaderboard/Player Rank Row" prefab: one ranked player.</summary>
    public static GameObject BuildPlayerRankRowPrefab()
    {
        // A null parent makes the row a root object, as a prefab needs.
        return PlayerRankRow("Player Rank Row", null).gameObject;
    }

    /// <summary>The "Prefabs/Leaderboard/Reward Row" prefab: a tier's rank range or medal and its items.</summary>
    public static GameObject BuildRewardRowPrefab()
    {
        var row = SceneKit.Ui<LBRewardRowUi>("Reward Row", null);
        ((RectTransform)row.transform).sizeDelta = new Vector2(900f, 140f);
        GameObject items = SceneKit.UiNode("Items", row.transform);
        items.AddComponent<HorizontalLayoutGroup>().spacing = 10f;
        var slots = new List<ItemVisualUi>();
        for (int i = 0; i < RewardRowItemCount; i++)
        {
            slots.Add(ItemVisual("Item " + i, items.transform));
        }
        SceneKit.Set(row, "rewardVisualList", slots);
        SceneKit.Set(row, "rankText", SceneKit.Ui<Text>("Text Rank", row.transform));
        SceneKit.Set(row, "rankImage", SceneKit.Ui<Image>("Image Rank", row.transform));
        // Converted to an array for this row, while PlayerRankRow passes the List itself.
        SceneKit.Set(row, "rankSprites", Medals().ToArray());
        return row.gameObject;
    }

    /// <summary>The "Prefabs/Items/Item Visual" prefab: an item's icon and amount.</summary>
    public static GameObject BuildItemVisualPrefab()
    {
        return ItemVisual("Item Visual", null).gameObject;
    }

    private static LBPlayerRankUi PlayerRankRow(string name, Transform parent)
    {
        var row = SceneKit.Ui<LBPlayerRankUi>(name, parent);
        ((RectTransform)row.transform).sizeDelta = new Vector2(900f, 120f);
        SceneKit.Set(row, "userIcon", SceneKit.Ui<Image>("Avatar", row.transform));
        SceneKit.Set(row, "defaultAvatar", Resources.Load<Sprite>(LeaderBoardArt + "Default Avatar"));
        SceneKit.Set(row, "userNameText", SceneKit.Ui<Text>("Text Name", row.transform));
        SceneKit.Set(row, "userRankText", SceneKit.Ui<Text>("Text Rank", row.transform));
        SceneKit.Set(row, "userScoreText", SceneKit.Ui<Text>("Text Score", row.transform));
        SceneKit.Set(row, "rankIconImage", SceneKit.Ui<Image>("Image Rank", row.transform));
        // Each call to Medals loads a fresh list, so rows do not share one list object.
        SceneKit.Set(row, "rankIconSprites", Medals());
        return row;
    }

    private static ItemVisualUi ItemVisual(string name, Transform parent)
    {
        var item = SceneKit.Ui<ItemVisualUi>(name, parent);
        ((RectTransform)item.transform).sizeDelta = new Vector2(120f, 120f);
        SceneKit.Set(item, "itemIcon", SceneKit.Ui<Image>("Icon", item.transform));
        SceneKit.Set(item, "itemValueText", SceneKit.Ui<Text>("Text Value", item.transform));
        return item;
    }

    /// <summary>The medals of ranks 1 to 3.</summary>
    private static List<Sprite> Medals()
    {
        var medals = new List<Sprite>();
        for (int rank = 1; rank <= MedalCount; rank++)
        {
            // For rank 2 this loads "Texture/Leaderboard/Rank 2"; a missing sprite leaves a null
            // entry at that index.
            medals.Add(Resources.Load<Sprite>(LeaderBoardArt + "Rank " + rank));
        }
        return medals;
    }

    /// <summary>A labelled button (an Image with a Button and a Text child); onClick may be null when the owner wires it.</summary>
    private static Button LeaderBoardButton(Transform parent, string name, string label, UnityAction onClick)
    {
        GameObject go = SceneKit.UiNode(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // Skipping null means the button has no listener until its owner adds one.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        // The label is always a child named "Text".
        SceneKit.Ui<Text>("Text", go.transform).text = label;
        return button;
    }
}
