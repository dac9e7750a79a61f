using UnityEngine;

/// <summary>
/// Makes the attached UIWidget blink forever: it tweens the alpha to 1 minus its current alpha over
/// 0.5 s, and the finish callback starts the next tween.
/// </summary>
public class TwinklingForever : MonoBehaviour
{
    private UIWidget widget;
    public TweenColor tc;

    void Start()
    {
        widget = gameObject.GetComponent<UIWidget>();
        StartTwinkling();
    }

    void Update()
    {

    }

    void StartTwinkling()
    {
        if (null == widget)
        {
            return;
        }
        if (null != tc)
        {
            tc.enabled = false;
        }
        tc = TweenColor.Begin(gameObject, 0.5f, new Color(widget.color.r, widget.color.g, widget.color.b, 1 - widget.color.a));
        tc.method = UITweener.Method.EaseIn;
        tc.style = UITweener.Style.Once;
        tc.ignoreTimeScale = false;
        tc.eventReceiver = gameObject;
        // A fully opaque widget waits 0.2 s before fading out; any lower alpha waits 1 s before
        // the next tween begins.
        if (widget.color.a < 1f)
        {
            tc.delay = 1f;
        }
        else
        {
            tc.delay = 0.2f;
        }
        tc.callWhenFinished = "StartTwinkling";
    }
}
