// Part of the stand-in for NGUI: UIDraggablePanel (a scrolled, clipped panel), UIDragPanelContents and SpringPanel.
using UnityEngine;

/// <summary>
/// A panel whose contents scroll inside its clipping rectangle. Scrolling moves the panel's
/// object and shifts the clipping rectangle the other way, so the window stays put and the
/// contents move. The contents' bounds are reckoned from the widgets below the panel (a widget's
/// size is its scale times its relativeSize, placed by its pivot).
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
    /// <summary>When set, the contents go back to the start (top left of the window) on the next update.</summary>
    public bool repositionClipping = false;

    Vector3 mMomentum = Vector3.zero;

    public Vector3 currentMomentum
    {
        get { return mMomentum; }
        set { mMomentum = value; }
    }

    void LateUpdate()
    {
        if (repositionClipping)
        {
            repositionClipping = false;
            ResetPosition();
        }
    }

    /// <summary>Puts the contents' top left corner at the window's top left corner.</summary>
    public void ResetPosition()
    {
        float[] content, clip;
        if (!GetRects(out content, out clip))
        {
            return;
        }
        MoveRelative(new Vector3(clip[0] - content[0], clip[3] - content[3], 0f));
    }

    /// <summary>
    /// Moves the contents back inside the window (or, when they are larger, so that they cover
    /// it); true when they had to move. Here the move is made at once either way.
    /// </summary>
    public bool RestrictWithinBounds(bool instant)
    {
        float[] content, clip;
        if (!GetRects(out content, out clip))
        {
            return false;
        }
        float dx = Constrain(content[0], content[2], clip[0], clip[2]);
        float dy = Constrain(content[1], content[3], clip[1], clip[3]);
        if (dx == 0f && dy == 0f)
        {
            return false;
        }
        MoveRelative(new Vector3(dx, dy, 0f));
        mMomentum = Vector3.zero;
        return true;
    }

    /// <summary>Moves the contents by offset within the window.</summary>
    public void MoveRelative(Vector3 offset)
    {
        transform.localPosition += offset;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipRange = cr;
        }
    }

    /// <summary>How far to move a span so it sits inside the window, or covers it when larger.</summary>
    static float Constrain(float min, float max, float clipMin, float clipMax)
    {
        if (max - min <= clipMax - clipMin)
        {
            if (min < clipMin) return clipMin - min;
            if (max > clipMax) return clipMax - max;
        }
        else
        {
            if (min > clipMin) return clipMin - min;
            if (max < clipMax) return clipMax - max;
        }
        return 0f;
    }

    /// <summary>
    /// The contents' and the window's rectangles (xMin, yMin, xMax, yMax) in the panel's space;
    /// false when there is no clipping or no widget.
    /// </summary>
    bool GetRects(out float[] content, out float[] clip)
    {
        content = null;
        clip = null;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null || panel.clipRange.z <= 0f || panel.clipRange.w <= 0f)
        {
            return false;
        }
        Vector4 cr = panel.clipRange;
        clip = new float[] { cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f, cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f };

        bool any = false;
        float[] r = new float[] { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector2 size = w.relativeSize;
            Vector2 pivot = w.pivotPoint;
            float x0 = -pivot.x * size.x, x1 = (1f - pivot.x) * size.x;
            float y0 = -pivot.y * size.y, y1 = (1f - pivot.y) * size.y;
            Vector3[] corners =
            {
                new Vector3(x0, y0, 0f), new Vector3(x1, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f),
            };
            foreach (Vector3 corner in corners)
            {
                Vector3 p = ToPanelSpace(w.transform, corner);
                r[0] = Mathf.Min(r[0], p.x);
                r[1] = Mathf.Min(r[1], p.y);
                r[2] = Mathf.Max(r[2], p.x);
                r[3] = Mathf.Max(r[3], p.y);
            }
            any = true;
        }
        content = r;
        return any;
    }

    /// <summary>A point in t's space carried up the hierarchy into this panel's space.</summary>
    Vector3 ToPanelSpace(Transform t, Vector3 p)
    {
        Transform panel = transform;
        while (t != null && t != panel)
        {
            Vector3 s = t.localScale;
            p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
            t = t.parent;
        }
        return p;
    }
}

/// <summary>Put on the items of a draggable panel: names the panel they scroll.</summary>
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

/// <summary>Springs a panel into place; here only its enabled state is used.</summary>
public class SpringPanel : MonoBehaviour
{
}
