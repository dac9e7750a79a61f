/*
 * Fills a table view with the logged-in user's message items when enabled, and resets the view
 * when disabled. OnEnable sets the row count and layout limits, installs TableViewLoadItemAtIndex
 * as the row source, and reloads. That delegate reuses a cell tagged userItem, or instantiates one
 * from the prefab, and then binds the item at that index. An empty inbox shows a notice whose
 * button calls MainMenu.SelectHaoyou.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMessagePanel : MonoBehaviour
{
	public GameObject userItemPrefab;
	public HWTableView m_TableView;
	public IList<Item> m_MessageItems;
	
	HWTableItem TableViewLoadItemAtIndex(HWTableView tableView, int index)
	{
		HWTableItem tableViewCell = tableView.FindItemWithIdentifier("userItem");
		
		if (tableViewCell == null) {
			GameObject go = GameObject.Instantiate(userItemPrefab) as GameObject;
			tableViewCell = go.GetComponent<HWTableItem>();
			tableViewCell.m_TableView = m_TableView;
			tableViewCell.Identifier = "userItem";	
		}
		
		UIUserItem userItem = tableViewCell.GetComponent<UIUserItem>();
		// Each item is cast to UserItem, so MessageTable.Items must hold only UserItem entries.
		userItem.CurUserItem = (UserItem)m_MessageItems[index];
		
		return tableViewCell;
	}
	
	public void OnEnable()
	{
		m_MessageItems = LoginUser.Instance.MessageTable.Items;
		m_TableView.ItemCount = m_MessageItems.Count;
		m_TableView.ItemHeight = 112.0f;
		m_TableView.KickBackTopH = 238.0f;
		m_TableView.KickBackBottomH = -320.0f;
		
		m_TableView.VisibleTopH = 320.0f;
		m_TableView.VisibleBottomH = -320.0f;
		
		m_TableView.Delegate = TableViewLoadItemAtIndex;
		m_TableView.Reload();
		
		if (m_MessageItems == null || m_MessageItems.Count <= 0) {
			HWNoticeWindowTool.ShowNotice("提示", "您的收件箱是空的。", "确定", Cancel);
		}
	}
	
	void OnDisable()
	{
		m_TableView.Reset();
	}
	
	public void Cancel()
	{
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.SelectHaoyou();
	}
	
}
