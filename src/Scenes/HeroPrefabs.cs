using Publish;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The hero models of the hero screen: "Prefabs/Hero In Menu/Hero {id} Menu" (0-based id), the play hero standing
/// in the menu, whose Animator takes the start trigger; and "Prefabs/Hero In Shop/Preview Hero {id + 1}", the Spine
/// preview of the hero in focus.
/// </summary>
public static class HeroPrefabs
{
    public const string MenuHeroController = "Animators/Hero In Menu";

    public static string MenuHeroPath(int heroId)
    {
        return string.Format("Prefabs/Hero In Menu/Hero {0} Menu", heroId);
    }

    public static string PreviewPath(int heroId)
    {
        return string.Format("Prefabs/Hero In Shop/Preview Hero {0}", heroId + 1);
    }

    public static GameObject BuildMenuHero(int heroId)
    {
        GameObject prefab = SceneKit.Node(string.Format("Hero {0} Menu", heroId));
        prefab.AddComponent<SkeletonAnimator>();
        SceneKit.AddAnimator(prefab, MenuHeroController);
        return prefab;
    }

    public static GameObject BuildPreview(int heroId)
    {
        GameObject prefab = SceneKit.UiNode(string.Format("Preview Hero {0}", heroId + 1), null);
        prefab.AddComponent<SkeletonGraphic>();
        prefab.AddComponent<CharacterActionPreview>();
        return prefab;
    }
}
