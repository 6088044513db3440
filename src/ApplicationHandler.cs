using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android's back button (Escape): calls the newest back listener whose owner is active, unless
/// back is blocked. The object that reads the key is made on the first listener and kept across
/// scenes.
/// </summary>
public class ApplicationHandler : MonoBehaviour
{
    private class BackPressListener
    {
        public Action onBack;
        public GameObject owner;
    }

    private static readonly List<BackPressListener> backPressListeners = new List<BackPressListener>();
    private static ApplicationHandler instance;

    public static bool IsAllowBack { get; set; } = true;

    /// <summary>
    /// onBack runs on back while owner is active and no newer listener's owner is; adding the same
    /// pair again makes it the newest.
    /// </summary>
    public static void AddBackPressListenner(Action onBack, GameObject owner)
    {
        backPressListeners.RemoveAll(listener => listener.owner == owner && listener.onBack == onBack);
        backPressListeners.Add(new BackPressListener { onBack = onBack, owner = owner });

        if (instance == null)
        {
            instance = new GameObject("ApplicationHandler").AddComponent<ApplicationHandler>();
            DontDestroyOnLoad(instance.gameObject);
        }
    }

    private void Update()
    {
        if (IsAllowBack && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    /// <summary>
    /// The handler lives for the whole run, so the next run starts with back allowed.
    /// </summary>
    private void OnDestroy()
    {
        IsAllowBack = true;
    }

    private static void OnBackPressed()
    {
        // Owners destroyed with their scene drop out.
        backPressListeners.RemoveAll(listener => listener.owner == null);
        for (int i = backPressListeners.Count - 1; i >= 0; i--)
        {
            if (backPressListeners[i].owner.activeInHierarchy)
            {
                backPressListeners[i].onBack();
                return;
            }
        }
    }
}
