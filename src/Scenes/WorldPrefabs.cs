using Gameplay;
using Gameplay.Combat;
using UnityEngine;

/// <summary>
/// The obstacles and enemy pieces of the gameplay world, as prefab assets: the sword and javelin traps the stuff
/// generator pools, the projectile boss 5 fires and the bomb of boss 3. The traps are active templates (ObjectPooler
/// switches off the copies it makes up front); the boss pieces are inactive, so their copies wait until fired.
/// </summary>
public static class WorldPrefabs
{
    public const string SwordTrapPath = "Prefabs/Traps/Sword Trap";
    public const string JavelinTrapPath = "Prefabs/Traps/Javelin Trap";
    public const string Boss5ProjectilePath = "Prefabs/Boss/Boss 5 Projectile";
    public const string BomBoss3Path = "Prefabs/Boss/Bom Boss 3";

    public const string JavelinTrapController = "Animators/Javelin Trap";

    /// <summary>A stationary sword; breaking it hides its blade and plays the broke effect.</summary>
    public static GameObject BuildSwordTrap()
    {
        GameObject prefab = SceneKit.Node("Sword Trap");
        var trap = prefab.AddComponent<SwordTrap>();
        GameObject visual = SpriteNode("Visual", prefab.transform, "Texture/Trap/Sword", new Vector3(0, 1, 0));
        SceneKit.Set(trap, "visual", visual);
        SceneKit.Set(trap, "fxBroke", Effect("Fx Broke", prefab.transform, new Vector3(0, 1, 0)));
        SetTrapParts(trap, new Vector2(0.8f, 2f), new Vector2(0.6f, 1.8f), 1);
        Bonus(prefab, 2, 10);
        return prefab;
    }

    /// <summary>A javelin that flies left at chest height with a trail; its Animator shows it whole or broken.</summary>
    public static GameObject BuildJavelinTrap()
    {
        GameObject prefab = SceneKit.Node("Javelin Trap");
        Kinematic(prefab);
        var trap = prefab.AddComponent<JavelinTrap>();
        trap.moveSpeed = 3f;
        GameObject visual = SpriteNode("Visual", prefab.transform, "Texture/Trap/Javelin", new Vector3(0, 1.2f, 0));
        SceneKit.AddAnimator(visual, JavelinTrapController);
        GameObject trail = SceneKit.Node("Trail", visual.transform);
        trail.transform.localPosition = new Vector3(0.8f, 0, 0);
        trail.AddComponent<TrailRenderer>();
        SceneKit.Set(trail.AddComponent<TrailRendererLayerSetter>(), "sortingOrder", 2);
        SetTrapParts(trap, new Vector2(1.6f, 0.4f), new Vector2(1.4f, 0.3f), 1, 1.2f);
        Bonus(prefab, 3, 15);
        return prefab;
    }

    /// <summary>
    /// Boss 5's shot: a trap the player's attack can break, with one of three looks; its impacter hurts the player
    /// and tells the boss.
    /// </summary>
    public static GameObject BuildBoss5Projectile()
    {
        GameObject prefab = SceneKit.Node("Boss 5 Projectile");
        Kinematic(prefab);
        var projectile = prefab.AddComponent<Boss5Projectile>();
        GameObject visual = SpriteNode("Visual Projectile", prefab.transform, "Texture/Boss 5/Projectile 1", Vector3.zero);
        GameObject explose = SceneKit.Node("Explose", prefab.transform);
        explose.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Texture/Boss 5/Explose");
        explose.SetActive(false);
        SceneKit.Set(projectile, "visualProjectile", visual);
        SceneKit.Set(projectile, "explose", explose);
        SceneKit.Set(projectile, "speed", 1f);
        // Aimed at the body's centre rather than the feet.
        SceneKit.Set(projectile, "offsetPlayerTarget", new Vector3(0, 1, 0));
        SceneKit.Set(projectile, "isLookAtTarget", true);
        SceneKit.Set(projectile, "visualSprite", new[]
        {
            Resources.Load<Sprite>("Texture/Boss 5/Projectile 1"),
            Resources.Load<Sprite>("Texture/Boss 5/Projectile 2"),
            Resources.Load<Sprite>("Texture/Boss 5/Projectile 3"),
        });
        SetTrapParts(projectile, new Vector2(0.6f, 0.6f), new Vector2(0.5f, 0.5f), 1, 0f);
        return SceneKit.Inactive(prefab);
    }

