/*
 * Provides a bottom bar with two labelled values, a bag-count label and confirm and reset buttons.
 * Callers bind the buttons through the write-only ConfirmEvent and ResetEvent and turn them on and
 * off together with SetEventState.
 */
using UnityEngine;

public class UIMultiControl : MonoBehaviour {
	public HWButtton confirmButton;
	public HWButtton resetButton;
	
	public UISprite resetSprite;
	public UISprite confirmSprite;
	
	public UILabel firsLabel;
	public UILabel secondLabel;
	
	public UILabel firstLabelValue;
	public UILabel secondLabelValue;
	
	public UILabel monsterNumLabelValue;
	
	public VoidFuncPointer ConfirmEvent{
		set{confirmButton.Event = value;}
	}
	public VoidFuncPointer ResetEvent{
		set{resetButton.Event = value;}
	}
	public void SetTpyeString(string first,string second,string bagNum){
		firsLabel.text = first;
		secondLabel.text = second;
		monsterNumLabelValue.text = bagNum;
	}
	
	public void SetAllString(string first,string second,string firstValue,string secondValue,string bagNum){
		firsLabel.text = first;
		secondLabel.text = second;
		firstLabelValue.text = firstValue;
		secondLabelValue.text = secondValue;
		monsterNumLabelValue.text = bagNum;
	}
	
	public void SetFirstAndSencondValue(string firstValue,string secondValue){
		firstLabelValue.text = firstValue;
		secondLabelValue.text = secondValue;
	}
	
	/// <summary>
	/// When disabled, both buttons are dimmed to 0.6 alpha and their colliders are switched off, so
	/// taps no longer reach them; they are never toggled one at a time.
	/// </summary>
	public void SetEventState(bool state){
		if(state){
			resetSprite.alpha = 1f;
			confirmSprite.alpha = 1f;
			resetButton.GetComponent<BoxCollider>().enabled = true;
			confirmButton.GetComponent<BoxCollider>().enabled = true;
		}else
		{
			resetSprite.alpha = 0.6f;
			confirmSprite.alpha = 0.6f;
			resetButton.GetComponent<BoxCollider>().enabled = false;
			confirmButton.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
}
