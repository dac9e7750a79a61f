/*
 * Turns a press held longer than 0.3 s on the after-rebirth monster into a detail view. OnPress
 * starts a real-time timer when a monster with a known MainEp is pressed and cancels it on
 * release. Once the timer passes 0.3 s, Update clears it and calls MainMenu.ShowDetail, so each
 * hold opens the detail once.
 */
using UnityEngine;

public class UIReincarnationAfterPanel : MonoBehaviour {
	
	public UIMonsterBrief afterMonster;
    
	float mTimeStart;
	bool mTimeStarted = false;
	
	MainMenu mainMenu;
	
	// Use this for initialization
	void Start () {
		mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	  if (mTimeStarted) {
	    // realtimeSinceStartup is used, so the delay does not depend on Time.timeScale.
	    if (Time.realtimeSinceStartup - mTimeStart > 0.3f) {
	      mTimeStarted = false;
	      mTimeStart = 0;
		  if (null != mainMenu && afterMonster.CurMonster != null) {
	        mainMenu.ShowDetail(afterMonster.CurMonster);
		  }
	    }

	  }
	}
	
	void OnPress(bool isPressed)
	{
		if (afterMonster.CurMonster == null) {
			return;
		}
		if (isPressed && afterMonster.CurMonster.MonsterClass.MainEp != EpType.UNKNOWN) 
		{
		    Debug.Log("OnPress = " + isPressed);
		    mTimeStarted = true;
		    mTimeStart = Time.realtimeSinceStartup;
		}
		else 
		{
		    mTimeStarted = false;
		    mTimeStart = 0.0f;
		}
	}
}
