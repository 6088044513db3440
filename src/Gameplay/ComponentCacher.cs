using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Gives world objects (traps, projectiles, the helicopter) the player and the camera of the
    /// gameplay scene.
    /// </summary>
    public class ComponentCacher : MonoBehaviour
    {
        private static ComponentCacher instance;

        /// <summary>
        /// How far behind the camera a pooled obstacle hides itself.
        /// </summary>
        public static float outScreenOffset = 10f;

        public CameraFollow CamFollow;

        [SerializeField] private Transform playerTrans;

        /// <summary>
        /// Found on first use, so objects awakened before this one can already reach it.
        /// </summary>
        public static ComponentCacher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ComponentCacher>();
                }

                return instance;
            }
        }

        /// <summary>
        /// The player's root object.
        /// </summary>
        public static Transform PlayerTrans => Instance.playerTrans;

        public static Transform CameraTrans => Instance.CamFollow.transform;
    }
}
