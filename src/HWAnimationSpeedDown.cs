/*
 * Moves the object to a target position, starting fast and slowing to a stop. It derives from
 * HWAnimationMoveBase, so the move helpers in HWAnimationTools find and replace it.
 */
using UnityEngine;

public class HWAnimationSpeedDown : HWAnimationMoveBase{
	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	Vector3 m_EndPostion ;
	Vector3 m_A;
	float m_Duration ;
	float m_ContinuedTime ;

	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( Vector3 endPositon , float duration , VoidFuncPointer method )
	{
		m_EndPostion = endPositon ;
		m_Duration = duration ;
		m_ContinuedTime = 0 ;
		
		m_A = (endPositon - transform.localPosition)*2f/(duration*duration);

		m_RecallMethod = method ;
		
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {            
		if (m_Start)
		{
			m_ContinuedTime += Time.deltaTime ;
			if (m_ContinuedTime >= m_Duration)
			{
				transform.localPosition = m_EndPostion ;
				Destroy(this);
				
				if (m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				float temp = (m_Duration-m_ContinuedTime);
				// This mirrors the accelerating curve in time. Start 0, end 8 over 2 s gives a =
				// 4, so at 1 s the position is 8 - 0.5*4*1 = 6.
				transform.localPosition =  m_EndPostion - 0.5f*m_A*(temp*temp);
			}
		}
	}
}
