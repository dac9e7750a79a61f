/*
 * Turns a button press into one of three recovery-stamina notices, chosen by the buttonType string
 * set on the component. Any other value posts nothing.
 */
using UnityEngine;
using System;

public class RecoveryStaminaButtonEvent : MonoBehaviour
{
	public string buttonType ;
	void OnSafeClick ()
	{
		if (buttonType.Equals ("Cancel")) {
			HWNoticeCenter.SharedInstance.PostNotice("RecoveryStaminaToolRetureToPrevious", string.Empty);
		} else if (buttonType.Equals ("OK")) {
			HWNoticeCenter.SharedInstance.PostNotice("RecoveryStaminaToolGoToRecoveryStamina", string.Empty);
		} else if (buttonType.Equals ("Done")) {
			HWNoticeCenter.SharedInstance.PostNotice("RecoveryStaminaToolDone", string.Empty);
		}
	}
}
