using UnityEngine;

/// <summary>
/// Request to ScreenCover to show or hide a popup behind the dimming cover. alpha is the cover's
/// opacity from 0 to 255; a stacked popup goes on top of the popups already shown.
/// </summary>
public struct UiElementShowUp
{
    public bool isShow;
    public bool isStackLayer;
    public float alpha;

    public UiElementShowUp(RectTransform popupTransform, bool isShow, bool isStackLayer = true, float alpha = 230f)
    {
        PopupTransform = popupTransform;
        this.isShow = isShow;
        this.isStackLayer = isStackLayer;
        this.alpha = alpha;
    }

    public RectTransform PopupTransform { get; }
}
