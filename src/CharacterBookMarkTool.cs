/*
 * Fills an HWTableView with rows of monster classes, configuring and reloading it on each enable
 * and resetting it on disable. LoadTableItemAtIndex reuses an item found by identifier or
 * instantiates m_Prefab, then hands it the full class array and its row index.
 */
using UnityEngine;

public class CharacterBookMarkTool : MonoBehaviour {
	
	public GameObject m_Prefab;
	
	//界面显示
	//物品个数
	MonsterClass[] m_MonsterClass;
	
	void Awake()
	{
		m_MonsterClass = MonsterClass.GetMonsterClasses();
	}

	
	//表格方式
	public HWTableView m_TableView;
	
	//该方法设置每行物品内容
	HWTableItem LoadTableItemAtIndex(HWTableView tableView, int index)
	{
		CharactersTableItem tableItem = (CharactersTableItem)tableView.FindItemWithIdentifier("CharactersTableItem");
		if (tableItem == null)
		{
			GameObject uTool = Instantiate(m_Prefab) as GameObject;
			tableItem = uTool.GetComponent<CharactersTableItem>();
			tableItem.Identifier = "CharactersTableItem";
			tableItem.m_TableView = m_TableView;
		}
		//物品的下标赋值
		tableItem.SetMonsterClasses(m_MonsterClass, index);
		
		return tableItem;
	}


	//重置
	void OnDisable()
	{
		m_TableView.Reset();
	}
	
	void OnEnable()
	{
		if (m_TableView != null)
		{
			m_TableView.Delegate = LoadTableItemAtIndex;
			// Rounds up to groups of five: 12 classes give 11 / 5 + 1 = 3 rows, and 10 give 9 / 5
			// + 1 = 2.
			m_TableView.ItemCount = (MonsterClass.MonsterClassCount-1) / 5 + 1;
			m_TableView.ItemHeight = 124f;
			m_TableView.KickBackTopH = 238f;
			m_TableView.KickBackBottomH = -320f;
			
			m_TableView.VisibleTopH = 320f;
			m_TableView.VisibleBottomH = -320f;
			
			m_TableView.Reload();
		}
	}
}
