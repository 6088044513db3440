/*
 * Swaps a character's Spine skeleton data, and optionally its Animator controller, then clears the
 * listed triggers and rebuilds the renderer. Both overloads follow one path: assign data, set
 * controller, reset triggers, reload.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerAnimationLoader
{
   public static void LoadCharacterAnimation(SkeletonAnimator skeletonAnimator, SkeletonDataAsset skeletonDataAsset, string[] triggersToReset)
    {
        // With no Animator passed, trigger resetting is skipped, since ResetAllTriggers returns
        // early on a null animator.
        LoadCharacterAnimation(null, skeletonAnimator, null, skeletonDataAsset, triggersToReset);
    }

    public static void LoadCharacterAnimation(UnityEngine.Animator animator, SkeletonAnimator skeletonAnimator, RuntimeAnimatorController runtimeAnimatorController, SkeletonDataAsset skeletonDataAsset, string[] triggersToReset)
    {
        skeletonAnimator.skeletonDataAsset = skeletonDataAsset;

        if (runtimeAnimatorController != null)
        {
            animator.runtimeAnimatorController = runtimeAnimatorController;
        }

        // Runs after the controller swap, so the listed triggers start unset on whichever
        // controller is now active.
        ResetAllTriggers(animator, triggersToReset);

        ReloadSkeletonRenderer(skeletonAnimator);
    }

    private static void ResetAllTriggers(UnityEngine.Animator animator, string[] triggersToReset)
    {
        if (triggersToReset == null || animator == null)
        {
            return;
        }

        for (int i = 0; i < triggersToReset.Length; i++)
        {
            animator.ResetTrigger(triggersToReset[i]);
        }
    }

    private static void ReloadSkeletonRenderer(SkeletonRenderer skeletonrenderer)
    {
        // Atlases are reset first, then the data asset, clearing cached state so the newly
        // assigned data is reloaded; null atlas entries are skipped.
        if (skeletonrenderer.skeletonDataAsset != null)
        {
            var atlasList = skeletonrenderer.skeletonDataAsset.atlasAssets;
            foreach (var atlasAsset in atlasList)
            {
                if (atlasAsset != null)
                {
                    atlasAsset.Reset();
                }
            }
            skeletonrenderer.skeletonDataAsset.Reset();
        }
        // Passing true forces a full reinitialize over any existing skeleton, and this runs even
        // when no data asset is set.
        skeletonrenderer.Initialize(true);
    }
}
