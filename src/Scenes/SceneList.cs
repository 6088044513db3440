/*
 * Maps each scene name to the method that builds that scene, and each prefab's Resources path to
 * the function that builds and returns that prefab's root object. Both tables are filled when the
 * class is first used. They store only delegates, so no builder runs until a caller invokes one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes and prefabs of this version, by name and Resources path, as the player's build settings list them.
/// </summary>
public static class SceneList
{
    /// <summary>
    /// Keyed by the GameScene constants. The collection initializer calls Add, so two equal names
    /// would throw when the type initializes, and after that every use of SceneList would fail.
    /// </summary>
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { GameScene.MAIN, MainScene.Build },
        { GameScene.GAMEPLAY, GameplayScene.Build },
    };

    /// <summary>
    /// Thirty-six entries: the initialization prefab, a menu hero and a preview for each hero index
    /// 0 to 8, ten gameplay pieces, four world pieces and three menu-scene prefabs. Add throws on a
    /// repeated key, so MenuHeroPath(i) and PreviewPath(i) must give distinct strings across all
    /// eighteen calls, and no other path may equal any of them.
    /// </summary>
    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
    {
        { GameInitializationPrefab.Path, GameInitializationPrefab.Build },
        { HeroPrefabs.MenuHeroPath(0), () => HeroPrefabs.BuildMenuHero(0) },
        { HeroPrefabs.MenuHeroPath(1), () => HeroPrefabs.BuildMenuHero(1) },
        { HeroPrefabs.MenuHeroPath(2), () => HeroPrefabs.BuildMenuHero(2) },
        { HeroPrefabs.MenuHeroPath(3), () => HeroPrefabs.BuildMenuHero(3) },
        { HeroPrefabs.MenuHeroPath(4), () => HeroPrefabs.BuildMenuHero(4) },
        { HeroPrefabs.MenuHeroPath(5), () => HeroPrefabs.BuildMenuHero(5) },
        { HeroPrefabs.MenuHeroPath(6), () => HeroPrefabs.BuildMenuHero(6) },
        { HeroPrefabs.MenuHeroPath(7), () => HeroPrefabs.BuildMenuHero(7) },
        { HeroPrefabs.MenuHeroPath(8), () => HeroPrefabs.BuildMenuHero(8) },
        { HeroPrefabs.PreviewPath(0), () => HeroPrefabs.BuildPreview(0) },
        { HeroPrefabs.PreviewPath(1), () => HeroPrefabs.BuildPreview(1) },
        { HeroPrefabs.PreviewPath(2), () => HeroPrefabs.BuildPreview(2) },
        { HeroPrefabs.PreviewPath(3), () => HeroPrefabs.BuildPreview(3) },
        { HeroPrefabs.PreviewPath(4), () => HeroPrefabs.BuildPreview(4) },
        { HeroPrefabs.PreviewPath(5), () => HeroPrefabs.BuildPreview(5) },
        { HeroPrefabs.PreviewPath(6), () => HeroPrefabs.BuildPreview(6) },
        { HeroPrefabs.PreviewPath(7), () => HeroPrefabs.BuildPreview(7) },
        { HeroPrefabs.PreviewPath(8), () => HeroPrefabs.BuildPreview(8) },
        { GameplayScene.CaptainShieldPath, GameplayScene.BuildCaptainShield },
        { GameplayScene.HelicopterBulletPath, GameplayScene.BuildHelicopterBullet },
        { GameplayScene.HelicopterExplosionPath, GameplayScene.BuildHelicopterExplosion },
        { GameplayScene.Hero6ShotPath, GameplayScene.BuildHero6Shot },
        { GameplayScene.Hero6RocketPath, GameplayScene.BuildHero6Rocket },
        { GameplayScene.Hero6StormImpactorPath, GameplayScene.BuildHero6StormImpactor },
        { GameplayScene.StarRocketPath, GameplayScene.BuildStarRocket },
        { GameplayScene.StarRocketFragmentPath, GameplayScene.BuildStarRocketFragment },
        { GameplayScene.IchigoXPath, GameplayScene.BuildIchigoX },
        { GameplayScene.SkillStackTextPath, GameplayScene.BuildSkillStackText },
        { WorldPrefabs.SwordTrapPath, WorldPrefabs.BuildSwordTrap },
        { WorldPrefabs.JavelinTrapPath, WorldPrefabs.BuildJavelinTrap },
        { WorldPrefabs.Boss5ProjectilePath, WorldPrefabs.BuildBoss5Projectile },
        { WorldPrefabs.BomBoss3Path, WorldPrefabs.BuildBomBoss3 },
        { MainScene.PlayerRankRowPath, MainScene.BuildPlayerRankRowPrefab },
        { MainScene.RewardRowPath, MainScene.BuildRewardRowPrefab },
        { MainScene.ItemVisualPath, MainScene.BuildItemVisualPrefab },
    };
}
