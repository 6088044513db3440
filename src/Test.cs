/*
 * Invokes silentEvent whenever P is pressed, so wired actions can be triggered by hand.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Test : MonoBehaviour
{
    public UnityEvent silentEvent;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            silentEvent.Invoke();
        }
    }
}
