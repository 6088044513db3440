/*
 * Static registry from colliders to impactable objects, shared by all callers. Body registers its
 * collider there, and SkillImpacter looks up the owner of the collider it touched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class DefinedImpactableObject
    {


        static Dictionary<Collider2D, Combat.IImpactableObject> impactableDictionary =
            new Dictionary<Collider2D, Combat.IImpactableObject>();
        public static void DefineImpactableObject(Collider2D softBody, Combat.IImpactableObject impactable)
        {
            // First registration wins and a repeat for the same collider is ignored, so a collider
            // given to another owner must be removed first.
            if (!impactableDictionary.ContainsKey(softBody))
            {
                impactableDictionary[softBody] = impactable;
            }

        }

        public static Combat.IImpactableObject GetImpactableObject(Collider2D body)
        {
            if (impactableDictionary.ContainsKey(body))
            {
                return impactableDictionary[body];
            }

            return null;
        }

        public static void RemoveImpactableObject(Collider2D body)
        {
            if (impactableDictionary.ContainsKey(body))
            {
                impactableDictionary.Remove(body);
            }
        }
    }
}
