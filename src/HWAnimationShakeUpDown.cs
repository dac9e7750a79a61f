/*
 * Jitters the object up and down around its start position with a random offset each frame, inside
 * a band that narrows from maxR to zero over the duration. It then restores position and scale,
 * runs the callback and removes itself.
 */
using System;
using UnityEngine;

public class HWAnimationShakeUpDown : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;

	float m_MaxR ;
	float m_DeltaR ;
	float m_A_R ;

	Vector3 m_OriginalPosition ;
	Vector3 m_OriginalScale ;

	float m_Duration ;
	float m_ContinuedTime ;

	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( float maxR , float duration , VoidFuncPointer method )
	{
		m_MaxR = maxR ;
		
		m_OriginalPosition = transform.localPosition ;
		m_OriginalScale = transform.localScale ;
		
		m_Duration = duration ;
		m_A_R = maxR*(2f/m_Duration/m_Duration);
		
		m_RecallMethod = method ;
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {     
		if(m_Start)
		{
			// The offset is applied before the time check, so the final frame still jitters and is
			// reset within the same call.
			m_DeltaR+=m_A_R*Time.deltaTime;
			m_MaxR-=m_DeltaR*Time.deltaTime;
			transform.localPosition = m_OriginalPosition + new Vector3(0,UnityEngine.Random.Range(-m_MaxR,m_MaxR),0);
			
			m_ContinuedTime += Time.deltaTime ;
			if(m_ContinuedTime>=m_Duration)
			{
				transform.localPosition = m_OriginalPosition ;
				transform.localScale = m_OriginalScale ;
				
				if(m_RecallMethod!=null)
					m_RecallMethod();
				
				Destroy(this);
			}
		}
	}
}
