/*
 * Rattles the object around the position it had at start. It travels in straight lines, and
 * whenever it is farther out than the current radius it turns to head back toward that point. The
 * radius shrinks to zero over the duration, and at the end position and scale are restored and the
 * component is removed.
 */
using System;
using UnityEngine;

//洗牌动画
public class HWAnimationShakeKickBack : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	
	float m_MaxR ;
	float m_DeltaR ;
	float m_A_R ;
	
	Vector3 m_Vector ;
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
		// If the random direction came out zero, the object would never move and never turn, so a
		// fixed diagonal is used instead.
		m_Vector = new Vector3(UnityEngine.Random.Range(-10f,10f),UnityEngine.Random.Range(-10f,10f),0);
		if(m_Vector==Vector3.zero)
			m_Vector = new Vector3(1,1,0);
		m_Vector.Normalize();
		
		m_RecallMethod = method ;
		m_ContinuedTime = 0 ;
		m_Start = true ;
	}

	// Update is called once per frame  
	void Update () {            
		if(m_Start)
		{
			float deltaTime = Time.deltaTime ;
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
				// Radius falls as maxR - 0.5*a*t² and reaches zero at the duration.
				float radii = m_MaxR - 0.5f*m_A_R*(m_ContinuedTime*m_ContinuedTime) ;
				Vector3 pos = transform.localPosition ;
				Vector3 deltaPos = m_OriginalPosition - pos ;
				float radiiTemp = deltaPos.magnitude ;
				if(radiiTemp>radii)
				{
					m_Vector = deltaPos.normalized ;
				}
				
				// Speed is 35 radii per second, so the trips get shorter and slower together.
				transform.localPosition = pos + m_Vector * 35f * radii * deltaTime ;
				
				// Lerp clamps its fraction to 0..1, so the scale is 99% of the original at the
				// centre and full at or beyond the radius.
				transform.localScale = Vector3.Lerp(m_OriginalScale * 0.99f,m_OriginalScale,radiiTemp/radii);
			}
		}
	}
}
