/*
 * Checks a nickname typed into a label when the button is clicked. An unchanged name calls
 * SelectQita on the enclosing MainMenu. A trimmed length outside 2 to 9 characters shows a notice.
 * Any other name is broadcast as ChangeUserNameTool_Done.
 */
using UnityEngine;

public class ChangeUserNameButtonEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		inputNameLabel.text = LoginUser.Instance.UserName;
	}

	public UILabel inputNameLabel;

	void OnSafeClick()
	{
		if (inputNameLabel.text.Equals(LoginUser.Instance.UserName))
		{
			MainMenu mmenu = NGUITools.FindInParents<MainMenu>(gameObject);
			mmenu.SelectQita();
		}
		else
		{
			// The length is counted after trimming, so "  ab  " counts as 2 and passes, but the
			// name that is posted is the label text as entered.
			char[] ncs = inputNameLabel.text.Trim().ToCharArray();
			if (ncs.Length > 9)
			{
				HWNoticeWindowTool.ShowNotice("改名提示", 
				                              "您输入的新昵称超过了[ff0000]9[-]个字符，无法进行修改。", 
				                              "确定", null);
			}
			else if (ncs.Length < 2)
			{
				HWNoticeWindowTool.ShowNotice("改名提示", 
				                              "您输入的新昵称少于[ff0000]2[-]个字符，无法进行修改。", 
				                              "确定", null);
			}
			else
			{
				HWNoticeCenter.SharedInstance.PostNotice("ChangeUserNameTool_Done", inputNameLabel.text);
			}
		}


	}
}
