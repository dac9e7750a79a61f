/*
 * Fades a UIPanel's alpha linearly from a start to an end value over a duration, adding a UIPanel
 * if the object has none, then removes itself and runs the optional callback.
 */
using UnityEngine;

public class HWAnimationUIPanelAlphaChange : MonoBehaviour {
    private float m_StartAlpha;
    private float m_EndAlpha;
    private float m_Speed;
    private float m_Duration;
    private float m_CurTime;
    private UIPanel m_Panel;
    private bool m_Start;
    private VoidFuncPointer m_RecallMethod;

    public void StartAlphaChange(float startAlpha, float endAlpha, float duration, VoidFuncPointer recallMethod) {
        m_Panel = GetComponent<UIPanel>();
        if (m_Panel == null) {
            m_Panel = gameObject.AddComponent<UIPanel>();
        }
        m_StartAlpha = startAlpha;
        m_EndAlpha = endAlpha;
        m_Duration = duration;
        // A zero duration still ends on the first Update, which takes the end branch and sets
        // m_EndAlpha without using this speed.
        m_Speed = (endAlpha - startAlpha) / m_Duration;
        m_RecallMethod = recallMethod;
        m_Start = true;
    }

    void Update() {
        if (!m_Start) {
            return;
        }
        m_CurTime += Time.deltaTime;
        if (m_CurTime >= m_Duration) {
            m_Panel.Alpha = m_EndAlpha;
            Destroy(this);
            if (m_RecallMethod != null) {
                m_RecallMethod();
            }
        } else {
            m_Panel.Alpha = m_StartAlpha + m_Speed * m_CurTime;
        }
    }
}
