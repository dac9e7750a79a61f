/*
 * Passes a click on to the linked tips animation to start its dismissal.
 */
using UnityEngine;

public class BattleDoneTipsButtonEvent : MonoBehaviour {
	
	public BattleDoneTipsAnimation tips;
	
	void OnClick()
	{
		tips.Dismiss();
	}
}
