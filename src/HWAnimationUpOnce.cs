/*
 * Moves the object up and back down on a parabola in local y over a duration, then restores the
 * start position, removes itself and runs the optional callback.
 */
using UnityEngine;

public class HWAnimationUpOnce : MonoBehaviour {
    private VoidFuncPointer m_RecallMethod;
    private bool m_Start;
    private float m_A_UpSpeed;
    private float m_UpSpeed;
    private Vector3 m_OriginalPosition;
    private float m_TimeContinued;
    private float m_Duration;

    public void StartAnimation(float height, float duration, VoidFuncPointer method) {
        m_OriginalPosition = transform.localPosition;
        // rise during the first half, fall back during the second
        m_Duration = duration / 2;
        // Constant acceleration chosen so y peaks at height at the half time and returns to 0 at
        // the full time; e.g. height 40, duration 1: half 0.5, acceleration -320, start speed 160,
        // giving 40 at 0.5 s and 0 at 1 s.
        m_A_UpSpeed = -height * 2 / (m_Duration * m_Duration);
        m_UpSpeed = -m_A_UpSpeed * m_Duration;
        m_Duration = duration;
        m_RecallMethod = method;
        m_TimeContinued = 0;
        m_Start = true;
    }

    void Update() {
        if (!m_Start) {
            return;
        }
        m_TimeContinued += Time.deltaTime;
        if (m_TimeContinued >= m_Duration) {
            gameObject.transform.localPosition = m_OriginalPosition;
            Destroy(this);
            if (m_RecallMethod != null) {
                m_RecallMethod();
            }
        } else {
            Vector3 pos = transform.localPosition;
            float y = m_OriginalPosition.y + m_UpSpeed * m_TimeContinued + 0.5f * m_A_UpSpeed * m_TimeContinued * m_TimeContinued;
            transform.localPosition = new Vector3(pos.x, y, pos.z);
        }
    }
}
