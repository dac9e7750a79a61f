// Part of the stand-in for NGUI: UIPanel, the container of widgets (alpha, clipping rectangle).
using UnityEngine;

/// <summary>
/// Keeps the panel's alpha (a factor on its widgets when drawn; the widgets' own alpha is left as
/// it is) and its clipping rectangle.
/// </summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector4 mClipRange = Vector4.zero;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>This game's own name for alpha (its NGUI was modified).</summary>
    public float Alpha
    {
        get { return alpha; }
        set { alpha = value; }
    }

    /// <summary>Clipping rectangle: centre x, y and size z, w in the panel's space; zero size is none.</summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }
}
