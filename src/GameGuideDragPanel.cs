/*
 * Destroys its own GameObject when an "OnPop" broadcast carries that same object, so a popped
 * guide panel removes itself.
 */
using UnityEngine;

public class GameGuideDragPanel : MonoBehaviour {

	public GameObject m_Panel;
	
	// Use this for initialization
	void Awake () {
		
		HWNoticeCenter.SharedInstance.RegisterBroadcast("OnPop", OnPop);
	}
	
	void OnDestroy()
	{
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("OnPop", OnPop);	
	}
	
	void OnPop(object obj)
	{
		// This compares references, so only the popped object's own panel reacts.
		if(obj == (object)gameObject)
		{
			Destroy(gameObject);
			Debug.Log("OnPop");
		}
	}
}
