/*
 * Loops a preview animation on this object's Spine SkeletonGraphic: Run for 5 seconds, then Atk1
 * and Atk2 for half a second each, then repeats.
 */
namespace Publish
{
    using System.Collections;
    using UnityEngine;
    using Spine;
    using Spine.Unity;

    public class CharacterActionPreview : MonoBehaviour
    {
        private SkeletonGraphic graphicData;

        private void Awake()
        {
            graphicData = GetComponent<SkeletonGraphic>();
        }

        private void OnEnable()
        {
            // Unity stops the coroutine when the object is disabled, so each enable restarts the
            // loop from Run.
            StartCoroutine(DoPreviewAction());
        }
        
        private IEnumerator DoPreviewAction()
        {
            while (true)
            {
                // run
                graphicData.AnimationState.ClearTracks();
                // Clearing track 0 first lets the added animation start right away instead of
                // queueing behind the previous one.
                graphicData.AnimationState.AddAnimation(0, "Run", true, 0);
                yield return new WaitForSeconds(5.0f);
                // attack
                graphicData.AnimationState.ClearTracks();
                graphicData.AnimationState.AddAnimation(0, "Atk1", false, 0);
                yield return new WaitForSeconds(0.5f);
                // attack
                graphicData.AnimationState.ClearTracks();
                graphicData.AnimationState.AddAnimation(0, "Atk2", false, 0);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
