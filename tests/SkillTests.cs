/*
 * Plays gameplay runs of several heroes and checks each skill's timing, movement, damage, charges
 * and end conditions against fixed figures. LoadRun sets every skill to a 2 s duration and 3 s
 * cooldown before loading, so cooldown waits are exact; Dummy places 10-health targets so damage
 * reads as 10 minus hits. Skills are fired through the gameplay canvas buttons, as a player would,
 * and EngineLoop advances time between checks.
 */
using System.Collections.Generic;
using System.Linq;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using Gameplay.Projectile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : GameTest
{
    private const float Duration = 2f;
    private const float Cooldown = 3f;

    /// <summary>A run of the hero, every skill lasting Duration and cooling down for Cooldown, with health to spare.</summary>
    private static PlayerComponents LoadRun(int heroId)
    {
        ScriptableObjectData.GameplayConstructor.HeroID = heroId;
        ScriptableObjectData.MainCharacterData.Health = 100;
        foreach (MainCharacterSkill skill in ScriptableObjectData.MainCharacterData.ListSkill)
        {
            skill.Duration = Duration;
            skill.Cooldown = Cooldown;
        }
        LoadGameplay();
        return Object.FindObjectOfType<PlayerComponents>();
    }

    private static void Press(int skill)
    {
        // Skill indexes start at 0 while the buttons are named from 1, so skill 0 is "Skill Button
        // 1".
        Press("Skill Button " + (skill + 1));
    }

    private static void Press(string button)
    {
        Object.FindObjectOfType<GameplayCanvasController>().transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>A target with 10 health whose soft body is a unit box centred at (x, y).</summary>
    private static Stat Dummy(float x, float y)
    {
        var go = new GameObject("Dummy");
        go.transform.position = new Vector3(x, y, 0);
        var body = go.AddComponent<Body>();
        SceneKit.Set(body, "bodyPivot", go.transform);
        SceneKit.Set(body, "bodyCenter", go.transform);
        SceneKit.Set(body, "softBody", go.AddComponent<BoxCollider2D>());
        var stat = go.AddComponent<Stat>();
        SceneKit.Set(stat, "originHealth", 10);
        go.AddComponent<Character>();
        return stat;
    }

    private static T[] Active<T>() where T : Object
    {
        // FindObjectsOfType skips inactive objects, so this returns only what is active right now.
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    [Fact]
    public void TheAttackButtonThrowsTheShieldAndFiresTheShotAtTwiceTheRunSpeedButNotWhileASkillHoldsThePlayerOrAfterDeath()
    {
        LoadRun(GameplayScene.CaptainHeroId);
        Stat dummy = Dummy(6, GameplayScene.GroundHeight + 1);
        Press("Attack Button");
        EngineLoop.Run(0.25f);
        Projectile shield = Active<Projectile>().Single();
        // A velocity of (16, 0) is twice the run speed the test name refers to.
        Assert.Equal(new Vector2(16, 0), shield.GetComponent<Rigidbody2D>().velocity);
        EngineLoop.Run(0.3f);
        // The dummy at x 6 loses 1 health and the shield then stops being active.
        Assert.Equal(9, dummy.CurrentHealth);
        Assert.False(shield.IsActive());
        Press(0);
        Press("Attack Button");
        EngineLoop.Run(0.25f);
        // While rush, skill 0, holds the player, Attack spawns no projectile.
        Assert.Empty(Active<Projectile>());

        NewRun();
        PlayerComponents player = LoadRun(GameplayScene.Hero6HeroId);
        Press("Attack Button");
        EngineLoop.Run(0.25f);
        Assert.Equal(new Vector2(16, 0), Active<Hero6NormalProjectile>().Single().GetComponent<Rigidbody2D>().velocity);
        EngineLoop.Run(0.5f);
        // 100 damage uses up the 100 health set by LoadRun, so the next Attack comes after death
        // and must spawn nothing.
        player.Stat.GetDamaged(100);
        Press("Attack Button");
        EngineLoop.Run(0.25f);
        Assert.Empty(Active<Hero6NormalProjectile>());
    }

    [Fact]
    public void RushDashesThroughATargetSpendsChargesRefillsAfterTheCooldownAndStopsOnAStateChange()
    {
        PlayerComponents player = LoadRun(GameplayScene.CaptainHeroId);
        var rush = player.GetComponent<CaptainRush>();
        Stat dummy = Dummy(4, GameplayScene.GroundHeight + 1);
        Press(0);
        // During the dash, control and gravity are turned off, and both come back once it ends
        // within 0.5 s.
        Assert.False(player.PlayerInput.CanControl);
        Assert.Equal(0, player.Rigid2D.gravityScale);
        EngineLoop.Run(0.5f);
        Assert.True(player.transform.position.x >= 6);
        // Passing through the dummy at x 4 takes 2 health, and one of the 5 charges is spent.
        Assert.Equal(8, dummy.CurrentHealth);
        Assert.Equal(4, rush.CurrentStack);
        Assert.Equal(1, player.Rigid2D.gravityScale);
        Assert.True(player.PlayerInput.CanControl);

        for (int i = 0; i < 5; i++)
        {
            Press(0);
            EngineLoop.Run(0.5f);
        }
        // The first 4 of these presses use the remaining charges; the fifth is refused with none
        // left.
        Assert.Equal(0, rush.CurrentStack);
        EngineLoop.Run(Cooldown);
        // One cooldown, 3 s, refills every charge, from 0 back to 5.
        Assert.Equal(5, rush.CurrentStack);

        Press(0);
        EngineLoop.Run(0.1f);
        GameStateManager.SetGameState(GameState.FINISHBOSS);
        float x = player.transform.position.x;
        EngineLoop.Run(0.2f);
        Assert.Equal(5, rush.CurrentStack);
        // 0.2 s at 20 units per second would be 4 units; the player moves less, so the dash was
        // cut short by FINISHBOSS.
        Assert.True(player.transform.position.x - x < 0.2f * 20);
        Assert.Equal(1, player.Rigid2D.gravityScale);
        Assert.True(player.PlayerInput.CanControl);
        Assert.True(player.Stat.CanBeHit);

        Press(0);
        EngineLoop.Run(0.1f);
        GameStateManager.SetGameState(GameState.REBORN);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, player.Rigid2D.gravityScale);
        Assert.True(player.PlayerInput.CanControl);
        Assert.True(player.Stat.CanBeHit);
        // REBORN also ends the dash: gravity, control and hit-ability come back and the impacter
        // is turned off.
        Assert.False(SceneKit.Get<SkillImpacter>(rush, "impacter").gameObject.activeSelf);
    }

    [Fact]
    public void BackupHelicopterFliesInFiresBulletsThatExplodeOnTheGroundAndLeavesAtTheEndOrOnLose()
    {
        LoadRun(GameplayScene.CaptainHeroId);
        Press(1);
        CaptainHelicopter helicopter = Object.FindObjectOfType<CaptainHelicopter>();
        // The helicopter follows the camera as its child, so its local height of 3 stays fixed
        // while the run moves on.
        Assert.Same(Camera.main.transform, helicopter.transform.parent);
        EngineLoop.Run(1.5f);
        Assert.Equal(3, helicopter.transform.localPosition.y, 2);
        Assert.NotEmpty(Active<HelicopterProjectile>());
        Assert.NotEmpty(SceneKit.Get<List<GameObject>>(helicopter, "fxExplosePool"));
        EngineLoop.Run(Duration + 0.5f);
        // Duration plus 0.5 s is long enough for it to fly in, fire for its duration and leave.
        Assert.False(helicopter.gameObject.activeSelf);

        EngineLoop.Run(Cooldown);
        Press(1);
        EngineLoop.Run(1f);
        GameStateManager.SetGameState(GameState.LOSE);
        EngineLoop.Run(1.1f);
        // After LOSE it is expected to leave within 1.1 s instead of running out its duration.
        Assert.False(helicopter.gameObject.activeSelf);
    }

    [Fact]
    public void RegenHealsOneThenWaitsForItsCooldown()
    {
        PlayerComponents player = LoadRun(GameplayScene.CaptainHeroId);
        var stat = (Stat)player.Stat;
        int full = stat.CurrentHealth;
        stat.GetDamaged(2);
        Press(2);
        // After 2 damage one heal leaves the player 1 below full; a second press during cooldown
        // does nothing.
        Assert.Equal(full - 1, stat.CurrentHealth);
        Press(2);
        Assert.Equal(full - 1, stat.CurrentHealth);
        EngineLoop.Run(Cooldown + 0.1f);
        int health = stat.CurrentHealth;
        Press(2);
        Assert.Equal(health + 1, stat.CurrentHealth);
    }

    [Fact]
    public void RocketAndStormChangeTheBaseAttackForTheirDuration()
    {
        PlayerComponents player = LoadRun(GameplayScene.Hero6HeroId);
        var baseAttack = (Hero6BaseAttack)player.PlayerBaseAttack;
        // Above the straight line of the shot: only a homing rocket reaches it.
        Stat dummy = Dummy(5, GameplayScene.GroundHeight + 3);
        Press(0);
        Assert.Equal(Hero6BaseAttack.rocketFire, baseAttack.FireType);
        Press("Attack Button");
        EngineLoop.Run(0.8f);
        // The rocket takes 2 health; a shot in a straight line would pass below this target.
        Assert.Equal(8, dummy.CurrentHealth);
        EngineLoop.Run(Duration);
        Assert.Equal(Hero6BaseAttack.normalFire, baseAttack.FireType);

        Press(1);
        Press("Attack Button");
        EngineLoop.Run(0.4f);
        // During the storm the bullet pool has grown to 8 and the impactor box is over 2 high, so
        // the attack covers more height.
        Assert.Equal(8, SceneKit.Get<List<Projectile>>(player.GetComponent<Hero6BulletStorm>(), "bulletPool").Count);
        Assert.True(SceneKit.Get<BoxCollider2D>(Active<Hero6StormImpactor>().Single(), "boxImpactor").size.y > 2);
        EngineLoop.Run(Duration);
        Assert.Equal(Hero6BaseAttack.normalFire, baseAttack.FireType);
    }

    [Fact]
    public void StarRocketSpendsAChargeAndBurstsIntoEightFragmentsOnATargetOrAtTheEndOfItsLife()
    {
        PlayerComponents player = LoadRun(GameplayScene.Hero6HeroId);
        var starRocket = player.GetComponent<Hero6StarRocketSkill>();
        Stat dummy = Dummy(5, GameplayScene.GroundHeight + 1);
        Press(2);
        // One press spends a charge, 5 to 4, and sets the controller to noneState until the rocket
        // has burst, by 0.7 s.
        Assert.Equal(4, starRocket.CurrentStack);
        Assert.Same(player.PlayerController.noneState, player.PlayerController.CurrentState);
        EngineLoop.Run(0.7f);
        // The fragments flying into the target break on it too.
        Assert.True(dummy.CurrentHealth <= 7);
        // 8 fragments are pooled for each burst.
        Assert.Equal(8, SceneKit.Get<List<StarRocketFragment>>(starRocket, "fragmentPool").Count);
        Assert.Null(player.PlayerController.CurrentState);

        EngineLoop.Run(0.3f);
        dummy.gameObject.SetActive(false);
        float x = player.transform.position.x;
        Press(2);
        EngineLoop.Run(0.85f);
        StarRocketFragment[] fragments = Active<StarRocketFragment>();
        Assert.Equal(8, fragments.Length);
        // The ring's centre: where the rocket's life ran out, speed × life past the launch point, which the run
        // has carried on from where the button was pressed.
        Assert.InRange(fragments.Average(f => f.transform.position.x) - x, 11, 12.5f);

        for (int i = 0; i < 3; i++)
        {
            Press(2);
        }
        // 0.7 + 0.3 + 0.85 = 1.85 s have passed, less than the 3 s cooldown, so no charge has come
        // back and these three presses use the last three.
        Assert.Equal(0, starRocket.CurrentStack);
        EngineLoop.Run(Cooldown);
        Assert.Equal(5, starRocket.CurrentStack);
    }

    [Fact]
    public void ComboXHoldsThePlayerInTheAirSlashesLaunchesTheXAndGivesControlBackAtTheEnd()
    {
        PlayerComponents player = LoadRun(GameplayScene.IchigoHeroId);
        player.transform.position += new Vector3(0, 3, 0);
        float y = player.transform.position.y;
        // One within the slash, behind where the X starts; one further on, in the X's way.
        Stat near = Dummy(player.transform.position.x + 3, y + 1);
        Stat far = Dummy(player.transform.position.x + 8, y + 1);
        Press(0);
        Assert.True(player.PlayerInput.isSkillInUse);
        Assert.Equal(0, player.Rigid2D.gravityScale);
        EngineLoop.Run(0.3f);
        // At 0.3 s only the near dummy, inside the slash, is hit for 2; the X reaches the far one
        // by 0.7 s without hitting the near one again.
        Assert.Equal(8, near.CurrentHealth);
        Assert.Equal(10, far.CurrentHealth);
        EngineLoop.Run(0.4f);
        Assert.Equal(8, far.CurrentHealth);
        Assert.Equal(8, near.CurrentHealth);
        // Gravity is off, so the player stays at the raised height throughout.
        Assert.Equal(y, player.transform.position.y);
        EngineLoop.Run(0.2f);
        Assert.False(player.PlayerInput.isSkillInUse);
        Assert.Equal(1, player.Rigid2D.gravityScale);
        // By 0.9 s control, gravity and an empty controller state are back.
        Assert.Null(player.PlayerController.CurrentState);
    }

    [Fact]
    public void TigerHeadsFlyFromBesideThePlayerUntilTenPastTheCameraAndNoneLaunchesWhenAllAreOut()
    {
        PlayerComponents player = LoadRun(GameplayScene.TigerHeroId);
        Transform[] heads = Object.FindObjectOfType<TigerAttack>().listTigerHead.ToArray();
        Press(1);
        // Its first step is taken at once.
        Assert.InRange(heads[0].position.x - player.transform.position.x, 1, 1.5f);
        EngineLoop.Run(0.3f);
        Assert.True(heads[0].position.x > player.transform.position.x + 3);
        Press(1);
        Press(1);
        Press(1);
        Assert.All(heads, h => Assert.True(h.gameObject.activeSelf));
        // Head 0 left first, so it is further along than head 1.
        Assert.True(heads[0].position.x > heads[1].position.x);
        while (heads[0].gameObject.activeSelf)
        {
            EngineLoop.Step();
        }
        // Head 0 turns off only once it is at least 10 units past the camera.
        Assert.True(heads[0].position.x >= Camera.main.transform.position.x + 10);
        EngineLoop.Run(0.5f);
        Assert.All(heads, h => Assert.False(h.gameObject.activeSelf));
    }
}
