/*
 * When enabled, shows a notice about gift sending; its button switches the main menu to the friend
 * list in gift mode. Clicked sets the shared IsSendGiftToFriend flag and points the friends
 * panel's NavCallBack at MainMenu.SendGiftToListFriendsOnPop for its pop. It then drops the top
 * menu stack entry, hides this object and lists the friends.
 */
using UnityEngine;

public class SendGift : MonoBehaviour {
	
	void OnEnable()
	{
		HWNoticeWindowTool.ShowNotice("好礼相送", 
		                              "[00ffff]好礼相送[-]，给您的好友[79DA00]赠送礼品[-]，会有意想不到的[79DA00]惊喜[-]哦~\n\n"
		                              + "当您的等级到达[f90202]20[-]级后，会拥有[f90202]1[-]次 [00ffff]好礼相送[-] 的机会。\n\n"
		                              + "更多 [00ffff]好友相送[-] 的[FFFF00]机会等待您去发现。",
		                              "选择好友",
		                              Clicked);
	}
	
	void OnDisable()
	{
	  // Disabling destroys the TweenPosition and this component itself, so the notice appears only
	  // on the first enable unless the component is added again.
	  Destroy(gameObject.GetComponent<TweenPosition>());
	  Destroy(this);
	}
	
	void Clicked()
	{
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		
		MainMenuGlobleValues.SharedInstance.IsSendGiftToFriend = true;
		
		NavCallBack navCB = mainMenu.friendsPanel.gameObject.GetComponent<NavCallBack>();
		navCB.eventReceiver = mainMenu.gameObject;
		navCB.callWhenPop = "SendGiftToListFriendsOnPop";
		
		mainMenu.mStack.RemoveAt(mainMenu.mStack.Count - 1);
		gameObject.SetActiveRecursively(false);
		mainMenu.ListMyFriend();
		mainMenu.bottomPanel.disableItems(true);
	}
}
