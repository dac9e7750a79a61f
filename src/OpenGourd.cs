/*
 * Shows a gourd-opening overlay for one monster. The static entry instantiates the prefab under
 * the registered main panel and passes the monster to SetMonster, which picks a gourd sprite by
 * rarity and runs a frame animation. LightScale scales the light and flashes the screen, and
 * GourdAnimationEnd then replaces this overlay with a ShowMonster view of the same monster.
 */
using UnityEngine;

public class OpenGourd : MonoBehaviour
{
	public UISprite m_Gourd;
	
	public GameObject m_GourdAnimation;
	public GameObject m_LightGameObject;
	
	Monster m_Monster;
	
	public static void OpenGourdWithMonster(Monster monster)
	{
		GameObject go = (GameObject)Resources.Load("Prefabs/BattleResult/OpenMonster");
		GameObject gourd = Instantiate(go) as GameObject;
		GameObject main = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		gourd.transform.parent = main.transform;
		gourd.layer = main.layer;
		gourd.transform.localPosition = Vector3.zero;
		gourd.transform.localScale = Vector3.one;
		gourd.GetComponent<OpenGourd>().SetMonster(monster);
	}
	
	public void SetMonster(Monster monster)
	{
		Debug.Log("open gourd");
		// Tips are cleared with null, and the menu's bottom panel and nav are hidden while the
		// gourd plays.
		MainMenuTips.ShowContent(null);
		MainMenu menu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject").GetComponent<MainMenu>();
		menu.bottomPanel.gameObject.SetActiveRecursively(false);
		menu.menuNav.gameObject.SetActiveRecursively(false);
		
		m_Monster = monster;
		
		monster.MonsterClass.Have();
		
		int rare = (int)monster.MonsterClass.Rare;
		
		// Rarity is clamped to 0..5 to pick a sprite: 7 gives gourd0005 and -1 gives gourd0000.
		if(rare > 5)
		{
			rare = 5;
		}
		if(rare < 0)
		{
			rare = 0;
		}
		
		m_Gourd.spriteName = "gourd000"+rare;
		
		if(monster.TotalPlus>0)
		{
			GourdPlugin.AddPlugin(m_Gourd.gameObject);
		}
		HWTools.PlaySoundEffectOnce((AudioClip)Resources.Load("Sounds/升级提示声"));
		
		HWAnimationFrameAnimation take = m_GourdAnimation.AddComponent<HWAnimationFrameAnimation>();
		// LightScale runs when the frame animation ends.
		take.StartAnimation("gourdanmation",2f,35,0.5f,LightScale);
	}

	void LightScale()
	{
		Destroy(m_GourdAnimation);
		
		m_LightGameObject.transform.localScale = Vector3.zero;
		HWAnimationTools.ScaleSpeedDown(m_LightGameObject,Vector3.one,0.4f,null);
		
		ScreenLight.MainMenuScreenLight(new Color(1f,1f,1f,1f),0f,1f,0.4f,1,GourdAnimationEnd);
	}
	
	void GourdAnimationEnd()
	{
		ScreenLight.MainMenuScreenLight(new Color(1f,1f,1f,1f),1.4f,-0.2f,0.7f,1,null);
		
		// Destroy is deferred to the end of the frame, so m_Monster can still be read for
		// ShowMonster below.
		Destroy(gameObject);
		
		GameObject go = (GameObject)Resources.Load("Prefabs/BattleResult/ShowMonster");
		GameObject show  = Instantiate(go) as GameObject;
		GameObject main = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		show.transform.parent = main.transform;
		show.layer = main.layer;
		show.transform.localPosition = Vector3.zero;
		show.transform.localScale = Vector3.one;
		show.GetComponent<ShowMonsterTool>().SetMonster(m_Monster);
	}
}
