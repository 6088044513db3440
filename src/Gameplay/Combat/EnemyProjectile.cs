using UnityEngine;

namespace Gameplay.Combat
{
    /// <summary>
    /// A trap shot at the player. When the player's attack breaks it, it stops and its visual
    /// gives way to the explosion; firing again restores the parts.
    /// </summary>
    public class EnemyProjectile : Trap
    {
        [SerializeField] protected GameObject visualProjectile;
        [SerializeField] protected GameObject explose;
        [SerializeField] protected float speed;

        /// <summary>
        /// Added to the player's position to aim, for example at the body's centre rather than its
        /// feet.
        /// </summary>
        [SerializeField] protected Vector3 offsetPlayerTarget;

        [SerializeField] protected bool isLookAtTarget;

        protected Transform trans;
        protected Rigidbody2D rigid2D;

        protected override void Awake()
        {
            base.Awake();
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Turns the projectile so its right side points at the target.
        /// </summary>
        protected void LookAtTarget(Vector3 target)
        {
            Vector3 direction = target - trans.position;
            trans.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }

        protected override void OnBroke()
        {
            base.OnBroke();
            Explose();
        }

        protected void Explose()
        {
            rigid2D.velocity = Vector2.zero;
            trapBody.SetActive(false);
            impacter.SetActive(false);
            visualProjectile.SetActive(false);
            explose.SetActive(true);
        }
    }
}
