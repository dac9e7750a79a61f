/*
 * Pulses a UILabel's alpha between two values and, after each full out-and-back pulse, swaps
 * between two texts and their colors. StartAlphaLoopAndSwichString sets the first text, color and
 * alpha and switches Update on; Update then steps alpha linearly and reverses its direction every
 * m_OnceDuration seconds.
 */
using UnityEngine;

public class HWAnimationUILabelAlphaLoopSwichString : MonoBehaviour {
    private float m_StartAlpha;
    private float m_CurAlpha;
    private float m_Speed;
    private float m_OnceDuration;
    private float m_CurTime;
    private UILabel m_Label;
    private string m_ShowString1;
    private string m_ShowString2;
    private Color m_Color1;
    private Color m_Color2;
    /// <summary>
    /// Toggled at each reversal: false on the outward half, true on the return half, so the text
    /// swaps once per two halves.
    /// </summary>
    private bool m_IsLoop;
    private bool m_Start;
    private bool m_IsString1 = true;

    public void StartAlphaLoopAndSwichString(float startAlpha, float endAlpha, float onceDuration, string str1, string str2, Color col1, Color col2) {
        m_Label = GetComponent<UILabel>();
        m_CurAlpha = startAlpha;
        m_StartAlpha = startAlpha;
        m_OnceDuration = onceDuration;
        // Alpha change per second for one half; e.g. 0.2 to 1.2 over 0.5 s gives 2, reaching about
        // 1.2 at 0.5 s and 0.2 again at 1 s.
        m_Speed = (endAlpha - startAlpha) / m_OnceDuration;
        m_ShowString1 = str1;
        m_ShowString2 = str2;
        m_Color1 = col1;
        m_Color2 = col2;
        m_Label.text = m_ShowString1;
        m_Label.color = col1;
        m_Label.alpha = m_CurAlpha;
        m_Start = true;
    }

    void Update() {
        if (!m_Start) {
            return;
        }
        float deltaTime = Time.deltaTime;
        m_CurTime += deltaTime;
        m_CurAlpha += m_Speed * deltaTime;
        m_Label.alpha = m_CurAlpha;
        if (m_CurTime >= m_OnceDuration) {
            m_CurTime = 0;
            m_Speed = -m_Speed;
            if (m_IsLoop) {
                // a full fade out and in has passed: switch to the other text
                m_CurAlpha = m_StartAlpha;
                if (m_IsString1) {
                    m_Label.text = m_ShowString2;
                    m_Label.color = m_Color2;
                    m_IsString1 = false;
                } else {
                    m_Label.text = m_ShowString1;
                    m_Label.color = m_Color1;
                    m_IsString1 = true;
                }
                m_Label.alpha = m_CurAlpha;
            }
            m_IsLoop = !m_IsLoop;
        }
    }
}
