using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The player's body under gravity: it runs right at currentSpeed, falls onto the ground height
    /// and stays on it. Attacks and skills scale their projectiles by currentSpeed.
    /// </summary>
    public class PlayerMovement : MonoBehaviour
    {
        public Transform trans;

        public float currentSpeed;

        public bool isGrounded;

        private Rigidbody2D rigid2D;

        /// <summary>
        /// The rigidbody's gravity scale as set up, which the multiplier scales.
        /// </summary>
        private float normalGravity;

        private float gravityMultiplier = 1;

        public Vector2 Velocity
        {
            get => rigid2D.velocity;
            set => rigid2D.velocity = value;
        }

        private void Awake()
        {
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
            normalGravity = rigid2D.gravityScale;
        }

        private void OnEnable()
        {
            rigid2D.gravityScale = normalGravity * gravityMultiplier;
        }

        /// <summary>
        /// A disabled movement holds the body still where it is.
        /// </summary>
        private void OnDisable()
        {
            rigid2D.velocity = Vector2.zero;
            rigid2D.gravityScale = 0;
        }

        /// <summary>
        /// Runs after the physics steps of the frame, so the body is put back on the ground before
        /// anything reads its position.
        /// </summary>
        private void Update()
        {
            rigid2D.velocity = new Vector2(currentSpeed, rigid2D.velocity.y);
            Vector3 position = trans.position;
            if (position.y <= Ground.groundHeight && rigid2D.velocity.y <= 0)
            {
                trans.position = new Vector3(position.x, Ground.groundHeight, position.z);
                rigid2D.velocity = new Vector2(rigid2D.velocity.x, 0);
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }
        }

        /// <summary>
        /// 0 holds the body at its height (skills cast in the air), 1 is normal gravity. A disabled
        /// movement applies it when enabled again.
        /// </summary>
        public void SetNormalGravityMultiplier(float multiplier)
        {
            gravityMultiplier = multiplier;
            if (enabled)
            {
                rigid2D.gravityScale = normalGravity * gravityMultiplier;
            }
        }
    }
}
