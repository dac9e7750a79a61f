/*
 * Plays the post-battle result screen as a chain of slide and count-up animations, each started
 * from the completion callback of the one before, using the BattleFinishResponse stored in
 * MainMenuGlobleValues. After the experience count the chain branches to an upgrade panel, a
 * first-clear gold tip, or straight to the dropped monsters. The first two branches pause until
 * OnSafeClick sees their flag. Dropped monsters are laid out by GetPosition and revealed one per
 * step, and one whose class is not yet owned hands over to OpenGourd after this object is
 * deactivated. Once m_Done is set, the next click destroys the screen and GoToAid pushes the aid
 * panel.
 */
using UnityEngine;

public class BattleResultTool : MonoBehaviour
{
	/// <summary>
	/// Set when nothing is left to reveal; the next OnSafeClick then destroys this screen and calls
	/// GoToAid.
	/// </summary>
	bool m_Done = false; 

	public UILabel stage;
	public UILabel fb;
	public UILabel gold;
	public UILabel exp;
	public UILabel goldValue;
	public UILabel expValue;
	public UILabel expNeed;
	public UILabel expNeedValue;
	public UILabel immortal;
	public UISlider expProgress;
	public UILabel tipsLabel;

	/// <summary>
	/// Read in Start and cleared at the end of GoToAid; every animation step reads its totals and
	/// deltas from here.
	/// </summary>
	BattleFinishResponse m_Response;
	/// <summary>
	/// Experience segments from the response. Entry 0 drives the first bar, and a length of exactly
	/// 2 selects the upgrade branch, whose second bar comes from entry 1.
	/// </summary>
	UpgradeRank[] m_UpGrade;
	/// <summary>
	/// True while the upgrade panel waits for a click; OnSafeClick clears it and resumes the
	/// experience count.
	/// </summary>
	bool m_Sencond_ShowUpGrade = false;
	/// <summary>
	/// True while the first-clear gold tip waits for a click before the monster stage starts.
	/// </summary>
	bool m_ShouCiClickToGO = false;
	GameObject m_ShowUpGradeGameObject;

	/// <summary>
	/// Set once all monster cards are placed, so the next click starts the reveal sequence.
	/// </summary>
	bool m_ShowImmortal = false;
	Monster[] m_Monsters;
	/// <summary>
	/// Index of the next monster to reveal. It is post-incremented when its flash starts, so
	/// AfterWhiteLight finds the current one at index minus one.
	/// </summary>
	int m_ShowMonsterIndex;
	/// <summary>
	/// Card objects parallel to m_Monsters, in the same order and with the same length.
	/// </summary>
	GameObject[] m_MonsterGameObjects;
	
	public void SetBattleValue()
	{
	}
	
	void Start()
	{		
		MainMenuGlobleValues value = MainMenuGlobleValues.SharedInstance;
		value.QiuXianType = QiuXianTpye.Default;
		
	    stage.text = (string)HWPassValue.GetValueWithKey ("battle_stage_name",true)
			;
		fb.text = (string)HWPassValue.GetValueWithKey("battle_substage_name",true);
		
		m_Response = value.BattleResponse;
		
		m_UpGrade = m_Response.UpGradeRanks;
		Debug.Log(">>Get Battle Result Value");
		
		if(m_Response == null)
		{
			Debug.Log("Battle Result is null~!!!");
		}
		
		if(m_UpGrade == null)
		{
			Debug.Log("UpGrade value is null ~!!");
		}

		Debug.Log("UpGrade Count>>" + m_UpGrade.Length);
		Debug.Log("Rank0>>" + m_UpGrade[0].Rank0);
		Debug.Log("Rank1>>" + m_UpGrade[0].Rank1);
		Debug.Log("RankExp0>>" + m_UpGrade[0].RankExp0);
		Debug.Log("RankExp1>>" + m_UpGrade[0].RankExp1);
		Debug.Log("RankUpExp>>" + m_UpGrade[0].RankUpExp);
		
		Debug.Log("TotalExp0>>" + m_UpGrade[0].TotalExp0);			
		Debug.Log("TotalExp1>>" + m_UpGrade[0].TotalExp1);

		
		// Starts the animation chain; each step below starts the next one from its completion
		// callback.
		StartAnimation_Stage();

		// Moves the menu's bottom panel down to y -200 while the result shows; GoToAid slides it
		// back up to 0.
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.bottomPanel.transform.localPosition = new Vector3(0f,-200f,-100f);
	}
	
