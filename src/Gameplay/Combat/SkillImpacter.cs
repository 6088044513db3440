/*
 * Trigger hitbox that deals its set damage to the registered owner of the touched collider and
 * then raises onImpact.
 */
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class SkillImpacter : MonoBehaviour
    {
        [SerializeField]
        protected int damage;
        public Action onImpact = () => { };

        public void SetDamage(int damage)
        {
            this.damage = damage;
        }

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            var impactObject = DefinedImpactableObject.GetImpactableObject(col);
            if (impactObject != null  && impactObject.Stat != null)
            {
                impactObject.Stat.GetDamaged(damage);
            }
            // onImpact fires on every trigger contact, including colliders not registered in
            // DefinedImpactableObject, so a listener such as Projectile reacts even when no damage
            // was dealt.
            if (onImpact != null)
            {
                onImpact();
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

    }

}
