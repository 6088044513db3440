/*
 * Turns the hero's base attack into a spread shot while the skill is active. Triggering sets the
 * base attack's FireType to storm, and each MakeDamage of the base attack then raises
 * onStormLaunch, which runs FireStorm. FireStorm fires a fan of pooled bullets plus one pooled
 * impactor straight ahead, and DeactiveSkill puts the base attack back on normal fire.
 */
using UnityEngine;

namespace Gameplay.Combat
{
    public class Hero6BulletStorm : CharacterSkill
    {
        [SerializeField] Hero6BaseAttack baseAttack;
        [SerializeField] private GameObject bulletPrefab;
        [SerializeField] private int numberOfBullet = 8;
        [SerializeField] private float speedMultiplier = 2f;
        [SerializeField] private float timeLife = 0.5f;

        [Header("Rocket")] [SerializeField] private Transform launchPos;
        [SerializeField] private GameObject impactorPrefab;

        [SerializeField] AudioSource[] sfxFire;
        int currentSfxIndex = 0;
        System.Collections.Generic.List<Projectile.Projectile>
            bulletPool = new System.Collections.Generic.List<Projectile.Projectile>();

        System.Collections.Generic.List<Projectile.Hero6StormImpactor>
            impactorPool = new System.Collections.Generic.List<Projectile.Hero6StormImpactor>();

        protected override void Awake()
        {
            base.Awake();
            baseAttack.onStormLaunch.AddListener(FireStorm);
        }

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                baseAttack.FireType = Hero6BaseAttack.stormFire;
            }
            else
            {
            }
        }

        /// <summary>
        /// Bullets start at 20 degrees and step down by 5. With 8 bullets the angles are 20, 15,
        /// 10, 5, 0, -5, -10 and -15, a fan tilted slightly upward. Speed scales with the player's
        /// current run speed.
        /// </summary>
        void FireStorm()
        {
            int angle = 20;
            int itemAngle = 5;
            float speed = playerComponents.PlayerMovement.currentSpeed * speedMultiplier;
            for (int i = 0; i < numberOfBullet; i++)
            {
                Projectile.Projectile script = GetProjectile();
                if (script != null)
                {
                    Vector3 rot = new Vector3(0, 0, angle);
                    script.SetAngle(rot);
                    Quaternion q = Quaternion.Euler(rot);
                    script.Launch(launchPos.position, q * Vector3.right, speed, timeLife);
                }

                angle -= itemAngle;
            }

            Projectile.Hero6StormImpactor impactor = GetImpactor();
            if (impactor != null)
            {
                impactor.Launch(launchPos.position, Vector2.right, speed, timeLife);
            }

            PlayMainSound();
        }

        /// <summary>
        /// Returns the first pooled bullet that is not active, or else instantiates one and adds
        /// it, so the pool grows only when every bullet is in flight.
        /// </summary>
        Projectile.Projectile GetProjectile()
        {
            foreach (Projectile.Projectile script in bulletPool)
            {
                if (!script.IsActive())
                {
                    return script;
                }
            }

            GameObject bullet = Instantiate(bulletPrefab);
            var newScript = bullet.GetComponent<Projectile.Projectile>();
            bulletPool.Add(newScript);
            return newScript;
        }

        Projectile.Hero6StormImpactor GetImpactor()
        {
            foreach (Projectile.Hero6StormImpactor script in impactorPool)
            {
                if (!script.IsActive())
                {
                    return script;
                }
            }

            GameObject impactor = Instantiate(impactorPrefab);
            var newScript = impactor.GetComponent<Projectile.Hero6StormImpactor>();
            impactorPool.Add(newScript);
            return newScript;
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            baseAttack.FireType = Hero6BaseAttack.normalFire;
        }

        /// <summary>
        /// Steps through the sources in turn, starting at index 1: with 3 sources the order is 1,
        /// 2, 0, 1. An empty array makes the modulo divide by zero.
        /// </summary>
        protected override void PlayMainSound()
        {
            currentSfxIndex = (currentSfxIndex + 1) % sfxFire.Length;
            SoundManager.PlaySound(sfxFire[currentSfxIndex]);
        }
    }
}
