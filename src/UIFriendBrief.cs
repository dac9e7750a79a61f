/*
 * A pop-up brief for one friend. Assigning UserItem fills in the name, ID and leader monster and
 * sets up the favourite, delete and cancel buttons. Favourite and remove actions send a
 * FriendActionRequest through the shared client, with this object receiving the result.
 * RequestDidFinish closes the pop-up on success, and for the listed action types it also marks the
 * login user's aid table as expired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFriendBrief : RequestBehaviour
{
	private UserItem		userItem;
	public UILabel			userNameLabel;
	public UILabel			userIDLabel;
	public UILabel			monsterNameLabel;
	public UIMonsterBrief	monsterBrief;
	public UISelectButton	addFavoriteBtn;
	public UISelectButton	showDetailBtn;
	public UISelectButton	deleteBtn;
	public UISelectButton	cancelButton;
	public bool				isFavorite;
	
	public int			selectIndex	=	-1;

	public UserItem	UserItem
	{
		get
		{
			return	userItem;	
		}
		set
		{
			userItem	=	value;
			
			LoadUserInfo(userItem);
		}
	}
	
	/// <summary>
	/// For a favourite, the favourite button switches to its remove action, the delete button is
	/// disabled and hidden, and cancel moves up from -280 to -205. Otherwise the opposite settings
	/// are applied, so a reused brief does not keep the layout of the previous friend.
	/// </summary>
	private void LoadUserInfo(UserItem userItem)
	{		
		if (userItem == null) 
		{
			Debug.LogError("userItem is null");
			return;
		}
		
		userNameLabel.text		=	userItem.User.UserName;
		userIDLabel.text		=	"ID: " + userItem.User.UserId;
		monsterNameLabel.text	=	userItem.User.LeaderMonster.MonsterClass.ClassName;
		monsterBrief.CurMonster	=	userItem.User.LeaderMonster;
		
		if (userItem.User.Fav) 
		{
			addFavoriteBtn.titleLabel.text	=	"移除收藏";	
			// The button calls a method by this name, so a renamed OnAddFavorite or
			// OnRemoveFavorite must keep these strings in step.
			addFavoriteBtn.callWhenClick	=	"OnRemoveFavorite";
			deleteBtn.Enable	=	false;
			deleteBtn.Alpha		=	0.0f;
			cancelButton.transform.localPosition	=	new Vector3(0f , -205f , 0f );
		}
		else
		{
			addFavoriteBtn.titleLabel.text	=	"加入收藏";
			addFavoriteBtn.callWhenClick	=	"OnAddFavorite";
			deleteBtn.Enable					=	true;
			deleteBtn.Alpha						=	1.0f;
			cancelButton.transform.localPosition	=	new Vector3(0f , -280f , 0f );
		}
	}
	
	public void OnAddFavorite()
	{
		Debug.Log("OnAddFavorite");
		userItem.User.Fav = !userItem.User.Fav;
		StartCoroutine(SetFriendFav(true));
	}
	
	public void OnRemoveFavorite()
	{
		Debug.Log("OnRemoveFavorite");
		userItem.User.Fav = false;
		StartCoroutine(SetFriendFav(false));
	}
	
	/// <summary>
	/// The method has no yield, so the request is built as soon as the method is called. The
	/// enumerator returned by SendRequest is what StartCoroutine then runs.
	/// </summary>
	public IEnumerator SetFriendFav(bool fav)
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		
		FriendActionRequest request;
		if (fav)
		{
			request = FriendActionRequest.Request(loginUser,
												  userItem.User.UserId,
												  FriendActionType.Fav);
		}
		else
		{
			request = FriendActionRequest.Request(loginUser,
												  userItem.User.UserId,
												  FriendActionType.CancelFav);
		}

		return client.SendRequest(request, this);
	}
	
	public void OnDeleteFriend()
	{
		// The coroutine is started by method name, so this string must match
		// StartRemoveFriendRequest exactly.
		StartCoroutine("StartRemoveFriendRequest");
	}
	
	public void OnShowDetail()
	{
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.ShowDetail(userItem.User.LeaderMonster);

	}
	
	public void OnCancel()
	{
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.Pop();
	}
	
	private IEnumerator StartRemoveFriendRequest()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		
		if (loginUser != null)
		{
			FriendActionRequest request =
				FriendActionRequest.Request(loginUser,
											userItem.User.UserId,
											FriendActionType.Remove);

			return client.SendRequest(request, this);
		}
		
		return null;
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		
		LoginUser loginUser = LoginUser.Instance;
		
		if (request is FriendActionRequest)
		{
			FriendActionRequest tempRequest = (FriendActionRequest)request;
			if (response.RetCode == RetCode.Success)
			{
				Debug.Log("1. user.FriendsTable.Count = " + loginUser.FriendsTable.Items.Count);

				Debug.Log("2. user.FriendsTable.Count = " + loginUser.FriendsTable.Items.Count);

				MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
				
				menu.Pop();
				
				// Any of these four action types marks the aid table expired after the pop-up is
				// popped. Other successful actions only close it.
				if (tempRequest.ActionType == FriendActionType.Accept ||
				    tempRequest.ActionType == FriendActionType.Remove ||
				    tempRequest.ActionType == FriendActionType.Fav ||
				    tempRequest.ActionType == FriendActionType.CancelFav)
				{
					loginUser.AidTable.Expired	=	true;
				}
			}
			else
			{
				Debug.LogError("FriendActionResponse RetCode = " + response.RetCode);
			}
		}
	}
}
