/*
 * MonoBehaviour whose Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class ButtonDay : MonoBehaviour
{
    #region Unity Callback
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
}
