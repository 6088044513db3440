/*
 * Same three scene name constants as GameScene, with identical values.
 */
using UnityEngine;

public class Scenes : MonoBehaviour
{
    public const string HOME = "Home";
    public const string MAIN = "Main";
    public const string GAMEPLAY = "Gameplay";
}
