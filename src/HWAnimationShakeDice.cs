using UnityEngine;

/// <summary>
/// Bounces vertically; the velocity and acceleration flip every step, giving shakeCount cycles of
/// four steps each.
/// </summary>
public class HWAnimationShakeDice : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	
	float m_DeltaR ;
	float m_SpeedR ;
	float m_A_R ;
	float m_StepTime ;
	float m_StepDuration ;
	Vector3 m_OriginalPosition ;
	
	float m_Duration ;
	float m_ContinuedTime ;
	
	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( float shakeR , int shakeCount , float duration , VoidFuncPointer method )
	{
		m_Duration = duration ;
		// shakeCount of zero makes the step duration infinite, so no direction flip ever happens.
		m_StepDuration = m_Duration/(4f*shakeCount);
		// Sized for a quarter cycle: with duration 1 and shakeCount 1, each step lasts 0.25s.
		m_A_R = -shakeR*4*shakeCount*2f/(m_Duration*m_Duration) ;
		
		m_OriginalPosition = transform.localPosition ;
		
		m_RecallMethod = method ;
		m_ContinuedTime = 0 ;
		m_Start = true ;
	}

	// Update is called once per frame  
	void Update () {            
		if(m_Start)
		{
			float deltaTime = Time.deltaTime;
			m_ContinuedTime+=deltaTime;
			if(m_ContinuedTime>=m_Duration)
			{
				transform.localPosition = m_OriginalPosition ;
				Destroy(this);
				
				if(m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				m_SpeedR += m_A_R*deltaTime;
				m_DeltaR += m_SpeedR*deltaTime;
				transform.localPosition = m_OriginalPosition + new Vector3(0, m_DeltaR,0);
				
				m_StepTime += deltaTime;
				if(m_StepTime >= m_StepDuration)
				{
					m_StepTime = 0 ;
					// Flipping both speed and acceleration sends it back past the start, a little
					// further each step, so the shake grows to shakeR by the end.
					m_SpeedR = -m_SpeedR ;
					m_A_R = -m_A_R;
				}
			}
		}
	}
}