	void StartAnimation_Stage()
	{
		// Each slide first puts the element off-screen at one side, then moves it to its rest
		// position over the given seconds and calls the next step.
		stage.transform.localPosition = new Vector3(-400f,210f,0);
		HWAnimationTools.MoveSpeedDown(stage.gameObject,new Vector3(-250f,210f,0),0.3f,StartAnimation_Fb);
		
	}
	void StartAnimation_Fb()
	{
		fb.transform.localPosition = new Vector3(400f,170f,0);
		HWAnimationTools.MoveSpeedDown(fb.gameObject,new Vector3(250f,170f,0),0.3f,StartAnimation_Gold);
		
	}
	void StartAnimation_Gold()
	{
		gold.transform.localPosition = new Vector3(400f,130f,0);
		HWAnimationTools.MoveSpeedDown(gold.gameObject,new Vector3(-200f,130f,0),0.3f,StartAnimation_GoldValue1);
		
	}
	void StartAnimation_GoldValue1()
	{
		goldValue.transform.localPosition = new Vector3(400f,130f,0);
		HWAnimationTools.MoveSpeedDown(goldValue.gameObject,new Vector3(200f,130f,0),0.3f,StartAnimation_GoldValue2);
	}
	void StartAnimation_GoldValue2()
	{		
		// Five short ticks at 0.1 s spacing go with the half-second gold count from 0 to
		// TotalDropCoin.
		HWTools.PlaySoundEffectManyTimes((AudioClip)Resources.Load("Sounds/di"),0.1f,5);
		HWAnimationTools.UILabelRunNumer(goldValue,0,m_Response.TotalDropCoin,0.5f,StartAnimation_Exp);	
	}
	void StartAnimation_Exp()
	{
		exp.transform.localPosition = new Vector3(400f,90f,0);
		HWAnimationTools.MoveSpeedDown(exp.gameObject,new Vector3(-200f,90f,0),0.3f,StartAnimation_ExpValue1);	
	}
	void StartAnimation_ExpValue1()
	{		
		
		// Only the expValue slide carries a callback. The bar and the remaining-experience labels
		// slide in alongside it with none, so the chain continues from expValue alone.
		expValue.transform.localPosition = new Vector3(400f,90f,0);
		HWAnimationTools.MoveSpeedDown(expValue.gameObject,new Vector3(200f,90f,0),0.3f,StartAnimation_ExpValue2);	
		
		
		expProgress.transform.localPosition = new Vector3(400f,55f,0);
		HWAnimationTools.MoveSpeedDown(expProgress.gameObject,new Vector3(-200f,55f,0),0.3f,null);	
		
		expNeed.transform.localPosition = new Vector3(400f,20f,0);
		HWAnimationTools.MoveSpeedDown(expNeed.gameObject,new Vector3(-200f,20f,0),0.3f,null);	
		
		expNeedValue.transform.localPosition = new Vector3(400f,20f,0);
		HWAnimationTools.MoveSpeedDown(expNeedValue.gameObject,new Vector3(200f,20f,0),0.3f,null);			
	}
	void StartAnimation_ExpValue2()
	{		
		VoidFuncPointer pointer; 
		// Picks the step after the experience count: a two-entry upgrade list wins, then a
		// positive DeltaGold, and otherwise the monster stage.
		if(m_UpGrade.Length == 2)
		{
			pointer = StartAnimation_UpGrade; 
		}
		else
		{
			if(m_Response.DeltaGold > 0)
			{
				pointer = StartAnimation_XianShi; 
			}
			else
			{
				pointer = StartAnimation_Immortal1; 
			}
		}
		HWTools.PlaySoundEffectManyTimes((AudioClip)Resources.Load("Sounds/di"),0.1f,10);
		// Counts gained experience, fills the bar and counts down the remaining amount, all over
		// one second. With RankExp0 40, RankExp1 70 and RankUpExp 100, the label goes 0 to 30, the
		// bar 0.4 to 0.7 and the remaining amount 60 to 30. Only the label count carries the
		// callback.
		HWAnimationTools.UILabelRunNumer(expValue,0,m_UpGrade[0].RankExp1-m_UpGrade[0].RankExp0,1,pointer);
		
		// Casting the numerator to float makes these real divisions, not integer ones.
		HWAnimationTools.UISliderRunProgress(expProgress,(float)m_UpGrade[0].RankExp0/m_UpGrade[0].RankUpExp,(float)m_UpGrade[0].RankExp1/m_UpGrade[0].RankUpExp,1,null);
		HWAnimationTools.UILabelRunNumer(expNeedValue,m_UpGrade[0].RankUpExp-m_UpGrade[0].RankExp0,m_UpGrade[0].RankUpExp-m_UpGrade[0].RankExp1,1,null);
	}
	
