/*
 * Lists the login user's friends in a vertical table. While the panel is enabled, a sort button
 * and a friend count are added next to it. Rows are pooled under one identifier, and each row gets
 * the friends table's current sort order. ChangeSortType steps to the next order, sorts the
 * FriendsTable, updates the nav panel and reloads the rows from m_UserItems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFriendsPanel : MonoBehaviour
{
	public GameObject userItemPrefab;
	public	GameObject	sortBtnPrefab;
	
	public UIMenuNav menuNav;
	
	UIMonsterCount monsterCount;
	UISelectButton	sortBtn;
	
	public	bool		isSendMail			=	false;
	
	public HWTableView m_TableView;
	private	IList<Item> m_UserItems;
	/// <summary>
	/// Pooled rows are reused, so every field below is set again for each row. The index addresses
	/// m_UserItems, the same list that ItemCount was taken from in OnEnable.
	/// </summary>
	private HWTableItem TableViewLoadItemAtIndex(HWTableView tableView, int index)
	{
		HWTableItem item	=	tableView.FindItemWithIdentifier("userItem");
		
		if( item == null )
		{
            GameObject gameObject = Instantiate(userItemPrefab) as GameObject;
            item                = gameObject.GetComponent<HWTableItem>();
			item.m_TableView	=	m_TableView;
            item.Identifier     = "userItem";
		}
		
		UIUserItem	uiUserItem	=	item.GetComponent<UIUserItem>();
		uiUserItem.monsterHead.monsterOrder	=	LoginUser.Instance.FriendsTable.MonsterOrder;
		uiUserItem.CurUserItem	=	(UserItem)m_UserItems[index];
		uiUserItem.isSendMail	=	isSendMail;
		
        return item;
	}
	
	void OnEnable()
	{
		
		m_UserItems	=	LoginUser.Instance.FriendsTable.Items;
		
		m_TableView.ItemCount = m_UserItems.Count;
		// Rows are 112 high. The visible band runs from 320 down to -320, while the top kick-back
		// bound is 238.
		m_TableView.ItemHeight = 112;
		
		m_TableView.KickBackTopH = 238;
		m_TableView.KickBackBottomH = -320;
		
		m_TableView.VisibleTopH = 320;
		m_TableView.VisibleBottomH = -320;
		
		m_TableView.Delegate		=	TableViewLoadItemAtIndex;
		
		m_TableView.Reload();

        menuNav.sortTypePanel.Enable = true;
        menuNav.sortTypePanel.SortType = LoginUser.Instance.FriendsTable.MonsterOrder;
		
		AddSortBtn();
		AddMonsterCount();
		// An empty list still sets up the table and the extras, then shows a notice whose confirm
		// button pops this panel through Cancel.
		if(m_UserItems == null || m_UserItems.Count <= 0)
		{
			HWNoticeWindowTool.ShowNotice("提示" , "您还没有添加任何好友。" , "确定" , Cancel);
		}
	}
	void OnDisable() 
	{
		
		m_TableView.Reset();
		
		menuNav.sortTypePanel.Enable = false;
		
		RemoveMonsterCount();
		RemoveSortBtn();
	}
	
	private void AddMonsterCount()
	{
		if (null == monsterCount)
		{
			// Both extras are parented to this panel's parent, not to the panel itself, and
			// OnDisable destroys them. The null checks keep a second call from adding duplicates.
			GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject,
												Resources.Load("Prefabs/UIBag/MonsterCount") as GameObject);
			monsterCount = go.GetComponent<UIMonsterCount>();
			
			monsterCount.transform.localPosition = new Vector3(220, -310, -20);
			
			LoginUser loginUser = LoginUser.Instance;
			monsterCount.SetTitleAndValue("好友数：", loginUser.FriendsTable.Items.Count + "/" + loginUser.MaxFriends);
		}
	}
	private void RemoveMonsterCount()
	{
		if (null != monsterCount)
		{
			Destroy(monsterCount.gameObject);
			monsterCount = null;
		}
	}	
	
	public void Cancel() 
	{
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.Pop();
	}
	
	private void AddSortBtn()
	{
		if (null == sortBtn)
		{
			GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject,
												sortBtnPrefab);
			sortBtn = go.GetComponent<UISelectButton>();
			
			sortBtn.transform.localPosition = new Vector3(258, 280, -20);
			sortBtn.eventReceiver = gameObject;
		}
	}
	private void RemoveSortBtn()
	{
		if (null != sortBtn)
		{
			Destroy(sortBtn.gameObject);
			sortBtn = null;
		}
	}
	
	public void ChangeSortType()
	{
		FriendsTable friendsTable = LoginUser.Instance.FriendsTable;
		MonsterOrder order = friendsTable.MonsterOrder;
		MonsterOrder monsterOrder = MonsterOrder.None;
		// The cycle runs Favorite, Login, ElementProperty, DamagePoint, HealthPoint, RecoverPoint.
		// RecoverPoint and any other value, None included, fall to the default and wrap back to
		// Favorite.
		switch (order)
		{
		case MonsterOrder.Favorite:
			monsterOrder = MonsterOrder.Login;
			break;
		case MonsterOrder.Login:
			monsterOrder = MonsterOrder.ElementProperty;
			break;
		case MonsterOrder.ElementProperty:
			monsterOrder = MonsterOrder.DamagePoint;
			break;
		case MonsterOrder.DamagePoint:
			monsterOrder = MonsterOrder.HealthPoint;
			break;
		case MonsterOrder.HealthPoint:
			monsterOrder = MonsterOrder.RecoverPoint;
			break;
		default:
			monsterOrder = MonsterOrder.Favorite;
			break;
		}
		friendsTable.Sort(monsterOrder);
		// The nav shows the order the table reports after sorting, not the local variable.
		menuNav.sortTypePanel.SortType = friendsTable.MonsterOrder;
		m_TableView.Reload();
	}
	
	void CallWhenPop()
	{
		// Clears the global send-gift flag when this panel is popped.
		MainMenuGlobleValues.SharedInstance.IsSendGiftToFriend	=	false;
	}
	
}
