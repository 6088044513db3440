using UnityEngine;

/// <summary>
/// Animator state and trigger names used by the menus and the heroes, hashed once.
/// </summary>
public static class HashAnim
{
    /// <summary>
    /// Name of MenuCanvas.ShowCanvas for Invoke, and also of the show state of the canvas animators.
    /// </summary>
    public const string showCanvas = "ShowCanvas";

    public static readonly int hashShowCanvas = Animator.StringToHash(showCanvas);
    public static readonly int hashHideCanvas = Animator.StringToHash("HideCanvas");

    // Triggers
    public static readonly int startHashAnim = Animator.StringToHash("Start");
    public static readonly int skill1HashAnim = Animator.StringToHash("Skill1");
    public static readonly int skill2HashAnim = Animator.StringToHash("Skill2");
}