	void StartAnimation_UpGrade()
	{
		HWTools.PlaySoundEffectOnce((AudioClip)Resources.Load("Sounds/升级提示声_3"));
		// The panel is parented under this object and given its layer so it renders with the
		// result screen. It stays until the next click destroys it.
		GameObject upgrade = Instantiate(Resources.Load("Prefabs/BattleResult/UpGradeRank")) as GameObject;
		upgrade.transform.parent = gameObject.transform;
		upgrade.layer = gameObject.layer;	
		
		upgrade.transform.localPosition = new Vector3(-9f,-67f,0);
		upgrade.transform.localScale = Vector3.one;
		m_ShowUpGradeGameObject = upgrade;
		
		// Each positive delta prepends its own line, so the final text reads gold, then stamina
		// limit, then cost limit, then the base line. The bracketed NGUI codes colour the numbers
		// red and then restore the colour.
		string tips = "获得体力恢复效果，体力值全满";
		if(m_Response.DeltaCost > 0)
		{
			tips = "统御上限提升[ff0000]" + m_Response.DeltaCost + "[-]点。\n" + tips;
		}
		if(m_Response.DeltaMaxStamina > 0)
		{
			tips = "体力上限提升[ff0000]" + m_Response.DeltaMaxStamina +"[-]点。\n" + tips;
		}
		if(m_Response.DeltaGold > 0)
		{
			tips = "获得[ff0000]"+m_Response.DeltaGold+"[-]仙石。\n" +tips;
		}
		
		
		tipsLabel.text = tips;
		// The tip slides in from x 700 to -195 and stays until a click removes it.
		tipsLabel.transform.localPosition = new Vector3(700f,-160f,0);
		HWAnimationTools.MoveSpeedDown(tipsLabel.gameObject,new Vector3(-195f,-160f,0),0.4f,null);
		
		// The chain stops here; OnSafeClick continues it.
		m_Sencond_ShowUpGrade = true;
	}
	
	void StartAnimation_XianShi()
	{
		// The stage name is read again from HWPassValue with the same key that Start used.
		string tips = "首次通关"+(string)HWPassValue.GetValueWithKey("battle_stage_name",true)+"， 获得[ff0000]" + m_Response.DeltaGold + "[-]仙石";
		tipsLabel.text = tips;
		tipsLabel.transform.localPosition = new Vector3(700f,-160f,0);
		HWAnimationTools.MoveSpeedDown(tipsLabel.gameObject,new Vector3(-195f,-160f,0),0.4f,null);	
		// The chain stops here until the next click.
		m_ShouCiClickToGO = true;
	}
	
	void StartAnimation_Immortal1()
	{
		// The upgrade branch may already have destroyed tipsLabel and nulled the field, and this
		// check prevents a second destroy.
		if(tipsLabel != null)
		{
			Destroy(tipsLabel.gameObject);
			tipsLabel = null;
		}
		
		m_Monsters = m_Response.DropMonsters;
		// With no drop list the screen is finished at once, and the next click leaves.
		if(m_Monsters == null)
		{
			Debug.Log("DropMonster is null!!");
			m_Done = true;
			return;
		}
		
		immortal.transform.localPosition = new Vector3(400f,-65f,0);
		HWAnimationTools.MoveSpeedDown(immortal.gameObject,new Vector3(0f,-65f,0),0.5f,Startanimation_Immortal2);
	}
	
