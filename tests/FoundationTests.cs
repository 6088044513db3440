/*
 * Tests for shared helpers, each run on a fresh engine set up by GameTest. They cover the binary
 * save and load of leaderboard data, object pooling, the auto-disable and don't-destroy-on-load
 * components, the P-key event and GetOrAddComponent. Each test builds its objects directly, moves
 * time with EngineLoop.Step or Run, and checks what can be observed afterwards.
 */
using Common.Pooling;
using Common.Utilities;
using LeaderBoardSystem;
using LeaderBoardSystem.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class FoundationTests : GameTest
{
    [Fact]
    public void SavedLeaderboardDataLoadsBackAndMissingFileIsNull()
    {
        var data = new LBUserData();
        // A new LBUserData must already hold a list at index 1 of playerRankDataPages, or this Add
        // would throw.
        data.playerRankDataPages[1].Add(new LBPlayerData { Id = "a", Name = "Ann", Rank = 4, Score = 90 });
        data.userRankData.Score = 12;
        SaveLoadDataFileHeler.SaveDataToFile(data, "/lb.dat");

        // The load must pass the exact name used by the save, "/lb.dat", to find the file.
        var loaded = SaveLoadDataFileHeler.LoadPlayerResourceFromFile<LBUserData>("/lb.dat");

        Assert.Equal("Ann", loaded.playerRankDataPages[1][0].Name);
        Assert.Equal(12, loaded.userRankData.Score);
        // A name that was never saved loads as null instead of throwing.
        Assert.Null(SaveLoadDataFileHeler.LoadPlayerResourceFromFile<LBUserData>("/none.dat"));
    }

    [Fact]
    public void PoolerHandsOutInactiveCopiesAndGrowsWhenAllAreActive()
    {
        var prefab = new GameObject("Coin");
        prefab.SetActive(false);
        // initAmount is 2, yet a third copy is asked for below, which shows the pool grows past
        // its starting size.
        var item = new ObjectPoolItem { poolItem = prefab, initAmount = 2 };

        GameObject first = ObjectPooler.Instance.GetPooledObject(item);
        Assert.NotSame(prefab, first);
        Assert.False(first.activeSelf);
        // An inactive copy is handed out again on the next request, so the pooler picks by
        // activeSelf and not by whether the copy was already given out.
        Assert.Same(first, ObjectPooler.Instance.GetPooledObject(item));

        first.SetActive(true);
        GameObject second = ObjectPooler.Instance.GetPooledObject(item);
        second.SetActive(true);
        // Both starting copies are now active, so the pooler makes a new inactive copy instead of
        // returning an active one.
        GameObject third = ObjectPooler.Instance.GetPooledObject(item);

        Assert.NotSame(first, second);
        Assert.NotSame(second, third);
        Assert.False(third.activeSelf);
    }

    [Fact]
    public void AutoDisableTurnsItsObjectOffAfterTheDelayEachTimeItIsEnabled()
    {
        var go = new GameObject("Effect");
        go.AddComponent<AutoDisableGameObject>();

        EngineLoop.Step();
        Assert.True(go.activeSelf);
        // 0.15 s is past the component's delay, so the object is off by now.
        EngineLoop.Run(0.15f);
        Assert.False(go.activeSelf);

        // Turning the object on again restarts the timer, so the component acts on every enable
        // and not just the first.
        go.SetActive(true);
        EngineLoop.Run(0.15f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void PressingPInvokesTheSilentEventOncePerPress()
    {
        var test = new GameObject("Test").AddComponent<Test>();
        int calls = 0;
        test.silentEvent = new UnityEvent();
        test.silentEvent.AddListener(() => calls++);

        EngineLoop.PressKey(KeyCode.P);
        EngineLoop.Run(0.1f);
        EngineLoop.PressKey(KeyCode.P);
        EngineLoop.Step();

        // The count is 2 and not the number of frames in the 0.1 s run, so each press fires the
        // event once.
        Assert.Equal(2, calls);
    }

    [Fact]
    public void DontDestroyOnLoadObjectSurvivesASceneLoad()
    {
        GameObject kept = null, other = null;
        EngineLoop.RegisterScene("First", () =>
        {
            kept = new GameObject("Kept");
            kept.AddComponent<DontDestroyOnLoadScript>();
            other = new GameObject("Other");
        });
        EngineLoop.RegisterScene("Second", () => { });

        SceneManager.LoadScene("First");
        SceneManager.LoadScene("Second");

        // A destroyed Unity object compares equal to null only through Unity's overloaded ==,
        // which is why != and == are used here instead of Assert.NotNull and Assert.Null.
        Assert.True(kept != null);
        Assert.True(other == null);
    }

    [Fact]
    public void GetOrAddComponentReturnsTheChildsComponentOrAddsOne()
    {
        var child = new GameObject("Child").transform;
        var group = child.gameObject.AddComponent<CanvasGroup>();

        Assert.Same(group, child.GetOrAddComponent<CanvasGroup>());
        Assert.NotNull(child.GetOrAddComponent<Canvas>());
        Assert.NotNull(child.GetComponent<Canvas>());
    }
}
