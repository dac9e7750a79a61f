/*
 * Runs the stamina-recovery dialog each time the component is enabled. With zero or less Gold, the
 * dialog offers a trip to the shop; otherwise it asks the user to confirm the recovery. On
 * confirmation, the code checks whether stamina is already full and, if not, sends a
 * StaminaRecoverRequest through the client. RequestDidFinish then shows a success notice or pops
 * the menu. Disabling the component destroys its TweenPosition and then the component itself.
 */
using UnityEngine;
using System.Collections;

public class RecoveryStaminaTool : RequestBehaviour
{
	void OnEnable ()
	{
		// mainMenu is found in the parents once and reused by ShowProducts and
		// StartRecoveryStamina.
		if (mainMenu == null) {
			mainMenu = NGUITools.FindInParents<MainMenu> (this.gameObject);
		}
		if (LoginUser.Instance.Gold <= 0) {
			HWNoticeWindowTool.ShowNoticeTwoButton ("商城消息", "     使用[f90202]1[-][79EA00]仙石[-]，" +
			"可以回复[33ffff]所有体力[-]。\n\n     [79EA00]仙石[-]不足，无法回复体力。\n", "前往商城", "返回", new VoidFuncPointer (ShowProducts), new VoidFuncPointer (mainMenu.Pop));
		} else {
			HWNoticeWindowTool.ShowNoticeTwoButton ("体力回复", "     使用[f90202]1[-][79EA00]仙石[-]，回复[33ffff]所有体力[-]?\n", "确定", "取消", new VoidFuncPointer (StartRecovery), new VoidFuncPointer (MainMenu.Shared.Pop));
		}
	}

	void OnDisable ()
	{
		Destroy (this.gameObject.GetComponent<TweenPosition> ());
		Destroy (this);
	}

	public void ShowProducts ()
	{
		// Removes the last entry of mainMenu.mStack before hiding this object and opening the
		// products view.
		mainMenu.mStack.RemoveAt (mainMenu.mStack.Count - 1);
		this.gameObject.SetActiveRecursively (false);
		mainMenu.ShowProducts ();
	}

	void StartRecovery ()
	{
		if (!LoginUser.Instance.IsFullStamina) {
			StartCoroutine ("StartRecoveryStamina");
		} else {
			ShowMessage ("     体力已满，无需回复");
		}
	}

	void ShowMessage (string message)
	{
		HWNoticeWindowTool.ShowNotice ("体力已满", message, "确定", new VoidFuncPointer (MainMenu.Shared.Pop));
	}

	/// <summary>
	/// Started by name as a coroutine, though it is not an iterator. It hands back the client's
	/// enumerator for the request, or null when there is no logged-in user.
	/// </summary>
	IEnumerator StartRecoveryStamina ()
	{
        generalTip = mainMenu.generalTip;
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser user = LoginUser.Instance;
        if (user != null)
        {
            StaminaRecoverRequest request = StaminaRecoverRequest.Request(user);
            return client.SendRequest(request, this);
        }
        return null;
	}

	public override void RequestDidFinish (SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish (client, request, response);

		// Only stamina-recovery responses are handled here. Other responses get just the base
		// handling.
		if (response is StaminaRecoverResponse) {
			if (response.RetCode == RetCode.Success) {
				ShowMessage ("     [ff5500]恭喜!![-]体力已回复到最大值。\n");
			} else {
				MainMenu.Shared.Pop ();
			}
		}
	}
}
