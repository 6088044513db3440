using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Opens a gameplay screen: its root becomes active and the other screens hide.
    /// </summary>
    public class GameplayCanvasController : MonoBehaviour
    {
        /// <summary>
        /// One root per EGameplayCanvas value, in the enum's order.
        /// </summary>
        [SerializeField] private GameObject[] listCanvas;

        public void InvokeSpecifyCanvas(EGameplayCanvas canvas)
        {
            for (int i = 0; i < listCanvas.Length; i++)
            {
                listCanvas[i].SetActive(i == (int)canvas);
            }
        }
    }
}
