/*
 * Runs a UISlider's value linearly from a start to an end value over a duration, then sets the
 * exact end value, removes itself and runs the optional callback.
 */
using UnityEngine;

public class HWAnimationUISliderRunProgress : MonoBehaviour {
    private VoidFuncPointer m_RecallMethod;
    private bool m_Start;
    private UISlider m_Slider;
    private float m_StartProgress;
    private float m_EndProgress;
    private float m_DeltaProgress;
    private float m_TimeContinued;
    private float m_Duration;

    public void StartAnimation(UISlider slider, float startProgress, float endProgress, float duration, VoidFuncPointer method) {
        m_Slider = slider;
        m_StartProgress = startProgress;
        m_EndProgress = endProgress;
        m_Duration = duration;
        // Progress per second; e.g. 0.2 to 0.8 over 2 s gives 0.3, so the slider reads 0.5 at 1 s.
        m_DeltaProgress = (m_EndProgress - m_StartProgress) / m_Duration;
        m_Slider.sliderValue = m_StartProgress;
        m_RecallMethod = method;
        m_TimeContinued = 0;
        m_Start = true;
    }

    void Update() {
        if (!m_Start) {
            return;
        }
        m_TimeContinued += Time.deltaTime;
        if (m_TimeContinued >= m_Duration) {
            m_Slider.sliderValue = m_EndProgress;
            // Destroy is deferred to the end of the frame, so the callback below still runs after
            // it.
            Destroy(this);
            if (m_RecallMethod != null) {
                m_RecallMethod();
            }
        } else {
            m_Slider.sliderValue = m_StartProgress + m_DeltaProgress * m_TimeContinued;
        }
    }
}
