/*
 * Shows, hides or destroys its own GameObject when a "CharactersRare_notice" broadcast carries
 * "show", "hide" or "destroy". It registers in Start and unregisters in OnDestroy, so destroyed
 * objects drop out of the broadcast list.
 */
using UnityEngine;

public class CharactersRareManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		HWNoticeCenter.SharedInstance.RegisterBroadcast("CharactersRare_notice", DoSomething);
	}
	
	void OnDestroy()
	{
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("CharactersRare_notice", DoSomething);
	}
	
	void DoSomething(object str)
	{
		// Any other message, including one that is not a string, is ignored. A null message would
		// throw at Equals.
		if(str.Equals("show"))
		{
			gameObject.SetActiveRecursively(true);
		}
		else if(str.Equals("hide"))
		{
			gameObject.SetActiveRecursively(false);
		}
		else if(str.Equals("destroy"))
		{
			Debug.Log("DestroySelf");
			Destroy(gameObject);
		}
	}
	
}
