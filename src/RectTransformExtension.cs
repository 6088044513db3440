using UnityEngine;

public static class RectTransformExtension
{
    /// <summary>
    /// The RectTransform of a UI object; null for an object that has a plain Transform.
    /// </summary>
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform.GetComponent<RectTransform>();
    }
}
