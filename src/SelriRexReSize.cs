/*
 * Scales this object uniformly by screen pixels per design unit: width over 640 on screens taller
 * than 2:3, height over 960 otherwise. The scale is recomputed when the screen size changes.
 */
using UnityEngine;

public class SelriRexReSize : MonoBehaviour {
	
	private int m_WindowWidth;
	private int m_WindowHeight;
	//编辑窗口大小时的基准比。
	public float m_NeedWidth = 640.0f;
	public float m_NeedHeight = 960.0f ;
	//编辑窗口时的缩放比
	private float m_ReSet_K;
		
	void Awake ()
	{
		CalculateResetK();
		ReSetSize();
	}
	
	private void CalculateResetK()
	{
		m_WindowWidth = Screen.width;
		m_WindowHeight = Screen.height;
		
		Debug.Log ("SelriRexReSize屏幕高宽>>" + m_WindowHeight + "//" + m_WindowWidth);
		if ((float)m_WindowHeight / (float)m_WindowWidth > 1.5f)
		{
			// A 1080-wide tall screen gives 1080 / 640 = 1.6875.
			m_ReSet_K = m_WindowWidth / m_NeedWidth;
		}
		else
		{
			m_ReSet_K = m_WindowHeight / m_NeedHeight;
		}
	}
	
	private void ReSetSize()
	{
		transform.localScale = new Vector3(m_ReSet_K, m_ReSet_K, m_ReSet_K);
	}
	
	void Update()
	{
		if (m_WindowWidth != Screen.width || m_WindowHeight != Screen.height)
		{
			CalculateResetK();
			ReSetSize();
		}
	}
	
}
