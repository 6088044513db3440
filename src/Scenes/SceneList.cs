using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes and prefabs of this version, by name and Resources path, as the player's build settings list them.
/// </summary>
public static class SceneList
{
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { GameScene.MAIN, MainScene.Build },
    };

    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
    {
        { GameInitializationPrefab.Path, GameInitializationPrefab.Build },
    };
}
