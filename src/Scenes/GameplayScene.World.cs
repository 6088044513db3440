using System.Collections.Generic;
using Common.Pooling;
using Common.Utilities;
using Gameplay;
using UnityEngine;

/// <summary>
/// The world of the "Gameplay" scene: the object pooler, the stuff generator with the pooled obstacles, the portal
/// lights and the portal's particles, and the layers enemies and obstacles live on.
/// </summary>
public static partial class GameplayScene
{
    /// <summary>What the player's attacks break: obstacles' and enemies' soft bodies, and the bomb's body.</summary>
    public const int EnemyLayer = 10;

    /// <summary>What hurts the player: obstacles' and enemy shots' impacters.</summary>
    public const int EnemyAttackLayer = 11;

    /// <summary>How far the portal lights go either side of the camera before they wrap.</summary>
    public const float PortalLightOffset = 10f;

    static partial void BuildWorld(Context context)
    {
        SetWorldLayers();

        SceneKit.Node("Object Pooler").AddComponent<ObjectPooler>();

        var generator = SceneKit.Node("Stuff Generator").AddComponent<StuffGenerator>();
        SceneKit.Set(generator, "listStuff", new List<ObjectPoolItem>
        {
            new ObjectPoolItem { poolItem = Resources.Load<GameObject>(WorldPrefabs.SwordTrapPath), initAmount = 3 },
            new ObjectPoolItem { poolItem = Resources.Load<GameObject>(WorldPrefabs.JavelinTrapPath), initAmount = 2 },
        });
        SceneKit.Set(generator, "numberStuffPerGround", 2);
        SceneKit.Set(generator, "distanceBetweenStuff", GroundTileWidth / 2);

        BuildPortal(context.Camera.transform);
    }

    /// <summary>
    /// The rest of the project's layer matrix: the player's attacks touch only enemies' bodies, and enemies' attacks
    /// only the player's body; enemies and their attacks pass through each other.
    /// </summary>
    private static void SetWorldLayers()
    {
        Physics2D.IgnoreLayerCollision(PlayerLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(PlayerSkillLayer, EnemyAttackLayer);
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyAttackLayer);
        Physics2D.IgnoreLayerCollision(EnemyAttackLayer, EnemyAttackLayer);
    }

    /// <summary>
    /// Under the camera: two lights drifting left across the screen, and the portal's particles drawn just under
    /// the portal panel's canvas.
    /// </summary>
    private static void BuildPortal(Transform camera)
    {
        GameObject portal = SceneKit.Node("Portal", camera);
        portal.transform.localPosition = new Vector3(0, 0, 10);
        for (int i = 0; i < 2; i++)
        {
            GameObject light = SceneKit.Node("Portal Light " + (i + 1), portal.transform);
            light.transform.localPosition = new Vector3(i * PortalLightOffset, 1 + i, 0);
            light.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Texture/Portal/Light");
            var portalLight = light.AddComponent<PortalLight>();
            portalLight.offsetScreen = PortalLightOffset;
            SceneKit.Set(portalLight, "moveSpeed", new Vector3(-3, 0, 0));
            SceneKit.Set(portalLight, "rotateSpeed", 45f);
        }

        GameObject panel = SceneKit.UiNode("Portal Panel", portal.transform);
        var canvas = panel.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = GameLayer.MAIN;
        canvas.sortingOrder = 5;
        GameObject particles = SceneKit.Node("Portal Particles", panel.transform);
        SceneKit.Set(particles.AddComponent<SetLayerForParticle>(), "panel", panel);
        foreach (string name in new[] { "Sparkles", "Glow" })
        {
            GameObject effect = SceneKit.Node(name, particles.transform);
            effect.AddComponent<ParticleSystemRenderer>();
            effect.AddComponent<ParticleSystem>();
        }
    }
}
