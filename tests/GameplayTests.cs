/*
 * Tests in the gameplay scene. They cover starting a run with a chosen hero and pet, damage,
 * healing and death of the player's Stat, the die state with the Save Me canvas, and delivery of
 * GameState.START to every character's Body and Stat. Player and SaveMeCanvas look their objects
 * up again on each read. NewCharacter builds a bare character whose Body and Stat subclasses
 * record every state they are given. Time passes through EngineLoop.Run, so the durations in the
 * asserts depend on the game's own timings.
 */
using System.Collections.Generic;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using Publish;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// The lookup runs on every read, so it finds the new player after a scene reload.
    /// </summary>
    private static PlayerComponents Player => Object.FindObjectOfType<PlayerComponents>();

    /// <summary>
    /// Transform.Find reaches children that are inactive too, so this works both while the canvas
    /// is hidden and while it is shown.
    /// </summary>
    private static GameObject SaveMeCanvas => Object.FindObjectOfType<GameplayCanvasController>().transform.Find("Save Me Canvas").gameObject;

    /// <summary>A body that records the game states it is given.</summary>
    private class StateBody : Body
    {
        /// <summary>
        /// States are kept in order of arrival, and the tests compare exact arrays, so a repeated
        /// START would fail them.
        /// </summary>
        public readonly List<GameState> States = new List<GameState>();

        public override void OnGameStateChanged(GameState gameState)
        {
            States.Add(gameState);
        }
    }

    private class StateStat : Stat
    {
        public readonly List<GameState> States = new List<GameState>();

        public override void OnGameStateChanged(GameState gameState)
        {
            States.Add(gameState);
        }
    }

    /// <summary>
    /// Body and Stat are added, and Body's softBody collider is set through SceneKit, before
    /// Character is added, so both already exist when the Character component is created.
    /// </summary>
    private static (StateBody, StateStat) NewCharacter(string name)
    {
        var go = new GameObject(name);
        var body = go.AddComponent<StateBody>();
        SceneKit.Set(body, "softBody", go.AddComponent<BoxCollider2D>());
        var stat = go.AddComponent<StateStat>();
        go.AddComponent<Character>();
        return (body, stat);
    }

    [Fact]
    public void LoadGameplayStartsARunOfTheSelectedHeroWithItsAndThePetsBonusesAndSkillsAfterAnotherHeroWasBrowsed()
    {
        // Hero 5 and pet 5 are unlocked and set for play. Hero 2 is then only browsed, and the run
        // must still use hero 5.
        Data.UnlockCharacter(5);
        Data.UnlockPet(5);
        Data.SelectedPlayCharacter.HeroID = 5;
        Data.SelectedPlayCharacter.PetID = 5;
        LoadMain();
        GameInit gameInit = GameInit.Instance;
        Open<ScrollViewIconCharacter>(EMenuCanvas.CHARACTER).SelectSpecificCharacter(2);
        EngineLoop.Run(1f);
        Open<CanvasMainMenu>(EMenuCanvas.MAINMENU);

        CanvasController.Instance.LoadGameplay();
        // At 3.95 s into the load the cover shows hero 5's art. Id 5's sprite is named "Loading
        // Hero 6".
        EngineLoop.Run(3.95f);
        var loadingImage = SceneKit.Get<Image>(Object.FindObjectOfType<ScreenCover>().transform.Find("Loading Cover").GetComponent<LoadingCover>(), "loadingImage");
        Assert.Equal("Loading Hero 6", loadingImage.sprite.name);
        // 3.95 + 1.05 = 5 s in all completes the load, and the cover's sprite is cleared
        // afterwards.
        EngineLoop.Run(1.05f);

        Assert.Equal(GameScene.GAMEPLAY, SceneManager.GetActiveScene().name);
        // The same GameInit instance survives the change to the gameplay scene.
        Assert.Same(gameInit, Object.FindObjectOfType<GameInit>());
        Assert.Null(loadingImage.sprite);
        Assert.Equal(Data.GetCharacterData(5).Health + 1, ((Stat)Player.Stat).CurrentHealth);
        // The gold factor is 1.15 plus the hero's own GoldBonus, so a bonus of 0.1 gives 1.25. It
        // is compared to 3 decimals.
        Assert.Equal(1.15f + Data.GetCharacterData(5).GoldBonus, ScriptableObjectData.MainCharacterData.GoldBonusFactor, 3);
        Assert.Equal("Hero 6 Skill 2", Object.FindObjectOfType<GameplayCanvasController>().transform.Find("Skill Button 2/Icon").GetComponent<Image>().sprite.name);
        var skill = (ManualSkillData)Resources.Load("Manual Skill Data/Character 5/Skill 0");
        // The level-0 cooldown is scaled by 0.85 and the duration by 1.15. For example, a 12 s
        // cooldown becomes 10.2 s.
        Assert.Equal(skill.SkillDataLevel[0].Cooldown * 0.85f, ScriptableObjectData.MainCharacterData.ListSkill[0].Cooldown, 3);
        Assert.Equal(skill.SkillDataLevel[0].Duration * 1.15f, ScriptableObjectData.MainCharacterData.ListSkill[0].Duration, 3);
    }

    [Fact]
    public void AnImpacterDamagesTheSoftBodysStatWhichHealsToFullRunsOutOnceAndIsWholeWhenEnabledAgain()
    {
        LoadGameplay();
        PlayerComponents player = Player;
        var stat = (Stat)player.Stat;
        int runOuts = 0;
        stat.OnRunOutOfHealth += () => runOuts++;
        var impacter = new GameObject("Blade").AddComponent<SkillImpacter>();
        impacter.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        impacter.transform.position = player.Body.BodyCenter.position;
        // Damage 2 from a trigger at the body's centre leaves 1 health after 0.05 s, so full
        // health here is 3.
        impacter.SetDamage(2);
        EngineLoop.Run(0.05f);
        Assert.Equal(1, stat.CurrentHealth);

        // Healing by 5 stops at full health, 3.
        stat.GetHealth(5);
        Assert.Equal(3, stat.CurrentHealth);

        // Turning the impacter off and on lets it hit again. 5 damage against 3 health already
        // reaches 0, so the extra GetDamaged(1) checks that health stays at 0 and OnRunOutOfHealth
        // is not raised a second time.
        impacter.SetDamage(5);
        impacter.SetActive(false);
        EngineLoop.Run(0.05f);
        impacter.SetActive(true);
        EngineLoop.Run(0.05f);
        stat.GetDamaged(1);
        Assert.Equal(0, stat.CurrentHealth);
        Assert.Equal(1, runOuts);
        Assert.False(player.Body.SoftBody.enabled);

        // Turning the player off and on restores full health and turns the soft body back on.
        player.gameObject.SetActive(false);
        player.gameObject.SetActive(true);
        Assert.Equal(3, stat.CurrentHealth);
        Assert.True(player.Body.SoftBody.enabled);
    }

    [Fact]
    public void APlayerOutOfHealthDiesAndAsksForTheSaveMeCanvasOnceItLands()
    {
        LoadGameplay();
        PlayerComponents player = Player;
        // The player is raised 3 units, so it is airborne when it dies. The die state starts on
        // the next Step, but the canvas waits for the landing.
        player.transform.position += new Vector3(0, 3, 0);
        player.Stat.GetDamaged(99);
        EngineLoop.Step();
        Assert.IsType<StickmanDieState>(player.PlayerController.CurrentState);
        Assert.False(SaveMeCanvas.activeSelf);

        // 1.5 s is enough to land, and the Save Me canvas is then shown.
        EngineLoop.Run(1.5f);
        Assert.True(SaveMeCanvas.activeSelf);
        // After the canvas is hidden by hand, another second does not show it again, so it is
        // asked for once.
        SaveMeCanvas.SetActive(false);
        EngineLoop.Run(1f);
        Assert.False(SaveMeCanvas.activeSelf);
    }

    [Fact]
    public void TheRunsStartReachesTheBodyAndStatOfEveryCharacterAlsoAfterTheSceneReloads()
    {
        // Kept exists before the gameplay scene loads, and DontDestroyOnLoad carries it through
        // both loads.
        var (keptBody, keptStat) = NewCharacter("Kept");
        Object.DontDestroyOnLoad(keptBody.gameObject);
        LoadGameplay();
        Assert.Equal(new[] { GameState.START }, keptBody.States);
        keptBody.States.Clear();
        keptStat.States.Clear();

        SceneManager.LoadScene(GameScene.GAMEPLAY);
        // Dummy is created right after the reload call, so it belongs to the reloaded run.
        var (body, stat) = NewCharacter("Dummy");
        EngineLoop.Run(0.1f);

        // Each of the four lists must hold exactly one START: the kept character gets one per load
        // and the new one gets its first.
        Assert.All(new[] { keptBody.States, keptStat.States, body.States, stat.States }, states => Assert.Equal(new[] { GameState.START }, states));
    }
}
