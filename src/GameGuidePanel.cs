/*
 * Links three guide buttons to three text files. A press builds a scrollable panel with one item
 * per '#'-separated entry of that file and pushes it onto the parent MainMenu with a button name.
 * Start assigns the handlers to the three BattleMenuEvent components in order. ItemEvent loads the
 * file into m_Readstring, and AddItem reads that field while creating each item.
 */
using UnityEngine;

public class GameGuidePanel : MonoBehaviour {

	//为了适应NoticeTemplate， 临时数据
	
	string[] m_Readstring;
	public GameObject[] m_ItemGameObject = new GameObject[3];
	
	
	// Use this for initialization
	void Start () {
	
		// The order of this array decides which button opens which file, so m_ItemGameObject needs
		// at least three entries, each with a BattleMenuEvent.
		VoidFuncPointer[] array = new VoidFuncPointer[]{Item_Event_01, Item_Event_02, Item_Event_03};
		for(int i = 0 ; i < 3 ; i ++)
		{
			m_ItemGameObject[i].GetComponent<BattleMenuEvent>().m_Event = array[i];
		}
		
	}
	
	void Item_Event_01()
	{
		ItemEvent(0, "Txt/1基本规则");
	}
	
	void Item_Event_02()
	{
		ItemEvent(1, "Txt/2游戏技巧");
	}
	
	void Item_Event_03()
	{
		ItemEvent(2, "Txt/3玩家相关");
	}
	
	void AddItem(GameObject parent, GameObject prefab, int index)
	{
		GameObject item = Instantiate(prefab) as GameObject;
		Transform tran = item.transform;
		tran.parent = parent.transform;
		// Items sit 112 units apart going down: index 0 at y = 180, 1 at 68 and 2 at -44.
		tran.localPosition = new Vector3(0, 180 - index * 112, 0);
		tran.localScale = Vector3.one;
	
		item.GetComponent<GameGuideDragPanelItem>().SetValues(m_Readstring[index], index);
	}
	
	public static string[] LoadTxt(string path)
	{
		TextAsset text = (TextAsset)Resources.Load(path);
		Debug.Log(path);
		
		// A missing file shows a notice and returns an empty array, so the panel opens with no
		// items.
		if(text == null)
		{
			HWNoticeWindowTool.ShowNotice("提示", "文件不存在", "确定");
			return new string[0];
		}
		
		string tempText = text.text;
		string[] data = tempText.Split('#');
		return data;
	}
	
	//为了适应NoticeTemplate， 处处临时
	void ItemEvent(int index, string txtPath)
	{
		
		GameObject mainPanel = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		
		//生成窗口
		GameObject menu = Resources.Load("Prefabs/GameGuide/GameGuideDragPanelPrefab") as GameObject;
		GameObject drag = Instantiate(menu) as GameObject;
		GameObject panel = drag.GetComponent<GameGuideDragPanel>().m_Panel;
		
		GameObject dragItem = Resources.Load("Prefabs/GameGuide/GameGuideDragPanelItemPrefab") as GameObject;
		
		
		Transform tempTransform = drag.transform;
		tempTransform.parent = mainPanel.transform;
		tempTransform.localPosition = Vector3.zero;
		tempTransform.localScale = Vector3.one;
		
		//生成数据
		
		m_Readstring = LoadTxt(txtPath);
		
		int length = m_Readstring.Length;
		
		for(int j = 0 ; j < length; j ++)
		{	
			//生成条目
			AddItem(panel, dragItem, j);
		}
		
		// AddItem reads entries through this field, so it holds data only while the loop runs.
		m_Readstring = null;
		
		string buttonName = null;
		switch(index)
		{
		case 0:
			buttonName = "基本规则";
			break;
		case 1:
			buttonName = "游戏技巧";
			break;
		case 2:
			buttonName = "玩家相关";
			break;
		}
		
		// The button name comes from the index. Any index other than 0 to 2 pushes a null name.
		NGUITools.FindInParents<MainMenu>(gameObject).Push(drag, buttonName);
		
	}
}
