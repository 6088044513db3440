/*
 * Tests of the leaderboard: sign-in, score reporting, paged rank lists, rank-change events, the
 * daily reward payout and reset, the reward panel, and the reward popup. Scores are seeded into
 * PlayGamesPlatform before LoadMain so the manager reads them on start. LoadWithSavedRank instead
 * writes an LBUserData file first, so the manager starts from that saved record. The tests then
 * drive LBManager through MessageBroker events or direct calls. They read the UI back through
 * helpers that skip inactive rows and return null for hidden texts and medals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvents;
using GooglePlayGames;
using Inventory;
using LeaderBoardSystem;
using LeaderBoardSystem.Models;
using LeaderBoardSystem.Ui;
using Publish;
using Publish.Common;
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LeaderboardTests : GameTest
{
    /// <summary>
    /// Every seeded score goes to this board id.
    /// </summary>
    private const string Board = "LEADERBOARD_ID_PLACEHOLDER";

    private static LBManager Manager => Singleton<LBManager>.Instance;

    private static int PowerUps(EPowerUp powerUp) => Data.BoughtPowerUpData.GetPowerUpItemValue(powerUp);

    /// <summary>
    /// Waits only 0.5 s, so the first page is shown but the one-second merge of the next page has
    /// not happened yet.
    /// </summary>
    private static LBPanelUi OpenLeaderBoard() => Open<LBPanelUi>(EMenuCanvas.LEADERBOARD, 0.5f);

    /// <summary>The shown rows under a list container, in order.</summary>
    private static List<T> Rows<T>(Transform container) where T : Component
    {
        // Inactive rows are skipped, so rows not in use don't count toward the totals.
        return Enumerable.Range(0, container.childCount).Select(container.GetChild)
            .Where(row => row.gameObject.activeSelf).Select(row => row.GetComponent<T>()).ToList();
    }

    private static string TextOf(Component row, string child)
    {
        Transform text = row.transform.Find(child);
        // A hidden text gives null, which lets tests assert that a field is not shown at all.
        return text.gameObject.activeSelf ? text.GetComponent<Text>().text : null;
    }

    /// <summary>The art's file name (placeholders are named after their path).</summary>
    private static string ArtName(Sprite sprite) => System.IO.Path.GetFileName(sprite.name);

    private static string MedalOf(Component row)
    {
        Image medal = row.transform.Find("Image Rank").GetComponent<Image>();
        // Null when the medal image is hidden, as it is for rows below the medal ranks.
        return medal.gameObject.activeSelf ? ArtName(medal.sprite) : null;
    }

    /// <summary>The items a reward row or popup shows, as "icon x value".</summary>
    private static List<string> ItemsOf(Transform container)
    {
        // Each item reads as "icon x value", for example "Gold x700".
        return Rows<ItemVisualUi>(container)
            .Select(item => ArtName(item.transform.Find("Icon").GetComponent<Image>().sprite) + " x" + TextOf(item, "Text Value")).ToList();
    }

    /// <summary>Starts a run whose saved record holds the signed-in player at rank 2.</summary>
    private static void LoadWithSavedRank(DateTime recordTime, DateTime nextReset)
    {
        // The saved record holds id "local_player", the same id sign-in gives the player, at rank
        // 2 with score 5000. The times are stored as ticks.
        var saved = new LBUserData();
        saved.userRankData.Id = "local_player";
        saved.userRankData.Rank = 2;
        saved.userRankData.Score = 5000;
        saved.RecordTime = recordTime.Ticks;
        saved.NextTimeReset = nextReset.Ticks;
        SaveLoadDataFileHeler.SaveDataToFile(saved, "/Lbdata.dat");
        LoadMain();
    }

    [Fact]
    public void SignInStoresThePlayerAndAnUnrankedPlayerPushesAStarterScore()
    {
        LoadMain();

        // With no scores seeded, the signed-in player pushes a starter score of 1 and comes back
        // at rank 1.
        LBPlayerData user = Manager.GetUserRankData();
        Assert.Equal("local_player", user.Id);
        Assert.Equal("Player", user.Name);
        Assert.Equal(1, user.Score);
        Assert.Equal(1, user.Rank);
    }

    [Fact]
    public void AReportedScoreGoesToTheServiceAndTheRankComesBack()
    {
        PlayGamesPlatform.StandInAddScore(Board, "p1", "Alice", 900000);
        PlayGamesPlatform.StandInAddScore(Board, "p2", "Bob", 400000);
        LoadMain();
        // Two higher scores put the player's starter score third.
        Assert.Equal(3, Manager.GetUserRankData().Rank);

        // After one Step the 500000 report has reached the service, which places the player
        // between Alice and Bob at rank 2.
        MessageBroker.Default.Publish(new LBEventPushUserScore(500000));
        EngineLoop.Step();

        LBPlayerData user = Manager.GetUserRankData();
        Assert.Equal(500000, user.Score);
        Assert.Equal(2, user.Rank);
    }

    [Fact]
    public void OpeningTheLeaderBoardListsTheFirstPageThenMergesTheNextOneASecondLater()
    {
        // Rivals score 1000 to 30000, and the player's starter score of 1 places it at rank 31.
        for (int i = 1; i <= 30; i++)
        {
            PlayGamesPlatform.StandInAddScore(Board, "p" + i, "Rival " + i, 1000 * i);
        }
        LoadMain();

        LBPanelUi panel = OpenLeaderBoard();
        var container = SceneKit.Get<RectTransform>(panel, "listContainer");
        List<LBPlayerRankUi> rows = Rows<LBPlayerRankUi>(container);
        // The first page has 25 rows. Rank 1 shows the "Rank 1" medal with no rank text, and rank
        // 4 (Rival 27) shows its number with no medal.
        Assert.Equal(25, rows.Count);
        Assert.Equal(new[] { "Rival 30", null, "30000", "Rank 1" },
            new[] { TextOf(rows[0], "Text Name"), TextOf(rows[0], "Text Rank"), TextOf(rows[0], "Text Score"), MedalOf(rows[0]) });
        Assert.Equal(new[] { "Rival 27", "4", null }, new[] { TextOf(rows[3], "Text Name"), TextOf(rows[3], "Text Rank"), MedalOf(rows[3]) });

        EngineLoop.Run(1f);

        rows = Rows<LBPlayerRankUi>(container);
        // A second later the next page has merged in, giving 31 rows. The last row and the fixed
        // user row both show the player at rank 31 with score 1.
        Assert.Equal(31, rows.Count);
        var userRow = SceneKit.Get<LBPlayerRankUi>(panel, "useRankUi");
        foreach (LBPlayerRankUi row in new[] { rows[30], userRow })
        {
            Assert.Equal(new[] { "Player", "31", "1" }, new[] { TextOf(row, "Text Name"), TextOf(row, "Text Rank"), TextOf(row, "Text Score") });
        }
        Assert.Matches(@"^Time to reset : \d+h:\d+m:\d+s$", SceneKit.Get<Text>(panel, "resetTimeText").text);
    }

    [Fact]
    public void EachFurtherPageRequestLoadsTheNextPageUntilTheEnd()
    {
        for (int i = 1; i <= 60; i++)
        {
            PlayGamesPlatform.StandInAddScore(Board, "p" + i, "Rival " + i, 1000 * i);
        }
        LoadMain();
        OpenLeaderBoard();
        EngineLoop.Run(1f);
        // With 61 entries, one second after opening, GetList(1) holds the page that starts at rank
        // 26.
        Assert.Equal(26, Manager.GetList(1)[0].Rank);

        MessageBroker.Default.Publish(new LBEventRequestNextPageRankData());
        // Each request replaces GetList(1) with the next 25 ranks: 51 to 61 here, then an empty
        // page once past the end.
        Assert.Equal(new[] { 51, 61 }, new[] { Manager.GetList(1)[0].Rank, Manager.GetList(1).Last().Rank });

        MessageBroker.Default.Publish(new LBEventRequestNextPageRankData());
        Assert.Empty(Manager.GetList(1));
    }

    /// <summary>The rank events that the first page publishes when it shows the player, saved at rank 2, behind that many rivals.</summary>
    private static List<string> RankEventsFromFirstPage(int rivalsAhead)
    {
        // NewRun lets this helper run twice in one test. The player is seeded at 5000 and each
        // rival scores 9000 or more, so all of them are ahead.
        NewRun();
        PlayGamesPlatform.StandInAddScore(Board, "local_player", "Player", 5000);
        for (int i = 0; i < rivalsAhead; i++)
        {
            PlayGamesPlatform.StandInAddScore(Board, "p" + i, "Rival " + i, 9000 + i);
        }
        LoadWithSavedRank(DateTime.Now, DateTime.Now.AddDays(1));
        var events = new List<string>();
        MessageBroker.Default.Receive<LBEventUserRankUp>().Subscribe(_ => events.Add("up"));
        MessageBroker.Default.Receive<LBEventUserRankDown>().Subscribe(_ => events.Add("down"));

        MessageBroker.Default.Publish(new LBEventRequestRankData());

        // The player lands at rank rivalsAhead + 1. With 0 rivals that is rank 1, up from the
        // saved 2, and with 2 rivals it is rank 3, down.
        Assert.Equal(rivalsAhead + 1, Manager.GetUserRankData().Rank);
        return events;
    }

    [Fact]
    public void APageShowingThePlayerRisenOrFallenPublishesOneRankEventForEachWay()
    {
        List<string> risen = RankEventsFromFirstPage(0);
        List<string> fallen = RankEventsFromFirstPage(2);

        // Each case publishes exactly one event, and the rise and the fall publish different ones.
        Assert.Single(risen);
        Assert.Single(fallen);
        Assert.NotEqual(risen[0], fallen[0]);
    }

    [Fact]
    public void ARankIsPaidFromTheRewardTableOnlyAfterTheResetTimeAndOncePerDay()
    {
        // Before the reset time: nothing is paid and the rank stays.
        LoadWithSavedRank(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(1));
        int gold = Gold;
        // The reset is still an hour away, so no gold is paid and the saved rank 2 stays.
        Manager.CheckAndResetReward();
        Assert.Equal(gold, Gold);
        Assert.Equal(2, Manager.GetUserRankData().Rank);

        // Already recorded today: the rank is zeroed unpaid.
        NewRun();
        LoadWithSavedRank(DateTime.Now, DateTime.Now.AddDays(-1));
        // The reset time has passed but the record is from today, so the rank goes to 0 and gold
        // does not change.
        Manager.CheckAndResetReward();
        Assert.Equal(gold, Gold);
        Assert.Equal(0, Manager.GetUserRankData().Rank);

        // Past the reset with yesterday's record: rank 2's tier is paid and the next reset is set.
        NewRun();
        LoadWithSavedRank(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(-1));
        int shield = PowerUps(EPowerUp.SHIELD);
        // With yesterday's record and the reset passed, rank 2 pays 3000 gold and 3 shields, and
        // the next reset falls within the coming day.
        Manager.CheckAndResetReward();
        Assert.Equal(gold + 3000, Gold);
        Assert.Equal(shield + 3, PowerUps(EPowerUp.SHIELD));
        Assert.Equal(0, Manager.GetUserRankData().Rank);
        Assert.InRange(Manager.NextTimeReset(), DateTime.Now.Ticks, DateTime.Now.AddDays(1).Ticks);
    }

    [Fact]
    public void TheRewardPanelListsEachTiersRankRangeOrMedalAndItems()
    {
        LoadMain();
        LBPanelUi panel = OpenLeaderBoard();

        panel.ShowRewardPanel();
        // 1.1 s lets the reward panel finish appearing before its rows are read.
        EngineLoop.Run(1.1f);

        var rewardPanel = Object.FindObjectOfType<LBRewardPanel>();
        List<LBRewardRowUi> rows = Rows<LBRewardRowUi>(SceneKit.Get<RectTransform>(rewardPanel, "container"));
        // There are five tiers. The first shows a medal and no rank text, and the fourth shows
        // "4-10" with no medal and pays Gold x1000 and Double Gold x1.
        Assert.Equal(5, rows.Count);
        Assert.Equal("Rank 1", MedalOf(rows[0]));
        Assert.Null(TextOf(rows[0], "Text Rank"));
        Assert.Equal(new[] { "4-10", null }, new[] { TextOf(rows[3], "Text Rank"), MedalOf(rows[3]) });
        Assert.Equal(new[] { "Gold x1000", "Double Gold x1" }, ItemsOf(rows[3].transform.Find("Items")));
        // This panel shows two-digit time fields, unlike the list panel's \d+ format.
        Assert.Matches(@"^\d\dh:\d\dm:\d\ds$", SceneKit.Get<Text>(rewardPanel, "resetTimeText").text);
    }

    [Fact]
    public void AddingResourcesWithThePopupShowsThePopupOverTheCoverListingTheItems()
    {
        LoadMain();
        var items = new List<Item>
        {
            new Item { itemType = ItemType.Asset, id = AssetId.GOLD_ID, value = 700 },
            new Item { itemType = ItemType.PowerUp, PowerUpId = EPowerUp.DOUBLEGOLD, value = 2 },
        };

        // Passing true shows the popup: it becomes active, the screen cover's canvas is turned on,
        // and the items are listed in the order given.
        InventoryManager.Instance.AddResources(items, true);

        // Transform.Find is used because it reaches the popup under "Canvas" even if it is
        // inactive.
        var popup = GameObject.Find("Canvas").transform.Find("Show Reward Popup").GetComponent<ShowRewardPopup>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(SceneKit.Get<Canvas>(Object.FindObjectOfType<ScreenCover>(), "coverCanvas").enabled);
        Assert.Equal(new[] { "Gold x700", "Double Gold x2" },
            ItemsOf(SceneKit.Get<RectTransform>(popup, "rewardContainer")));
    }
}
