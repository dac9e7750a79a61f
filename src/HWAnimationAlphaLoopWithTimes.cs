/*
 * Pulses alpha like the endless loop, but counts the legs and finishes after count direction
 * reversals by removing itself and invoking the callback. Legs alternate from start toward end and
 * back, so an even count ends near startAlpha and an odd count near endAlpha.
 */
using UnityEngine;

public class HWAnimationAlphaLoopWithTimes : MonoBehaviour
{
    private float m_CurAlpha;
    private float m_Speed;

    private float m_OnceDuration;
    private float m_CurTime;

    private UISprite m_Sprite;
    private UILabel m_Label;

    /// <summary>
    /// Number of legs to play.
    /// </summary>
    private int m_Count;
    /// <summary>
    /// Number of legs finished so far.
    /// </summary>
    private int m_Index;
    private VoidFuncPointer m_Method;

    private bool m_Start;
    public void StartAlphaLoop(float startAlpha, float endAlpha, float onceDuration, int count, VoidFuncPointer method)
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
        m_Speed = (endAlpha - startAlpha) / m_OnceDuration;
        m_Count = count;
        m_Method = method;
        m_Start = true;
    }

    void Update()
    {
        if (m_Start)
        {
            float deltaTime = Time.deltaTime;
            m_CurTime += deltaTime;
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

                m_Index++;
                // A count of zero or less still plays one leg, because m_Index is already 1 when
                // first checked. For example, count 2 going from 1 to 0 fades out, then back in,
                // then finishes.
                if (m_Index >= m_Count)
                {
                    GameObject.Destroy(this);
                    if(m_Method != null)
                    {
                        m_Method();
                    }
                }
            }
        }
    }
}
