/*
 * Fills the post-battle helper panel from the team's aid entry: friendship point gain and total,
 * last login time, and either one centred button for an existing friend or an add-friend prompt
 * carrying the helper's user id. It disables the bottom panel items and destroys itself when an
 * "OnPop" broadcast carries its own GameObject. OnDestroy removes that subscription.
 */
using UnityEngine;

public class BattleResultAidTool : MonoBehaviour {
	
	public UIUserItem	m_UserItem;
	
	public BattleResultAidButtonEvent m_OkEvent;
	public BattleResultAidButtonEvent m_CancelEvent;
	
	public UILabel m_Content;
	
	public UILabel m_TimeLabel;
	
	public UISprite	m_HeadBackground;
	
	void OnDestroy()
	{
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast( "OnPop", DestroySelf );
	}
	
	void DestroySelf( object obj )
	{
		if( obj == gameObject )
		{
			Destroy( gameObject );
		}
	}
	
	public void SetValues( int deltaAidPoint, int aidPoint )
	{
		MainMenu.Shared.bottomPanel.disableItems( true );
		HWNoticeCenter.SharedInstance.RegisterBroadcast( "OnPop", DestroySelf );
		
		AidItem aididem = LoginUser.Instance.Team.AidItem;
		
		m_UserItem.CurUserItem = aididem;
		
		m_TimeLabel.text = "最近登录：" + HWTools.FormateTime( aididem.TimeDiff );
		
		if( aididem.Friend == true )
		{
			Debug.Log( "是好友" );
			Destroy( m_CancelEvent.gameObject );
			
			// Renaming the type to "Cancel" makes the button skip the friend request and only
			// navigate.
			m_OkEvent.m_ButtonType = "Cancel";
			m_OkEvent.transform.localPosition = new Vector3( 0, -172, 0 );
			m_Content.text = "友情点数增加[f90202] " + deltaAidPoint + "[-] 点\n现在友情点数 " + aidPoint + "/[f90202]10000[-]";
		}
		else
		{
			Debug.Log( "非好友" );
			m_OkEvent.m_AidID = aididem.User.UserId;
			Debug.Log( "该友军ID为" + aididem.User.UserId );
			m_Content.text = "友情点数增加[f90202]" + deltaAidPoint + "[-] 点\n现在友情点数 [f90202]" + aidPoint + "[-]/[f90202]10000[-]\n\n对方目前还不是你的好友,需要添加为好友吗?";
		}
	}
}
