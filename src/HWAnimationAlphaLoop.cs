/*
 * Makes the object's UILabel and/or UISprite pulse with no end. Alpha moves at a constant rate
 * from the start value toward the end value, and reverses direction each time a leg of
 * onceDuration has passed. If the object has neither widget, StartAlphaLoop logs and removes the
 * component instead.
 */
using UnityEngine;

public class HWAnimationAlphaLoop : MonoBehaviour
{
    private float m_CurAlpha;
    private float m_Speed;

    private float m_OnceDuration;
    private float m_CurTime;

    private UISprite m_Sprite;
    private UILabel m_Label;

    private bool m_Start;
    public void StartAlphaLoop(float startAlpha, float endAlpha, float onceDuration)
    {
        m_Label = GetComponent<UILabel>();
        m_Sprite = GetComponent<UISprite>();
        if (m_Label == null && m_Sprite == null)
        {
            UnityEngine.Debug.Log("HWAnimationAlphaLoop>>No UILabel and UISprite");
            Destroy(this);
            return;
        }
        m_CurAlpha = startAlpha;
        m_OnceDuration = onceDuration;
        // For example, 1 to 0 over 0.5 s gives -2 per second, which flips to +2 after 0.5 s.
        m_Speed = (endAlpha - startAlpha) / m_OnceDuration;
        m_Start = true;
    }

    void Update()
    {
        if (m_Start)
        {
            float deltaTime = Time.deltaTime;
            m_CurTime += deltaTime;
            // Alpha is a running sum, not recomputed from time. The clock is reset to zero rather
            // than reduced, so the step taken on the crossing frame carries into the next leg.
            m_CurAlpha += m_Speed * deltaTime;
            if (m_Label != null)
            {
                m_Label.alpha = m_CurAlpha;
            }
            
            if (m_Sprite != null)
            {
                m_Sprite.alpha = m_CurAlpha;
            }

            if (m_CurTime >= m_OnceDuration)
            {
                m_CurTime = 0.0f;
                m_Speed = -m_Speed;
            }

        }
    }
}
