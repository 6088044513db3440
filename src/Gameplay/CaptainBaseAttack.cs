/*
 * Implements the captain's base attack: each MakeDamage launches a pooled shield projectile
 * forward from the launch point and plays one randomly chosen attack sound. The projectile's speed
 * follows the player's current running speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class CaptainBaseAttack : PlayerBaseAttack
    {
        [SerializeField]
        GameObject shieldPrefab;
        List<GameObject> shieldPool = new List<GameObject>();

        [SerializeField]
        Transform launchPos;

        [SerializeField]
        AudioSource[] sfxBaseAttack;


        [SerializeField]
        float speedMultiplier = 2, timeLife = 0.3f;

        void LaunchProjectile()
        {
            var projectileGO = GetProjectile();
            if (projectileGO != null)
            {
                var projectile = projectileGO.GetComponent<Projectile.Projectile>();
                if (projectile != null)
                {
                    // Speed scales with the player's movement. For example, a current speed of 5
                    // with speedMultiplier 2 gives 10, and the shield lives for timeLife seconds,
                    // 0.3 by default.
                    projectile.Launch(launchPos.position, Vector2.right, playerComponents.PlayerMovement.currentSpeed * speedMultiplier, timeLife);
                }
            }
        }

        public override void MakeDamage()
        {
            LaunchProjectile();
            PlayMainSound();
        }

        /// <summary>
        /// Reuses the first pooled shield that is inactive in the hierarchy. If none is free, it
        /// instantiates a new one and keeps it in the pool, so the pool only grows.
        /// </summary>
        GameObject GetProjectile()
        {
            for (int i = 0; i < shieldPool.Count; i++)
            {
                if (!shieldPool[i].activeInHierarchy)
                {
                    return shieldPool[i];
                }
            }

            var newProject = GameObject.Instantiate(shieldPrefab);
            shieldPool.Add(newProject);
            return newProject;
        }

        protected override void PlayMainSound()
        {
            // The integer Random.Range excludes its upper bound, so the index always falls inside
            // the clip array.
            SoundManager.PlaySound(sfxBaseAttack[Random.Range(0, sfxBaseAttack.Length)]);
        }
    }
}
