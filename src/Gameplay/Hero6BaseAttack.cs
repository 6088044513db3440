/*
 * Performs the hero's basic attack in one of three fire modes chosen through FireType. In normal
 * mode MakeDamage launches a pooled projectile and plays a random shot sound. In rocket and storm
 * modes it only raises onRocketLaunch or onStormLaunch and leaves the shot to whichever skill
 * listens; those skills set FireType when they start and end.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class Hero6BaseAttack : PlayerBaseAttack
    {
        [SerializeField] private GameObject projectilePrefab;
        [SerializeField] private Transform launchPos;
        [SerializeField] private float speedMultiplier = 2f;
        [SerializeField] private float timeLife = 0.3f;
        [SerializeField] private AudioSource[] sfxNormalShot;

        public UnityEvent onRocketLaunch = new UnityEvent();
        public UnityEvent onStormLaunch = new UnityEvent();
        string hardWeapon = "HardWeapon";

        public const int normalFire = 0;
        public const int rocketFire = 1;
        public const int stormFire = 2;

        private int fireType;
        /// <summary>
        /// Rocket mode sets the animator bool to true and normal mode sets it to false. Storm mode,
        /// or any other value, leaves the bool as it was.
        /// </summary>
        public int FireType
        {
            get { return fireType; }
            set
            {
                fireType = value;
                if (value == Hero6BaseAttack.rocketFire)
                {
                    playerComponents.PlayerAnimator.SetBool(hardWeapon, true);
                }
                else if (value == Hero6BaseAttack.normalFire)
                {
                    playerComponents.PlayerAnimator.SetBool(hardWeapon, false);
                }
            }
        }

        private System.Collections.Generic.List<GameObject> projectilePool =
            new System.Collections.Generic.List<GameObject>();

        public override void MakeDamage()
        {
            // A fire type other than the three constants makes the attack do nothing.
            switch (fireType)
            {
                case Hero6BaseAttack.normalFire:
                    LaunchProjectile();
                    PlayMainSound();
                    break;
                case Hero6BaseAttack.rocketFire:
                    onRocketLaunch.Invoke();
                    break;
                case Hero6BaseAttack.stormFire:
                    onStormLaunch.Invoke();
                    break;
            }
        }

        void LaunchProjectile()
        {
            GameObject projectileGO = GetProjectile();
            if (projectileGO != null)
            {
                var projectile = projectileGO.GetComponent<Projectile.Projectile>();
                if (projectile != null)
                {
                    projectile.Launch(launchPos.position, Vector2.right,
                        playerComponents.PlayerMovement.currentSpeed * speedMultiplier, timeLife);
                }
            }
        }

        /// <summary>
        /// Reuses the first pooled object that is inactive in the hierarchy, or else instantiates
        /// and keeps a new one.
        /// </summary>
        GameObject GetProjectile()
        {
            for (int i = 0; i < projectilePool.Count; i++)
            {
                if (!projectilePool[i].activeInHierarchy)
                {
                    return projectilePool[i];
                }
            }

            GameObject newProjectileGO = Instantiate(projectilePrefab);
            projectilePool.Add(newProjectileGO);
            return newProjectileGO;
        }

        protected override void PlayMainSound()
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1. An empty array gives index 0, which is out of range.
            SoundManager.PlaySound(sfxNormalShot[UnityEngine.Random.Range(0, sfxNormalShot.Length)]);
        }
    }
}
