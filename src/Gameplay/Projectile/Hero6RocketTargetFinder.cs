/*
 * Reports the body centre of each impactable object that enters its trigger through onTargetFound,
 * which needs a subscriber before that happens.
 */
using UnityEngine;
using Gameplay.Combat;
using System;

namespace Gameplay.Projectile
{
    public class Hero6RocketTargetFinder : MonoBehaviour
    {
        public Action<Transform> onTargetFound;

        void OnTriggerEnter2D(Collider2D col)
        {
            var script = DefinedImpactableObject.GetImpactableObject(col);
            if (script != null)
            {
                onTargetFound.Invoke(script.Body.BodyCenter);
            }
        }

        /// <summary>
        /// Toggles the whole GameObject, so no trigger events arrive while it is inactive.
        /// </summary>
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
