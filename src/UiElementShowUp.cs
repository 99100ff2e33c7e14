/*
 * Holds data for one popup: its RectTransform, whether it is shown, whether it stacks, and an
 * alpha value that defaults to 230.
 */
using UnityEngine;
/// <summary>
/// Used for popup element
/// </summary>
public class UiElementShowUp
{
    public bool isShow;
    public float alpha;
    public bool isStackLayer = true;


    public UiElementShowUp(RectTransform popupTransform, bool isShow = true, bool isStack = true, float alpha = 230)
    {
        PopupTransform = popupTransform;
        isStackLayer = isStack;
        this.isShow = isShow;
        this.alpha = alpha;
    }

    public RectTransform PopupTransform
    {
        get;
        set;
    }


}
