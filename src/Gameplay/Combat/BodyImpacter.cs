/*
 * Trigger relay that invokes onImpacted whenever any trigger contact begins, whatever the other
 * collider is, and can hide its GameObject on request.
 */
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class BodyImpacter : MonoBehaviour
    {
        public Action onImpacted = () => { };

        protected virtual void OnTriggerEnter2D()
        {
            onImpacted();
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
