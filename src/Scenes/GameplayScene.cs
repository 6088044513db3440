using Gameplay;
using Gameplay.Character;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Gameplay" scene as its scene file holds it: the camera, the caches, the HUD canvas, the ground and the
/// player of the selected hero. The hero's kit, the world and the HUD pieces are set up in their own files
/// (GameplayScene.*.cs).
/// </summary>
public static partial class GameplayScene
{
    public const string PlayerAnimatorController = "Animators/Player";

    /// <summary>The height of the ground tiles' surface, where the player stands.</summary>
    public const float GroundHeight = -2f;

    public const int SkillCount = 3;

    private const int GroundTileCount = 4;
    private const float GroundTileWidth = 10f;

    /// <summary>What the parts of the scene share while it is built.</summary>
    public sealed class Context
    {
        public Camera Camera;
        public CameraFollow CameraFollow;
        public ComponentCacher ComponentCacher;
        public Transform Canvas;
        public GameplayCanvasController CanvasController;
        public GameObject SaveMeCanvas;
        public Button[] SkillButtons = new Button[SkillCount];
        public Image[] SkillIcons = new Image[SkillCount];
        public Ground[] GroundTiles = new Ground[GroundTileCount];
        public GameObject Player;
        public PlayerComponents PlayerComponents;
        public Animator PlayerAnimator;
        public Transform LaunchPos;
    }

    public static void Build()
    {
        int heroId = ScriptableObjectData.GameplayConstructor.HeroID;
        var context = new Context();

        BuildCamera(context);
        new GameObject("Game State Manager").AddComponent<GameStateManager>();
        BuildCanvas(context, heroId);
        BuildGround(context);

        context.ComponentCacher = SceneKit.Node("Component Cacher").AddComponent<ComponentCacher>();
        context.ComponentCacher.CamFollow = context.CameraFollow;
        BuildPlayer(context, heroId);
        SceneKit.Set(context.ComponentCacher, "playerTrans", context.Player.transform);

        BuildWorld(context);
        BuildHud(context);
    }

    static partial void BuildHeroKit(Context context, int heroId);
    static partial void BuildWorld(Context context);
    static partial void BuildHud(Context context);

    /// <summary>
    /// The player of the hero: its body on the ground with a soft body to be hit, its stat, movement, controls,
    /// state and the hub the skills reach them through; then the hero's own attack and skills.
    /// </summary>
    public static GameObject BuildPlayer(Context context, int heroId)
    {
        GameObject player = SceneKit.Node("Player");
        context.Player = player;
        player.AddComponent<Rigidbody2D>();
        context.PlayerAnimator = SceneKit.AddAnimator(player, PlayerAnimatorController);

        GameObject bodyCenter = SceneKit.Node("Body Center", player.transform);
        bodyCenter.transform.localPosition = new Vector3(0, 1, 0);
        var softBody = SceneKit.Node("Soft Body", player.transform).AddComponent<BoxCollider2D>();
        softBody.isTrigger = true;
        softBody.size = new Vector2(1, 2);
        softBody.offset = new Vector2(0, 1);
        context.LaunchPos = SceneKit.Node("Launch Pos", player.transform).transform;
        // Clear of the soft body, so what the player launches does not start on it.
        context.LaunchPos.localPosition = new Vector3(1.5f, 1, 0);
        player.transform.position = new Vector3(0, GroundHeight, 0);

        var body = player.AddComponent<Body>();
        SceneKit.Set(body, "bodyPivot", player.transform);
        SceneKit.Set(body, "bodyCenter", bodyCenter.transform);
        SceneKit.Set(body, "softBody", softBody);
        SceneKit.Set(player.AddComponent<Stat>(), "originHealth", 3);

        player.AddComponent<PlayerMovement>().currentSpeed = 8f;
        player.AddComponent<PlayerInput>();
        player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerScoreManager>();
        player.AddComponent<PlayerGoldManager>();
        player.AddComponent<StickmanController>().canvasController = context.CanvasController;

        // The hub comes after the parts it caches and before the skills that read it in their Awake.
        context.PlayerComponents = player.AddComponent<PlayerComponents>();
        SceneKit.Set(context.PlayerComponents, "playerAnimator", context.PlayerAnimator);

        BuildHeroKit(context, heroId);
        return player;
    }

    private static void BuildCamera(Context context)
    {
        GameObject camera = SceneKit.Node("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(5, GroundHeight + 3, -10);
        context.Camera = camera.AddComponent<Camera>();
        context.CameraFollow = camera.AddComponent<CameraFollow>();
    }

    /// <summary>The HUD: a skill button per skill with the hero's skill icon, and the hidden save-me canvas.</summary>
    private static void BuildCanvas(Context context, int heroId)
    {
        GameObject canvas = SceneKit.UiNode("Canvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        context.Canvas = canvas.transform;

        for (int i = 0; i < SkillCount; i++)
        {
            var button = SceneKit.Ui<Button>("Skill Button " + (i + 1), canvas.transform);
            button.gameObject.AddComponent<Image>();
            var icon = SceneKit.Ui<Image>("Icon", button.transform);
            icon.sprite = Resources.Load<ManualSkillData>("Manual Skill Data/Character " + heroId + "/Skill " + i).spriteSkill;
            context.SkillButtons[i] = button;
            context.SkillIcons[i] = icon;
        }

        context.SaveMeCanvas = SceneKit.Inactive(SceneKit.UiNode("Save Me Canvas", canvas.transform));
        context.CanvasController = canvas.AddComponent<GameplayCanvasController>();
        SceneKit.Set(context.CanvasController, "listCanvas", new[] { context.SaveMeCanvas });
    }

    /// <summary>
    /// Tiles side by side from under the player; each one that falls behind the camera moves past the tile before
    /// it in the ring (its anchor), so the last tile's anchor is the first.
    /// </summary>
    private static void BuildGround(Context context)
    {
        GameObject ground = SceneKit.Node("Ground");
        for (int i = 0; i < GroundTileCount; i++)
        {
            GameObject tile = SceneKit.Node("Ground " + (i + 1), ground.transform);
            tile.transform.position = new Vector3(i * GroundTileWidth, GroundHeight, 0);
            context.GroundTiles[i] = tile.AddComponent<Ground>();
            SceneKit.Set(context.GroundTiles[i], "offsetX", GroundTileWidth);
        }
        for (int i = 0; i < GroundTileCount; i++)
        {
            context.GroundTiles[i].anchore = context.GroundTiles[(i + GroundTileCount - 1) % GroundTileCount].transform;
        }
    }
}
