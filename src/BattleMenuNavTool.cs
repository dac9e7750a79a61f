/*
 * Lets other code set the text of the attached label.
 */
using UnityEngine;

public class BattleMenuNavTool : MonoBehaviour {
	
	public UILabel m_TxtLabel;
	
	
	
	public void SetTxt(string txt){
		m_TxtLabel.text = txt;
	}
}
