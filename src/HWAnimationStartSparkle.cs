/*
 * Pulses the object's scale from minScale up to maxScale and back while spinning it 30 degrees per
 * second and fading its UISprite's alpha from 0 to 1 and back to 0. At the end it removes itself
 * and runs the callback, leaving the last scale in place.
 */
using UnityEngine;

public class HWAnimationStartSparkle : MonoBehaviour {

	VoidFuncPointer m_RecallMethod ;
	bool m_Start = false ;
	
	float m_Duration ;
	float m_ContinuedTime ;
	
	Vector3 m_CurrentScale;
	Vector3 m_A;
	Vector3 m_Speed;
	UISprite m_Sprite;
	
	/// <summary>
	/// 【设置参数，开始动画】
	/// </summary>
	public void StartAnimation( Vector3 minScale , Vector3 maxScale , float duration , VoidFuncPointer method )
	{
		m_Duration = duration ;
		// A starting speed of a*d/2 under constant braking a carries the scale exactly
		// maxScale-minScale in the first half, where the speed reaches zero. It then carries the
		// scale back down in the second half.
		m_A = (maxScale-minScale)*8f/(m_Duration*m_Duration);
		m_Speed = m_A * m_Duration *0.5f;
		transform.localScale = minScale;
		m_Sprite = this.GetComponent<UISprite>();
		
		m_RecallMethod = method ;
		m_ContinuedTime = 0 ;
		m_Start = true ;
	}
	
	// Update is called once per frame  
	void Update () {            
		if(m_Start)
		{
			float deltaTime=Time.deltaTime;
			m_ContinuedTime+=deltaTime;
			if(m_ContinuedTime>=m_Duration)
			{
				Destroy(this);
				
				if(m_RecallMethod!=null)
					m_RecallMethod();
			}
			else
			{
				m_Speed -= m_A*deltaTime ;
				transform.localScale += m_Speed*deltaTime;
				transform.Rotate(new Vector3(0,0,deltaTime*30f));
				m_Sprite.alpha = 1f - Mathf.Abs(m_ContinuedTime-m_Duration*0.5f)/(m_Duration*0.5f);
			}
		}
	}
}
