/*
 * Closes a notice window on click: it plays a sound, fades, and destroys the dark backdrop, then
 * either shrinks the window and runs m_Method once it is destroyed, or, for push notices, runs
 * m_Method at once.
 */
using UnityEngine;

public class HWNoticeWindowEvent : MonoBehaviour {
	
	public GameObject m_NoticeWindow;//自身节点
	public VoidFuncPointer m_Method ;//方法
	public GameObject m_Dark ;//深色背景
	public HWNoticeWindowTool m_NoticeWindowTool ;
	public bool m_IsPushNotice = false ;
	
	
	
	public void OnSafeClick()
	{
		// The back sound plays only when the callback is one of MainMenu's two pop methods.
		if (MainMenu.Shared != null && (m_Method == MainMenu.Shared.Pop || m_Method == MainMenu.Shared.PopOnBlackShadow)) { //返回音效
			HWButtton.PlayClickBackSound();
		} else {
			HWButtton.PlayClickSound();
		}
		
		if (m_NoticeWindowTool != null)
		{
			m_NoticeWindowTool.StartAlphaAnimation() ;
		}
		if (m_Dark != null) {
			Destroy(m_Dark);
		}
		
		
		if(!m_IsPushNotice){
			if (m_NoticeWindow != null) {
				HWAnimationTools.ScaleSpeedUp(m_NoticeWindow,Vector3.zero,0.2F,ClearSelf);
			}
		}
		else{
			if(m_Method!=null){
				m_Method();
			}
		
		}
	}
	
	
	void ClearSelf()
	{
		Destroy(m_NoticeWindow);
		if(m_Method!=null){
			m_Method();
		}
	}
}
