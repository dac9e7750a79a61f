/*
 * Closing the battle shop destroys its object, then runs DismissInBattle's pending callback.
 */
using UnityEngine;

public class ShangChengBackButtonEvent : MonoBehaviour {

	public GameObject obj;
    void OnSafeClick()
    {
		Debug.Log("Shangcheng Clear In battle");
        Destroy(obj);
        ShangCheng.DismissInBattle();
    }
}
