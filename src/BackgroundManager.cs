using UnityEngine;

/// <summary>
/// Held by GameInit for the scenes' backgrounds.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
}
