/*
 * Tests gameplay hazards, namely the sword, javelin, boss-5 projectile and boss-3 bomb, along with
 * the run's scrolling, trap spawning and sorting layers, inside a loaded gameplay scene. Spawn
 * instantiates and activates a resource prefab at a position. Attack builds a standalone trigger
 * on the player skill layer that stands in for a player hit. Each test advances EngineLoop in
 * short steps and then checks positions, health, score, gold and active states, some of them read
 * through SceneKit reflection.
 */
using System.Linq;
using Common.Utilities;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using Publish;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest
{
    private static PlayerComponents Player => Object.FindObjectOfType<PlayerComponents>();

    private static Transform Camera => Object.FindObjectOfType<CameraFollow>().transform;

    /// <summary>A live copy of a world prefab, placed and switched on as the pool's users do.</summary>
    private static T Spawn<T>(string path, Vector3 position) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        go.transform.position = position;
        go.SetActive(true);
        // Returns null when the prefab root has no T component.
        return go.GetComponent<T>();
    }

    /// <summary>A blow of the player's attack: a skill impacter on the player's skill layer.</summary>
    private static GameObject Attack(Vector3 position)
    {
        var go = new GameObject("Attack") { layer = GameplayScene.PlayerSkillLayer };
        go.transform.position = position;
        // 2D trigger callbacks need a Rigidbody2D on at least one of the two colliders; a
        // kinematic one keeps the blow in place.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<SkillImpacter>().SetDamage(1);
        return go;
    }

    [Fact]
    public void ASwordHurtsThePlayerBreaksOnceUnderAnAttackPayingItsBonusesHidesOffScreenAndIsWholeAgain()
    {
        // The Captain's score bonus is +10%.
        Data.UnlockCharacter(GameplayScene.CaptainHeroId);
        // The character is unlocked before it is selected, and both happen before the scene loads,
        // so the run starts with the Captain.
        Data.SelectedPlayCharacter.HeroID = GameplayScene.CaptainHeroId;
        LoadMain();
        CanvasController.Instance.LoadGameplay();
        // Five seconds lets the gameplay scene settle before the trap is placed on the player.
        EngineLoop.Run(5f);
        PlayerComponents player = Player;
        var stat = (Stat)player.Stat;
        int health = stat.CurrentHealth;
        var sword = Spawn<SwordTrap>(WorldPrefabs.SwordTrapPath, player.transform.position);
        EngineLoop.Run(0.05f);
        // Contact with the sword costs exactly one point of health.
        Assert.Equal(health - 1, stat.CurrentHealth);

        GameObject attack = Attack(sword.transform.position + Vector3.up);
        EngineLoop.Run(0.05f);
        // Switching the blow off and back on makes it enter the trigger a second time, so the
        // assertions below show the sword breaks and pays only once.
        attack.SetActive(false);
        EngineLoop.Run(0.05f);
        attack.SetActive(true);
        EngineLoop.Run(0.05f);

        GameObject visual = SceneKit.Get<GameObject>(sword, "visual");
        Assert.True(SceneKit.Get<ParticleSystem>(sword, "fxBroke").isPlaying);
        Assert.False(visual.activeSelf);
        Assert.False(sword.Body.SoftBody.gameObject.activeSelf);
        Assert.False(sword.transform.Find("Impacter").gameObject.activeSelf);
        // The break pays two gold scaled by the bonus factor and rounded, and pays it only once.
        Assert.Equal(Mathf.RoundToInt(2 * ScriptableObjectData.MainCharacterData.GoldBonusFactor), player.PlayerGoldManager.Gold);
        // Eleven is a base of ten raised by the Captain's bonus.
        Assert.Equal(11, player.PlayerScoreManager.Score);
        // Once broken, the sword no longer hurts the player.
        Assert.Equal(health - 1, stat.CurrentHealth);

        // Moves the sword one unit further left than the off-screen offset behind the camera, so
        // the next step switches it off.
        sword.transform.position = new Vector3(Camera.position.x - ComponentCacher.outScreenOffset - 1, GameplayScene.GroundHeight, 0);
        EngineLoop.Step();
        Assert.False(sword.gameObject.activeSelf);
        // Reactivating restores the visual, soft body and impacter, so a pooled sword comes back
        // whole.
        sword.gameObject.SetActive(true);
        Assert.True(visual.activeSelf);
        Assert.True(sword.Body.SoftBody.gameObject.activeSelf);
        Assert.True(sword.transform.Find("Impacter").gameObject.activeSelf);
    }

    [Fact]
    public void AJavelinSlidesLeftAtItsSpeedAndStopsWhenBroken()
    {
        LoadGameplay();
        var javelin = Spawn<JavelinTrap>(WorldPrefabs.JavelinTrapPath, new Vector3(9, GameplayScene.GroundHeight, 0));
        EngineLoop.Run(1f);
        // After one second the javelin has moved moveSpeed units left of x = 9, checked to one
        // decimal place.
        Assert.Equal(9 - javelin.moveSpeed, javelin.transform.position.x, 1);

        Attack(javelin.Body.BodyCenter.position);
        EngineLoop.Run(0.05f);
        float x = javelin.transform.position.x;
        EngineLoop.Run(0.5f);
        // A broken javelin stays where it broke.
        Assert.Equal(x, javelin.transform.position.x);
    }

    [Fact]
    public void ABoss5ProjectileFliesAtThePlayerWithARandomLookAndRunsTheCallersActionOnImpact()
    {
        LoadGameplay();
        var stat = (Stat)Player.Stat;
        int health = stat.CurrentHealth;
        var projectile = Object.Instantiate(Resources.Load<GameObject>(WorldPrefabs.Boss5ProjectilePath)).GetComponent<Boss5Projectile>();
        int impacts = 0;
        float x = Player.transform.position.x;

        // Ahead of the runner, who meets it a little after half way.
        projectile.FireOnPlayer(new Vector3(x + 12, 1, 0), () => impacts++);

        Sprite look = SceneKit.Get<GameObject>(projectile, "visualProjectile").GetComponent<SpriteRenderer>().sprite;
        // The chosen sprite comes from the projectile's own list of looks.
        Assert.Contains(look, SceneKit.Get<Sprite[]>(projectile, "visualSprite"));
        EngineLoop.Run(0.5f);
        // Half way to the body's centre, one unit over the feet, in half a second.
        Assert.Equal(x + 6, projectile.transform.position.x, 1);
        Assert.Equal(0, projectile.transform.position.y, 1);
        Assert.Equal(0, impacts);
        EngineLoop.Run(0.5f);
        // The callback has run once by one second, and the hit cost one point of health.
        Assert.Equal(1, impacts);
        Assert.Equal(health - 1, stat.CurrentHealth);
    }

    [Fact]
    public void ABombExplodesOnThePlayerOrThrownBackOnTheNextEnemyOnceThenTurnsOffAndTurnsOffFarFromTheCamera()
    {
        LoadGameplay();
        PlayerComponents player = Player;
        var stat = (Stat)player.Stat;
        int health = stat.CurrentHealth;
        // A minimal enemy built by hand: a Body whose private soft body is a child collider on the
        // enemy layer, with ten health and a Character component.
        var enemy = new GameObject("Enemy");
        var enemyBody = enemy.AddComponent<Body>();
        var softBody = SceneKit.Node("Soft Body", enemy.transform).AddComponent<BoxCollider2D>();
        softBody.gameObject.layer = GameplayScene.EnemyLayer;
        SceneKit.Set(enemyBody, "softBody", softBody);
        var enemyStat = enemy.AddComponent<Stat>();
        enemyStat.SetHealth(10);
        enemy.AddComponent<Character>();
        enemy.transform.position = new Vector3(8, GameplayScene.GroundHeight, 0);

        var onPlayer = Spawn<BomBoss3>(WorldPrefabs.BomBoss3Path, player.transform.position);
        EngineLoop.Run(0.05f);
        Assert.Equal(health - 1, stat.CurrentHealth);
        // The explosion starts a camera shake.
        Assert.True(SceneKit.Get<float>(Object.FindObjectOfType<CameraFollow>(), "shakeTimeLeft") > 0);
        Assert.False(SceneKit.Get<GameObject>(onPlayer, "visual").activeSelf);

        var thrown = Spawn<BomBoss3>(WorldPrefabs.BomBoss3Path, new Vector3(3, GameplayScene.GroundHeight, 0));
        Attack(thrown.transform.position);
        EngineLoop.Run(0.05f);
        // The hit sends the bomb rightward, toward the enemy at x = 8.
        Assert.True(thrown.transform.position.x > 3);
        EngineLoop.Run(0.3f);
        // Ten health down to five, so the thrown bomb dealt five damage.
        Assert.Equal(5, enemyStat.CurrentHealth);
        Assert.True(SceneKit.Get<ParticleSystem>(thrown, "fxExplose").isPlaying);
        Vector3 exploded = thrown.transform.position;
        // Moving the enemy onto the spent bomb checks that it does not explode a second time and
        // does not move again.
        enemy.transform.position = exploded;
        EngineLoop.Run(0.1f);
        Assert.Equal(5, enemyStat.CurrentHealth);
        Assert.Equal(exploded, thrown.transform.position);
        // The thrown bomb never touched the player, whose health shows only the first bomb's one
        // point.
        Assert.Equal(health - 1, stat.CurrentHealth);

        EngineLoop.Run(2f);
        Assert.False(onPlayer.gameObject.activeSelf);
        Assert.False(thrown.gameObject.activeSelf);
        // A bomb spawned this far from the camera is switched off after a single step.
        var far = Spawn<BomBoss3>(WorldPrefabs.BomBoss3Path, Camera.position + new Vector3(11, 0, 10));
        EngineLoop.Step();
        Assert.False(far.gameObject.activeSelf);
    }

    [Fact]
    public void ARunCarriesThePlayerTheCameraAndTheTilesOnAndItsStartPutsObstaclesAheadThatReachThePlayer()
    {
        LoadGameplay();
        PlayerComponents player = Player;
        var stat = (Stat)player.Stat;
        int health = stat.CurrentHealth;
        Ground[] tiles = Object.FindObjectsOfType(typeof(Ground)).Cast<Ground>().ToArray();
        Trap[] first = Object.FindObjectsOfType(typeof(Trap)).Cast<Trap>().ToArray();
        Assert.Equal(2, first.Length);
        // At the start, both traps sit on the ground between 16 and 32 units ahead of the camera.
        Assert.All(first, trap => Assert.InRange(trap.transform.position.x, Camera.position.x + 16, Camera.position.x + 32));
        Assert.All(first, trap => Assert.Equal(GameplayScene.GroundHeight, trap.transform.position.y));

        float last = tiles.Max(tile => tile.transform.position.x);
        EngineLoop.Run(2f);
        // Two seconds of running carries the player to between x = 16 and 17.
        Assert.InRange(player.transform.position.x, 16, 17);
        Assert.Equal(player.transform.position.x + 5, Camera.position.x);
        // Exactly two tiles now lie beyond the old furthest tile, at 10 and 20 units past it, so
        // tiles are placed ten units apart as the run advances.
        Assert.Equal(new[] { last + 10, last + 20 }, tiles.Select(tile => tile.transform.position.x).Where(x => x > last).OrderBy(x => x));
        // The trap count has risen from two to six.
        Assert.Equal(6, Object.FindObjectsOfType(typeof(Trap)).Length);
        EngineLoop.Run(2f);
        // Within two more seconds an obstacle has reached and hurt the player.
        Assert.True(stat.CurrentHealth < health);
    }

    [Fact]
    public void APortalLightWrapsFromTheLeftEdgeToTheRightAndTrailsAndParticlesTakeTheirSortingLayerAndOrder()
    {
        LoadGameplay();
        var light = Object.FindObjectOfType<PortalLight>();
        // Starts the light just inside the left edge, so a short run pushes it past that edge.
        light.transform.localPosition = new Vector3(-light.offsetScreen + 0.1f, 1, 0);
        EngineLoop.Run(0.1f);
        // It reappears at the right edge, no more than half a unit inside it.
        Assert.InRange(light.transform.localPosition.x, light.offsetScreen - 0.5f, light.offsetScreen);

        var javelin = Spawn<JavelinTrap>(WorldPrefabs.JavelinTrapPath, new Vector3(9, GameplayScene.GroundHeight, 0));
        // The trail's sorting is in place after a single step.
        EngineLoop.Step();
        var trail = javelin.GetComponentInChildren<TrailRenderer>();
        Assert.Equal("Main", trail.sortingLayerName);
        Assert.Equal(2, trail.sortingOrder);

        var particles = Object.FindObjectOfType<SetLayerForParticle>();
        particles.StarRefresh();
        Canvas panel = particles.transform.parent.GetComponent<Canvas>();
        ParticleSystemRenderer[] renderers = particles.GetComponentsInChildren<ParticleSystemRenderer>();
        Assert.Equal(2, renderers.Length);
        Assert.All(renderers, renderer =>
        {
            Assert.Equal(panel.sortingLayerName, renderer.sortingLayerName);
            // Every particle renderer takes the parent canvas's sorting layer and sits one order
            // below it.
            Assert.Equal(panel.sortingOrder - 1, renderer.sortingOrder);
        });
    }
}
