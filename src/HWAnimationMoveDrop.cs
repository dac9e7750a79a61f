/*
 * Drops the object onto a target position. Starting from rest it accelerates toward the target,
 * its scale shrinks from a multiple of the current scale back to the current scale, and its
 * UISprite alpha, if there is one, rises from 0 to 1. Update computes all three from one
 * closed-form curve in elapsed time. At the end it sets exact position, scale and alpha, removes
 * itself and invokes the callback.
 */
using UnityEngine;

public class HWAnimationMoveDrop : MonoBehaviour
{
    private Vector3 m_StartPosition;
    private Vector3 m_EndPostion;
    private Vector3 m_A;
    private float m_Duration;
    private float m_ContinuedTime;

    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_A_Scale;
    private float m_A_Alpha;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    private UISprite m_UISprite;

    public void StartAnimation(Vector3 endPositon, float duration, float maxScaleMultiple, VoidFuncPointer method)
    {
        m_EndPostion = endPositon;
        // The current scale is the final one; the run starts enlarged by maxScaleMultiple.
        m_EndScale = transform.localScale;
        m_StartPosition = transform.localPosition;
        m_StartScale = m_EndScale * maxScaleMultiple;
        m_Duration = duration;
        float a = duration * duration;
        // Each acceleration is 2 * range / T², so 0.5 * a * t² equals range * (t / T)². At half
        // the time, a quarter of the range is covered.
        m_A = (m_EndPostion - m_StartPosition) * 2.0f / a;
        m_A_Scale = (m_EndScale - m_StartScale) * 2.0f / a;
        // With a range of 1, alpha follows (t / T)², for example 0.25 at half the duration.
        m_A_Alpha =  2.0f / a;

        m_UISprite = GetComponent<UISprite>();
        if(m_UISprite != null)
        {
            m_UISprite.alpha = 0.0f;
        }

        transform.localScale = m_StartScale;
        m_RecallMethod = method;
        m_ContinuedTime = 0.0f;
        m_Start = true;
    }
    
    void Update()
    {
        if ( m_Start )
        {
            m_ContinuedTime += Time.deltaTime;
            if (m_ContinuedTime >= m_Duration)
            {
                transform.localPosition = m_EndPostion;
                transform.localScale = m_EndScale;
                if (m_UISprite != null)
                {
                    m_UISprite.alpha = 1;
                }

                GameObject.Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                float t2 = m_ContinuedTime * m_ContinuedTime;
                
                transform.localPosition = m_StartPosition + 0.5f * m_A * t2;
                transform.localScale = m_StartScale + 0.5f * m_A_Scale * t2;
                if (m_UISprite != null)
                {
                    m_UISprite.alpha = 0.5f * m_A_Alpha * t2;
                }
            }
        }
    }
}
