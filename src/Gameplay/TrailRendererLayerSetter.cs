/*
 * Puts this object's TrailRenderer in the GameLayer.MAIN sorting layer at a set order, default 1,
 * once at Start.
 */
using UnityEngine;

namespace Gameplay
{
    public class TrailRendererLayerSetter : MonoBehaviour
    {
        private TrailRenderer trailRenderer;
        [SerializeField]
        private int sortingOrder = 1;


        // Start is called before the first frame update
        void Start()
        {
            trailRenderer = GetComponent<TrailRenderer>();
            trailRenderer.sortingLayerName = GameLayer.MAIN;
            trailRenderer.sortingOrder = sortingOrder;

        }
    }
}
