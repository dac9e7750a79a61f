// Part of the stand-in for NGUI: UITweener, the base of the tweens, which runs them frame by frame.
using UnityEngine;

/// <summary>
/// Runs a tween over frames: after delay it moves a factor from 0 to 1 in duration seconds (game
/// time, or real time when ignoreTimeScale), eases it by method and hands it to OnUpdate. Once ends
/// at 1: the tween turns itself off, then sends callWhenFinished (with itself) to eventReceiver
/// when both are set. Loop starts again from 0; PingPong turns round at each end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
        /// <summary>This game's own addition: overshoots the end a little, then settles on it.</summary>
        EaseBackOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor = 0f;
    // 1 forward, -1 backward.
    float mDirection = 1f;
    bool mStarted = false;
    float mDelayLeft = 0f;
    // Real time at the last update (set on enable and by Begin); below 0 when not yet known.
    float mLastRealTime = -1f;

    /// <summary>Applies the eased factor to what the tween moves.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    void OnEnable()
    {
        mLastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        float step = Time.deltaTime;
        if (ignoreTimeScale)
        {
            step = mLastRealTime < 0f ? 0f : Mathf.Max(0f, now - mLastRealTime);
        }
        mLastRealTime = now;

        // The delay is read on the first update, as callers set it after Begin.
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= step;
            if (mDelayLeft > 0f)
            {
                return;
            }
            step = -mDelayLeft;
            mDelayLeft = 0f;
        }

        // No duration: straight to the end.
        if (duration > 0f)
        {
            mFactor += step / duration * mDirection;
        }
        else
        {
            mFactor = mDirection > 0f ? 1f : 0f;
        }

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= (float)System.Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Mathf.Clamp01(2f - mFactor);
                mDirection = -1f;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Clamp01(-mFactor);
                mDirection = 1f;
            }
        }

        bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
        if (!finished)
        {
            Sample(mFactor, false);
            return;
        }

        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        // Off before the callback, so a callback that begins this tween again keeps it running.
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Applies the tween at factor (0 to 1), eased by method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Ease(method, Mathf.Clamp01(factor)), isFinished);
    }

    /// <summary>The eased value of t (0 to 1); EaseBackOut goes a little past 1 on the way.</summary>
    static float Ease(Method method, float t)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case Method.EaseOut:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case Method.EaseInOut:
                return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case Method.BounceIn:
                return 1f - Bounce(1f - t);
            case Method.BounceOut:
                return Bounce(t);
            case Method.EaseBackOut:
            {
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            }
            default:
                return t;
        }
    }

    /// <summary>A ball dropped on the floor: reaches 1 at t 0.36, then three smaller bounces.</summary>
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    /// <summary>Back to the start of its direction; the delay counts again.</summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mDirection > 0f ? 0f : 1f;
    }

    /// <summary>
    /// Adds a T to go, or takes the one it has, and starts it from the beginning, forward, over
    /// duration seconds. Callers then set what it moves and how (method, style, callback).
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.mDirection = 1f;
        comp.Reset();
        comp.mLastRealTime = Time.realtimeSinceStartup;
        comp.enabled = true;
        return comp;
    }
}