	void Startanimation_Immortal2()
	{
		// One card prefab per dropped monster; each card component receives its monster through
		// SetValue.
		GameObject monster = (GameObject)Resources.Load("Prefabs/BattleResult/immortal");
		GameObject showmon  = null;
		
		int count = m_Monsters.Length;
		
		// With zero monsters the array is empty but m_ShowImmortal is still set. The first reveal
		// call then finds index 0 equal to length 0 and sets m_Done.
		m_MonsterGameObjects = new GameObject[count];
		
		for(int i = 0; i < count; i++)
		{
			
			showmon = Instantiate(monster) as GameObject;
			showmon.transform.parent = gameObject.transform;
			showmon.layer = gameObject.layer;
			
			showmon.GetComponent<BattleResultImmortalTool>().SetValue(m_Monsters[i]);
			showmon.transform.localScale = Vector3.one;
			// Zero-padded to five digits, so index 3 gives "00003immortal".
			showmon.name = i.ToString("d5") + "immortal";
			
			// GetPosition is 1-based, hence 1+i. Each card starts 600 units right of its slot and
			// slides in.
			Vector3 pos = GetPosition(count,(1+i));
			showmon.transform.localPosition = new Vector3(pos.x + 600,pos.y,pos.z);
			HWAnimationTools.MoveSpeedDown(showmon,pos,0.5f,null);
			
			Debug.Log(""+m_Monsters[i].MonsterId);
			m_MonsterGameObjects[i] = showmon;
		}
		
		m_ShowImmortal = true;
	}
	
	public void StartAnimation_ShowImmortal()
	{
		// All cards are revealed, so mark the screen done and wait for the click that leaves.
		if(m_ShowMonsterIndex == m_MonsterGameObjects.Length)
		{
			m_Done = true; 
			return;
		}
		
		HWTools.PlaySound((AudioClip)Resources.Load("Sounds/click_back"));
		// A never-seen class gets a flash with different values from one already seen. Both
		// flashes call AfterWhiteLight when they finish.
		if(m_Monsters[m_ShowMonsterIndex].MonsterClass.HaveStatus == MonsterClassHaveStatus.NeverSeen)
		{
			HWAnimationTools.AlphaLoopWithTimes(m_MonsterGameObjects[m_ShowMonsterIndex++].GetComponent<BattleResultImmortalTool>().m_WhiteLight.gameObject,0,0.7f,0.4f,1,AfterWhiteLight); 
		}
		else
		{
			HWAnimationTools.AlphaLoopWithTimes(m_MonsterGameObjects[m_ShowMonsterIndex++].GetComponent<BattleResultImmortalTool>().m_WhiteLight.gameObject,0,1f,0.5f,1,AfterWhiteLight); 
		}
	}
	
	void AfterWhiteLight()
	{
		// Index minus one is the card whose flash just ended.
		m_MonsterGameObjects[m_ShowMonsterIndex -1].GetComponent<BattleResultImmortalTool>().ShowMonsterHead();
		// The class is looked up again by ClassId before the status check. Owned classes go
		// straight to the next card, so consecutive owned monsters are revealed back to back. Any
		// other status stops the run and opens the gourd.
		if(MonsterClass.GetMonsterClass (m_Monsters[m_ShowMonsterIndex - 1].MonsterClass.ClassId).HaveStatus != MonsterClassHaveStatus.Have)
		{
			StartAnimation_OpenGourd();
		}
		else
		{
			StartAnimation_ShowImmortal();
		}
		
	}
	
	void StartAnimation_OpenGourd()
	{
		// The whole result screen is deactivated before the gourd overlay is created. OpenGourd
		// receives the monster at index minus one, the one just revealed.
		gameObject.SetActiveRecursively(false);
		OpenGourd.OpenGourdWithMonster(m_Monsters[m_ShowMonsterIndex - 1]);
	}
	
	void ShowInBag()
	{
		Resources.UnloadUnusedAssets();
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.ShowDetail(m_Monsters[m_ShowMonsterIndex]);
	}
	
