/*
 * Holds the method name string AutoDisableGameObject passes to Invoke.
 */
using System;
using UnityEngine;


public class MethodName : MonoBehaviour {
    public const String disableObject = "DisableObject";
}
