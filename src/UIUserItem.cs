/*
 * Shows one row for a user, friend request, friend or mail, and handles its buttons and clicks.
 * Setting CurUserItem lays out the row by item type and routes the accept, decline and read
 * buttons to this object's OnAccept, OnDecline and OnRead. Each of these runs a coroutine that
 * sends a request. RequestDidFinish updates the message table and counts, opens mail, or hands a
 * gifted monster to the lottery panel. A click sends a gift while the global gift flag is set;
 * otherwise only friend rows open the send-mail or friend-brief panel.
 */
using UnityEngine;
using System.Collections;

public class UIUserItem : RequestBehaviour
{
	protected UserItem curUserItem;
	public int itemIndex = -1;
	public UIMonsterHead monsterHead;
	public UILabel userName;
	public UILabel userRank;
	public UISprite ballSprite;
	public UILabel timeLabel;
	public UILabel infoLabel;
	public UISelectButton acceptBtn;
	public UISelectButton declineBtn;
	public UISelectButton readBtn;
	
	public bool isSendMail = false;		//the item in send mail panel
	
	public UISprite frameSprite;
	public UISprite vipLevelSprite;
	public UISprite playerGenderSprite;
	public AudioClip audioClip;
	
	public virtual UserItem CurUserItem {
		get {
			return this.curUserItem;
		}
		set {
			// A null item is ignored and the previous item stays shown.
			if(value==null) return;
			
			this.curUserItem = value;
			monsterHead.ShowRankLabel = true;
			monsterHead.CurMonster = curUserItem.User.LeaderMonster;
			monsterHead.IsFavorite = curUserItem.User.Fav;

			userName.text = curUserItem.User.UserName;
			userRank.text = "等级： "+curUserItem.User.Rank;
			ballSprite.spriteName = "little_ball_"+((int)curUserItem.User.Ep);
			ballSprite.MakePixelPerfect();
			timeLabel.text = HWTools.FormateTime(curUserItem.TimeDiff);
			

			
			UISprite sprite = vipLevelSprite;
			UISprite genderSprite = playerGenderSprite;
			// The VIP icon is reset to its base place on each assignment. With no VIP level it is
			// shrunk to 0.01 instead of hidden by alpha.
			sprite.transform.localPosition = new Vector3(115, 21, -1);
			if(curUserItem.User.VipLevel==VIPLevel.None){
				genderSprite.alpha = 0;
				sprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			}else{
				genderSprite.alpha = 1;
				sprite.spriteName = "vip_"+((int)curUserItem.User.VipLevel);
				sprite.MakePixelPerfect();
				sprite.transform.localScale*=0.75f;
			}
			
			// This runs after the VIP branch, so the gender check decides the gender icon's final
			// alpha.
			if(curUserItem.User.PlayerGender == Gender.Unknow || curUserItem.User.PlayerGender == Gender.Both){
				genderSprite.alpha = 0;
			}else{
				genderSprite.alpha = 1;
				genderSprite.MakePixelPerfect();
				genderSprite.transform.localScale*=0.75f;
				genderSprite.spriteName = "player_gender_"+((int)curUserItem.User.PlayerGender-1);
				// Places the gender icon left of the VIP icon, by the VIP icon's x scale plus 3.
				// Example: a VIP icon at x 115 scaled to 30 wide gives x 82; with no VIP, the 0.01
				// scale gives about 112.
				genderSprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x-sprite.transform.localScale.x-3, sprite.transform.localPosition.y, -1);
				Debug.Log(genderSprite.transform.localPosition.z);
			}
			
			

			
			
			// Hides all three buttons first so a reused row keeps none from its last item; the
			// type branches below turn on only the ones they need.
			if(null!=acceptBtn&&null!=declineBtn&&null!=readBtn)
			{
				acceptBtn.Enable = false;
				acceptBtn.Alpha = 0;
				declineBtn.Enable = false;
				declineBtn.Alpha = 0;
				readBtn.Enable = false;
				readBtn.Alpha = 0;
			}
			
			if(curUserItem is FriendRequestItem){
				timeLabel.alpha = 0;
				
				ballSprite.alpha = 1;
				playerGenderSprite.alpha = 1;
				vipLevelSprite.alpha =1;
				userName.transform.localPosition = new Vector3(-125, 22, -3);
				infoLabel.text = ""+timeLabel.text;
				
				if(null!=acceptBtn&&null!=declineBtn)
				{
					acceptBtn.Enable = true;
					acceptBtn.Alpha = 1;
					acceptBtn.eventReceiver = gameObject;
					
					declineBtn.Enable = true;
					declineBtn.Alpha = 1;
					declineBtn.eventReceiver = gameObject;
				}
			}else if(curUserItem is FriendItem){
				timeLabel.alpha = 0;
				
				infoLabel.text = "最近登录："+timeLabel.text;
			}
			
			// Mail rows put the time text in userRank and the mail title in infoLabel, and turn on
			// the read button.
			if(curUserItem is MailItem){
				MailItem mailItem = curUserItem as MailItem;

				
				
				frameSprite.spriteName = "msg_frame";
				frameSprite.MakePixelPerfect();
				
				
				timeLabel.alpha = 0;
				userRank.text = ""+timeLabel.text;
				
				readBtn.Enable = true;
				readBtn.Alpha = 1;
				readBtn.eventReceiver = gameObject;
				
				infoLabel.text = mailItem.Title;
				
				// System mails show a logo head and hide the ball, gender and VIP icons, moving
				// the name left to x -160.
				if(mailItem.IsSystem){
					monsterHead.ShowRankLabel = false;
					monsterHead.headSprite.SetHead_Logo();
					

					ballSprite.alpha = 0;
					playerGenderSprite.alpha = 0;
					vipLevelSprite.alpha = 0;
					userName.transform.localPosition = new Vector3(-160, 22, -3);
					
					monsterHead.SetSystemMail();
				}
				
				if(mailItem.Newer){
					monsterHead.IsNew = true;
				}
				
			}
			

		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the favorite mark in step with the user's Fav flag each frame, but only for items
		// not marked Newer.
		if(null!=monsterHead&&null!=curUserItem&&!curUserItem.Newer){
			
			if(monsterHead.IsFavorite!=curUserItem.User.Fav){
				monsterHead.IsFavorite = curUserItem.User.Fav;
			}
		}
	}
	
