/*
 * Fades every UILabel and UISprite on this object and its children, linearly from one alpha to
 * another over a duration. At the end it sets the exact end alpha, removes itself and invokes the
 * callback. StartAlphaChange collects the widgets once; if there are none, it logs and removes
 * itself without starting. SetAlpha writes the same value to every collected widget.
 */
using UnityEngine;

public class HWAnimationAlphaChange : MonoBehaviour
{
    private float m_StartAlpha;
    private float m_EndAlpha;
    private float m_Speed;
    private float m_Duration;
    private float m_CurTime;
    private UISprite[] m_Sprites;
    private UILabel[] m_Labels;
    private bool m_Start;
    private VoidFuncPointer m_RecallMethod;

    public void StartAlphaChange(float startAlpha, float endAlpha, float duration, VoidFuncPointer recallMethod)
    {
        m_Labels = GetComponentsInChildren<UILabel>();
        m_Sprites = GetComponentsInChildren<UISprite>();
        if(m_Labels.Length == 0 && m_Sprites.Length == 0)
        {
            UnityEngine.Debug.Log("HWAnimationAlphaChange: No UILabel and UISprite in chilrends");
            Destroy(this);
            return;
        }
        m_StartAlpha = startAlpha;
        m_EndAlpha = endAlpha;
        m_Duration = duration;
        // Alpha change per second. For example, 0 to 1 over 0.5 s gives 2, so at 0.25 s the
        // widgets get 0.5.
        m_Speed = (endAlpha - startAlpha) / m_Duration;
        m_RecallMethod = recallMethod;
        m_Start = true;
    }

    void Update()
    {
        if (m_Start)
        {
            m_CurTime += Time.deltaTime;
            if(m_CurTime >= m_Duration)
            {
                // Writes the exact end value even when the clock has run past the duration.
                SetAlpha(m_EndAlpha);

                //Destroy
                Destroy(this);
                if (m_RecallMethod != null)
                {
                    m_RecallMethod();
                }
            }
            else
            {
                 // Alpha comes from elapsed time rather than a running sum, so uneven frames do
                 // not add drift.
                 SetAlpha(m_StartAlpha + m_Speed * m_CurTime);
            }

        }
    }

    private void SetAlpha(float alpha)
    {
        foreach (UILabel label in m_Labels)
        {
            label.alpha = alpha;
        }

        foreach (UISprite sprite in m_Sprites)
        {
            sprite.alpha = alpha;
        }
    }
}
