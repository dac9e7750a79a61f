/*
 * Finds another player by a nine-digit user id and sends them a friend request. Submitting slides
 * the search panel out and sends a UserSearchRequest. A successful result slides the result panel
 * in, fills userItem and stores the found id, which OnOK uses for the FriendActionRequest. Errors
 * slide both panels back, and CallWhenPop resets them without animation.
 */
using UnityEngine;
using System.Collections;

public class UISearchPanel : RequestBehaviour
{
	public UILabel myUserIdLabel;
	public UIInput searchUserIdInput;
	public UISelectButton searchBtn;
	public UIPanel searchPanel;
	
	public UIPanel resultPanel;
	public UIUserItem userItem;
	public UILabel userIdLabel;
	private int friendUserId;
	
	void Start ()
	{
		myUserIdLabel.text = HWTools.FormatNumber(LoginUser.Instance.UserId+"");
	}
	
	
	void Update ()
	{
		// Keeps the search button enabled only while the input has exactly nine characters; each
		// frame changes the state at most once.
		if(searchUserIdInput.text.Length==9 && !searchBtn.Enable){
			searchBtn.Enable = true;
			return;
		}
		
		if(searchUserIdInput.text.Length!=9 && searchBtn.Enable){
			searchBtn.Enable = false;
			return;
		}
	}
	
	void OnSubmit()
	{

		// OnSubmit does nothing while the button is disabled, so input of any other length never
		// reaches StartSearch.
		if(searchBtn.Enable){
			
			TweenPosition tweener = TweenPosition.Begin(searchPanel.gameObject, 0.3f, new Vector3(800,0,0));
			tweener.method = UITweener.Method.Linear;
			tweener.style = UITweener.Style.Once;			
			
			StartCoroutine("StartSearch");
		}
		
	}
	
	void OnOK(){
		StartCoroutine("StartFriendRequest");
	}
	
	void OnCancel(){
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.Pop();
	}
	
	IEnumerator StartFriendRequest(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		if(user!=null){
			FriendActionRequest request = FriendActionRequest.Request(user, this.friendUserId, FriendActionType.Request);
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	IEnumerator StartSearch(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;
		if(user!=null){
			if(string.IsNullOrEmpty(searchUserIdInput.text)){
				return null;
			}
			
			// Nine digits always fit in an int, whose maximum is 2,147,483,647.
			int userId = System.Convert.ToInt32(searchUserIdInput.text);
			
			// Clearing the input turns the search button off on the next Update.
			searchUserIdInput.text = string.Empty;
			
			UserSearchRequest request = UserSearchRequest.Request(user, userId);
			return client.SendRequest(request, this);			
		}
		return null;
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		
		if(response is UserSearchResponse){
			if(response.RetCode==RetCode.Success){
				UserSearchResponse searchResponse = response as UserSearchResponse;
				
				TweenPosition tweener = TweenPosition.Begin(resultPanel.gameObject, 0.3f, new Vector3(0,0,0));
				tweener.method = UITweener.Method.Linear;
				tweener.style = UITweener.Style.Once;		


				userItem.CurUserItem = 	searchResponse.UserItem;
				userItem.infoLabel.text = "好友数："+searchResponse.UserItem.User.FriendsCount+"/"+searchResponse.UserItem.User.MaxFriends;
				// friendUserId is set only by a successful search, so OnOK before one sends the
				// default id 0.
				friendUserId = searchResponse.UserItem.User.UserId;
				userIdLabel.text = "ID:"+ friendUserId;
			}else{
				// A failed search only logs, and the search panel stays at x 800.
				Debug.LogError("UserSearchResponse RetCode = "+response.RetCode);
			}
		}else if(response is FriendActionResponse){
			if(response.RetCode==RetCode.Success){
				HWNoticeWindowTool.ShowNotice("提示", "已成功发送好友请求。", "好", _Pop);
			}else{
				Debug.LogWarning("UserSearchResponse RetCode = "+response.RetCode);
			}
		}
	}
	
	/// <summary>
	/// Slides the result panel back out after the success notice is acknowledged, then pops the
	/// menu.
	/// </summary>
	void _Pop(){
		TweenPosition tweener = TweenPosition.Begin(resultPanel.gameObject, 0.3f, new Vector3(800,0,0));
		tweener.method = UITweener.Method.Linear;
		tweener.style = UITweener.Style.Once;
		
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.Pop();
	}
	
	/// <summary>
	/// Puts both panels back in their starting places at once: search at the origin and result at x
	/// 800.
	/// </summary>
	void CallWhenPop(){
		searchPanel.transform.localPosition = Vector3.zero;
		resultPanel.transform.localPosition = new Vector3(800,0,0);
	}
	
	public override void ErrorCallBack ()
	{
		base.ErrorCallBack ();
		TweenPosition tweener1 = TweenPosition.Begin (searchPanel.gameObject, 0.3f, new Vector3 (0, 0, 0));
		tweener1.method = UITweener.Method.Linear;
		tweener1.style = UITweener.Style.Once;
		
		TweenPosition tweener2 = TweenPosition.Begin (resultPanel.gameObject, 0.3f, new Vector3 (800, 0, 0));
		tweener2.method = UITweener.Method.Linear;
		tweener2.style = UITweener.Style.Once;
	}
	
}
