/*
 * On start, picks a line from a text resource, splits it at '@', and shows the first two parts as
 * title and content.
 */
using UnityEngine;

public class BattleDoneTipsTool : MonoBehaviour {
	
	public UILabel		m_Title;
	public UILabel		m_Content;
	
	// Use this for initialization
	void Start () {
		string[] txts = GameGuidePanel.LoadTxt( "Txt/3玩家相关" );
		int index = Random.Range( 0, txts.Length - 1 );
		string ivalue = txts[ index ];
		string[] ivalues = ivalue.Split( '@' );
		m_Title.text = ivalues[0];
		m_Content.text = ivalues[1];
	
	}
}
