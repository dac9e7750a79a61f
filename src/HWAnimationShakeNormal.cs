/*
 * Jitters the object in local x and y around the position it had at start, with a new random
 * offset each frame inside a square band that narrows to zero over the duration. Both ends restore
 * position and scale and remove the component, but only the timed end runs the callback.
 */
using System;
using UnityEngine;

public class HWAnimationShakeNormal : MonoBehaviour {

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
	/// 【结束动画】
	/// </summary>
	public void EndAnimation()
	{
		transform.localPosition = m_OriginalPosition ;
		transform.localScale = m_OriginalScale ;
		Destroy(this);
	}

	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( float maxR , float duration , VoidFuncPointer method )
	{
		m_MaxR = maxR ;
		
		m_OriginalPosition = transform.localPosition ;
		m_OriginalScale = transform.localScale ;
		
		m_Duration = duration ;
		m_A_R = maxR*2f/(m_Duration*m_Duration);
		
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
				transform.localScale = m_OriginalScale ;
				Destroy(this);
				
				if(m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				// m_DeltaR is the band's shrink speed and grows by a per second, so m_MaxR follows
				// maxR - 0.5*a*t². With maxR 4 over 2 s, a = 2, and after 1 s the band is ±3.
				m_DeltaR+=m_A_R*deltaTime;
				m_MaxR-=m_DeltaR*deltaTime;
				transform.localPosition = m_OriginalPosition + new Vector3(UnityEngine.Random.Range(-m_MaxR,m_MaxR),UnityEngine.Random.Range(-m_MaxR,m_MaxR),0);
			}
		}
	}
}
