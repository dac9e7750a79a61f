// Part of the stand-in for NGUI: the tweens TweenPosition, TweenScale, TweenColor and TweenRotation.
using UnityEngine;

/// <summary>Moves the object's local position from from to to.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Not clamped, so an easing that overshoots carries the object past to.
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    /// <summary>Tweens from the current local position to pos; no duration puts it there at once
    /// and leaves the tween off.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        if (duration <= 0f)
        {
            // Done at once: the tween never updates, so the caller sends its own callback.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Scales the object's local scale from from to to.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    /// <summary>Tweens from the current local scale to scale; no duration sets it at once and
    /// leaves the tween off.</summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        if (duration <= 0f)
        {
            // Done at once: the tween never updates, so the caller sends its own callback.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>
/// Changes the colour of the widget on the object, or, when it has none, of the widgets below it.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>The widgets whose colour is tweened.</summary>
    UIWidget[] Widgets()
    {
        UIWidget own = GetComponent<UIWidget>();
        return own != null ? new UIWidget[] { own } : GetComponentsInChildren<UIWidget>(true);
    }

    /// <summary>The colour now: that of the first widget, white when there is none.</summary>
    Color CurrentColor()
    {
        UIWidget[] widgets = Widgets();
        return widgets.Length > 0 ? widgets[0].color : Color.white;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Color c = from * (1f - factor) + to * factor;
        foreach (UIWidget w in Widgets())
        {
            w.color = c;
        }
    }

    /// <summary>Tweens from the current colour to color; no duration sets it at once and
    /// leaves the tween off.</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.CurrentColor();
        comp.to = color;
        if (duration <= 0f)
        {
            // Done at once: the tween never updates, so the caller sends its own callback.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Turns the object's local rotation from from to to (Euler angles), the shortest way.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
    }

    /// <summary>Tweens from the current local rotation to rot; no duration sets it at once and
    /// leaves the tween off.</summary>
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f)
        {
            // Done at once: the tween never updates, so the caller sends its own callback.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
