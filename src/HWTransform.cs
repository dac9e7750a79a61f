using UnityEngine;

/// <summary>
/// Tween starters over the NGUI tweens and the game's TweenBezier. Each one starts (or restarts)
/// the tween on go and, when callbackMethod is given, sends callbackMethod to callbackReceiver with
/// the tween itself as argument once it has finished, as UITweener's callWhenFinished does.
/// </summary>
public static class HWTransform
{
    public static TweenPosition transformPosition(GameObject go, float duration, Vector3 to,
                                                  UITweener.Style style = UITweener.Style.Once,
                                                  UITweener.Method method = UITweener.Method.Linear,
                                                  string callbackMethod = null, GameObject callbackReceiver = null)
    {
        TweenPosition tween = TweenPosition.Begin(go, duration, to);
        _setup(tween, style, method, callbackMethod, callbackReceiver);
        return tween;
    }

    public static TweenScale transformScale(GameObject go, float duration, Vector3 to,
                                            UITweener.Style style = UITweener.Style.Once,
                                            UITweener.Method method = UITweener.Method.Linear,
                                            string callbackMethod = null, GameObject callbackReceiver = null)
    {
        TweenScale tween = TweenScale.Begin(go, duration, to);
        _setup(tween, style, method, callbackMethod, callbackReceiver);
        return tween;
    }

    public static TweenColor transformColor(GameObject go, float duration, Color to,
                                            UITweener.Style style = UITweener.Style.Once,
                                            UITweener.Method method = UITweener.Method.Linear,
                                            string callbackMethod = null, GameObject callbackReceiver = null)
    {
        TweenColor tween = TweenColor.Begin(go, duration, to);
        _setup(tween, style, method, callbackMethod, callbackReceiver);
        return tween;
    }

    public static TweenRotation transformRotation(GameObject go, float duration, Quaternion to,
                                                  UITweener.Style style = UITweener.Style.Once,
                                                  UITweener.Method method = UITweener.Method.Linear,
                                                  string callbackMethod = null, GameObject callbackReceiver = null)
    {
        TweenRotation tween = TweenRotation.Begin(go, duration, to);
        _setup(tween, style, method, callbackMethod, callbackReceiver);
        return tween;
    }

    /// <summary>
    /// Moves go from its current local position to to along the cubic Bezier curve through the
    /// two control points.
    /// </summary>
    public static TweenBezier transformBezier(GameObject go, float duration, Vector3 to,
                                              Vector3 controlPoint_1, Vector3 controlPoint_2,
                                              UITweener.Style style = UITweener.Style.Once,
                                              UITweener.Method method = UITweener.Method.Linear,
                                              string callbackMethod = null, GameObject callbackReceiver = null)
    {
        TweenBezier tween = TweenBezier.Begin(go, duration, to, controlPoint_1, controlPoint_2);
        _setup(tween, style, method, callbackMethod, callbackReceiver);
        return tween;
    }

    /// <summary>
    /// The flight of a power ball: a Bezier curve from the ball's current local position to to,
    /// bowed sideways by a third of the distance, away from the board's centre line, so that
    /// balls flying together spread out. z goes straight from start to end.
    /// </summary>
    public static TweenBezier transformBezierForPowerBall(GameObject go, Vector3 to, float duration,
                                                          UITweener.Style style = UITweener.Style.Once,
                                                          UITweener.Method method = UITweener.Method.Linear,
                                                          string callbackMethod = null, GameObject callbackReceiver = null)
    {
        Vector3 from = go.transform.localPosition;
        Vector3 delta = to - from;
        Vector3 side = new Vector3(-delta.y, delta.x, 0f).normalized;
        if (side.x * from.x < 0f)
        {
            side = -side;
        }
        float bend = new Vector2(delta.x, delta.y).magnitude / 3f;
        Vector3 controlPoint_1 = from + delta / 3f + side * bend;
        Vector3 controlPoint_2 = from + delta * 2f / 3f + side * bend;
        return transformBezier(go, duration, to, controlPoint_1, controlPoint_2, style, method, callbackMethod, callbackReceiver);
    }

    static void _setup(UITweener tween, UITweener.Style style, UITweener.Method method,
                       string callbackMethod, GameObject callbackReceiver)
    {
        tween.style = style;
        tween.method = method;
        if (string.IsNullOrEmpty(callbackMethod))
        {
            // A restarted tween must not keep the callback of its previous run.
            tween.eventReceiver = null;
            tween.callWhenFinished = null;
            return;
        }
        tween.eventReceiver = callbackReceiver;
        tween.callWhenFinished = callbackMethod;
        // A tween that Begin finished at once (no duration) is off and never updates, so its
        // callback is sent here.
        if (!tween.enabled && callbackReceiver != null)
        {
            callbackReceiver.SendMessage(callbackMethod, tween, SendMessageOptions.DontRequireReceiver);
        }
    }
}
