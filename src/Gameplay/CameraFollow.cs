using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Keeps the camera offsetX ahead of the player along x, at its own height, and shakes it
    /// briefly on a hit.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        [SerializeField] private float offsetX = 5f;
        [SerializeField] private float shakeDuration = 0.2f;
        [SerializeField] private float shakeMagnitude = 0.2f;

        private Transform trans;
        private float height;
        private float shakeTimeLeft;

        private void Awake()
        {
            trans = transform;
            height = trans.position.y;
        }

        private void Update()
        {
            Vector3 position = new Vector3(ComponentCacher.PlayerTrans.position.x + offsetX, height, trans.position.z);
            if (shakeTimeLeft > 0)
            {
                // Each frame of the shake moves the camera by a new random offset around its
                // place; the place itself never drifts.
                shakeTimeLeft -= Time.deltaTime;
                position += new Vector3(Random.Range(-shakeMagnitude, shakeMagnitude), Random.Range(-shakeMagnitude, shakeMagnitude), 0);
            }

            trans.position = position;
        }

        public void ShakeOnHit()
        {
            shakeTimeLeft = shakeDuration;
        }
    }
}
