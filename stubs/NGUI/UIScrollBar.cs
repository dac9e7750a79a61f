// Part of the stand-in for NGUI: UIScrollBar (alpha, bar size, scroll value).
using UnityEngine;

/// <summary>
/// Keeps the bar's size and position (0..1) and its alpha, which is also given to the widgets
/// that make up the bar (on its object and below).
/// </summary>
public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] float mSize = 1f;
    [SerializeField] float mScroll = 0f;

    /// <summary>Not clamped: callers step it past 0 and 1 and then set it back.</summary>
    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
            {
                w.alpha = value;
            }
        }
    }

    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); }
    }
}
