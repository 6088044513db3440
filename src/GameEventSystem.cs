/*
 * Lets any code switch this object's EventSystem on or off through a static Enable property, which
 * holds the component from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameEventSystem : MonoBehaviour
{
    private static EventSystem eventSystem;
    /// <summary>
    /// Awake must have run first, because the field is null before then and again after OnDestroy.
    /// </summary>
    public static bool Enable
    {
        get
        {
            return eventSystem.enabled;
        }
        set
        {
            eventSystem.enabled = value;
        }
    }

    void Awake()
    {
        eventSystem = GetComponent<EventSystem>();
        if (eventSystem == null)
        {
            Debug.LogError("Cannot get EventSystem Component!!!");
        }
    }

    void OnDestroy()
    {
        eventSystem = null;
    }
}
