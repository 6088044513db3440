/*
 * Publishes this object's Camera through a static property, which Awake sets and OnDestroy clears.
 */
using UnityEngine;

public class GameCameraUI : MonoBehaviour
{
    private static Camera cameraUI;
    public static Camera CameraUI
    {
        get
        {
            return cameraUI;
        }
    }

    void Awake()
    {
        cameraUI = GetComponent<Camera>();
        if (cameraUI == null)
        {
            Debug.LogError("Cannot get Camera Component!!!");
        }
    }

    void OnDestroy()
    {
        // Clearing it makes later readers get null rather than a destroyed camera.
        cameraUI = null;
    }
}
