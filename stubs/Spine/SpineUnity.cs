// Stand-in for spine-unity's components and assets: they hold their data asset, record the animations asked for and keep their colour.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class AtlasAsset : ScriptableObject
    {
        /// <summary>Drops the loaded atlas so it is read again; this stand-in loads nothing.</summary>
        public void Reset()
        {
        }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets = new AtlasAsset[0];

        /// <summary>Drops the loaded skeleton data so it is read again; this stand-in loads nothing.</summary>
        public void Reset()
        {
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>Stand-in only: the data asset the last Initialize built the skeleton from.</summary>
        [NonSerialized]
        public SkeletonDataAsset initializedDataAsset;

        /// <summary>Rebuilds the skeleton from skeletonDataAsset (nothing is cached here, so overwrite changes nothing).</summary>
        public void Initialize(bool overwrite)
        {
            initializedDataAsset = skeletonDataAsset;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized]
        public AnimationState state = new AnimationState();
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized]
        private AnimationState animationState = new AnimationState();

        public AnimationState AnimationState => animationState;
    }
}