	void OnAccept(){
		StartCoroutine("StartAcceptFriendRequest");
	}
	
	void OnDecline(){
		StartCoroutine("StartDeclineFriendRequest");
	}
	
	void OnRead(){
		StartCoroutine("StartMailReadRequest");
	}
	
	
	
	IEnumerator StartAcceptFriendRequest(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		if(user!=null){
			FriendActionRequest request = FriendActionRequest.Request(user, curUserItem.User.UserId, FriendActionType.Accept);
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	IEnumerator StartDeclineFriendRequest(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		if(user!=null){
			FriendActionRequest request = FriendActionRequest.Request(user, curUserItem.User.UserId, FriendActionType.Decline);
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	IEnumerator StartMailReadRequest(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		if(user!=null&&curUserItem is MailItem){
			MailItem mailItem = curUserItem as MailItem;
			MailReadRequest request = MailReadRequest.Request(user, mailItem.ItemId);
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		LoginUser user = LoginUser.Instance;
		// This branch tests the request type, while the others test the response type. On success
		// it refreshes the message table from the response's "message_table" entry and clears the
		// item's Newer mark. It then recomputes the unread count and rebuilds the message panel
		// through its OnEnable.
		if(request is FriendActionRequest){
			if(response.RetCode==RetCode.Success){
				user.MessageTable.UpdateWithDictionary((IDictionary)response.JsonDic["message_table"]);
				MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				if (curUserItem.Newer) {
					curUserItem.Newer= false;
				}
				user.MessageNum = user.MessageTable.NewNum;
				mainMenu.messagePanel.OnEnable ();
			}else{
				Debug.LogError("UserSearchResponse RetCode = "+response.RetCode);
			}
		}else if(response is MailReadResponse){
			if(response.RetCode==RetCode.Success){
				MailReadResponse readResponse = response as MailReadResponse;
				MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				mainMenu.ShowMsg(readResponse.MailItem);
				if (curUserItem.Newer) {
					curUserItem.Newer= false;
				}
				user.MessageNum = user.MessageTable.NewNum;
			}else{
				Debug.LogError("UserSearchResponse RetCode = "+response.RetCode);
			}
		}else if(response is GiftSendResponse) {
			if (response.RetCode ==RetCode.Success ) {
				GiftSendResponse giftSendResponse = (GiftSendResponse) response;
				
				if(mainMenu==null){
					mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				}

				// The lottery panel receives a one-element array holding the gifted monster, with
				// LotteryTempNum set to match.
				Monster[] monsterIDs = new Monster[1];
				monsterIDs[0] = giftSendResponse.Monster;
				mainMenu.LotteryTempNum = 1;
				mainMenu.lotteryPanel.RetMonster = monsterIDs;
				
				ReceiveGiftFromServerSucceed();
			}
			else 
			{
				ReceiveGiftFromServerFailed();
			}	
		}
	}
	
	IEnumerator StartSendGiftRequest()
	{
		LoginUser user = LoginUser.Instance;
		if(user == null)
			return null;
		SelrirexClient client = SelrirexClient.Instance;
		Debug.Log("Send To Friend , friend id is >>"+curUserItem.User.UserId);
		GiftSendRequest request = GiftSendRequest.Request(user, curUserItem.User.UserId);		
		return client.SendRequest(request,this);
	}
	
	
	void ReceiveGiftFromServerSucceed()
	{
		Debug.Log("Receive Gift From Server  Succeed");
		MainMenuGlobleValues gvs = MainMenuGlobleValues.SharedInstance;
		// Clearing the gift flag returns later clicks to normal handling.
		gvs.IsSendGiftToFriend = false;
		gvs.QiuXianType = QiuXianTpye.SendGift;
		
		
		MainMenu mainMenu = MainMenu.Shared;
		mainMenu.bottomPanel.disableItems(true);
		mainMenu.PushOnBlackShadow(mainMenu.lotteryPanel.gameObject,"好礼相送");
	}
	
	void ReceiveGiftFromServerFailed()
	{
		Debug.Log("Receive Gift From Server But Fail!!");
		// Failure also clears the flag, then leaves the screen with Pop.
		MainMenuGlobleValues.SharedInstance.IsSendGiftToFriend = false;
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.Pop();
	}
	
	void OnSafeClick()
	{
		// In gift mode every row click sends a gift to this row's user, whatever the item type,
		// and skips the scrolling and panel logic below.
		if(MainMenuGlobleValues.SharedInstance.IsSendGiftToFriend){
			HWTools.PlaySound(audioClip);
			Debug.Log("SendgiftToFriend");
			StartCoroutine("StartSendGiftRequest");
			return;
		}
		
		UIDragPanelContents dpContents = this.GetComponent<UIDragPanelContents>();
		if(null!=dpContents&&null!=dpContents.draggablePanel){
			// Stops the list's momentum and any spring motion and snaps it inside its bounds, so
			// the list stops moving before a panel opens.
			dpContents.draggablePanel.currentMomentum = Vector3.zero;
			dpContents.draggablePanel.StopAllCoroutines();
			SpringPanel sp = dpContents.draggablePanel.gameObject.GetComponent<SpringPanel>();
			
			if(null!=sp&&sp.enabled){
				sp.enabled = false;
				dpContents.draggablePanel.RestrictWithinBounds(true);
			}
		}
		
		if(curUserItem is FriendItem){			
			HWTools.PlaySound(audioClip);
			
			// isSendMail chooses between the send-mail panel and the friend brief panel.
			if(isSendMail){
				MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				mainMenu.ShowSendPanel(curUserItem.User);
			}else{
				
				MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				mainMenu.ShowFriendBriefPanel(curUserItem);
				
			}
		}

	}
}
