/*
 * Builds each hero's combat kit on the gameplay player, and the projectile and effect prefabs
 * those kits launch, entirely in code. BuildHeroKit first puts the player's body on PlayerLayer
 * and sets the two collision rules, then picks a kit by hero id; an id with no case gets the layer
 * setup only. The Captain, Hero6 and Ichigo kits swap the player's animator controller and add
 * their skills through Skill<T>, which uses one skill number to index both context.SkillIcons and
 * context.SkillButtons. The prefab builders share ProjectileRoot, SkillNode and Impacter, so every
 * hit box they make sits on PlayerSkillLayer at its parent's origin.
 */
using System.Collections.Generic;
using Gameplay;
using Gameplay.Combat;
using Gameplay.Projectile;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The heroes' kits on the player of the "Gameplay" scene, and the prefabs they launch. Hero id 1 has the tiger
/// heads (skill 1), 2 Captain (base attack; skills 0 Rush, 1 Backup, 2 Regen), 3 Ichigo (skill 0 Combo X),
/// 5 Hero6 (base attack; skills 0 Rocket, 1 Bullet Storm, 2 Star Rocket); the other heroes have the player core only.
/// </summary>
public static partial class GameplayScene
{
    /// <summary>
    /// Ids matched by the switch in BuildHeroKit; 4 has no case, so hero 4 and any other unlisted
    /// id get SetLayers and nothing else.
    /// </summary>
    public const int TigerHeroId = 1;
    public const int CaptainHeroId = 2;
    public const int IchigoHeroId = 3;
    public const int Hero6HeroId = 5;

    /// <summary>The player's own body.</summary>
    public const int PlayerLayer = 8;

    /// <summary>What the player launches or swings: it hits neither the player nor the rest of the player's attacks.</summary>
    public const int PlayerSkillLayer = 9;

    /// <summary>
    /// Loaded from Resources by the kits; the tiger kit loads none and keeps whatever controller
    /// the player already has.
    /// </summary>
    public const string CaptainController = "Animators/Player Captain";
    public const string Hero6Controller = "Animators/Player Hero6";
    public const string IchigoController = "Animators/Player Ichigo";

    /// <summary>
    /// The last part of each path matches the root name its Build method below gives, for example
    /// "Captain Shield" and BuildCaptainShield.
    /// </summary>
    public const string CaptainShieldPath = "Prefabs/Gameplay/Captain Shield";
    public const string HelicopterBulletPath = "Prefabs/Gameplay/Helicopter Bullet";
    public const string HelicopterExplosionPath = "Prefabs/Gameplay/Helicopter Explosion";
    public const string Hero6ShotPath = "Prefabs/Gameplay/Hero6 Shot";
    public const string Hero6RocketPath = "Prefabs/Gameplay/Hero6 Rocket";
    public const string Hero6StormImpactorPath = "Prefabs/Gameplay/Hero6 Storm Impactor";
    public const string StarRocketPath = "Prefabs/Gameplay/Star Rocket";
    public const string StarRocketFragmentPath = "Prefabs/Gameplay/Star Rocket Fragment";
    public const string IchigoXPath = "Prefabs/Gameplay/Ichigo X";
    /// <summary>
    /// Loaded by two kits: Captain's Rush and Hero6's Star Rocket both take this prefab's Text
    /// component as their charge counter.
    /// </summary>
    public const string SkillStackTextPath = "Prefabs/Gameplay/Skill Stack Text";

    /// <summary>
    /// Each head gets its own impacter child, so the loop below makes heads "Tiger Head 1" to
    /// "Tiger Head 3".
    /// </summary>
    private const int TigerHeadCount = 3;

    /// <summary>
    /// SetLayers runs before the kit, so only the body already present is moved to PlayerLayer; hit
    /// boxes that kits add afterwards keep the PlayerSkillLayer that SkillNode gives them.
    /// </summary>
    static partial void BuildHeroKit(Context context, int heroId)
    {
        SetLayers(context.Player);
        switch (heroId)
        {
            case TigerHeroId:
                BuildTigerKit(context);
                break;
            case CaptainHeroId:
                BuildCaptainKit(context);
                break;
            case IchigoHeroId:
                BuildIchigoKit(context);
                break;
            case Hero6HeroId:
                BuildHero6Kit(context);
                break;
        }
    }

