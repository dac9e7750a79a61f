/*
 * Shows the title of one guide entry and, on click, opens a main-menu notice with that title and
 * its content.
 */
using UnityEngine;

public class GameGuideDragPanelItem : MonoBehaviour {

	string m_TileString;
	string m_ContentString;
	
	public UILabel m_Label;
	
	public void SetValues(string str, int index)
	{
		Debug.Log(str);
		// The entry text must contain '@', or temp[1] throws. Text after a second '@' is dropped.
		string[] temp = str.Split(new char[]{'@'});
		m_TileString = temp[0];
		m_ContentString = temp[1];
		m_Label.text = m_TileString;
	}
	
	void OnSafeClick()
	{
		HWNoticeWindowTool.PushNotice_OnlyMainMenuUse(m_TileString, m_ContentString, "确定", null);
	}
	
}
