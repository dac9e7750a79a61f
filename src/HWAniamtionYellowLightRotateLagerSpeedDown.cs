/*
 * Grows the object's local scale from zero to a target while spinning it about Z, both over one
 * duration. When the duration is up it sets the exact target scale, removes itself and invokes the
 * callback. StartAnimation sets up two motions: scale accelerates at a constant rate from rest,
 * and the spin starts fast and slows at a constant rate to about zero at the end. Update
 * integrates both motions each frame.
 */
using UnityEngine;

public class HWAniamtionYellowLightRotateLagerSpeedDown : MonoBehaviour
{
    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_A;
    private Vector3 m_Speed = Vector3.zero;
    private Quaternion m_FinalRotation;

    private float m_Degrees;
    private float m_RotateSpeed;
    private float m_A_Rotate;

    private float m_Duration;
    private float m_ContinuedTime;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    public void StartAnimation(float maxDgrees, Vector3 maxScale, float duration, VoidFuncPointer method)
    {
        m_StartScale = Vector3.zero;
        m_EndScale = maxScale;
        m_Duration = duration;
        // The acceleration that covers the scale range from rest in exactly one duration, since
        // 0.5 * m_A * T² = end - start. For example, target 2 over 1 s gives 4 per second².
        m_A = (m_EndScale - m_StartScale) * (2.0f / duration / duration);
        transform.localScale = m_StartScale;
        m_FinalRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y,
            maxDgrees + transform.localRotation.z);

        m_A_Rotate = maxDgrees * 2 / (m_Duration * m_Duration);
        // The starting spin speed is slightly above m_A_Rotate * T. Losing m_A_Rotate per second
        // then brings the speed near zero at the end, after turning about maxDgrees.
        m_RotateSpeed = m_A_Rotate * m_Duration * 1.004166f;
        m_RecallMethod = method;
        m_ContinuedTime = 0.0f;
        m_Start = true;
    }
    
    void Update()
    {
        if ( m_Start )
        {
            float deltaTime = Time.deltaTime;
            m_ContinuedTime += deltaTime;
            if (m_ContinuedTime >= m_Duration)
            {
                transform.localScale = m_EndScale;
                // Destroy takes effect only after this frame's Update, so the callback below still
                // runs.
                GameObject.Destroy(this);
                if(m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
                return;
            }

            // Speed is updated before scale, so the stepped curve differs slightly from the exact
            // one. The final frame removes that gap by setting m_EndScale exactly.
            m_Speed += m_A * deltaTime;
            transform.localScale += deltaTime * m_Speed;

            m_RotateSpeed -= m_A_Rotate * deltaTime;
            m_Degrees += m_RotateSpeed * deltaTime;
            transform.Rotate(new Vector3(0.0f, 0.0f, m_RotateSpeed * deltaTime));
        }
    }
}
