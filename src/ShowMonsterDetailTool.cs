/*
 * Fills a monster detail panel and returns to whichever flow opened it. SetMonster loads stats,
 * skills, exp and art, shows the nav bar and routes the main menu's pop action to OnSafeClick.
 * Each stat with a bonus gets a TweenColor loop that reschedules itself. The loop fades the label
 * out and in, and on every fully faded pass swaps between the base value in white and the bonus
 * points in green. OnSafeClick destroys the panel, restores the bottom bar and resumes the flow
 * picked by MainMenuGlobleValues.QiuXianType.
 */
using UnityEngine;

public class ShowMonsterDetailTool : MonoBehaviour
{
	public Monster curMonster;
	public UILabel hpLabel, attackLabel, recoverLabel;
	public UILabel hpPlusLabel, attackPlusLabel, recoverPlusLabel;
	public UILabel rankLabel, maxRankLabel;
	public UILabel leaderSkillLabel, leaderSkillDescLabel;
	public UILabel skillLabel, skillDescLabel, castLabel;
	public UILabel expTitleLabel, expLabel;
	public UISlider expSlider;
	public UILabel descLabel;
	public UIStarts starsPanel;
	//用于显示图片资源
	UIAtlas detailAtlas;
	/// <summary>
	/// Sprite created at runtime from the detail atlas; kept so a later LoadMonsterInfo call
	/// destroys the previous one rather than stacking a second sprite.
	/// </summary>
	UISprite monsterDetail;
	public UISprite headSprite;
	public UISprite headBgSprite;
	
	public UILabel skillLevelLabel;
	
	/// <summary>
	/// Which value the HP label shows: false for BaseHp, true for HpPlusPoint. It flips each time
	/// the fade loop reaches zero alpha.
	/// </summary>
	private bool showHpPlus = false;
	
	private bool showAttackPlus = false;
	
	private bool showRecoverPlus = false;
	
	public void SetMonster (Monster monster)
	{
		curMonster = monster;
		
		LoadMonsterInfo (curMonster);
		
		MainMenu mainMenu = MainMenu.Shared;
		
		mainMenu.menuNav.Title = string.Empty;
		mainMenu.menuNav.ShowNav (true, true);
		mainMenu.menuNav.gameObject.SetActiveRecursively (true);
		// From here the menu's pop event runs OnSafeClick, which clears it again with
		// ChangePopEvent(null).
		mainMenu.ChangePopEvent (OnSafeClick);
	}
	

	
	private void OnSafeClick ()
	{
		HWTools.PlaySound ((AudioClip)Resources.Load ("Sounds/click"));
		// The menu is looked up before Destroy; Unity defers destruction to the end of the frame,
		// so the rest of this method still runs.
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu> (gameObject);
		HWNoticeCenter.SharedInstance.PostNotice ("CharactersRare_notice", "destroy");
		Destroy (gameObject);
		MainMenuGlobleValues mainMenuValues = MainMenuGlobleValues.SharedInstance;
		
		mainMenu.bottomPanel.gameObject.SetActiveRecursively (true);
		mainMenu.bottomPanel.disableItems (false);
		mainMenu.ChangePopEvent (null);
		
		// Each QiuXianType reopens a different flow. Any other value only restores the bottom bar
		// and clears the pop event.
		if (mainMenuValues.QiuXianType == QiuXianTpye.QiuXian) {
			mainMenu.lotteryPanel.gameObject.GetComponent<UILottery> ().NextMonster ();
		} else if (mainMenuValues.QiuXianType == QiuXianTpye.BattleResult) {
			GameObject outputGO = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName ("BattleResultTool");
							
			outputGO.SetActiveRecursively (true);
							outputGO.GetComponent<BattleResultTool> ().StartAnimation_ShowImmortal ();

		} else if (mainMenuValues.QiuXianType == QiuXianTpye.ReceiveGift) {
			mainMenu.Affiche_ReceiveGift ();
			mainMenu.menuNav.gameObject.SetActiveRecursively (true);
			mainMenu.menuNav.navLabel.text = "开心西游";
		} else if (mainMenuValues.QiuXianType == QiuXianTpye.SendGift) {
            mainMenu.SelectHaoyou();
            mainMenu.menuNav.gameObject.SetActiveRecursively (true);
		} else if (mainMenuValues.QiuXianType == QiuXianTpye.Zhuanshen) {
			mainMenu.SelectShenxian ();
			mainMenu.Reincarnation ();
			mainMenu.menuNav.gameObject.SetActiveRecursively (true);
		} else if (mainMenuValues.QiuXianType == QiuXianTpye.Qianghua) {
			mainMenu.superComposite.AfterAnimate ();
			mainMenu.menuNav.gameObject.SetActiveRecursively (true);
			mainMenu.menuNav.navLabel.text = "强化";
			// Pops one entry off the menu stack, then re-shows the entry now on top and moves it
			// to x = 0, keeping its y and z. This needs at least one entry left after the pop.
			mainMenu.RemoveFromStackAtTopWithCount (1);
			//最后一个都会是该面板，
			GameObject bgGameObject = mainMenu.mStack [mainMenu.mStack.Count - 1];
			bgGameObject.SetActiveRecursively (true);
			bgGameObject.transform.localPosition = new Vector3 (0, bgGameObject.transform.localPosition.y, bgGameObject.transform.localPosition.z);
		}

	}
	
