/*
 * Each time the object is enabled, deactivates it after delayDisable seconds via Invoke;
 * non-positive delays never disable.
 */
using UnityEngine;

public class AutoDisableGameObject : MonoBehaviour {

    [SerializeField]
    private float delayDisable = 0.1f;

    void OnEnable()
    {
        if (delayDisable > 0)
        {
            Invoke(MethodName.disableObject, delayDisable);
        }
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
