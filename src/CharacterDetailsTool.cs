/*
 * Fills and shows the details card for one monster, and adds the number, name and rarity marks to
 * the navigation panel. ShowMonster reuses the registered card or builds one from a prefab under
 * the main panel. It fills the card through SetMonster, then pushes the card onto the main menu
 * with a black shadow. SetMonster stores the number, name and rarity in HWPassValue. After 0.2
 * seconds, AddRare and AddLabel read those values back and build the rarity sprites and the two
 * labels under "Nav Panel". ShowBottomPanel and HideBottomPanel move the main menu's bottom panel.
 * ShowBottomPanel also posts a "destroy" notice that CharactersRareManager objects listen for.
 */
using UnityEngine;

public class CharacterDetailsTool : MonoBehaviour {
	
	//UILabel
	public UILabel normalSkillName;
	public UILabel normalSkillDescription;
	public UILabel normalSkillCD;
	public UILabel teamSkillName;
	public UILabel teamSkillDescription;
	
	public UILabel attack;
	public UILabel hp;
	public UILabel recover;
	public UILabel maxRank;
	public UILabel cp;
	
	public UILabel tpyeName;
	
	public UISprite head;
	public UISprite headBg;
	
	//大图
	public UISprite image;
	
	
	public static void ShowMonster(MonsterClass monsterClass)
	{
		// With a null monster nothing is shown or pushed.
		if(monsterClass == null)
		{
			return;
		}
		
		GameObject obj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("CharacterDetails");
		
		if(obj == null)
		{
			// The prefab is loaded only when no card is registered under "CharacterDetails".
			obj = Instantiate(Resources.Load("Prefabs/CharactersBookMark/CharacterDetails")) as GameObject;
			
			GameObject back_MainMenu_MainPanel = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
			
			// The card copies the main panel's layer and sits at its origin with identity rotation
			// and unit scale.
			obj.transform.parent = back_MainMenu_MainPanel.transform;
			obj.layer = back_MainMenu_MainPanel.layer;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
			
			obj.name = " ";
			
		}
		
		CharacterDetailsTool tool = obj.GetComponent<CharacterDetailsTool> ();
		
		tool.SetMonster(monsterClass);
		
		MainMenu mainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject").GetComponent<MainMenu>();
		
		mainMenu.PushOnBlackShadow(obj, string.Empty);
			
	}
	
	public void SetMonster(MonsterClass monster)
	{
		//这一部分为了左下角显示
		HWPassValue.SetKeyAndValue("detail_no", "No." + monster.ClassId);
		HWPassValue.SetKeyAndValue("detail_name", monster.ClassName);
		HWPassValue.SetKeyAndInt("detail_rare", (int)monster.Rare);
		
		// Both calls wait 0.2 seconds. Their objects go under "Nav Panel" and not under this card.
		HWAnimationTools.DelayTimeToCall (this.gameObject, 0.2f, AddRare);
		HWAnimationTools.DelayTimeToCall (this.gameObject, 0.2f, AddLabel);
		
		if(monster.SkillClass == null)
		{
			normalSkillName.text = "技能：无";
			normalSkillDescription.text = string.Empty;
			normalSkillCD.text = string.Empty;
		}
		else
		{
			// In NGUI markup, [AFE13C] starts a colour and [-] ends it, so only the skill name is
			// coloured.
			normalSkillName.text = "技能：" + "[AFE13C]" + monster.SkillClass.ClassName + "[-]";
			normalSkillDescription.text = monster.SkillClass.Description;
			// The cooldown line uses MaxCd after the text "Lv1:".
			normalSkillCD.text = "Lv1: 回合" + monster.SkillClass.MaxCd;
		}
		
		
		if(monster.LeaderSkillClass == null)
		{
			teamSkillName.text = "队长技：无";
			teamSkillDescription.text = string.Empty;
		}
		else
		{
			teamSkillName.text = "队长技：" + "[1CDCF9]" + monster.LeaderSkillClass.ClassName + "[-]";
			teamSkillDescription.text = monster.LeaderSkillClass.Description;
		}

	
		attack.text = monster.MinDp.ToString();
		hp.text = monster.MinHp.ToString();
		recover.text = monster.MinRp.ToString();
		maxRank.text = monster.MaxRank.ToString();
		cp.text = monster.Cost.ToString();
		
		tpyeName.text = monster.TypeName;
		
		HWExtendMethos.SetHead_MonsterClass (head, monster);
		
		// The large picture uses one atlas per monster. ClassId 12 loads "Images/Detail/Detail_12
		// Atlas".
		image.atlas = Resources.Load("Images/Detail/Detail_" + monster.ClassId + " Atlas", typeof(UIAtlas)) as UIAtlas;
		image.MakePixelPerfect();
			
		// The sprite name comes from the rarity as an integer, so rarity 3 gives "head_bg_3".
		headBg.spriteName = "head_bg_" + (int)monster.Rare;
		headBg.MakePixelPerfect();
	}
	