    /// <summary>The player's part of the project's layer matrix, and the player's layer on its whole body.</summary>
    private static void SetLayers(GameObject player)
    {
        // Physics2D.IgnoreLayerCollision changes the global layer matrix, not this player, so both
        // rules hold for every object on these layers until changed again.
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerSkillLayer);
        Physics2D.IgnoreLayerCollision(PlayerSkillLayer, PlayerSkillLayer);
        // GetComponentsInChildren<Transform>() includes the player's own transform and, by
        // default, skips inactive children, which keep their layer.
        foreach (Transform child in player.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = PlayerLayer;
        }
    }

    #region Kits

    private static void BuildCaptainKit(Context context)
    {
        Transform player = context.Player.transform;
        context.PlayerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(CaptainController);

        // Stored below as playerBaseAttack; Ichigo's kit sets no base attack there, and neither
        // does the tiger kit.
        var baseAttack = context.Player.AddComponent<CaptainBaseAttack>();
        SceneKit.Set(baseAttack, "shieldPrefab", Resources.Load<GameObject>(CaptainShieldPath));
        SceneKit.Set(baseAttack, "launchPos", context.LaunchPos);
        // sfxBaseAttack is an array: Captain fills one source, Hero6 two.
        SceneKit.Set(baseAttack, "sfxBaseAttack", new[] { Sound("Shield Sound", player) });
        SceneKit.Set(context.PlayerComponents, "playerBaseAttack", baseAttack);

        var rush = Skill<CaptainRush>(context, 0, "Rush");
        SceneKit.Set(rush, "rushSpeed", 20f);
        SceneKit.Set(rush, "distance", 6f);
        // A 2 by 2 box at offset (0.5, 1) spans x from -0.5 to 1.5 and y from 0 to 2 around the
        // player's pivot, dealing 2 per hit; it starts inactive and so hits nothing until
        // activated.
        SkillImpacter rushImpacter = Impacter("Rush Impacter", player, new Vector2(2, 2), new Vector2(0.5f, 1), 2);
        SceneKit.Inactive(rushImpacter.gameObject);
        SceneKit.Set(rush, "impacter", rushImpacter);
        SceneKit.Set(rush, "textStack", Resources.Load<GameObject>(SkillStackTextPath).GetComponent<Text>());
        // The Rush effect loops (true); the Heal effect below plays once (false).
        SceneKit.Set(rush, "fxRush", Effect("Rush Effect", player, true));

        var backup = Skill<CaptainBackup>(context, 1, "Backup");
        // The helicopter is built as its own root, not under the player.
        SceneKit.Set(backup, "helicopter", BuildHelicopter());

        var regen = Skill<CaptainRegen>(context, 2, "Regen");
        SceneKit.Set(regen, "fxHeal", Effect("Heal Effect", player, false));
    }

    /// <summary>
    /// Hidden until called; it then hangs under the follow camera (see CaptainHelicopter.Awake), so its positions
    /// are the camera's local ones: it drops in from above the screen, hovers, and rises away.
    /// </summary>
    private static CaptainHelicopter BuildHelicopter()
    {
        GameObject go = SceneKit.Node("Captain Helicopter");
        var helicopter = go.AddComponent<CaptainHelicopter>();
        SceneKit.Set(helicopter, "spineAnim", go.AddComponent<SkeletonAnimation>());
        SceneKit.Set(helicopter, "sfxFire", Sound("Fire Sound", go.transform));
        // x stays at -3 throughout, while y goes from 7 down to 3 and then up to 8; z 10 keeps it
        // 10 units ahead of the camera, along the camera's forward axis.
        SceneKit.Set(helicopter, "startLocalPos", new Vector3(-3, 7, 10));
        SceneKit.Set(helicopter, "idleLocalPos", new Vector3(-3, 3, 10));
        SceneKit.Set(helicopter, "disappearLocalPos", new Vector3(-3, 8, 10));
        SceneKit.Set(helicopter, "projectilePrefab", Resources.Load<GameObject>(HelicopterBulletPath));
        Transform launchPos = SceneKit.Node("Launch Pos", go.transform).transform;
        // Bullets leave half a unit right of and below the helicopter's origin.
        launchPos.localPosition = new Vector3(0.5f, -0.5f, 0);
        SceneKit.Set(helicopter, "launchPos", launchPos);
        // (1, -1) aims down and to the right at 45 degrees.
        SceneKit.Set(helicopter, "launchDir", new Vector2(1, -1));
        SceneKit.Set(helicopter, "speed", 12f);
        SceneKit.Set(helicopter, "fxExplosePrefab", Resources.Load<GameObject>(HelicopterExplosionPath));
        // Inactive hands back the same object, so GetComponent finds the helicopter component
        // added above.
        return SceneKit.Inactive(go).GetComponent<CaptainHelicopter>();
    }

    private static void BuildHero6Kit(Context context)
    {
        Transform player = context.Player.transform;
        context.PlayerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(Hero6Controller);

        var baseAttack = context.Player.AddComponent<Hero6BaseAttack>();
        // The same Hero6 Shot prefab also serves as the Bullet Storm's bullet below.
        SceneKit.Set(baseAttack, "projectilePrefab", Resources.Load<GameObject>(Hero6ShotPath));
        SceneKit.Set(baseAttack, "launchPos", context.LaunchPos);
        SceneKit.Set(baseAttack, "sfxNormalShot", new[] { Sound("Shot Sound 1", player), Sound("Shot Sound 2", player) });
        SceneKit.Set(context.PlayerComponents, "playerBaseAttack", baseAttack);

        var rocket = Skill<Hero6Rocket>(context, 0, "Rocket");
        // Rocket and Bullet Storm get the base attack; Star Rocket does not.
        SceneKit.Set(rocket, "baseAttack", baseAttack);
        SceneKit.Set(rocket, "projectilePrefab", Resources.Load<GameObject>(Hero6RocketPath));
        SceneKit.Set(rocket, "launchPos", context.LaunchPos);

        var storm = Skill<Hero6BulletStorm>(context, 1, "Bullet Storm");
        SceneKit.Set(storm, "baseAttack", baseAttack);
        SceneKit.Set(storm, "bulletPrefab", Resources.Load<GameObject>(Hero6ShotPath));
        SceneKit.Set(storm, "launchPos", context.LaunchPos);
        SceneKit.Set(storm, "impactorPrefab", Resources.Load<GameObject>(Hero6StormImpactorPath));
        SceneKit.Set(storm, "sfxFire", new[] { Sound("Storm Sound 1", player), Sound("Storm Sound 2", player) });

        var starRocket = Skill<Hero6StarRocketSkill>(context, 2, "Star Rocket");
        SceneKit.Set(starRocket, "starRocketPrefab", Resources.Load<GameObject>(StarRocketPath));
        SceneKit.Set(starRocket, "textStackPrefab", Resources.Load<GameObject>(SkillStackTextPath).GetComponent<Text>());
        SceneKit.Set(starRocket, "launchPos", context.LaunchPos);
        SceneKit.Set(starRocket, "rocketFragmentPrefab", Resources.Load<GameObject>(StarRocketFragmentPath));
    }

    private static void BuildIchigoKit(Context context)
    {
        Transform player = context.Player.transform;
        context.PlayerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(IchigoController);

        // Ichigo's kit adds no base attack component and sets no playerBaseAttack.
        var comboX = Skill<IchigoComboX>(context, 0, "Combo X");
        // The slash's hit box is on for a moment after the clip's MakeDamage turns it on.
        SkillImpacter impacter = Impacter("Combo X Impacter", player, new Vector2(2.5f, 2), new Vector2(1.25f, 1), 2);
        // A 2.5 by 2 box at offset (1.25, 1) covers x from 0 to 2.5, so the slash reaches only
        // ahead of the pivot, unlike Rush's box, which starts at -0.5.
        SceneKit.Set(impacter.gameObject.AddComponent<AutoDisableGameObject>(), "delayDisable", 0.3f);
        SceneKit.Inactive(impacter.gameObject);
        SceneKit.Set(comboX, "impacter", impacter);
        SceneKit.Set(comboX, "projectileX", Resources.Load<GameObject>(IchigoXPath).GetComponent<Projectile>());
        SceneKit.Set(comboX, "launchPos", context.LaunchPos);
        // With speed 15 and timeLife 0.5, an X kept at full speed for that time covers 7.5 units.
        SceneKit.Set(comboX, "speed", 15f);
        SceneKit.Set(comboX, "timeLife", 0.5f);
    }

    /// <summary>Heads that wait hidden under the launcher (which frees them on Awake); each slices what it passes.</summary>
    private static void BuildTigerKit(Context context)
    {
        // A separate root, not under the player and not made through Skill<T>, so the tiger attack
        // has no skill number, icon or sound.
        GameObject go = SceneKit.Node("Tiger Attack");
        var tiger = go.AddComponent<TigerAttack>();
        tiger.speed = 20f;
        tiger.listTigerHead = new List<Transform>();
        for (int i = 0; i < TigerHeadCount; i++)
        {
            // Each head is a 1.5 square box centred on its origin that deals 1 per hit.
            SkillImpacter head = Impacter("Tiger Head " + (i + 1), go.transform, new Vector2(1.5f, 1.5f), Vector2.zero, 1);
            // Unity reports 2D trigger contacts only when one side has a Rigidbody2D; kinematic
            // keeps gravity and collisions from moving the head.
            head.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            tiger.listTigerHead.Add(SceneKit.Inactive(head.gameObject).transform);
        }
        SceneKit.Set(tiger, "offsetPosition", new Vector2(1, 1));
        // Button 1 fires the heads directly; this kit wires no other button.
        context.SkillButtons[1].onClick.AddListener(tiger.FireHead);
    }

    /// <summary>A skill on the player: its number, its icon, its sound, and its button.</summary>
    private static T Skill<T>(Context context, int skillNumber, string name) where T : CharacterSkill
    {
        // skillNumber must be a valid index into both SkillIcons and SkillButtons; the sound node
        // is named after the skill, for example "Rush Sound".
        var skill = context.Player.AddComponent<T>();
        SceneKit.Set(skill, "skillNumber", skillNumber);
        SceneKit.Set(skill, "imageSkill", context.SkillIcons[skillNumber]);
        SceneKit.Set(skill, "mainSound", Sound(name + " Sound", context.Player.transform));
        // AddListener adds to the button's listeners, so building a kit twice on the same buttons
        // would trigger the skill twice per click.
        context.SkillButtons[skillNumber].onClick.AddListener(skill.TriggerSkill);
        return skill;
    }

    #endregion

    #region Prefabs

    public static GameObject BuildCaptainShield()
    {
        // Gravity 0, a 0.8 square box, damage 1.
        return ProjectileRoot<Projectile>("Captain Shield", 0, new Vector2(0.8f, 0.8f), 1).gameObject;
    }

    public static GameObject BuildHelicopterBullet()
    {
        // Only this projectile has gravity scale 1, so its bullet drops as it flies; every other
        // ProjectileRoot here uses 0.
        return ProjectileRoot<HelicopterProjectile>("Helicopter Bullet", 1, new Vector2(0.3f, 0.3f), 1).gameObject;
    }

    /// <summary>Shown where a bullet lands; it hides itself, so the helicopter can show it again.</summary>
    public static GameObject BuildHelicopterExplosion()
    {
        GameObject go = SceneKit.Node("Helicopter Explosion");
        go.AddComponent<ParticleSystem>();
        // Hides the explosion 0.5 seconds after it is shown.
        SceneKit.Set(go.AddComponent<AutoDisableGameObject>(), "delayDisable", 0.5f);
        return go;
    }

    public static GameObject BuildHero6Shot()
    {
        return ProjectileRoot<Hero6NormalProjectile>("Hero6 Shot", 0, new Vector2(0.4f, 0.2f), 1).gameObject;
    }

    /// <summary>A rocket whose finder looks ahead of it; its hit box widens to the blast when it explodes.</summary>
    public static GameObject BuildHero6Rocket()
    {
        // The same size goes to the impacter and to the rocket's originSize, so the rocket has the
        // normal size to go back to after widening to exploseSize.
        var originSize = new Vector2(0.6f, 0.4f);
        var rocket = ProjectileRoot<Hero6RocketProjectile>("Hero6 Rocket", 0, originSize, 2);
        Transform root = rocket.transform;
        // This rocket takes the visual's Transform; the Star Rocket below takes the GameObject
        // itself.
        SceneKit.Set(rocket, "visual", Visual("Visual", root, "Texture/Gameplay/Hero6 Rocket").transform);
        GameObject finder = SkillNode("Target Finder", root);
        var finderBox = finder.AddComponent<BoxCollider2D>();
        finderBox.isTrigger = true;
        // A 10 by 8 box at offset (4, 0) spans x from -1 to 9 and y from -4 to 4, so it mostly
        // looks ahead of the rocket.
        finderBox.size = new Vector2(10, 8);
        finderBox.offset = new Vector2(4, 0);
        SceneKit.Set(rocket, "targetFinder", finder.AddComponent<Hero6RocketTargetFinder>());
        SceneKit.Set(rocket, "fxExplose", Effect("Explosion", root, false));
        SceneKit.Set(rocket, "originSize", originSize);
        SceneKit.Set(rocket, "exploseSize", new Vector2(3, 3));
        SceneKit.Set(rocket, "sfxFire", Sound("Fire Sound", root));
        SceneKit.Set(rocket, "sfxImpact", Sound("Impact Sound", root));
        SceneKit.Set(rocket, "rotateSpeed", 600f);
        return rocket.gameObject;
    }

    /// <summary>No impacter of its own to end it: its hit box is on the root and sweeps for its whole life.</summary>
    public static GameObject BuildHero6StormImpactor()
    {
        // Unlike ProjectileRoot, the trigger box and the SkillImpacter sit on the root itself
        // rather than on a child.
        GameObject go = SkillNode("Hero6 Storm Impactor", null);
        var rigid = go.AddComponent<Rigidbody2D>();
        rigid.gravityScale = 0;
        var impactor = go.AddComponent<Hero6StormImpactor>();
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.5f, 1);
        go.AddComponent<SkillImpacter>().SetDamage(1);
        SceneKit.Set(impactor, "rigid2d", rigid);
        SceneKit.Set(impactor, "boxImpactor", box);
        return SceneKit.Inactive(go);
    }

    public static GameObject BuildStarRocket()
    {
        // Damage 3, the highest of any projectile here.
        var rocket = ProjectileRoot<StarRocketProjectile>("Star Rocket", 0, new Vector2(0.6f, 0.4f), 3);
        Transform root = rocket.transform;
        SceneKit.Set(rocket, "visual", Visual("Visual", root, "Texture/Gameplay/Star Rocket"));
        SceneKit.Set(rocket, "fxExplose", Effect("Explosion", root, false));
        SceneKit.Set(rocket, "sfxFire", Sound("Fire Sound", root));
        SceneKit.Set(rocket, "sfxImpact", Sound("Impact Sound", root));
        return rocket.gameObject;
    }

    public static GameObject BuildStarRocketFragment()
    {
        return ProjectileRoot<StarRocketFragment>("Star Rocket Fragment", 0, new Vector2(0.3f, 0.3f), 1).gameObject;
    }

    public static GameObject BuildIchigoX()
    {
        return ProjectileRoot<Projectile>("Ichigo X", 0, new Vector2(1, 2), 2).gameObject;
    }

    /// <summary>The charge counter a stack skill puts on its icon.</summary>
    public static GameObject BuildSkillStackText()
    {
        return SceneKit.Ui<Text>("Skill Stack Text", null).gameObject;
    }

    /// <summary>
    /// A projectile's root with its rigidbody and a child impacter; it waits hidden until launched.
    /// </summary>
    private static T ProjectileRoot<T>(string name, float gravityScale, Vector2 size, int damage) where T : Projectile
    {
        // A null parent makes this the prefab's root.
        GameObject go = SkillNode(name, null);
        var rigid = go.AddComponent<Rigidbody2D>();
        rigid.gravityScale = gravityScale;
        var projectile = go.AddComponent<T>();
        SceneKit.Set(projectile, "rigid2d", rigid);
        SceneKit.Set(projectile, "impacter", Impacter("Impacter", go.transform, size, Vector2.zero, damage));
        // Made inactive before returning, so the root waits hidden until launched.
        SceneKit.Inactive(go);
        return projectile;
    }

    #endregion

    #region Parts

    private static GameObject SkillNode(string name, Transform parent)
    {
        GameObject go = SceneKit.Node(name, parent);
        // At its parent's pivot: the player stands away from the origin.
        go.transform.localPosition = Vector3.zero;
        // Only this object gets the layer; children added later through Sound, Effect or Visual
        // get none from this method.
        go.layer = PlayerSkillLayer;
        return go;
    }

    /// <summary>A trigger box that damages what it enters.</summary>
    private static SkillImpacter Impacter(string name, Transform parent, Vector2 size, Vector2 offset, int damage)
    {
        GameObject go = SkillNode(name, parent);
        var box = go.AddComponent<BoxCollider2D>();
        // As a trigger it reports overlaps rather than blocking movement.
        box.isTrigger = true;
        box.size = size;
        box.offset = offset;
        var impacter = go.AddComponent<SkillImpacter>();
        impacter.SetDamage(damage);
        return impacter;
    }

    private static AudioSource Sound(string name, Transform parent)
    {
        // The source is added with defaults and no clip.
        return SceneKit.Node(name, parent).AddComponent<AudioSource>();
    }

    private static ParticleSystem Effect(string name, Transform parent, bool loop)
    {
        var effect = SceneKit.Node(name, parent).AddComponent<ParticleSystem>();
        // MainModule is a handle onto the system, so setting loop on this local copy changes the
        // effect itself.
        ParticleSystem.MainModule main = effect.main;
        main.loop = loop;
        return effect;
    }

    private static GameObject Visual(string name, Transform parent, string spritePath)
    {
        GameObject go = SceneKit.Node(name, parent);
        // Resources.Load returns null for a missing path, which leaves the renderer with no
        // sprite.
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spritePath);
        return go;
    }

    #endregion
}
