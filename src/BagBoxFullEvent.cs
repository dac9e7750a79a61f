/*
 * On each enable, if the bag holds more items than its size, writes the overflow count into the
 * label; otherwise the label keeps its previous text.
 */
using UnityEngine;

public class BagBoxFullEvent : MonoBehaviour {
	
	public UILabel m_Label;
	
	void OnEnable()
	{
		LoginUser user = LoginUser.Instance;
		Debug.Log( "user.Bag.Count:" + user.Bag.Count + ",user.BagSize:" + user.BagSize );
		int cnt = user.Bag.Count - user.Bag.Size;
		if( cnt > 0 )
		{
			m_Label.text = "[f90202]" + ( user.Bag.Count - user.BagSize ) + "[-]个[79EA00]神仙[-]无法进入背包";
		}
	}
}
