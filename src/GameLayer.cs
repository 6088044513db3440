/*
 * Holds four layer name strings as constants; it has no behaviour.
 */
using UnityEngine;

public class GameLayer : MonoBehaviour {
    public const string UI = "UI";
    public const string BACKGROUND = "Background";
    public const string MAIN = "Main";
    public const string OVERLAY = "Overlay";
}
