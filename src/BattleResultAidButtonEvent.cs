/*
 * Handles the two buttons of the post-battle helper prompt. OK sends a friend request for m_AidID
 * and navigates when the request finishes; any other type navigates at once. Navigating also
 * re-enables the bottom panel items.
 */
using UnityEngine;
using System.Collections;

public class BattleResultAidButtonEvent : RequestBehaviour {
	
	public string	m_ButtonType;
	
	public GameObject m_Aid;
	
	public int 				m_AidID = -1;
	
	void OnSafeClick()
	{
		if( m_ButtonType.Equals( "OK" ) )
		{
			StartCoroutine( "StartRequestToAddFriend" );
		}
		else
		{
			GoToZhanchang();
		}
	}
	
	/// <summary>
	/// With no logged-in user it returns null instead of a request, so RequestDidFinish is never
	/// reached.
	/// </summary>
	IEnumerator StartRequestToAddFriend()
	{
		LoginUser user = LoginUser.Instance;
		if( user == null )
		{
			return null;
		}
		
		SelrirexClient client = SelrirexClient.Instance;
		
		FriendActionRequest request = FriendActionRequest.Request( user, m_AidID, FriendActionType.Request );
		
		return client.SendRequest( request, this );
	}
	
	/// <summary>
	/// Navigates after the base handling, whatever the response holds.
	/// </summary>
	public override void RequestDidFinish( SelrirexClient client, Request request, Response response )
	{
 		base.RequestDidFinish( client, request, response );
		{
			GoToZhanchang();
		}
	}
	
	void GoToZhanchang()
	{
		MainMenu.Shared.SelectZhanchang();
		MainMenu.Shared.bottomPanel.disableItems( false );
	}
}
