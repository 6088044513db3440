using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Moves its object in local space and turns it around z at constant speeds.
    /// </summary>
    public class MoveRotation : MonoBehaviour
    {
        [SerializeField] private Vector3 moveSpeed;
        [SerializeField] private float rotateSpeed;

        protected Transform trans;

        protected virtual void Awake()
        {
            trans = transform;
        }

        protected virtual void Update()
        {
            trans.localPosition += moveSpeed * Time.deltaTime;
            trans.localEulerAngles += new Vector3(0, 0, rotateSpeed * Time.deltaTime);
        }
    }
}