    /// <summary>
    /// Boss 3's bomb: its player impacter explodes it on the player; its body, hit by the player's attack, throws
    /// it back to the right with the enemy impacter on.
    /// </summary>
    public static GameObject BuildBomBoss3()
    {
        GameObject prefab = SceneKit.Node("Bom Boss 3");
        Kinematic(prefab);
        var bomb = prefab.AddComponent<BomBoss3>();
        SceneKit.Set(bomb, "visual", SpriteNode("Visual", prefab.transform, "Texture/Boss 3/Bom", new Vector3(0, 0.5f, 0)));
        SceneKit.Set(bomb, "playerImpacter", Impacter("Player Impacter", prefab.transform, new Vector2(0.8f, 0.8f), 0.5f, 1, GameplayScene.EnemyAttackLayer));
        SceneKit.Set(bomb, "enemyImpacter", Impacter("Enemy Impacter", prefab.transform, new Vector2(0.8f, 0.8f), 0.5f, 5, GameplayScene.PlayerSkillLayer));
        GameObject body = SceneKit.Node("Body", prefab.transform);
        body.layer = GameplayScene.EnemyLayer;
        Box(body, new Vector2(1f, 1f), 0.5f);
        SceneKit.Set(bomb, "body", body.AddComponent<BodyImpacter>());
        SceneKit.Set(bomb, "fxExplose", Effect("Fx Explose", prefab.transform, new Vector3(0, 0.5f, 0)));
        return SceneKit.Inactive(prefab);
    }

    /// <summary>
    /// The parts Trap holds: a body with its stat and a soft body the player's attack breaks, the impacter that
    /// hurts the player, and the broke sound. Colliders are centred at height y over the trap's pivot.
    /// </summary>
    private static void SetTrapParts(Trap trap, Vector2 softBodySize, Vector2 impacterSize, int damage, float y = 1f)
    {
        Transform root = trap.transform;
        GameObject body = SceneKit.Node("Body", root);
        GameObject softBody = SceneKit.Node("Soft Body", body.transform);
        softBody.layer = GameplayScene.EnemyLayer;
        var trapBody = body.AddComponent<TrapBody>();
        SceneKit.Set(trapBody, "bodyPivot", root);
        GameObject bodyCenter = SceneKit.Node("Body Center", body.transform);
        bodyCenter.transform.localPosition = new Vector3(0, y, 0);
        SceneKit.Set(trapBody, "bodyCenter", bodyCenter.transform);
        SceneKit.Set(trapBody, "softBody", Box(softBody, softBodySize, y));
        SceneKit.Set(trap, "trapBody", trapBody);
        SceneKit.Set(trap, "trapStat", body.AddComponent<TrapStat>());
        SceneKit.Set(trap, "impacter", Impacter("Impacter", root, impacterSize, y, damage, GameplayScene.EnemyAttackLayer));

        var sfxBroke = trap.gameObject.AddComponent<AudioSource>();
        sfxBroke.clip = Resources.Load<AudioClip>("Sound/Trap Broke");
        SceneKit.Set(trap, "sfxBroke", sfxBroke);
    }

    private static SkillImpacter Impacter(string name, Transform parent, Vector2 size, float y, int damage, int layer)
    {
        GameObject go = SceneKit.Node(name, parent);
        go.layer = layer;
        Box(go, size, y);
        var impacter = go.AddComponent<SkillImpacter>();
        impacter.SetDamage(damage);
        return impacter;
    }

    private static BoxCollider2D Box(GameObject go, Vector2 size, float y)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        box.offset = new Vector2(0, y);
        return box;
    }

    /// <summary>Moved by its velocity alone, without gravity.</summary>
    private static void Kinematic(GameObject go)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = 0;
    }

    private static GameObject SpriteNode(string name, Transform parent, string spritePath, Vector3 localPosition)
    {
        GameObject go = SceneKit.Node(name, parent);
        go.transform.localPosition = localPosition;
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spritePath);
        return go;
    }

    private static ParticleSystem Effect(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = SceneKit.Node(name, parent);
        go.transform.localPosition = localPosition;
        go.AddComponent<ParticleSystemRenderer>();
        var effect = go.AddComponent<ParticleSystem>();
        var main = effect.main;
        main.duration = 0.5f;
        return effect;
    }

    private static void Bonus(GameObject trap, int gold, int score)
    {
        var bonus = trap.AddComponent<BonusStuffGameplay>();
        SceneKit.Set(bonus, "goldBonus", gold);
        SceneKit.Set(bonus, "scoreBonus", score);
    }
}
