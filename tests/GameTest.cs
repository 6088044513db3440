using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Utilities;
using Publish;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with its own persistent data folder and the game's scenes and prefabs registered.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        EngineLoop.Reset();
        ClearSingletons();
        foreach (var scene in SceneList.Scenes)
        {
            EngineLoop.RegisterScene(scene.Key, scene.Value);
        }
        foreach (var prefab in SceneList.Prefabs)
        {
            EngineLoop.RegisterPrefab(prefab.Key, prefab.Value);
        }
    }

    protected static BinaryDataManager Data => GameInit.Instance.GameDataManager;

    protected static int Gold => SceneKit.Get<int>(Data.PlayerInGameAsset, "gold");

    protected static int Gems => SceneKit.Get<int>(Data.PlayerInGameAsset, "gem");

    protected static string ToastText => Object.FindObjectOfType<ToastMessage>().GetComponentInChildren<Text>().text;

    protected static string LastUiSound => SceneKit.Get<AudioSource>(SoundManager.Instance, "sfxUISource").clip.name;

    /// <summary>Loads the menus and runs until the main menu shows.</summary>
    protected static void LoadMain()
    {
        SceneManager.LoadScene(GameScene.MAIN);
        EngineLoop.Run(1f);
    }

    protected static void LoadGameplay()
    {
        SceneManager.LoadScene(GameScene.GAMEPLAY);
        EngineLoop.Run(0.1f);
    }

    /// <summary>Opens a menu canvas, waits for it to show and finds T there.</summary>
    protected static T Open<T>(EMenuCanvas canvas, float wait = 1f) where T : Object
    {
        CanvasController.Instance.InvokeSpecifyCanvas(canvas);
        EngineLoop.Run(wait);
        return Object.FindObjectOfType<T>();
    }

    /// <summary>What the action writes to the console (Debug.Log, the services' logs).</summary>
    protected static string CaptureLog(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>A new run of the game on the same saved data.</summary>
    protected static void NewRun()
    {
        EngineLoop.Reset();
        ClearSingletons();
    }

    /// <summary>
    /// Statics a new process starts without: Singleton marks itself as quitting when the game quits,
    /// and the store manager keeps the store it started.
    /// </summary>
    private static void ClearSingletons()
    {
        foreach (string field in new[] { "storeController", "pendingOrder", "pendingProductId" })
        {
            typeof(Services.InappPurchaseManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        typeof(Services.InappPurchaseManager).GetField("isInitializing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        foreach (Type type in typeof(GameInit).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsGenericType))
        {
            typeof(Singleton<>).MakeGenericType(type).GetField("applicationIsQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(DataPath, true);
    }
}
