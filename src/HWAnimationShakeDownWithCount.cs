/*
 * Bounces the object vertically a set number of times under a constant pull, each bounce dropping
 * from half the shake height above its start to half below and back. When the time is up, position
 * and scale are restored, the callback runs and the component removes itself.
 */
using UnityEngine;

public class HWAnimationShakeDownWithCount : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	
	float m_ShakeR ;
	float m_DeltaR ;
	float m_SpeedR ;
	float m_A_R ;
	float m_StepTime ;
	float m_StepDuration ;
	float m_ShakeCount ;
	Vector3 m_OriginalPosition ;
	Vector3 m_OriginalScale ;
	
	float m_Duration ;
	float m_ContinuedTime ;
	bool m_IsUp = true ;
	
	void Start()
	{
		// Starts a fixed 6-second shake with no callback when the object becomes active, unless StartAnimation was already called.
		if(!m_Start)
		{
			StartAnimation(100,6,6,null);
		}
	}
	
	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( float shakeR , int shakeCount , float duration , VoidFuncPointer method )
	{
		m_Duration = duration ;
		m_ShakeCount = shakeCount ;
		// Each bounce takes one step falling and one rising, so 6 bounces over 6 s give 0.5 s
		// steps.
		m_StepDuration = 0.5f*m_Duration/m_ShakeCount;
		m_ShakeR = shakeR ;
		// From rest, this pull moves the object exactly -shakeR in one step, from +shakeR/2 to
		// -shakeR/2.
		m_A_R = -m_ShakeR * 2f / (m_StepDuration * m_StepDuration);
		m_DeltaR = m_ShakeR*0.5f ;
		
		m_OriginalPosition = transform.localPosition ;
		m_OriginalScale = transform.localScale ;
		
		m_RecallMethod = method ;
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
				transform.localScale = m_OriginalScale ;
				
				if(m_RecallMethod!=null)
				{
					m_RecallMethod();
				}
				
				Destroy(this);
			}
			else
			{
				m_SpeedR += m_A_R*deltaTime;
				m_DeltaR +=  m_SpeedR*deltaTime;
				transform.localPosition = m_OriginalPosition + new Vector3(0, m_DeltaR,0);
				
				m_StepTime += deltaTime;
				if(m_StepTime >= m_StepDuration)
				{				
					// Reversing the speed at the bottom carries it back to +shakeR/2 with zero
					// speed. On every second flip the height is reset to that value, which clears
					// drift from uneven frame times.
					if((m_IsUp = !m_IsUp))
					{
						m_DeltaR = m_ShakeR * 0.5f;
					}
					m_StepTime = 0 ;
					m_SpeedR = -m_SpeedR ;
				}
			}
		}
	}
}
