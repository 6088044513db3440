/*
 * Checks the main-quest and daily-quest panels of CanvasQuest: the row texts, claiming, moving to
 * the next target, the notification badge and redrawing on a language change. Progress is set
 * through Data.GameStatistics or the DailyQuestManager, then the panel is opened and its widgets
 * are read. Claims are made twice in a row to show that a reward is paid only once.
 */
using Publish;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class QuestTests : GameTest
{
    /// <summary>
    /// DailyQuestManager is reached through GameInit.Instance, so it is present only once the main
    /// scene has loaded.
    /// </summary>
    private static DailyQuestManager Daily => GameInit.Instance.DailyQuestManager;

    private static CanvasQuest OpenQuest() => Open<CanvasQuest>(EMenuCanvas.QUEST);

    [Fact]
    public void MainQuestRowShowsTaskRewardAndClaimsOnceToTheNextTargetUntilCompleted()
    {
        LoadMain();
        Data.GameStatistics.DistanceRunAGame = 600;
        Data.GameStatistics.BossKilled = 20;
        Data.MainQuestData.listMainQuestStatus[7] = new SMainQuestStatus { eMainQuest = EMainQuest.KILLBOSS, CurrentTargetIndex = 3 };
        // The pause saves the changed statistics and quest status, so the NewRun and reload that
        // follow begin from them.
        EngineLoop.SendApplicationPause(true);
        NewRun();
        LoadMain();
        GameObject badge = Object.FindObjectOfType<CanvasQuest>().questNotify;
        Assert.True(badge.activeSelf);
        CanvasQuest quest = OpenQuest();
        VisualMainQuest run = quest.listVisualMainQuest[0];

        Assert.Equal("Long Run", run.questName.text);
        Assert.Equal("Run 500m in a game", run.questContent.text);
        Assert.Equal("100", run.textReward.text);
        Assert.True(run.buttonClaim.activeSelf);
        // Row 4 shows progress as a whole percentage of its current target.
        Assert.Equal("50%", quest.listVisualMainQuest[4].textProgress.text);

        int gold = Gold;
        quest.ClaimQuestReward(0);
        // The second claim must pay nothing, because the first reset the distance to 0 and moved
        // the row to its next target.
        quest.ClaimQuestReward(0);
        Assert.Equal(gold + 100, Gold);
        Assert.Equal(0, Data.GameStatistics.DistanceRunAGame);
        Assert.Equal("Run 1000m in a game", run.questContent.text);
        Assert.Equal("200", run.textReward.text);
        Assert.False(run.buttonClaim.activeSelf);
        // The badge stays on because quest 7 can still be claimed.
        Assert.True(badge.activeSelf);

        quest.ClaimQuestReward(7);
        // 2100 in total is the 100 from quest 0 plus 2000 from quest 7's last target, which leaves
        // that row completed and its reward hidden.
        Assert.Equal(gold + 2100, Gold);
        Assert.Equal(0, Data.GameStatistics.BossKilled);
        Assert.Equal("Completed!", quest.listVisualMainQuest[7].questContent.text);
        Assert.False(quest.listVisualMainQuest[7].textReward.gameObject.activeSelf);
        Assert.False(badge.activeSelf);

        Open<CanvasPet>(EMenuCanvas.PET).SummonAPet(0);
        EngineLoop.Run(0.1f);
        // Summoning pet 0 makes quest 5 claimable and turns the badge back on within 0.1 s.
        Assert.True(quest.listVisualMainQuest[5].buttonClaim.activeSelf);
        Assert.True(badge.activeSelf);
    }

    [Fact]
    public void DailyQuestShowsItsRewardsAndClaimGrantsThemAndMovesOnUntilCleared()
    {
        SceneManager.LoadScene(GameScene.MAIN);
        // Progress is set before the run so the panel first draws an already complete quest: Claim
        // shows and the progress bar is hidden.
        Daily.DailyQuestData.CurrentProgress = 50;
        EngineLoop.Run(1f);
        CanvasQuest quest = OpenQuest();

        Assert.Equal("Kill 50 enemies", quest.dailyQuestContent.text);
        Assert.Equal("200", quest.goldDailyReward.text);
        Assert.Equal("1", quest.staminaDailyReward.text);
        Assert.True(quest.claimDailyQuestRewardButton.activeSelf);
        Assert.False(quest.dailyQuestProgressBar.activeSelf);

        int gold = Gold;
        int stamina = Data.PlayerInGameAsset.Stamina;
        quest.ClaimDailyQuestReward();
        Assert.Equal(gold + 200, Gold);
        Assert.Equal(stamina + 1, Data.PlayerInGameAsset.Stamina);
        // Claiming moves on to the next daily quest and starts its progress at 0%.
        Assert.Equal("Run 1000m in a game", quest.dailyQuestContent.text);
        Assert.Equal("0%", quest.dailyQuestProgressText.text);
        Assert.False(quest.claimDailyQuestRewardButton.activeSelf);

        // With ID 5 and progress 1, claiming ends the list and shows the all-done text with
        // rewards and Claim hidden.
        Daily.DailyQuestData.CurrentDailyQuestID = 5;
        Daily.DailyQuestData.CurrentProgress = 1;
        quest.ClaimDailyQuestReward();
        Assert.Equal("All daily quests done. Come back tomorrow!", quest.dailyQuestContent.text);
        Assert.False(quest.goldDailyReward.gameObject.activeSelf);
        Assert.False(quest.claimDailyQuestRewardButton.activeSelf);
    }

    [Fact]
    public void ChangingTheLanguageRedrawsBothPanels()
    {
        LoadMain();
        CanvasQuest quest = OpenQuest();

        // The panel is already open, so these texts must be redrawn when the language changes, not
        // only when the panel opens.
        SoundManager.Instance.ToggleLanguage(false);

        Assert.Equal("Chạy đường dài", quest.listVisualMainQuest[0].questName.text);
        Assert.Equal("Chạy 500m trong một lượt chơi", quest.listVisualMainQuest[0].questContent.text);
        Assert.Equal("Tiêu diệt 50 kẻ địch", quest.dailyQuestContent.text);
    }
}
