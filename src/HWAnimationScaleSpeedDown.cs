/*
 * Eases local scale from its current value to a target: fast at first, slowing to rest at the
 * target over the duration. At the end it sets the exact target, removes itself and invokes the
 * callback.
 */
using UnityEngine;

public class HWAnimationScaleSpeedDown : MonoBehaviour
{
    private Vector3 m_EndScale;
    private Vector3 m_A;

    private float m_Duration;
    private float m_ContinuedTime;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    public void StartAnimation(Vector3 endScale, float duration, VoidFuncPointer method)
    {
        m_EndScale = endScale;
        m_Duration = duration;
        // Two times the range over T², so the scale covers the whole range while slowing to rest.
        m_A = (m_EndScale - transform.localScale) * 2.0f / (duration * duration);
        m_RecallMethod = method;
        m_ContinuedTime = 0.0f;
        m_Start = true;
    }
    
    void Update()
    {
        if (m_Start)
        {
            m_ContinuedTime += Time.deltaTime;
            if (m_ContinuedTime >= m_Duration)
            {
                transform.localScale = m_EndScale;

                //Destroy
                GameObject.Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                // Despite its name, this is the time remaining. The scale is end - 0.5 * a *
                // remaining², which equals the start scale at time 0 and the end scale at T. For
                // example, 0 to 1 over 1 s gives 0.75 at 0.5 s.
                float deltaTime = m_Duration - m_ContinuedTime;
                transform.localScale = m_EndScale - 0.5f * m_A * deltaTime * deltaTime;
            }
        }
    }
}
