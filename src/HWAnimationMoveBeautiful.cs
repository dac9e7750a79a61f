/*
 * Moves the object from its current local position to a target along a curve around a pivot at the
 * corner of the right angle the two points form. At the end it sets the exact target position,
 * removes itself and invokes the callback. StartAnimation picks the pivot and the start and end
 * radii. Update blends the radius linearly over time, sweeps the angle faster at smaller radii,
 * and places the object at the pivot plus that offset.
 */
using UnityEngine;

public class HWAnimationMoveBeautiful : HWAnimationMoveBase
{
    private Vector3 m_PositionA;
    private Vector3 m_PositionB;
    private Vector3 m_PositionO;

    private bool m_IsUp;
    private bool m_IsLeft;

    private float m_R_A;
    private float m_R_B;
    private float m_R_O;
    private float m_V_A;
    private float m_V_O;
    private float m_PassDegrees;

    private Vector3 m_DeltaPosition;

    private float m_Duration; 
    private float m_ContinuedTime; 

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    public void StartAnimation(Vector3 endPositon, float duration, VoidFuncPointer method)
    {
        m_PositionA = transform.localPosition;
        m_PositionB = endPositon;
        m_IsLeft = m_PositionA.x < m_PositionB.x;
        // If A is above B, the pivot sits below A at B's height, so A starts straight above it.
        // Otherwise the pivot sits at B's x and A's height, so A starts level with it and B ends
        // straight above it.
        if (m_PositionA.y > m_PositionB.y)
        {
            m_PositionO = new Vector3(m_PositionA.x, m_PositionB.y, m_PositionA.z);
            m_IsUp = false;
        }
        else
        {
            m_PositionO = new Vector3(m_PositionB.x, m_PositionA.y, m_PositionB.z);
            m_IsUp = true;
        }

        m_R_A = HWAnimationTools.DistanceBetweenTwoPosition(m_PositionA, m_PositionO);
        m_R_B = HWAnimationTools.DistanceBetweenTwoPosition(m_PositionB, m_PositionO);

        m_Duration = duration;
        // Angular speed at the start radius, in degrees per second. With equal radii it stays at
        // 90 / duration, sweeping a quarter turn over the run.
        m_V_A = 180 / (m_Duration * (1 + Mathf.Sqrt(m_R_A / m_R_B)));
        m_RecallMethod = method;
        m_ContinuedTime = 0.0f;
        m_PassDegrees = 0.0f;
        m_Start = true;
    }
    
    void Update()
    {
        if ( m_Start )
        {
            m_ContinuedTime += Time.deltaTime;
            if (m_ContinuedTime >= m_Duration)
            {
                transform.localPosition = m_PositionB;

                //Destroy
                Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                // The radius moves linearly from m_R_A at the start to m_R_B at the end of the
                // duration.
                m_R_O = m_R_A * (m_Duration - m_ContinuedTime) / m_Duration + m_R_B * m_ContinuedTime / m_Duration;
                // The floor keeps m_R_A / m_R_O finite as the blended radius approaches zero.
                if (m_R_O < 0.1f)
                {
                    m_R_O = 0.1f;
                }

                // Angular speed grows as the radius shrinks. For example, at a quarter of the
                // start radius it is twice m_V_A.
                m_V_O = m_V_A * Mathf.Sqrt(m_R_A / m_R_O);
                m_PassDegrees += m_V_O * Time.deltaTime;

                float passR = HWAnimationTools.DegreesToRadian(m_PassDegrees);

                // These four cases orient the quarter turn. Going up, angle 0 is level with the
                // pivot on A's side and 90 degrees is straight above it. Going down, angle 0 is
                // straight above and 90 degrees is level on B's side.
                if (m_IsUp)
                {
                    if (m_IsLeft)
                    {
                        m_DeltaPosition = new Vector3(-m_R_O * Mathf.Cos(passR), m_R_O * Mathf.Sin(passR), m_PositionO.z);
                    }
                    else
                    {
                        m_DeltaPosition = new Vector3(m_R_O * Mathf.Cos(passR), m_R_O * Mathf.Sin(passR), m_PositionO.z);
                    }
                }
                else
                {
                    if (m_IsLeft)
                    {
                        m_DeltaPosition = new Vector3(m_R_O * Mathf.Sin(passR), m_R_O * Mathf.Cos(passR), m_PositionO.z);
                    }
                    else
                    {
                        m_DeltaPosition = new Vector3(-m_R_O * Mathf.Sin(passR), m_R_O * Mathf.Cos(passR), m_PositionO.z);
                    }
                }

                transform.localPosition = m_PositionO + m_DeltaPosition;

            }
        }
    }
}
