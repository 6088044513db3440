/*
 * Switches the hero's base attack into rocket mode while the skill is active. Triggering sets
 * FireType to rocket, each rocket-mode attack raises onRocketLaunch, and OnRocketLaunch fires a
 * pooled Hero6RocketProjectile straight ahead. DeactiveSkill returns the base attack to normal
 * fire.
 */
using UnityEngine;
using Gameplay.Combat;
using UnityEngine.Events;

namespace Gameplay
{
    public class Hero6Rocket : CharacterSkill
    {
        [SerializeField] Hero6BaseAttack baseAttack;
        [SerializeField] private GameObject projectilePrefab;
        [SerializeField] private Transform launchPos;
        private System.Collections.Generic.List<Transform> targets =
            new System.Collections.Generic.List<Transform>();

        private System.Collections.Generic.List<GameObject> projectilePool =
            new System.Collections.Generic.List<GameObject>();
        [SerializeField] float speedMultiplier = 2f;
        [SerializeField] private float timeLife = 0.5f;

        protected override void Awake()
        {
            base.Awake();
            GameStateManager.gameStateChanged += OnGameStateChanged;
            baseAttack.onRocketLaunch.AddListener(OnRocketLaunch);
        }
        
        private void OnGameStateChanged(GameState gamestate)
        {
        }

        /// <summary>
        /// base.OnTriggerSkill runs before FireType changes, and the rocket only leaves on the base
        /// attack's next MakeDamage.
        /// </summary>
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                base.OnTriggerSkill();
                PlayMainSound();
                baseAttack.FireType = Hero6BaseAttack.rocketFire;
            }
            else
            {
            }
        }

        /// <summary>
        /// Speed is the player's current run speed times speedMultiplier, so a faster player fires
        /// a faster rocket. The rocket itself switches to homing if its finder spots a target.
        /// </summary>
        void OnRocketLaunch()
        {
            GameObject projectileGO = GetProjectile();
            if (projectileGO != null)
            {
                var projectile = projectileGO.GetComponent<Projectile.Hero6RocketProjectile>();
                if (projectile != null)
                {
                    float speed = playerComponents.PlayerMovement.currentSpeed * speedMultiplier;
                    projectile.Launch(launchPos.position, Vector2.right, speed, timeLife);
                }
            }
        }

        protected override void DeactiveSkill()
        {
            base.DeactiveSkill();
            baseAttack.FireType = Hero6BaseAttack.normalFire;
        }

        /// <summary>
        /// Pools whole GameObjects and reads the projectile component on each launch. An object
        /// counts as free once it is inactive in the hierarchy.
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
    }
}
