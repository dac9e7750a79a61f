/*
 * Runs the dialog for buying one more team slot when enabled. If the user's Gold is below
 * ExpandTeamGold, it offers the shop or a pop back. Otherwise it asks for confirmation, and
 * confirming starts a coroutine that sends TeamExpandRequest with this behaviour as its receiver.
 * On success, RequestDidFinish reports the new TeamCount, and the button on that message pops the
 * menu. A failure pops the menu at once.
 */
using UnityEngine;
using System.Collections;

public class TeamExpandScript : RequestBehaviour { 
	
	void OnEnable()
	{
		// mainMenu and generalTip are not declared in this class, so they come from the base
		// class. mainMenu is looked up in the parents only when it is still unset.
		if (mainMenu == null) mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		generalTip = mainMenu.generalTip;
		
		LoginUser    loginUser = LoginUser.Instance;
		Team team = loginUser.Team;
		int  loginUserGold = loginUser.ExpandTeamGold;
		
		if(LoginUser.Instance.Gold < loginUserGold) {
			if (mainMenu == null) mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
			HWNoticeWindowTool.ShowNoticeTwoButton("商城消息", 
			                                       "     使用[f90202]" 
			                                       + loginUserGold + "[-][79EA00]仙石[-]，可以扩充[f90202]1[-]套阵容，目前拥有[f90202]" 
			                                       + team.TeamCount + "[-]套阵容。\n\n     [79EA00]仙石[-]不足，无法扩充阵容。\n", 
			                                       "前往商城", "返回", new VoidFuncPointer(ShowProducts), new VoidFuncPointer(mainMenu.Pop));
			return;
		}
	
		HWNoticeWindowTool.ShowNoticeTwoButton("队伍扩充", 
		                                       "     使用[f90202]" 
		                                       + loginUserGold + "[-][79EA00]仙石[-]，扩充[f90202]1[-]套阵容?目前拥有[f90202]" 
		                                       + team.TeamCount + "[-]阵容。\n",
		                                       "确定", "取消", new VoidFuncPointer(TeamExpandExpand), new VoidFuncPointer(Back));
	}
	
    void TeamExpandExpand()
	{
		StartCoroutine("StartTeamExpandRequest");
	}
	
	public void ShowProducts()
	{
		// Drops the top entry of mainMenu.mStack by hand, rather than calling Pop, before it hides
		// this object and opens the shop.
		mainMenu.mStack.RemoveAt(mainMenu.mStack.Count - 1);
		gameObject.SetActiveRecursively(false);
		mainMenu.ShowProducts();
	}
	
	void Back()
	{
		mainMenu.Pop();
	}
	
	void ShowMessage(string message)
	{
		HWNoticeWindowTool.ShowNotice("队伍扩充", 
		                              message, 
		                              "确定", 
		                              new VoidFuncPointer(Back));
	}
	
	IEnumerator StartTeamExpandRequest()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		
		if (loginUser != null) {
			TeamExpandRequest request = TeamExpandRequest.Request(loginUser);
			// The coroutine yields whatever SendRequest returns. With no logged-in user it returns
			// null and sends nothing.
			return client.SendRequest(request, this);
		}
		return null;
	}

	
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{	
		base.RequestDidFinish(client, request, response);
		
		// Only a TeamExpandResponse is handled here; any other response passes through the base
		// call alone.
		if (response is TeamExpandResponse) {
			
			if (response.RetCode == RetCode.Success) {
				
				ShowMessage("     [ff5500]恭喜!![-]扩充成功,您目前拥有了[f90202]" + LoginUser.Instance.Team.TeamCount 
				            + "[-]套。\n");
			} else {
		         Back();
			}
		}
	}
	
	void OnDisable()
	{
	  Destroy(gameObject.GetComponent<TweenPosition>());
	  Destroy(this);
	}
	
}
