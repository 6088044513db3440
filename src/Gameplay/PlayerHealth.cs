using System;
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Gives the player's stat the run's health and announces every hit the player takes.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public static event Action playerHit;

        private void Awake()
        {
            var stat = GetComponent<IStatComponent>();
            stat.OnGetDamaged += OnPlayerHit;
            stat.OnRunOutOfHealth += OnPlayerHit;

            // The menus set the run's health before loading the scene; without one the stat keeps
            // its own. Healing by the same amount fills the stat, whether or not it was enabled
            // before this.
            int health = ScriptableObjectData.MainCharacterData.Health;
            if (health > 0)
            {
                stat.SetHealth(health);
                stat.GetHealth(health);
            }
        }

        private void OnPlayerHit()
        {
            if (playerHit != null)
            {
                playerHit();
            }
        }
    }
}
