// Part of the stand-in for NGUI: UICamera, the event camera; holds the touch of the event being delivered.
using UnityEngine;

/// <summary>
/// Taps are delivered by the start (OnPress, OnClick, OnDrag by SendMessage); whoever delivers one
/// sets currentTouch first. Receivers may change its clickNotification, e.g. to BasedOnDelta after
/// a drag, which tells the deliverer to hold back the OnClick of a tap that moved.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>Whether a release sends OnClick.</summary>
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>One finger (or the mouse) while it touches.</summary>
    public class MouseOrTouch
    {
        /// <summary>Where it is on the screen, and how far it moved since the last event.</summary>
        public Vector2 pos;
        public Vector2 delta;
        /// <summary>The object it went down on.</summary>
        public GameObject current;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    /// <summary>The touch of the event being delivered (never null, so a stray read does not fail).</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();
}
