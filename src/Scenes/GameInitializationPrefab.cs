using UnityEngine;

/// <summary>
/// The "Prefabs/GameInitialization" prefab: GameInit with the player's data, the daily quests and the background.
/// </summary>
public static class GameInitializationPrefab
{
    public const string Path = "Prefabs/GameInitialization";

    public static GameObject Build()
    {
        GameObject prefab = SceneKit.Node("GameInitialization");
        GameInit gameInit = prefab.AddComponent<GameInit>();
        SceneKit.Set(gameInit, "gameDataManager", prefab.AddComponent<BinaryDataManager>());
        SceneKit.Set(gameInit, "dailyQuestManager", prefab.AddComponent<DailyQuestManager>());
        SceneKit.Set(gameInit, "backgroundManager", prefab.AddComponent<BackgroundManager>());
        return prefab;
    }
}
