/*
 * Moves the object up and back down on a parabola in local y while swelling and shrinking its
 * local scale on a matching curve, then restores position and scale, removes itself and runs the
 * optional callback.
 */
using UnityEngine;

public class HWAnimationUpOnceAndScale : MonoBehaviour {
    private VoidFuncPointer m_RecallMethod;
    private bool m_Start;
    private float m_A_UpSpeed;
    private Vector3 m_A_Scale;
    private float m_UpSpeed;
    private Vector3 m_DeltaScale;
    private Vector3 m_OriginalPosition;
    private Vector3 m_OriginalScale;
    private float m_TimeContinued;
    private float m_Duration;

    public void StartAnimation(float height, float duration, VoidFuncPointer method) {
        m_OriginalPosition = transform.localPosition;
        m_OriginalScale = transform.localScale;
        m_Duration = duration / 2;
        m_A_UpSpeed = -height * 2 / (m_Duration * m_Duration);
        m_UpSpeed = -m_A_UpSpeed * m_Duration;
        // Scale follows the same curve shape, peaking at 1.7 times the original at the half time
        // and returning to the original at the full time; e.g. scale 1, duration 1: acceleration
        // -5.6, start rate 2.8, giving 1 + 1.4 - 0.7 = 1.7 at 0.5 s.
        m_A_Scale = -m_OriginalScale * 1.4f / (m_Duration * m_Duration);
        m_DeltaScale = -m_A_Scale * m_Duration;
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
            gameObject.transform.localScale = m_OriginalScale;
            Destroy(this);
            if (m_RecallMethod != null) {
                m_RecallMethod();
            }
        } else {
            transform.localScale = m_OriginalScale + m_DeltaScale * m_TimeContinued + 0.5f * m_A_Scale * m_TimeContinued * m_TimeContinued;
            Vector3 pos = transform.localPosition;
            float y = m_OriginalPosition.y + m_UpSpeed * m_TimeContinued + 0.5f * m_A_UpSpeed * m_TimeContinued * m_TimeContinued;
            transform.localPosition = new Vector3(pos.x, y, pos.z);
        }
    }
}
