/*
 * Provides the body component for traps: a pivot, a center and a box collider that acts as the
 * hittable soft body. EnableSoftBody lets a trap stop being hit once it breaks. The IBodyComponent
 * lifecycle methods do nothing here.
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class TrapBody : MonoBehaviour, IBodyComponent
    {
        [SerializeField] private Transform bodyCenter;
        public virtual Transform BodyPivot => bodyPivot;

        public virtual Transform BodyCenter => bodyCenter;

        public virtual BoxCollider2D SoftBody => softBody;

        [SerializeField] private Transform bodyPivot;
        [SerializeField] private BoxCollider2D softBody;

        public void EnableSoftBody(bool isEnable)
        {
            // This toggles the collider's whole GameObject, so anything else on that object turns
            // on and off with it.
            softBody.gameObject.SetActive(isEnable);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void InitComponent(ICharacter character)
        {
        }

        public void OnAwakeComponent()
        {
        }

        public void OnEnableComponent()
        {
        }

        public void OnStartComponent()
        {
        }

        public void OnGameStateChanged(GameState gameState)
        {
        }
    }
}