	void OnSafeClick()
	{
		// Clicks are handled by stage. The upgrade stage returns after resuming, so one click
		// advances only that stage. The later checks run in order within the same click, so a step
		// that sets m_Done at once (no drop list, or zero cards) also leaves in that click.
		if(m_Sencond_ShowUpGrade)
		{
			Destroy(m_ShowUpGradeGameObject);
			Destroy(tipsLabel.gameObject);
			tipsLabel = null;
			m_ShowUpGradeGameObject = null;
			
			// The ticks play only when RankUpExp exceeds TotalDeltaExp.
			if(m_UpGrade[0].RankUpExp - m_Response.TotalDeltaExp > 0)
			{
				HWTools.PlaySoundEffectManyTimes((AudioClip)Resources.Load("Sounds/di"),0.1f,10);
			}
			
			// The label runs from RankUpExp to TotalDeltaExp and then starts the monster stage.
			// The bar and the remaining label now use the second segment, m_UpGrade[1].
			HWAnimationTools.UILabelRunNumer(expValue,m_UpGrade[0].RankUpExp,m_Response.TotalDeltaExp,1,StartAnimation_Immortal1);
			HWAnimationTools.UISliderRunProgress(expProgress,(float)m_UpGrade[1].RankExp0/m_UpGrade[1].RankUpExp,(float)m_UpGrade[1].RankExp1/m_UpGrade[1].RankUpExp,1,null);
			HWAnimationTools.UILabelRunNumer(expNeedValue,m_UpGrade[1].RankUpExp-m_UpGrade[1].RankExp0,m_UpGrade[1].RankUpExp-m_UpGrade[1].RankExp1,1,null);

			m_Sencond_ShowUpGrade = false; 
			
			return;
		}
		
		if(m_ShouCiClickToGO)
		{
			m_ShouCiClickToGO = false;
			StartAnimation_Immortal1();
		}
		
		// Starts the reveal once. During the reveal chain this flag stays false, so clicks do
		// nothing until m_Done is set.
		if(m_ShowImmortal)
		{
			m_ShowImmortal = false;
			StartAnimation_ShowImmortal();
		}
		
		if(m_Done)
		{
			// Unity destroys the object at the end of the frame, so GoToAid can still read
			// m_Response afterwards.
			Destroy(this.gameObject);
			GoToAid();
			return;
		}
		
		
	}
	
	void GoToAid()
	{
		// The aid panel is parented under the registered main panel rather than under this object,
		// which is being destroyed.
		GameObject robot = (GameObject)Resources.Load("Prefabs/BattleResult/Aid");
		GameObject robotw = Instantiate(robot) as GameObject;
		GameObject main = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		
		robotw.name = "友军";
		robotw.transform.parent = main.transform;
		robotw.layer = main.layer;
		
		robotw.transform.localScale = Vector3.one;
		
		// Passes the aid point change and the balance from the response.
		robotw.GetComponent<BattleResultAidTool>().SetValues(m_Response.DeltaAidPoint,m_Response.AidPointBalance);
		
		robotw.transform.localPosition = new Vector3(400f,-45f,-400f);
		
		MainMenu menu = MainMenu.Shared;
		// Pushed onto the shared menu. The bottom panel then slides from y -157 to 0 over half a
		// second.
		menu.Push(robotw,string.Empty);
		
		GameObject bottomPanel = menu.bottomPanel.gameObject;
		bottomPanel.transform.localPosition = new Vector3(0f,-157f,-100f);
		HWAnimationTools.MoveSpeedDown(bottomPanel,new Vector3(0f,0,-100f),0.5f,null);

		// Cleared after its last use here.
		m_Response = null;
	}
	
