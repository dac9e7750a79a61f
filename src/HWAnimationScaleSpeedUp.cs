/*
 * Grows or shrinks the object's local scale from its current value to a target, starting from rest
 * and speeding up. At the end it snaps to the target, removes itself and runs the optional
 * callback.
 */
using UnityEngine;

public class HWAnimationScaleSpeedUp : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	Vector3 m_StartScale ;
	Vector3 m_EndScale ;
	Vector3 m_A;
	float m_Duration ;
	float m_ContinuedTime ;

	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( Vector3 endScale , float duration , VoidFuncPointer method )
	{
		m_StartScale = transform.localScale ;
		m_EndScale = endScale ;
		m_Duration = duration ;
		// Chosen so that 0.5*a*d² equals the whole change. Scale 1 to 3 over 2 s gives a = 1, so
		// at t = 1 s the scale is 1.5.
		m_A = (m_EndScale-m_StartScale)*2f/(duration*duration);

		m_RecallMethod = method ;
		m_ContinuedTime = 0 ;
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {            
		if (m_Start)
		{
			m_ContinuedTime += Time.deltaTime ;
			if (m_ContinuedTime >= m_Duration)
			{
				transform.localScale = m_EndScale ;
				Destroy(this);

				if (m_RecallMethod!=null)
					m_RecallMethod();

			}
			else
			{
				transform.localScale =  m_StartScale+0.5f*m_A*(m_ContinuedTime*m_ContinuedTime);
			}
		}
	}
}
