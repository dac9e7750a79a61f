/*
 * Drives a caller's float, through a raw pointer, linearly from a start value to an end value over
 * a duration, writing it every frame. At the end it writes the exact end value, removes itself and
 * invokes the callback.
 */
using UnityEngine;

public class HWAnimationFloatChange : MonoBehaviour
{
    private float m_StartValue;
    private float m_EndValue;
    private float m_Speed;
    private float m_Duration;
    private float m_CurTime;
    /// <summary>
    /// The pointed-to float must stay alive at a fixed address until the animation ends, because
    /// Update writes through this pointer every frame.
    /// </summary>
    private unsafe float* m_floatValue;
    private bool m_Start;
    private VoidFuncPointer m_RecallMethod;

    public unsafe void StartValueChange(float* floatValue, float startValue, float endValue, float duration, VoidFuncPointer recallMethod)
    {
        m_StartValue = startValue;
        m_EndValue = endValue;
        m_Duration = duration;
        // For example, 0 to 10 over 2 s gives 5 per second, so at 0.5 s the float holds 2.5.
        m_Speed = (endValue - startValue) / m_Duration;
        m_RecallMethod = recallMethod;
        m_floatValue = floatValue;
        m_Start = true;
    }

    private unsafe void Update()
    {
        if (m_Start)
        {
            m_CurTime += Time.deltaTime;
            if (m_CurTime >= m_Duration)
            {
                *m_floatValue = m_EndValue;
                //Destroy
                Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                *m_floatValue = m_StartValue + m_Speed * m_CurTime;
            }

        }
    }
}
