/*
 * Fills the title and value labels of a count panel.
 */
using UnityEngine;

public class UIMonsterCount : MonoBehaviour {
	public UILabel m_TitleLabel;
	public UILabel m_ValueLabel;
	public void SetTitleAndValue(string title,string v){
		m_TitleLabel.text = title;
		m_ValueLabel.text = v;
	}
}
