/*
 * Opens MainMenu.ShowDetail for the before-rebirth monster after a press held past 0.3 s. OnPress
 * records the press start in real time, and Update compares against it each frame, firing once per
 * hold and resetting the timer. Releasing early, or pressing with no monster shown, means no
 * detail opens.
 */
using UnityEngine;

public class UIReincarnationBeforPanel : MonoBehaviour {
	
  	public UIMonsterBrief beforeMonster;
	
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
		    if (Time.realtimeSinceStartup - mTimeStart > 0.3f) {
		      mTimeStarted = false;
		      mTimeStart = 0;
			  if (null != mainMenu && beforeMonster.CurMonster != null) {
				  mainMenu.ShowDetail(beforeMonster.CurMonster);
			  }
		    }
	    }
	}
	
	void OnPress(bool isPressed)
	{ 
		if (beforeMonster.CurMonster == null) {
			return;
		}
		// Pressing a monster whose MainEp is UNKNOWN cancels any pending timer instead of starting
		// one.
		if (isPressed && beforeMonster.CurMonster.MonsterClass.MainEp != EpType.UNKNOWN) 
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
