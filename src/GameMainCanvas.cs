/*
 * Exposes the RectTransform of the canvas object through a static Instance, which Awake assigns
 * and OnDestroy resets to null.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class GameMainCanvas : MonoBehaviour
{
    public static RectTransform Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = GetComponent<RectTransform>();
        if (Instance == null)
            Debug.LogError("Cannot get Canvas Component");
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