	/// <summary>
	/// Returns the local position of card index (1-based) among total cards. Up to 6 cards fit one
	/// row at y -165, and 7 to 12 add a second row at y -280, split 3+4, 4+4, 4+5, 5+5, 5+6 and
	/// 6+6. Spacing is 160 for two, 140 for three, 120 for four or five and 105 for six, centred on
	/// x 0. Example: total 3, index 2 gives (0, -165).
	/// </summary>
	Vector3 GetPosition(int total,int index)
	{
		switch(total)
		{
		case 1:
			return new Vector3(0,-165,0);
		case 2:
			switch(index)
			{
			case 1:
				return new Vector3(-80,-165,0);
			case 2:
				return new Vector3(80,-165,0);
			}			
			break;
		case 3:
			switch(index)
			{
			case 1:
				return new Vector3(-140,-165,0);
			case 2:
				return new Vector3(0,-165,0);
			case 3:
				return new Vector3(140,-165,0);
			}			
			break;
		case 4:
			switch(index)
			{
			case 1:
				return new Vector3(-180,-165,0);
			case 2:
				return new Vector3(-60,-165,0);
			case 3:
				return new Vector3(60,-165,0);
			case 4:
				return new Vector3(180,-165,0);
			}			
			break;
		case 5:
			switch(index)
			{
			case 1:
				return new Vector3(-240,-165,0);
			case 2:
				return new Vector3(-120,-165,0);
			case 3:
				return new Vector3(0,-165,0);
			case 4:
				return new Vector3(120,-165,0);
			case 5:
				return new Vector3(240,-165,0);
			}			
			break;
		case 6:
			switch(index)
			{
			case 1:
				return new Vector3(-262.5f,-165,0);
			case 2:
				return new Vector3(-157.5f,-165,0);
			case 3:
				return new Vector3(-52.5f,-165,0);
			case 4:
				return new Vector3(52.5f,-165,0);
			case 5:
				return new Vector3(157.5f,-165,0);
			case 6:
				return new Vector3(262.5f,-165,0);
			}			
			break;
		case 7:
			switch(index)
			{
			case 1:
				return new Vector3(-140,-165,0);
			case 2:
				return new Vector3(0,-165,0);
			case 3:
				return new Vector3(140,-165,0);
			case 4:
				return new Vector3(-180,-280,0);
			case 5:
				return new Vector3(-60,-280,0);
			case 6:
				return new Vector3(60,-280,0);
			case 7:
				return new Vector3(180,-280,0);
			}			
			break;
		case 8:
			switch(index)
			{
			case 1:
				return new Vector3(-180,-165,0);
			case 2:
				return new Vector3(-60,-165,0);
			case 3:
				return new Vector3(60,-165,0);
			case 4:
				return new Vector3(180,-165,0);
			case 5:
				return new Vector3(-180,-280,0);
			case 6:
				return new Vector3(-60,-280,0);
			case 7:
				return new Vector3(60,-280,0);
			case 8:
				return new Vector3(180,-280,0);
			}			
			break;
		case 9:
			switch(index)
			{
			case 1:
				return new Vector3(-180,-165,0);
			case 2:
				return new Vector3(-60,-165,0);
			case 3:
				return new Vector3(60,-165,0);
			case 4:
				return new Vector3(180,-165,0);
			case 5:
				return new Vector3(-240,-280,0);
			case 6:
				return new Vector3(-120,-280,0);
			case 7:
				return new Vector3(0,-280,0);
			case 8:
				return new Vector3(120,-280,0);
			case 9:
				return new Vector3(240,-280,0);
			}			
			break;
		case 10:
			switch(index)
			{
			case 1:
				return new Vector3(-240,-165,0);
			case 2:
				return new Vector3(-120,-165,0);
			case 3:
				return new Vector3(0,-165,0);
			case 4:
				return new Vector3(120,-165,0);
			case 5:
				return new Vector3(240,-165,0);
			case 6:
				return new Vector3(-240,-280,0);
			case 7:
				return new Vector3(-120,-280,0);
			case 8:
				return new Vector3(0,-280,0);
			case 9:
				return new Vector3(120,-280,0);
			case 10:
				return new Vector3(240,-280,0);
			}			
			break;
		case 11:
			switch(index)
			{
			case 1:
				return new Vector3(-240,-165,0);
			case 2:
				return new Vector3(-120,-165,0);
			case 3:
				return new Vector3(0,-165,0);
			case 4:
				return new Vector3(120,-165,0);
			case 5:
				return new Vector3(240,-165,0);
			case 6:
				return new Vector3(-262.5f,-280,0);
			case 7:
				return new Vector3(-157.5f,-280,0);
			case 8:
				return new Vector3(-52.5f,-280,0);
			case 9:
				return new Vector3(52.5f,-280,0);
			case 10:
				return new Vector3(157.5f,-280,0);
			case 11:
				return new Vector3(262.5f,-280,0);
			}			
			break;
		case 12:
			switch(index)
			{
			case 1:
				return new Vector3(-262.5f,-165,0);
			case 2:
				return new Vector3(-157.5f,-165,0);
			case 3:
				return new Vector3(-52.5f,-165,0);
			case 4:
				return new Vector3(52.5f,-165,0);
			case 5:
				return new Vector3(157.5f,-165,0);
			case 6:
				return new Vector3(262.5f,-165,0);
			case 7:
				return new Vector3(-262.5f,-280,0);
			case 8:
				return new Vector3(-157.5f,-280,0);
			case 9:
				return new Vector3(-52.5f,-280,0);
			case 10:
				return new Vector3(52.5f,-280,0);
			case 11:
				return new Vector3(157.5f,-280,0);
			case 12:
				return new Vector3(262.5f,-280,0);
			}			
			break;
		// Totals outside 1 to 12, or an index outside 1 to total, fall through to Vector3.zero.
		default:
			break;
		}
		return Vector3.zero;
	}
}
