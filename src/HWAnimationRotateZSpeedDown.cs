/*
 * Turns the object about its local Z by a given angle, starting fast and slowing at a constant
 * rate. At the end it sets the exact start rotation plus that angle, invokes the callback and
 * removes itself.
 */
using UnityEngine;

public class HWAnimationRotateZSpeedDown : MonoBehaviour
{
    private Quaternion m_FinalRotation;

    private float m_Degrees;
    private float m_Speed;
    private float m_A;

    private float m_Duration;
    private float m_ContinuedTime;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    public void StartAnimation(float rotateDegrees, float duration, VoidFuncPointer method)
    {
        m_Duration = duration;
        m_FinalRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y,
            rotateDegrees + transform.localEulerAngles.z);

        // For example, 90 degrees over 1 s gives 180 per second². The starting speed is just above
        // 180, so it falls to near zero at the end.
        m_A = rotateDegrees * 2 / (m_Duration * m_Duration);
        m_Speed = m_A * m_Duration * 1.004166f;
        m_RecallMethod = method;
        m_Start = true;
    }

    void Update()
    {
        if (m_Start)
        {
            m_ContinuedTime += Time.deltaTime;
            if (m_ContinuedTime >= m_Duration)
            {
                // Setting the exact final rotation removes the error left by the per-frame steps.
                transform.localRotation = m_FinalRotation;
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
                GameObject.Destroy(this);
                return;
            }
            
            // Speed is reduced before the step, so each frame turns by the already-slowed speed.
            m_Speed -= m_A * Time.deltaTime;
            m_Degrees += m_Speed * Time.deltaTime;
            transform.Rotate(new Vector3(0.0f, 0.0f, m_Speed * Time.deltaTime));

        }
    }
}