	void LoadMonsterInfo (Monster monster)
	{
		// A null monster logs an error and leaves every label as it was.
		if (monster == null) {
			Debug.LogError ("monster is null");
			return;
		}
		// Atlas path and sprite name both come from the class id: ClassId 12 gives
		// "Images/Detail/Detail_12 Atlas" and sprite "detail_12".
		string altasString = "Images/Detail/Detail_" + monster.MonsterClass.ClassId + " Atlas";
		string monsterDetailStr = "detail_" + monster.MonsterClass.ClassId;
		if (null != monsterDetail) {
			Destroy (monsterDetail.gameObject);
		}
		detailAtlas = Resources.Load (altasString, typeof(UIAtlas)) as UIAtlas;
		monsterDetail = NGUITools.AddSprite (gameObject, detailAtlas, monsterDetailStr);
		// The sprite is anchored at its bottom edge, placed 100 units below center and sized to
		// its texture.
		monsterDetail.pivot = UIWidget.Pivot.Bottom;
		monsterDetail.transform.localPosition = new Vector3 (0, -100, 0);
		monsterDetail.MakePixelPerfect();
		
		//HP
		TweenColor tweener = null;
		
		hpLabel.text = string.Empty + monster.BaseHp;
		// Alpha and color are reset because a loop for a previous monster may have left the label
		// faded or green.
		hpLabel.alpha = 1;
		hpLabel.color = Color.white;
		// With a bonus, the blink loop starts on the base value; showHpPlus false makes the first
		// swap at zero alpha show the bonus. Without one, any TweenColor left running is disabled
		// so the label stays still.
		if (monster.HpPlus > 0) {
			showHpPlus = false;
			ChangeHpLabel ();
		} else {
			tweener = hpLabel.GetComponent<TweenColor> ();
			if (null != tweener) {
				tweener.enabled = false;
			}
		}
		
		// The separate plus label shows HpPlus, e.g. 35 gives "+35", or stays empty at 0 or below.
		// The blinking label uses HpPlusPoint instead.
		if (monster.HpPlus > 0) {
			hpPlusLabel.text = "+" + monster.HpPlus;
		} else {
			hpPlusLabel.text = string.Empty;
		}
		
		
		//Attack
		attackLabel.text = string.Empty + monster.BaseDp;
		attackLabel.alpha = 1;
		attackLabel.color = Color.white;
		// Same pattern as HP, with DpPlus gating the loop and DpPlusPoint shown inside it.
		if (monster.DpPlus > 0) {
			showAttackPlus = false;
			ChangeAttackLabel ();
		} else {
			
			tweener = attackLabel.GetComponent<TweenColor> ();
			if (null != tweener) {
				tweener.enabled = false;
			}
		}
		if (monster.DpPlus > 0) {
			attackPlusLabel.text = "+" + monster.DpPlus;
		} else {
			attackPlusLabel.text = string.Empty;
		}
		
		
		//Recover
		recoverLabel.text = string.Empty + monster.BaseRp;
		recoverLabel.alpha = 1;
		recoverLabel.color = Color.white;
		// Same pattern again, with RpPlus gating the loop and RpPlusPoint shown inside it.
		if (monster.RpPlus > 0) {
			showRecoverPlus = false;
			ChangeRecoverLabel ();
		} else {
			tweener = recoverLabel.GetComponent<TweenColor> ();
			if (null != tweener) {
				tweener.enabled = false;
			}
		}
		if (monster.RpPlus > 0) {
			recoverPlusLabel.text = "+" + monster.RpPlus;
		} else {
			recoverPlusLabel.text = string.Empty;
		}
		
		//Rank
		rankLabel.text = string.Empty + monster.Rank;
		maxRankLabel.text = string.Empty + monster.MonsterClass.MaxRank;
		
		//LeaderSkill
		Skill leaderSkill = monster.LeaderSkill;
		// A missing leader skill shows a "none" label; otherwise the name is wrapped in NGUI color
		// tags, where [-] ends the color.
		if (leaderSkill == null) {
			leaderSkillLabel.text = "队长技：无";
			leaderSkillDescLabel.text = string.Empty;
		} else {
			leaderSkillLabel.text = "队长技：[1CDCF9]" + leaderSkill.SkillClass.ClassName + "[-]";
			leaderSkillDescLabel.text = string.IsNullOrEmpty (leaderSkill.SkillClass.Description) ? string.Empty : leaderSkill.SkillClass.Description;
		}
		
		
		//Skill
		Skill skill = monster.Skill;
		if (skill == null) {
			skillLabel.text = "技能：无";
			skillDescLabel.text = string.Empty;
			skillLevelLabel.text = string.Empty;
		} else {
			skillLabel.text = "技能：[AFE13C]" + skill.SkillClass.ClassName + "[-]";
			skillDescLabel.text = string.IsNullOrEmpty (skill.SkillClass.Description) ? string.Empty : skill.SkillClass.Description;
			//回合数：
			if (skill.IsMaxRank) {
				skillLevelLabel.text = "Lv.最大 回合数：" + skill.Cd;
			} else {
				skillLevelLabel.text = "Lv." + skill.Rank + " 回合数：" + skill.Cd;
			}
		}
		
		
		//Cast
		castLabel.text = "耗统御：" + monster.MonsterClass.Cost;
		
		
		//Exp
		expLabel.text = string.Empty + (monster.CurrentRankUpExp - monster.CurrentRankExp);
		expLabel.alpha = 1;
		expTitleLabel.alpha = 1;
		Debug.Log ("monster.CurrentRankUpExp = " + monster.CurrentRankUpExp);
		// The fill is current over needed, so 250 of 1000 gives 0.25. The float cast makes the
		// division floating point rather than integer.
		expSlider.sliderValue = (float)monster.CurrentRankExp / monster.CurrentRankUpExp;
		
		//Desc
		descLabel.text = string.IsNullOrEmpty (monster.MonsterClass.TypeName) ? string.Empty : monster.MonsterClass.TypeName;
		
		
		// Number, name and rarity are stored in HWPassValue first, so they are in place when
		// CharacterDetailsTool.AddLabel and AddRare run on this object 0.2 s later.
		HWPassValue.SetKeyAndValue ("detail_no", "No." + monster.MonsterClass.ClassId);
		HWPassValue.SetKeyAndValue ("detail_name", monster.MonsterClass.ClassName);
		HWPassValue.SetKeyAndInt ("detail_rare", (int)monster.MonsterClass.Rare);
		
		HWAnimationTools.DelayTimeToCall (gameObject, 0.2f, CharacterDetailsTool.AddLabel);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.2f, CharacterDetailsTool.AddRare);
		
