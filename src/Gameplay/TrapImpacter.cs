/*
 * Damages whatever it touches: the collider that enters the trigger is looked up in the impactable
 * registry, and if it resolves to an object with a stat, that stat takes damage (10 unless set
 * otherwise in the Inspector).
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class TrapImpacter : MonoBehaviour
    {
        [SerializeField] private int damage = 10;

        private void OnTriggerEnter2D(Collider2D col)
        {
            var impactable = DefinedImpactableObject.GetImpactableObject(col);

            if (impactable != null && impactable.Stat != null)
            {
                impactable.Stat.GetDamaged(damage);
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
