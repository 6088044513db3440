using UnityEngine;

/// <summary>
/// Held by GameInit for the scenes' backgrounds; nothing uses it yet.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
}
