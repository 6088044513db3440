/*
 * Copies the sortingLayerName of the panel's Canvas, and its sortingOrder minus one, onto every
 * Renderer beneath this transform. It recurses depth-first through all descendants, so those
 * renderers draw just behind the canvas within its layer.
 */
using UnityEngine;

namespace Common.Utilities
{
    public class SetLayerForParticle : MonoBehaviour
    {
        [SerializeField]
        GameObject panel;

        private Renderer render;
        void Awake()
        {
            render = GetComponent<Renderer>();
        }


	    public void StarRefresh () 
        {
            RefreshOrderLayer(transform);
        }

        void RefreshOrderLayer(Transform tran)
        {
            // A leaf stops the recursion; the root's own Renderer is never changed, since only
            // children are set.
            if (tran.childCount <= 0)
            {
                return;
            }
            Canvas canvas = panel.GetComponent<Canvas>();
            int sortingOrder = canvas.sortingOrder;
            string sortingLayerName = canvas.sortingLayerName;

            for (int i = 0; i < tran.childCount; i++)
            {
                Transform child = tran.GetChild(i);
                if (child.GetComponent<Renderer>() != null)
                {
                    child.GetComponent<Renderer>().sortingOrder = sortingOrder - 1;
                    child.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                }
                RefreshOrderLayer(child);
            }
        }
    }
}
