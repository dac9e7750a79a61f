/*
 * Offers to raise the friend limit by five in exchange for gold, each time the object is enabled.
 * OnEnable compares the user's gold with the expansion cost and shows one of two confirmation
 * notices. Confirming sends a FriendExpandRequest through a coroutine. RequestDidFinish then shows
 * a success notice whose button pops the menu, or pops at once on failure. The mainMenu reference
 * is looked up from the parents when it is not yet set.
 */
using UnityEngine;
using System.Collections;

public class FriendsExpandScript 
	: RequestBehaviour 
{

	void OnEnable () {

		if (mainMenu == null) {
			mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);			
		}
		generalTip = mainMenu.generalTip;
		
		
		LoginUser user = LoginUser.Instance;
		
		int goldNum = user.ExpandFriendGold;
		// Gold below the cost offers the shop or Pop; otherwise confirming starts the request and
		// cancelling calls Back.
		if (user.Gold < goldNum) {
			
			if (mainMenu == null) {
				mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);	
			}
			HWNoticeWindowTool.ShowNoticeTwoButton("商城消息", "     使用[f90202]" + goldNum + "[-][79EA00]仙石[-]，可以扩充[f90202]5[-]个好友上限，目前好友上限为[f90202]"+user.MaxFriends+"[-]。\n\n     [79EA00]仙石[-]不足，无法扩充好友上限。\n", "前往商城", "返回", ShowProducts, mainMenu.Pop); 
		}
		else {
			HWNoticeWindowTool.ShowNoticeTwoButton("好友扩充", "     使用[f90202]" + goldNum + "[-][79EA00]仙石[-]，扩充[f90202]5[-]个好友上限?目前好友上限为[f90202]" + user.MaxFriends + "[-]。\n", "确定", "取消", StartFriendsExpand, Back);
		}
	}
	
	void StartFriendsExpand () {
		StartCoroutine("StartFriendsExpandRequest");
	}
	
	public void ShowProducts() {
		// Drops the top entry of mStack directly instead of calling Pop, then hides this object
		// before opening the products.
		mainMenu.mStack.RemoveAt(mainMenu.mStack.Count - 1);
		gameObject.SetActiveRecursively(false);
		mainMenu.ShowProducts();
	}
	
	void Back()
	{
		mainMenu.Pop();
	}
	
	void ShowMessage(string message) {
		HWNoticeWindowTool.ShowNotice("好友扩充", message, "确定", Back);
	}
	
	IEnumerator StartFriendsExpandRequest(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		
		if(user!=null){
			FriendExpandRequest request = FriendExpandRequest.Request(user);
			// With no logged-in user it returns null and no request is sent.
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		if (response is FriendExpandResponse) {
			if(response.RetCode == RetCode.Success) {
				ShowMessage("     [ff5500]恭喜!![-]好友上限成功扩充[f90202]5[-]个,目前好友上限为[f90202]" + LoginUser.Instance.MaxFriends + "。\n");
				
		  }else {
				Back ();
		  }
		}
	}
	
	void OnDisable() {
		// Removes the tween and this component itself on disable, so neither is kept for a later
		// enable.
		Destroy(gameObject.GetComponent<TweenPosition>());
		Destroy(this);
	}
}
