/*
 * Shows a given message by writing it into the assigned label.
 */
using UnityEngine;

public class RecoveryStaminaFullTool : MonoBehaviour
{
	public UILabel label;
	public void SetShowMessage (string msg)
	{
		label.text = msg;
	}
}
