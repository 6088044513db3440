/*
 * A helicopter bullet whose per-step update only checks whether it has dropped below ground
 * height. Both that check and a direct impact deactivate it and ask the owning helicopter to place
 * an explosion at its position.
 */
namespace Gameplay.Projectile
{
    public class HelicopterProjectile : Projectile
    {
        CaptainHelicopter helicopter;

        public void Init(CaptainHelicopter helicopter)
        {
            this.helicopter = helicopter;
        }

        protected override void FixedUpdate()
        {
            // Overrides the base per-step behaviour so that only the ground check runs here.
            DirectionMove();
        }

        protected override void DirectionMove()
        {
            // Falling below Ground.groundHeight counts as landing and follows the same path as a
            // life-time expiry.
            if (transform.position.y < Ground.groundHeight)
            {
                OnTimeLifeOver();
            }
        }

        protected override void OnImpact()
        {
            SetActive(false);
            // The helicopter must have been set through Init first;
            // CaptainHelicopter.GetProjectile does this for every bullet it creates.
            helicopter.OnProjectileHitGround(transform.position);
        }

        protected override void OnTimeLifeOver()
        {
            SetActive(false);
            helicopter.OnProjectileHitGround(transform.position);
        }
    }
}
