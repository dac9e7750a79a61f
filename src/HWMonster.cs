/*
 * Shows one battle monster in an NGUI scene: it builds the monster sprite, sizes the HP bar and
 * frame from that sprite's pixel scale, places the round counter and status icons, and keeps them
 * in step with the BattleMonster it holds. Calls must follow an order: set the monster property,
 * then call setup, then setupRoundLabelHeight, because each step reads what the one before it
 * stored. Damage numbers, dropped gourds and coin boxes, particles and the attack power ball are
 * created as clones and moved by HWTransform tweens. Those tweens call back into methods here by
 * name, such as _removeBloodLabel or the looping status-icon pulses. A click asks the shared
 * HWColorBallBoard to mark this monster as the aim or to cancel it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HWMonster : MonoBehaviour
{
	public UILabel roundLabel;
	public UILabel roundNumLabel;
	/// <summary>
	/// Highlighted copy of the round number, drawn over roundNumLabel; _flashRound shows it and
	/// pulses its colour only when 3 or fewer rounds are left.
	/// </summary>
	public UILabel roundNumHLLabel;
	public UILabel nameLabel;
	/// <summary>
	/// sliderValue holds the HP fraction that refreshBlood sets.
	/// </summary>
	public UISlider progressBar;
	public UILabel bloodLabel;
	public UISprite gourdSprite;
	public UISprite coinBoxSprite;
	public UISprite progressFrame;
	public UIFilledSprite bloodRed;
	/// <summary>
	/// Each status icon pairs with a label; _resetStat hides them all, and statCheck shows and
	/// stacks the ones whose effects are active.
	/// </summary>
	public UILabel antiShieldLabel;
	public UISprite antiShield;
	
	public UILabel poisonLabel;
	public UISprite poison;
	
	public UILabel timeLimitedLabel;
	public UISprite timeLimited;
	
	public UILabel angryLabel;
	public UISprite angry;
	
	public UILabel immuneAbnormalLabel;
	public UISprite immuneAbnormal;

	public UISprite shadow;
	/// <summary>
	/// The alpha of aim1 and aim2 is the aim state itself; isAim reads only aim1.
	/// </summary>
	public UISprite aim1;
	public UISprite aim2;
	
	/// <summary>
	/// Particle prefabs cloned by showSkillLight and showExpLight.
	/// </summary>
	public GameObject particleRecover;
	public GameObject particleExp_r;
	public GameObject particleExp_g;
	public GameObject particleExp_b;
	public GameObject particleExp_l;
	public GameObject particleExp_d;
	
	AudioClip _sfxProBlood;
	
	BattleMonster _monster;
	/// <summary>
	/// Set through leftRound, or by statCheck from the monster's CurrentCd.
	/// </summary>
	int _leftRound;
	
	/// <summary>
	/// Written only from outside through currentHp; refreshBlood reads it but never changes it.
	/// </summary>
	int _currentHp;
	
	bool _isDead;
	
	UISprite _monsterSprite;
	
	HWColorBallBoard _board;
	
	UISprite gourd;
	UISprite gourdShadow;
	
	float _explodeY;
	
	AudioClip _sfxDropCoinBox;
	
	System.Object _lock = new System.Object();
	
	/// <summary>
	/// Used as the x coordinate of the round labels and the status column, computed in
	/// setupRoundLabelHeight.
	/// </summary>
	float _statOffsetY;
	
	/// <summary>
	/// The clamped height from setupRoundLabelHeight, where statCheck starts stacking icons
	/// downward.
	/// </summary>
	float _statHeight;
	
	void OnEnable()
	{
		_sfxProBlood=Resources.Load("Sounds/充血条声") as AudioClip;
	}
	
	/// <summary>
	/// Reads _monster, so the monster property must be set first; monsterId picks both the atlas
	/// path and the sprite name.
	/// </summary>
	public void setup(int monsterId)
	{
		_sfxDropCoinBox=Resources.Load("Sounds/foot_left") as AudioClip;
		
		// The name is "blood_" plus the integer value of the main element enum.
		bloodRed.spriteName="blood_"+(int)_monster.MonsterClass.MainEp;
		
		UIAtlas monsterAtlas =Resources.Load("Images/Detail/Detail_"+monsterId+" Atlas",typeof(UIAtlas)) as UIAtlas;
		
		// MakePixelPerfect sets localScale to the sprite's pixel size, so later uses of
		// localScale.x and .y are its width and height in pixels.
		_monsterSprite=NGUITools.AddSprite(gameObject,monsterAtlas,"detail_"+monsterId);
		_monsterSprite.MakePixelPerfect();
		// With a bottom pivot, localPosition.y is the sprite's base; each shape lifts it by its
		// own amount, and shapes not listed keep the default position.
		_monsterSprite.pivot=UIWidget.Pivot.Bottom;
		switch(_monster.MonsterClass.Shape)
		{
			case MonsterShape.One:
				_monsterSprite.transform.localPosition=new Vector3(0,-55,1);
				break;
			case MonsterShape.Two:
				_monsterSprite.transform.localPosition=new Vector3(0,8,1);
				break;
			case MonsterShape.Three:
				_monsterSprite.transform.localPosition=new Vector3(0,8,1);
				break;
			case MonsterShape.Four:
				_monsterSprite.transform.localPosition=new Vector3(0,15,1);
				break;
			case MonsterShape.Five:
				_monsterSprite.transform.localPosition=new Vector3(0,22,1);
				break;
			case MonsterShape.Six:
				_monsterSprite.transform.localPosition=new Vector3(0,25,1);
				break;
			default:
				break;
		}

		// The bar ends up 36 px narrower than the sprite. Example: sprite 200 wide and fullSize.x
		// 100 give a scale of 1.64, so the bar is 164 wide.
		progressBar.transform.localScale=new Vector3((_monsterSprite.transform.localScale.x-36)/progressBar.fullSize.x,1,progressBar.transform.localScale.z);
		
		// Moving the left edge back by half the scaled width centres the bar: -(100*1.64/2) = -82.
		progressBar.transform.localPosition=new Vector3(-(progressBar.fullSize.x*progressBar.transform.localScale.x/2),26,0);
		
		// The frame is 20 px narrower than the sprite, so it is 16 px wider than the bar.
		progressFrame.transform.localScale=new Vector3(_monsterSprite.transform.localScale.x-20,progressFrame.transform.localScale.y,progressFrame.transform.localScale.z);
		
		progressFrame.transform.localPosition=new Vector3(0,25,0);
		
		// The highlight label stays invisible and inactive until _flashRound turns it on.
		roundNumHLLabel.color=Color.clear;
		
		NGUITools.SetActive(roundNumHLLabel.gameObject,false);
		
		// With a bottom pivot, base y plus half the height puts both aim markers at the sprite's
		// vertical middle.
		aim1.transform.localPosition=new Vector3(0,_monsterSprite.transform.localPosition.y+_monsterSprite.transform.localScale.y/2,0);
		aim2.transform.localPosition=new Vector3(0,_monsterSprite.transform.localPosition.y+_monsterSprite.transform.localScale.y/2,0);
	}
	
	/// <summary>
	/// Needs the sprite from setup. The label is pivoted bottom-right and the number bottom-left at
	/// the same point, so the two texts meet at _statOffsetY.
	/// </summary>
	public void setupRoundLabelHeight(float height)
	{
		roundLabel.pivot=UIWidget.Pivot.BottomRight;
		roundLabel.text="回合 ";
		// Caps the height, so an input of 300 becomes 215.
		if(height>215)
		{
			height=215;
		}
		// Example: a sprite 200 wide gives -100+45 = -55.
		_statOffsetY=-_monsterSprite.transform.localScale.x/2+45;
		
		roundLabel.transform.localPosition=new Vector3(_statOffsetY,height,-1);
		
		roundNumLabel.pivot=UIWidget.Pivot.BottomLeft;		
		roundNumLabel.transform.localPosition=new Vector3(_statOffsetY,height,-1);	
		
		roundNumHLLabel.pivot=UIWidget.Pivot.BottomLeft;		
		roundNumHLLabel.transform.localPosition=new Vector3(_statOffsetY,height,-1);
		
		_statHeight=height;
		
		// Every icon is anchored top-right 7 px left of the column and every label top-left at the
		// column, so all start in one spot until statCheck moves them.
		antiShield.pivot=UIWidget.Pivot.TopRight;
		
		antiShield.transform.localPosition=new Vector3(_statOffsetY-7,height-1,-1);
		antiShield.transform.localScale=new Vector3(40,40,1);
			
		antiShieldLabel.pivot=UIWidget.Pivot.TopLeft;
		antiShieldLabel.transform.localPosition=new Vector3(_statOffsetY,height-5,-1);
		antiShieldLabel.color=new Color(255,0,241,255);
		
		poison.pivot=UIWidget.Pivot.TopRight;
		poison.transform.localPosition=new Vector3(_statOffsetY-7,height-1,-1);
		poison.transform.localScale=new Vector3(40,40,1);
			
		poisonLabel.pivot=UIWidget.Pivot.TopLeft;
		poisonLabel.transform.localPosition=new Vector3(_statOffsetY,height-5,-1);
		
		timeLimited.pivot=UIWidget.Pivot.TopRight;
		timeLimited.transform.localPosition=new Vector3(_statOffsetY-7,height-1,-1);
		timeLimited.transform.localScale=new Vector3(40,40,1);
			
		timeLimitedLabel.pivot=UIWidget.Pivot.TopLeft;
		timeLimitedLabel.transform.localPosition=new Vector3(_statOffsetY,height-5,-1);
		
		angry.pivot=UIWidget.Pivot.TopRight;
		angry.transform.localPosition=new Vector3(_statOffsetY-7,height-1,-1);
		angry.transform.localScale=new Vector3(40,40,1);
			
		angryLabel.pivot=UIWidget.Pivot.TopLeft;
		angryLabel.transform.localPosition=new Vector3(_statOffsetY,height-5,-1);
		
		immuneAbnormal.pivot=UIWidget.Pivot.TopRight;
		immuneAbnormal.transform.localPosition=new Vector3(_statOffsetY-7,height-1,-1);
		immuneAbnormal.transform.localScale=new Vector3(40,40,1);
			
		immuneAbnormalLabel.pivot=UIWidget.Pivot.TopLeft;
		immuneAbnormalLabel.transform.localPosition=new Vector3(_statOffsetY,height-5,-1);
		
		// Only shapes One to Three show a name; every other shape gets an empty name.
		if(_monster.MonsterClass.Shape==MonsterShape.One||_monster.MonsterClass.Shape==MonsterShape.Two||_monster.MonsterClass.Shape==MonsterShape.Three)
		{
			nameLabel.text=_monster.MonsterClass.ClassName;
		}
		else
		{
			nameLabel.text=string.Empty;
		}
		nameLabel.pivot=UIWidget.Pivot.Right;
		// The name is right-aligned at the sprite's right edge, at mid-height.
		nameLabel.transform.localPosition=new Vector3(_monsterSprite.transform.localScale.x/2,_monsterSprite.transform.localPosition.y+_monsterSprite.transform.localScale.y/2,-1);
	}
	
	/// <summary>
	/// Returns null when DropClassId is 0 or less. Otherwise it spawns a gourd above the sprite and
	/// tweens it down over 0.3 s to 38 px plus half its height above the monster.
	/// </summary>
	public UISprite dropGourd()
	{
		if(_monster.DropClassId<=0)
		{
			return null;
		}
		gourd=(UISprite)Instantiate(gourdSprite);
		int level=(int)_monster.MonsterClass.Rare;
		if(level>5)
		{
			level=5;
		}
		// Rarity picks the sprite and is capped at 5: rarity 3 gives "gourd0003", and rarity 7
		// gives "gourd0005".
		gourd.spriteName="gourd000"+level;
		gourd.MakePixelPerfect();
		gourd.transform.transform.parent=transform.parent;
		gourd.pivot=UIWidget.Pivot.Center;
		gourd.transform.localScale=new Vector3(44,75,1);
		// Start height is half the sprite height + 18 + 37.5, which is half of the gourd's 75 px
		// height.
		gourd.transform.localPosition=transform.localPosition+new Vector3(0,_monsterSprite.transform.localScale.y/2+18+gourd.transform.localScale.y/2,0);
		
		HWBattleGourd battleGourd=gourd.GetComponent<HWBattleGourd>();
		battleGourd.DropClassId=_monster.DropClassId;
		battleGourd.DropRank=_monster.DropRank;
		// The plugin is added only when TotalDropPlus is positive.
		if(_monster.TotalDropPlus>0)
		{
			GourdPlugin.AddPlugin(gourd.gameObject);
		}
		// The shadow sits 28 px above the monster's origin, and the gourd component keeps it in
		// Shadow.
		gourdShadow=(UISprite)Instantiate(shadow);
		gourdShadow.transform.transform.parent=transform.parent;
		gourdShadow.pivot=UIWidget.Pivot.Bottom;
		gourdShadow.transform.localScale=new Vector3(56,19,1);
		gourdShadow.transform.localPosition=transform.localPosition+new Vector3(0,28,0);
		battleGourd.Shadow=gourdShadow;

	    // The tween names _shakeGourd as its callback, but that method has an empty body.
	    HWTransform.transformPosition(gourd.gameObject,0.3f,transform.localPosition+new Vector3(0,38+gourd.transform.localScale.y/2,0),UITweener.Style.Once,UITweener.Method.EaseOut,"_shakeGourd",gameObject);
		
		return gourd;
	}
	
	/// <summary>
	/// Unlike dropGourd, this always spawns; there is no drop check. The box falls over 0.1 s from
	/// the sprite's mid-height to 30 px above the monster, then _soundForDropCoinBox plays the clip
	/// that setup loaded.
	/// </summary>
	public UISprite dropCoinBox()
	{
		UISprite coinBox=(UISprite)Instantiate(coinBoxSprite);
		coinBox.pivot=UIWidget.Pivot.Bottom;
		coinBox.transform.transform.parent=transform.parent;
		coinBox.transform.localScale=new Vector3(79.2f,69.6f,1);
		coinBox.transform.localPosition=transform.localPosition+new Vector3(0,_monsterSprite.transform.localScale.y/2,0);
		
	    HWTransform.transformPosition(coinBox.gameObject,0.1f,transform.localPosition+new Vector3(0,30,0),UITweener.Style.Once,UITweener.Method.EaseOut,"_soundForDropCoinBox",gameObject);

		HWCoinBox hwCoinBox=coinBox.GetComponent<HWCoinBox>();
		
		UISprite coinBoxShadow=(UISprite)Instantiate(shadow);
		coinBoxShadow.transform.transform.parent=transform.parent;
		coinBoxShadow.pivot=UIWidget.Pivot.Bottom;
		coinBoxShadow.transform.localScale=new Vector3(56,19,1);
		coinBoxShadow.transform.localPosition=transform.localPosition+new Vector3(0,28,0);
		hwCoinBox.Shadow=coinBoxShadow;
		return coinBox;
	}
	
	void _soundForDropCoinBox()
	{
		HWTools.PlaySound(_sfxDropCoinBox,false);
	}
	
	void _shakeGourd()
	{
	}
	
	/// <summary>
	/// Must be assigned before setup, setupRoundLabelHeight or any method that reads the monster
	/// class.
	/// </summary>
	public BattleMonster monster{
		get{
			return _monster;
		}
		set{
			_monster=value;
		}
	}
	
	public HWColorBallBoard board{
		get{
			return _board;
		}
		set{
			_board=value;
		}
	}
	
	public ElementProperty monsterType{
		get{
			return _monster.MonsterClass.MainEp;
		}
	}
	
	public UISprite monsterSprite{
		get{
			return _monsterSprite;
		}
		set{
			_monsterSprite=value;
		}
	}
	
	public float explodeY{
		get{
			return _explodeY;
		}
		set{
			_explodeY=value;
		}
	}
	
	/// <summary>
	/// refreshBlood sizes the bar from this value, so callers set it before calling refreshBlood.
	/// </summary>
	public int currentHp{
		get{
			return _currentHp;
		}
		set{
			_currentHp=value;
		}
	}
	
	public bool isDead{
		get{
			return _isDead;
		}
		set{
			_isDead=value;
		}
	}
	/// <summary>
	/// Setting this refreshes the main number, clears the highlight text, and lets _flashRound
	/// decide whether to show the highlight.
	/// </summary>
	public int leftRound{
		get{
			return _leftRound;
		}
		set{
			_leftRound=value;
			roundNumLabel.text=_leftRound+string.Empty;
			roundNumHLLabel.text=string.Empty;
			
			_flashRound();
		}
	}
	
	public int baseAttackPower{
		get{
			return _monster.TotalDp;
		}
	}
	
	/// <summary>
	/// Tween callback from refreshBlood; obj is the floating label. It fades the label's alpha to
	/// 0.9 over 0.7 s, then hands it to the board's _removeGameObjectByComponent.
	/// </summary>
	void _removeBloodLabel(UnityEngine.Object obj)
	{
		UILabel label=((Component)obj).gameObject.GetComponent<UILabel>();
		HWTransform.transformColor(label.gameObject,0.7f,new Color(label.color.r,label.color.g,label.color.b,0.9f),UITweener.Style.Once,UITweener.Method.Linear,"_removeGameObjectByComponent",_board.gameObject);
	}
	
	/// <summary>
	/// Hides every icon, then collects the distinct effects of the received skills in first-seen
	/// order. Visible icons stack down from _statHeight, 42 px apart (a scale of 40 plus 2).
	/// Example: poison then angry puts poison at height-1 and angry at height-43.
	/// </summary>
	public void statCheck()
	{
		_resetStat();
		IList<BattleSkill> skillList=_monster.ReceivedBattleSkills;
		// With no received skills, every icon stays hidden after the reset.
		if(skillList.Count==0)
		{
			return;
		}
		
		float currentOffsetY=_statHeight;
		
		// The list works as a set: Contains keeps one entry per effect even when several skills
		// share it.
		IList<SkillEffect> effectSet=new List<SkillEffect>();
		
		foreach(BattleSkill skill in skillList)
		{
			if(!effectSet.Contains(skill.Skill.SkillClass.Effect))
			{
				effectSet.Add(skill.Skill.SkillClass.Effect);
			}
		}
		
		for(int i=0;i<effectSet.Count;i++)
		{
			SkillEffect effect=effectSet[i];
			switch(effect)
			{
				case SkillEffect.AntiShield_Null_Null:
					antiShield.transform.localPosition=new Vector3(_statOffsetY-7,currentOffsetY-1,-1);
					antiShieldLabel.transform.localPosition=new Vector3(_statOffsetY,currentOffsetY-5,-1);
					antiShield.alpha=1;
					// The label shows AntiShieldSkill.CurrentCd, while _antiShieldCheck reads
					// AntiShieldSkill.Skill.CurrentCd.
					antiShieldLabel.text=_monster.AntiShieldSkill.CurrentCd+string.Empty;
					currentOffsetY-=antiShield.transform.localScale.y+2;
					break;
				case SkillEffect.Poison_Null_SeriesDamage:
					poison.transform.localPosition=new Vector3(_statOffsetY-7,currentOffsetY-1,-1);
					poison.alpha=1;
					currentOffsetY-=poison.transform.localScale.y+2;
					break;
				case SkillEffect.DiamondFreese_Moving_EnhanceDamage:
					angry.transform.localPosition=new Vector3(_statOffsetY-7,currentOffsetY-1,-1);
					angry.alpha=1;
					currentOffsetY-=angry.transform.localScale.y+2;
					break;
				case SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal:
					immuneAbnormal.transform.localPosition=new Vector3(_statOffsetY-7,currentOffsetY-1,-1);
					immuneAbnormal.alpha=1;
					currentOffsetY-=immuneAbnormal.transform.localScale.y+2;
					break;
				case SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond:
					timeLimited.transform.localPosition=new Vector3(_statOffsetY-7,currentOffsetY-1,-1);
					timeLimited.alpha=1;
					currentOffsetY-=timeLimited.transform.localScale.y+2;
				
					// This effect also resyncs the round counter from the monster's CurrentCd by
					// writing the field directly, then repeats the leftRound setter's work by
					// hand.
					_leftRound=_monster.CurrentCd;
					roundNumLabel.text=_leftRound+string.Empty;
					roundNumHLLabel.text=string.Empty;
			
					_flashRound();
				
					Debug.Log("timeLimited.transform.localPosition = " + timeLimited.transform.localPosition.y+"   ");
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets alpha to 0 and clears the text only; positions stay where they were last put.
	/// </summary>
	void _resetStat()
	{
		antiShield.alpha=0;
		antiShieldLabel.text=string.Empty;
		
		poison.alpha=0;
		poisonLabel.text=string.Empty;
		
		timeLimited.alpha=0;
		timeLimitedLabel.text=string.Empty;
		
		angry.alpha=0;
		angryLabel.text=string.Empty;
		
		immuneAbnormal.alpha=0;
		immuneAbnormalLabel.text=string.Empty;
	}
	/// <summary>
	/// When the monster has an anti-shield skill, the icon fades in over 0.2 s unless it is fully
	/// visible. Otherwise it fades out only if alpha is at least 0.9.
	/// </summary>
	void _antiShieldCheck()
	{
		if(_monster.AntiShieldSkill!=null)
		{
			if(antiShield.alpha<1)
				HWTransform.transformColor(antiShield.gameObject,0.2f,new Color(1,1,1,1),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			antiShieldLabel.text=_monster.AntiShieldSkill.Skill.CurrentCd+string.Empty;
		}
		else
		{
			if(antiShield.alpha>=0.9f)
				HWTransform.transformColor(antiShield.gameObject,0.2f,new Color(0,0,0,0),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			antiShieldLabel.text=string.Empty;
		}
	}
	
	/// <summary>
	/// Called with null, it grows the icon 1.2x over 0.2 s and names itself as the callback. Called
	/// with a non-null object, it scales back to 40x40, so one round trip from 40 goes 48 and back.
	/// </summary>
	public void angryEffect(UnityEngine.Object obj = null)
	{
		if(obj!=null)
		{
			HWTransform.transformScale(angry.gameObject,0.2f,new Vector3(40,40,angry.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			return;
		}

		HWTransform.transformScale(angry.gameObject,0.2f,new Vector3(angry.transform.localScale.x*1.2f,angry.transform.localScale.y*1.2f,angry.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,"angryEffect",gameObject);
	}
	
	/// <summary>
	/// Resets to 40 before growing, so each pulse runs from 40 to 48 even if an earlier pulse was
	/// left midway.
	/// </summary>
	public void immuneAbnormalEffect(UnityEngine.Object obj)
	{
		if(obj!=null)
		{
			HWTransform.transformScale(immuneAbnormal.gameObject,0.2f,new Vector3(40,40,immuneAbnormal.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			return;
		}
		
		immuneAbnormal.transform.localScale=new Vector3(40,40,immuneAbnormal.transform.localScale.z);
		HWTransform.transformScale(immuneAbnormal.gameObject,0.2f,new Vector3(immuneAbnormal.transform.localScale.x*1.2f,immuneAbnormal.transform.localScale.y*1.2f,immuneAbnormal.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,"immuneAbnormalEffect",gameObject);
	}
	
	public void poisonEffect(UnityEngine.Object obj = null)
	{
		if(obj!=null)
		{
		    HWTransform.transformScale(poison.gameObject,0.2f,new Vector3(40,40,poison.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			return;
		}
		
		HWTransform.transformScale(poison.gameObject,0.2f,new Vector3(poison.transform.localScale.x*1.2f,poison.transform.localScale.y*1.2f,poison.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,"poisonEffect",gameObject);
	}

	/// <summary>
	/// Destroys any running TweenScale on the icon and the label, then resets them to 40 and 26 and
	/// grows them 1.5x over 0.1 s, to 60 and 39. Only the label's tween calls back, and that call
	/// scales both back down.
	/// </summary>
	public void antiShieldEffect(UnityEngine.Object obj)
	{
		if(obj!=null)
		{
		    HWTransform.transformScale(antiShield.gameObject,0.1f,new Vector3(40,40,antiShield.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			HWTransform.transformScale(antiShieldLabel.gameObject,0.1f,new Vector3(26,26,antiShieldLabel.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
			return;
		}
		
		TweenScale tweenScale=antiShield.GetComponent<TweenScale>();
		if(tweenScale!=null)
		{
			UnityEngine.Object.Destroy(tweenScale);
		}
		
		antiShield.transform.localScale=new Vector3(40,40,antiShield.transform.localScale.z);
		
		
		tweenScale=antiShieldLabel.GetComponent<TweenScale>();
		if(tweenScale!=null)
		{
			UnityEngine.Object.Destroy(tweenScale);
		}
		antiShieldLabel.transform.localScale=new Vector3(26,26,antiShieldLabel.transform.localScale.z);
		
		HWTransform.transformScale(antiShield.gameObject,0.1f,new Vector3(antiShield.transform.localScale.x*1.5f,antiShield.transform.localScale.y*1.5f,antiShield.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
		HWTransform.transformScale(antiShieldLabel.gameObject,0.1f,new Vector3(antiShieldLabel.transform.localScale.x*1.5f,antiShieldLabel.transform.localScale.y*1.5f,antiShieldLabel.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,"antiShieldEffect",gameObject);
	}
	
	/// <summary>
	/// Sets the bar to currentHp/MaxHp and returns _currentHp unchanged. A floating number appears
	/// only when receivePower is 0 or less, or when isProSkill is set.
	/// </summary>
	public int refreshBlood(int receivePower,BattleMonster attackHero=null,bool isProSkill=false,bool isSlave=false)
	{
		lock(_lock)
		{
			float percentage=1f * _currentHp/_monster.MaxHp ;
			
			// For shapes Four to Six, a nonzero fraction below 0.1 is raised to 0.1, so 5/100
			// shows as 0.1; 0 stays 0.
			if(_monster.MonsterClass.Shape==MonsterShape.Six||_monster.MonsterClass.Shape==MonsterShape.Five||_monster.MonsterClass.Shape==MonsterShape.Four)
			{
				if(percentage<0.1f&&percentage>0)
				{
					percentage=0.1f;
				}
			}
			
			progressBar.sliderValue=percentage;
		
			if(receivePower<=0 || isProSkill)
			{
				
				UILabel lable=(UILabel)Instantiate(bloodLabel);
			
				lable.pivot=UIWidget.Pivot.Center;
				
				lable.transform.parent=transform.parent;
				lable.transform.localPosition=new Vector3(transform.localPosition.x, transform.localPosition.y+_monsterSprite.transform.localScale.y/2+25,-9);
				lable.transform.localScale=new Vector3(28,28,1);
				// Colour choice: with no attacker, the monster's own main element; with isSlave,
				// the attacker's secondary element; otherwise, the attacker's main element.
				if(attackHero==null)
				{
					lable.color=_getBloodLabelColor(_monster.MonsterClass.MainEp);
				}
				else if(isSlave)
				{
					lable.color=_getBloodLabelColor(attackHero.MonsterClass.SecondaryEp);
				}
				else
				{
					lable.color=_getBloodLabelColor(attackHero.MonsterClass.MainEp);
				}
				lable.effectStyle=UILabel.Effect.Outline;
				
				float posChangeX=0;
				float posChangeY=0;
				
				// A value of 0 or less is shown as it is, for example "-120". Random.Range(1,11)
				// returns 1 to 10, so each axis has an even chance of going negative. The distance
				// ranges from 10 to a quarter of the sprite size, so a sprite 200 wide drifts 10
				// to 50 px.
				if(receivePower<=0)
				{
					lable.text=receivePower+string.Empty;
					
					posChangeX=(UnityEngine.Random.Range(1,11)<=5? -1 : 1)* UnityEngine.Random.Range(10f,(int)_monsterSprite.transform.localScale.x/4f);
					posChangeY=(UnityEngine.Random.Range(1,11)<=5? -1 : 1)* UnityEngine.Random.Range(10f,(int)_monsterSprite.transform.localScale.y/4f);
					
				}
				else
				{
					// A positive value means a pro skill; it shows as "+value", drifts a fixed
					// quarter-size+20 right and quarter-size+30 up, and grows 1.2x.
					lable.text="+"+receivePower;
					posChangeX=_monsterSprite.transform.localScale.x/4+20;
					posChangeY=_monsterSprite.transform.localScale.y/4+30;
					
				
					HWTransform.transformScale(lable.gameObject,0.5f,new Vector3(lable.transform.localScale.x*1.2f,lable.transform.localScale.y*1.2f,lable.transform.localScale.z),UITweener.Style.Once,UITweener.Method.Linear,null,null);
				}
				// After the 0.5 s drift, _removeBloodLabel receives the label.
				HWTransform.transformPosition(lable.gameObject,0.5f,new Vector3(lable.transform.localPosition.x+posChangeX,lable.transform.localPosition.y+posChangeY,lable.transform.localPosition.z),UITweener.Style.Once,UITweener.Method.Linear,"_removeBloodLabel",gameObject);
			}
		
			return _currentHp;
		}
	}
	
	/// <summary>
	/// Needs the board set, because the particle is registered in its _particleBox; it spawns at
	/// the sprite's mid-height on the monster's layer and plays the sound loaded in OnEnable.
	/// </summary>
	public void showSkillLight()
	{
		GameObject pbInstance=(GameObject)Instantiate(particleRecover);
		pbInstance.transform.parent=transform.parent;
		pbInstance.transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+_monsterSprite.transform.localScale.y/2+_monsterSprite.transform.localPosition.y,1);
		pbInstance.layer=transform.gameObject.layer;
		ParticleSystem ps=pbInstance.GetComponent<ParticleSystem>();
			
		ps.Play();
		_board._particleBox.Add(pbInstance);
		
		HWTools.PlaySound(_sfxProBlood,false);
	}
	
	public void showExpLight(ElementProperty ep)
	{
		GameObject pbInstance=null;
		// An unlisted element falls back to the fire prefab.
		switch(ep)
		{
			case ElementProperty.Fire:
				pbInstance=(GameObject)Instantiate(particleExp_r);
				break;
			case ElementProperty.Wood:
				pbInstance=(GameObject)Instantiate(particleExp_g);
				break;
			case ElementProperty.Water:
				pbInstance=(GameObject)Instantiate(particleExp_b);
				break;
			case ElementProperty.Lighting:
				pbInstance=(GameObject)Instantiate(particleExp_l);
				break;
			case ElementProperty.Darkness:
				pbInstance=(GameObject)Instantiate(particleExp_d);
				break;
			default:
				pbInstance=(GameObject)Instantiate(particleExp_r);
				break;
		}
		

		pbInstance.transform.parent=_board.transform;
		pbInstance.transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+_monsterSprite.transform.localScale.y/2+_monsterSprite.transform.localPosition.y,1);
		pbInstance.layer=transform.gameObject.layer;
		ParticleSystem ps=pbInstance.GetComponent<ParticleSystem>();
			
		ps.Play();
		_board._particleBox.Add(pbInstance);
	}
	
	/// <summary>
	/// Second half of the attack flash, returning the sprite to white.
	/// </summary>
	void _resumeMonsterColor()
	{
		HWTransform.transformColor(_monsterSprite.gameObject,HWConstant.monsterAttackDuration/2,Color.white,UITweener.Style.Once,UITweener.Method.Linear,null,null);
	}
	
	/// <summary>
	/// The sprite tints toward its element colour for half of monsterAttackDuration, and
	/// _resumeMonsterColor restores it over the other half. At the same time, a power ball carrying
	/// userDatas and the target position flies to the board's bloodPanel over the full duration,
	/// then callBackMethod runs on boardGO.
	/// </summary>
	public void attack(GameObject boardGO,String callBackMethod,ArrayList userDatas,Vector3 attackMonsterPosition)
	{
		HWColorBallBoard board=boardGO.GetComponent<HWColorBallBoard>();
		HWTransform.transformColor(_monsterSprite.gameObject,HWConstant.monsterAttackDuration/2,_getBloodLabelColor(_monster.MonsterClass.MainEp),UITweener.Style.Once,UITweener.Method.Linear,"_resumeMonsterColor",gameObject);
		
		UISprite powerBall=(UISprite)Instantiate(board.powerBall);
		// Depth 999 and z of -99 draw the ball over the board.
		powerBall.depth=999;
		powerBall.transform.parent=boardGO.transform;
		powerBall.transform.localScale=new Vector3(HWConstant.powerBallSize,HWConstant.powerBallSize,1);
		powerBall.transform.localPosition=transform.localPosition+new Vector3(0,_monsterSprite.transform.localScale.y/2+_monsterSprite.transform.localPosition.y,-99);
		
		HWHeroPowerChange heroPowerChange=powerBall.GetComponent<HWHeroPowerChange>();
		heroPowerChange.userDatas=userDatas;
		heroPowerChange.attackMonsterPosition=attackMonsterPosition;
		
		
	    float posChangeX=0;
		float posChangeY=0;
		
		HWTransform.transformPosition(powerBall.gameObject,HWConstant.monsterAttackDuration,board.bloodPanel.transform.localPosition+new Vector3(posChangeX,posChangeY,-99),UITweener.Style.Once,UITweener.Method.Linear,callBackMethod,boardGO);
	}
		
	/// <summary>
	/// Above 3 rounds it hides the highlight. At 3 or fewer, it shows the highlight transparent and
	/// ping-pongs it toward red over leftRound*0.18 s, so 3 gives 0.54 s and 1 gives 0.18 s. If a
	/// TweenColor already exists, only its duration is updated.
	/// </summary>
	public void _flashRound()
	{
		if(_leftRound>3)
		{
			NGUITools.SetActive(roundNumHLLabel.gameObject,false);
			return;
		}
		NGUITools.SetActive(roundNumHLLabel.gameObject,true);
		roundNumHLLabel.color=Color.clear;
		roundNumHLLabel.text=_leftRound+string.Empty;
		TweenColor tc=roundNumHLLabel.GetComponent<TweenColor>();
		if(tc==null)
		{
			HWTransform.transformColor(roundNumHLLabel.gameObject,_leftRound*0.18f,Color.red,UITweener.Style.PingPong,UITweener.Method.Linear,null,null);
		}
		else
		{
			tc.duration=_leftRound*0.18f;
		}
	}
	
	/// <summary>
	/// Used for the floating numbers and the attack tint; any unlisted element gives red.
	/// </summary>
	Color _getBloodLabelColor(ElementProperty ep)
	{
		switch(ep)
		{
			case ElementProperty.Fire:
				return Color.red;
			case ElementProperty.Wood:
				return Color.green;
			case ElementProperty.Water:
				return new Color(0,191,255,255);
			case ElementProperty.Lighting:
				return new Color(255,255,0,255);
			case ElementProperty.Darkness:
				return new Color(255,0,241,255);
			default:
				return Color.red;
		}
	}
	
	/// <summary>
	/// NGUI click handler that toggles the aim through the board.
	/// </summary>
	void OnClick()
	{
		Debug.Log("touch monster!");
		if(isAim())
		{
			_board.cancelAim();
		}
		else
		{
			_board.markForAim(_monster);
		}
	}
	
	public void markForAim()
	{
		aim1.alpha=1;
		aim2.alpha=1;
	}
	
	public void cancelAim()
	{
		aim1.alpha=0;
		aim2.alpha=0;
	}
	
	/// <summary>
	/// Counts as aimed only when aim1's alpha is above 0.9.
	/// </summary>
	public bool isAim()
	{
		return aim1.alpha>0.9f;
	}
}
