/*
 * Moves the object from its current local position to a target, starting from rest and speeding
 * up. At the end it snaps to the target, removes itself and runs the callback.
 */
using UnityEngine;

public class HWAnimationSpeedUp : HWAnimationMoveBase {
	
	Vector3 m_StartPosition ;
	Vector3 m_EndPostion ;
	Vector3 m_A;
	
	float m_Duration ;
	float m_ContinuedTime ;
	
	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;

	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( Vector3 endPositon , float duration , VoidFuncPointer method )
	{
		m_StartPosition = transform.localPosition ;
		m_EndPostion = endPositon ;
		m_RecallMethod = method ;
		m_Duration = duration ;
		m_ContinuedTime = 0 ;
		
		// With start 0, end 8 and 2 s, a = 4, so at half the time the object has covered only 2, a
		// quarter of the way.
		m_A = (endPositon - m_StartPosition)*2f/(duration*duration);
		
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {            
		if (m_Start)
		{
			m_ContinuedTime += Time.deltaTime ;
			if (m_ContinuedTime >= m_Duration)
			{
				transform.localPosition = m_EndPostion;
				Destroy(this);
				
				if (m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				transform.localPosition =  m_StartPosition + 0.5f*m_A*(m_ContinuedTime*m_ContinuedTime);
			}
		}
	}
}
