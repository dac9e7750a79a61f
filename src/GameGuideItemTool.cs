/*
 * Splits one "title@content" guide entry, shows it numbered, and opens a notice window with the
 * content when clicked.
 */
using UnityEngine;

public class GameGuideItemTool : MonoBehaviour {
	
	string m_ShowString;
	string m_Title;
	
	public UILabel m_TitleLabel;
	
	public void SetValues(string showString, int index)
	{
		Debug.Log(showString);
		string[] temp = showString.Split(new char[]{'@'});
		m_Title = temp[0];
		m_ShowString = temp[1];
		// The number is the zero-based index, so the first entry reads "0. " followed by its
		// title.
		m_TitleLabel.text = index + ". " + m_Title;
	}
	
	
	void OnSafeClick()
	{
		HWNoticeWindowTool.ShowNotice(m_Title, m_ShowString, "确定");	
	}
	
}
