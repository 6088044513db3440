using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Base of a hero's basic attack. The attack clip's event calls MakeDamage.
    /// </summary>
    public class PlayerBaseAttack : MonoBehaviour
    {
        protected PlayerComponents playerComponents;

        protected virtual void Awake()
        {
            playerComponents = GetComponent<PlayerComponents>();
        }

        /// <summary>
        /// The hit of the attack; each hero's attack launches its own projectile.
        /// </summary>
        public virtual void MakeDamage()
        {
        }

        protected virtual void PlayMainSound()
        {
        }
    }
}
