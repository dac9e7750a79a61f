/*
 * Builds the three static guide lists. AddGameGuide creates the guide under a parent. Start then
 * loads three text files, splits each on '#', and adds one GameGuideItemTool per entry under the
 * matching section object. Each entry is a "title@content" string that the item splits.
 */
using UnityEngine;


public class GameGuideTool : MonoBehaviour {

	// 游戏规划3大类
	public GameObject m_01_Base;
	public GameObject m_02_Skill;
	public GameObject m_03_Player;
	
	
	
	
	
	
	public static GameObject AddGameGuide(GameObject parent)
	{
		GameObject prefab = Resources.Load("Prefabs/GameGuide/GameGuide") as GameObject;
		
		GameObject tempObject = Instantiate(prefab) as GameObject;
		Transform tran = tempObject.transform;
		tran.parent = parent.transform;
		// The guide is placed 38 units below the parent's origin.
		tran.localPosition = new Vector3(0, -38, 0);
		tran.localScale = Vector3.one;
		
		return tempObject;
	}
	
	static GameObject AddItem(GameObject parent, GameObject prefab)
	{
		GameObject item = Instantiate(prefab) as GameObject;
		item.transform.parent = parent.transform;
		return item;
	}
	
	/// <summary>
	/// Here the resource must exist, since its text is read with no check.
	/// </summary>
	static string[] LoadTxt(string path)
	{
		TextAsset text = (TextAsset)Resources.Load(path);
		string tempText = text.text;
		string[] data = tempText.Split('#');
		return data;
	}
	
	// Use this for initialization
	void Start () {
	
		InitValues();
	}
	
	void InitValues()
	{
		string[] data_01 = LoadTxt("Txt/1基本规则");
		string[] data_02 = LoadTxt("Txt/2游戏技巧");
		string[] data_03 = LoadTxt("Txt/3玩家相关");
		
		GameObject prefab = Resources.Load("Prefabs/GameGuide/GameGuideItem") as GameObject;
		
		GameObject tempObject;
		Transform tran;
		
		for(int i = 0 ; i < data_01.Length ; i ++)
		{
			tempObject = AddItem(m_01_Base, prefab);
			tran = tempObject.transform;
			// Items are 60 units apart going down: index 0 at y = -10, 1 at -70 and 2 at -130.
			// Their x and z are fixed.
			tran.localPosition = new Vector3(370, -10 - i * 60, -100);
			tran.localScale = Vector3.one;
			
			tempObject.GetComponent<GameGuideItemTool>().SetValues(data_01[i], i);
		}
		
		for(int i = 0 ; i < data_02.Length ; i ++)
		{
			tempObject = AddItem(m_02_Skill, prefab);
			tran = tempObject.transform;
			tran.localPosition = new Vector3(370, -10 - i * 60, -100);
			tran.localScale = Vector3.one;
			
			tempObject.GetComponent<GameGuideItemTool>().SetValues(data_02[i], i);
		}
		
		for(int i = 0 ; i < data_03.Length ; i ++)
		{
			tempObject = AddItem(m_03_Player, prefab);
			tran = tempObject.transform;
			tran.localPosition = new Vector3(370, -10 - i * 60, -100);
			tran.localScale = Vector3.one;
			
			tempObject.GetComponent<GameGuideItemTool>().SetValues(data_03[i], i);
		}
		
	}
	
	void CallWhenPop()
	{
		Destroy(gameObject);
		// Unloading after the destroy lets the guide's loaded prefab and text assets be freed.
		Resources.UnloadUnusedAssets();
	
	}
}
