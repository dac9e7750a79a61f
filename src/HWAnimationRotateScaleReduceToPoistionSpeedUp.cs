/*
 * Spirals the object into a target position. The angle around the target grows by totalDegrees,
 * the radius shrinks from maxR to zero and the scale shrinks to zero, each under a constant
 * acceleration from rest. Meanwhile every child UILabel and UISprite fades linearly from 1 to 0.
 * StartAnimation collects the widgets and derives the accelerations. Update integrates speeds and
 * then values, turns the object to the current angle, and at the end sets exact position and
 * rotation, removes itself and invokes the callback.
 */
using UnityEngine;

public class HWAnimationRotateScaleReduceToPoistionSpeedUp : MonoBehaviour
{
    private float m_MaxR;
    private float m_StartDegrees;
    private float m_TotalDegrees;
    private Vector3 m_Position;
    private Vector3 m_DeltaPosition;
    private Vector3 m_DeltaScale = Vector3.zero;
    private float m_DeltaDgrees;
    private float m_DeltaR;
    private Vector3 m_StartScale;

    private float m_A_R;
    private float m_A_Degrees; 
    private Vector3 m_A_Scale; 
    private float m_Duration;
    private float m_ContinuedTime;

    private VoidFuncPointer m_RecallMethod;

    private bool m_Start;

    private UILabel[] m_UILabels;
    private int m_UILabelCount;

    private UISprite[] m_UISprites;
    private int m_UISpriteCount;

    public void StartAnimation(float maxR, float startDegrees, float totalDegrees,  Vector3 position, float duration, VoidFuncPointer method)
    {
        m_UILabels = GetComponentsInChildren<UILabel>();
        m_UILabelCount = m_UILabels == null ? 0 : m_UILabels.Length;
        m_UISprites = GetComponentsInChildren<UISprite>();
        m_UISpriteCount = m_UISprites == null ? 0 : m_UISprites.Length;
        
        m_MaxR = maxR;
        m_StartDegrees = startDegrees;
        m_TotalDegrees = totalDegrees;
        m_Position = position;
        m_Duration = duration;

        m_StartScale = transform.localScale;
        // Each acceleration is 2 * range / T², which covers its range from rest in T. For example,
        // maxR 100 over 1 s gives -200 per second², and 0.5 * 200 * 1² = 100.
        m_A_Degrees = m_TotalDegrees * (2 / m_Duration / m_Duration);
        m_A_R = -m_MaxR * (2 / m_Duration / m_Duration);
        m_A_Scale = -m_StartScale * (2 / m_Duration / m_Duration);
        // The object waits at x 3000 until the first Update places it on the spiral.
        transform.localPosition = new Vector3(3000.0f, 0, 0);
        transform.localRotation = Quaternion.identity;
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
                transform.localPosition = m_Position;
                // Only position and rotation are set exactly here; scale and alpha keep their last
                // stepped values.
                transform.localRotation = Quaternion.Euler(0, 0, m_TotalDegrees);

                GameObject.Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                // These three fields are speeds; each is updated first and then used to step its
                // value.
                m_DeltaDgrees += deltaTime * m_A_Degrees;
                m_DeltaR += deltaTime * m_A_R;
                m_DeltaScale += deltaTime * m_A_Scale;

                // m_StartDegrees, m_MaxR and m_StartScale are advanced in place, so they hold the
                // current angle, radius and scale.
                m_StartDegrees += m_DeltaDgrees * deltaTime;
                m_MaxR += m_DeltaR * deltaTime;
                float degree = m_StartDegrees * Mathf.PI / 180;
                m_DeltaPosition = new Vector3(Mathf.Cos(degree) * m_MaxR, Mathf.Sin(degree) * m_MaxR, 0);

                m_StartScale += m_DeltaScale * deltaTime;

                transform.localPosition = m_Position + m_DeltaPosition;
                transform.localRotation = Quaternion.Euler(0, 0, m_StartDegrees);
                transform.localScale = m_StartScale;

                // Alpha comes from elapsed time: 1 at the start, 0.75 a quarter of the way in, and
                // 0 at the duration.
                float alpha = (m_Duration - m_ContinuedTime) / m_Duration;
                for (int i = 0; i < m_UILabelCount; ++i)
                {
                    m_UILabels[i].alpha = alpha;
                }

                for (int i = 0; i < m_UISpriteCount; ++i)
                {
                    m_UISprites[i].alpha = alpha;
                }
            }
        }
    }
}
