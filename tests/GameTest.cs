using System;
using System.IO;
using UnityEngine;
using Xunit;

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
        foreach (var scene in SceneList.Scenes)
        {
            EngineLoop.RegisterScene(scene.Key, scene.Value);
        }
        foreach (var prefab in SceneList.Prefabs)
        {
            EngineLoop.RegisterPrefab(prefab.Key, prefab.Value);
        }
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(DataPath, true);
    }
}
