/*
 * Counts a UILabel's text linearly from one integer to another over a duration. It then writes the
 * exact end number, removes itself and runs the callback.
 */
using UnityEngine;

public class HWAnimationUILabeRunNumber : MonoBehaviour {
	
	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false;
	
	UILabel m_Label;
	float m_DeltaNumber ;
	float m_StartNumber ;
	int   m_EndNumber ;
	
	float m_TimeContinued ;
	float m_Duration ;
	
	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( UILabel label , int startNumber , int endNumber , float duration , VoidFuncPointer method )
	{
		m_Label = label ;
		m_StartNumber = startNumber ;
		m_EndNumber = endNumber ;
		m_Duration = duration ;
		// m_StartNumber is a float, so this is float division and a fractional per-second rate is
		// kept.
		m_DeltaNumber = (m_EndNumber-m_StartNumber)/m_Duration ;
		
		m_RecallMethod = method ;
		m_TimeContinued = 0 ;
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {            
		if(m_Start)
		{
			m_TimeContinued+=Time.deltaTime;
			if(m_TimeContinued>=m_Duration)
			{
				m_Label.text = m_EndNumber.ToString();
				Destroy(this);
				
				if(m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				// The value is truncated, not rounded. 0 to 100 over 2 s gives 50 per second, so
				// at 0.49 s the label shows 24.
				m_Label.text = ((int)(m_StartNumber+m_DeltaNumber*m_TimeContinued)).ToString();
			}
		}
	}
}