		//添加头像
		headSprite.SetHead_Monster (monster);
		//添加头像背景
		switch (monster.MonsterClass.Rare) {
		// Rarities Three to Six each get their own background at half alpha; any other rarity
		// falls to the plain background at full alpha.
		case MonsterRare.Three:
			//金卡
			headBgSprite.spriteName = "head_bg_3";
			headBgSprite.alpha = 0.5f;
			break;
		case MonsterRare.Four:
			//金卡
			headBgSprite.spriteName = "head_bg_4";
			headBgSprite.alpha = 0.5f;
			break;      
			
		case MonsterRare.Five:
			//金卡
			headBgSprite.spriteName = "head_bg_5";
			headBgSprite.alpha = 0.5f;
			break; 
		case MonsterRare.Six:
			//金卡
			headBgSprite.spriteName = "head_bg_6";
			headBgSprite.alpha = 0.5f;
			break; 

		default:
			//白卡  
			headBgSprite.spriteName = "head_bg";
			headBgSprite.alpha = 1;
			break;		
			
		}			
	}
	
	/// <summary>
	/// One step of the HP blink loop, called once from LoadMonsterInfo and then by each finished
	/// tween. Every call tweens alpha to its opposite over 0.5 s after a 2 s delay. A call that
	/// finds alpha at 0 swaps text and color while the label is invisible. The cycle runs: base
	/// shown, fade out, swap to green bonus, fade in, fade out, swap back.
	/// </summary>
	void ChangeHpLabel ()
	{
		float alphaValue = hpLabel.alpha;
		TweenColor tweener = hpLabel.GetComponent<TweenColor> ();
		// The running tween is stopped before the next one begins.
		if (null != tweener) {
			tweener.enabled = false;
		}
		// Alpha is exactly 0 only after a finished fade-out. On the first call alpha was just set
		// to 1, so no swap happens.
		if (alphaValue == 0) {
			showHpPlus = !showHpPlus;
			if (showHpPlus) {
				hpLabel.text = "+" + curMonster.HpPlusPoint;		
				hpLabel.color = new Color (0, 1, 0);
			} else {
				hpLabel.text = string.Empty + curMonster.BaseHp;
				hpLabel.color = Color.white;
			}
		}
		
		// The target alpha is 1 minus the current alpha, so calls alternate fade-out and fade-in.
		// callWhenFinished names this method on this object, which keeps the loop going.
		TweenColor ta = TweenColor.Begin (hpLabel.gameObject, 0.5f, new Color (hpLabel.color.r, hpLabel.color.g, hpLabel.color.b, 1 - hpLabel.color.a));
		ta.method = UITweener.Method.Linear;
		ta.style = UITweener.Style.Once;
		ta.eventReceiver = this.gameObject;
		ta.delay = 2;
		ta.callWhenFinished = "ChangeHpLabel";
	}
	
	/// <summary>
	/// Same loop as ChangeHpLabel for the attack label, swapping between BaseDp and DpPlusPoint.
	/// </summary>
	void ChangeAttackLabel ()
	{
		float alphaValue = attackLabel.alpha;
		TweenColor tweener = attackLabel.GetComponent<TweenColor> ();
		if (null != tweener) {
			tweener.enabled = false;
		}
		if (alphaValue == 0) {
			showAttackPlus = !showAttackPlus;
			if (showAttackPlus) {
				attackLabel.text = "+" + curMonster.DpPlusPoint;		
				attackLabel.color = new Color (0, 1, 0);
			} else {
				attackLabel.text = string.Empty + curMonster.BaseDp;
				attackLabel.color = Color.white;
			}
		}
		
		TweenColor ta = TweenColor.Begin (attackLabel.gameObject, 0.5f, new Color (attackLabel.color.r, attackLabel.color.g, attackLabel.color.b, 1 - attackLabel.color.a));
		ta.method = UITweener.Method.Linear;
		ta.style = UITweener.Style.Once;
		ta.eventReceiver = this.gameObject;
		ta.delay = 2;
		ta.callWhenFinished = "ChangeAttackLabel";
	}
	
	/// <summary>
	/// Same loop as ChangeHpLabel for the recover label, swapping between BaseRp and RpPlusPoint.
	/// </summary>
	void ChangeRecoverLabel ()
	{
		float alphaValue = recoverLabel.alpha;
		TweenColor tweener = recoverLabel.GetComponent<TweenColor> ();
		if (null != tweener) {
			tweener.enabled = false;
		}
		if (alphaValue == 0) {
			showRecoverPlus = !showRecoverPlus;
			if (showRecoverPlus) {
				recoverLabel.text = "+" + curMonster.RpPlusPoint;		
				recoverLabel.color = new Color (0, 1, 0);
			} else {
				recoverLabel.text = string.Empty + curMonster.BaseRp;
				recoverLabel.color = Color.white;
			}
		}
		
		TweenColor ta = TweenColor.Begin (recoverLabel.gameObject, 0.5f, new Color (recoverLabel.color.r, recoverLabel.color.g, recoverLabel.color.b, 1 - recoverLabel.color.a));
		ta.method = UITweener.Method.Linear;
		ta.style = UITweener.Style.Once;
		ta.eventReceiver = this.gameObject;
		ta.delay = 2;
		ta.callWhenFinished = "ChangeRecoverLabel";
	}
	
	
}
