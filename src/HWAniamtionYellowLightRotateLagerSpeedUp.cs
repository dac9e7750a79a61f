/*
 * Reverses the slowing variant: scale rises from zero to a target while slowing to rest, and the Z
 * spin speeds up from its current speed, all over one duration. Start launches a default run
 * unless StartAnimation was already called. Update integrates the speeds each frame. When time is
 * up it sets the exact target scale, calls the callback and removes the component.
 */
using UnityEngine;

public class HWAniamtionYellowLightRotateLagerSpeedUp : MonoBehaviour
{
    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_Speed;
    private Vector3 m_A;
    private Quaternion m_FinalRotation;

    private float m_Degrees;
    private float m_RotateSpeed;
    private float m_A_Rotate;

    private float m_Duration;
    private float m_ContinuedTime;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

	// Use this for init
    void Start()
    {
        // Unless already started, starts itself on Start with six full turns and scale 2000 over
        // 5 seconds and no callback.
        if (!m_Start)
            StartAnimation(360 * 6, new Vector3(2000, 2000, 1.0f),  5.0f, null);
    }

    public void StartAnimation(float maxDgrees, Vector3 maxScale, float duration, VoidFuncPointer method)
    {
        m_StartScale = Vector3.zero;
        m_EndScale = maxScale;
        m_RecallMethod = method;
        m_Duration = duration;
        // Two times the range over T², the same acceleration used for a ramp that starts from
        // rest.
        m_A = (m_EndScale - m_StartScale) * (2.0f / duration / duration);
        // Starting at m_A * T and losing m_A per second reaches zero speed at T, after covering
        // 0.5 * m_A * T², the whole scale range. For example, 2000 over 5 s gives 160 per second²
        // and a starting speed of 800 per second.
        m_Speed = m_A * m_Duration;
        transform.localScale = m_StartScale;
        m_FinalRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y,
            maxDgrees + transform.localRotation.z);

        // For example, 2160 degrees over 5 s gives 172.8 degrees per second².
        m_A_Rotate = maxDgrees * 2 / (m_Duration * m_Duration);
        // Setting this flag first is what stops Start from overriding a run requested right after
        // the component is added.
        m_Start = true;
    }
    
    void Update()
    {
        if ( m_Start )
        {
            // Time is checked before it is advanced, so the frame that crosses the duration still
            // takes a step. The exact scale is set on the following frame.
            if (m_ContinuedTime >= m_Duration)
            {
                transform.localScale = m_EndScale;
                if(m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
                GameObject.Destroy(this);
                return;
            }

            m_ContinuedTime += Time.deltaTime;

            m_Speed -= m_A * Time.deltaTime;
            transform.localScale += Time.deltaTime * m_Speed;

            m_RotateSpeed += m_A_Rotate * Time.deltaTime;
            m_Degrees += m_RotateSpeed * Time.deltaTime;
            transform.Rotate(new Vector3(0.0f, 0.0f, m_RotateSpeed * Time.deltaTime));

        }
    }
}