	public static void AddRare()
	{
		int rareNumber = HWPassValue.GetIntWithKey("detail_rare");
		
		GameObject noticeMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("Nav Panel");
		GameObject rare = Resources.Load("Prefabs/CharactersBookMark/CharactersRareSprite") as GameObject;
		
		// This places one rarity sprite per point of rarity, 20 units apart from x = 240. Rarity 3
		// gives x = 240, 260 and 280.
		for(int i = 0 ; i < rareNumber ; i ++)
		{
			
			GameObject notice =  Instantiate(rare) as GameObject;
			
			notice.transform.parent = noticeMenu.transform;
			notice.layer = noticeMenu.layer;
			// The z value of -1 places the sprites slightly in front of the panel plane.
			notice.transform.localPosition = new Vector3(240 + 20 * i, 15.6f, -1);
			notice.transform.localScale = new Vector3(20, 20 , 1);
			notice.transform.localRotation = Quaternion.identity;
		}
		
	}
	
	public static void AddLabel()
	{
		string no = (string)HWPassValue.GetValueWithKey ("detail_no");
		string name = (string)HWPassValue.GetValueWithKey ("detail_name");
		
		GameObject noticeMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("Nav Panel");
		GameObject temp = Instantiate(Resources.Load("Prefabs/CharactersBookMark/CharactersDetailsLabel")) as GameObject;
		
		temp.transform.parent = noticeMenu.transform;
		temp.layer = noticeMenu.layer;
		// The number label sits above the name label: 17.6 against -9 on the y axis.
		temp.transform.localPosition = new Vector3(114, 17.6f, -100);
		temp.transform.localRotation = Quaternion.identity;
		temp.transform.localScale = new Vector3(32, 32 , 1);
		
		temp.GetComponent<UILabel>().text = no;
		
		
		// The name label is a clone of the number label, so it keeps that label's settings before
		// its position and text change.
		GameObject notice = Instantiate(temp) as GameObject;
			
		notice.transform.parent = noticeMenu.transform;
		notice.layer = noticeMenu.layer;
		notice.transform.localPosition = new Vector3(114, -9, 0);
		notice.transform.localRotation = Quaternion.identity;
		notice.transform.localScale = new Vector3(32, 32 , 1);
		
		notice.GetComponent<UILabel>().text = name;
	}
	
	
	void OnSafeClick()
	{
		
		// The back sound plays before the pop, on the same click.
		HWTools.PlaySound(Resources.Load("Sounds/click_back") as AudioClip);
		
		
		GameObject gameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
		
		MainMenu mainMenu = gameObject.GetComponent<MainMenu>();
		
		mainMenu.Pop();
		
	}
	
	void OnDetroy()
	{
		HWNoticeCenter.SharedInstance.PostNotice("CharactersRare_notice", "destroy");
	}
	
	public void HideBottomPanel()
	{
	
		MainMenu mainMenu = this.GetComponentInParents<MainMenu>();
		
		GameObject bottomPanelGameObject = mainMenu.bottomPanel.gameObject;
		
		//隐藏
		bottomPanelGameObject.transform.localPosition = new Vector3(0, -160 + 3, -100);
		
	}
	
	public void ShowBottomPanel()
	{
	
		MainMenu mainMenu = this.GetComponentInParents<MainMenu>();
		
		GameObject bottomPanelGameObject = mainMenu.bottomPanel.gameObject;
		
		//原位置
		bottomPanelGameObject.transform.localPosition = new Vector3(0, 0, -100);
		
		// A "destroy" notice removes every CharactersRareManager object still registered, which
		// clears the rarity marks shown with the card.
		HWNoticeCenter.SharedInstance.PostNotice("CharactersRare_notice", "destroy");
		
	}
	
}
