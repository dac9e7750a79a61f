/*
 * Plays the battle visuals for hero attacks and skills on the board object assigned through go.
 * attackPlay plays an element's attack sound and spawns an animated sprite effect on the board,
 * scaled by element, which fades and then calls back into the board. showSkillEffect branches on
 * the skill's effect type. Enemy-scoped damage skills pass a target and a packed argument list to
 * the hero's attack. The other helpers refresh the board, a monster or the blood bar and then call
 * skillReadyCheck on the hero. go must be set before these methods run, because they read
 * HWColorBallBoard from it.
 */
using UnityEngine;
using System.Collections;

public class HWEffectShow{

    /// <summary>
    /// Board object that carries HWColorBallBoard; attackEffect, bloodPanel and the callbacks come
    /// from it.
    /// </summary>
    private GameObject _go;
    private AudioClip _sfxAttackFire;
    private AudioClip _sfxAttackWood;
    private AudioClip _sfxAttackWater;
    private AudioClip _sfxAttackLighting;
    private AudioClip _sfxAttackDarkness;

    public HWEffectShow() {
        // Clips are loaded once per instance by Resources path; a path that loads nothing leaves
        // the field null, since the as-cast yields null.
        _sfxAttackFire = Resources.Load("Sounds/火系攻击声") as AudioClip;
        _sfxAttackWood = Resources.Load("Sounds/木系攻击声") as AudioClip;
        _sfxAttackWater = Resources.Load("Sounds/水系攻击声") as AudioClip;
        _sfxAttackLighting = Resources.Load("Sounds/光系攻击声") as AudioClip;
        _sfxAttackDarkness = Resources.Load("Sounds/暗系攻击声") as AudioClip;
    }
	public GameObject go {
		get {
			return _go;
		}
		set {
			_go = value;
		}
	}
	

    /// <summary>
    /// Picks the sound, the sprite-name prefix and the effect scale by element; any other value
    /// falls back to the fire look. A null callBackMethod makes the effect call the board's
    /// _removeGameObjectByComponent instead.
    /// </summary>
    public void attackPlay(Vector3 target, ElementProperty ep, string callBackMethod = null) {
        switch (ep){
			case ElementProperty.Fire:
                    HWTools.PlaySound(_sfxAttackFire, false);
					_attackShow(target, "fire", callBackMethod, 2.4f);
					break;
			case ElementProperty.Wood:
                    HWTools.PlaySound(_sfxAttackWood, false);
					_attackShow(target, "wood", callBackMethod, 2.8f);
					break;
			case ElementProperty.Water:
                    HWTools.PlaySound(_sfxAttackWater, false);
					_attackShow(target, "water", callBackMethod, 2.6f);
					break;
			case ElementProperty.Lighting:
                    HWTools.PlaySound(_sfxAttackLighting, false);
					// The lightning effect is raised 40 units, e.g. a target of (100, 200, 0)
					// becomes (100, 240, 0).
					target += new Vector3(0, 40, 0);
					_attackShow(target, "lighting", callBackMethod, 2.6f);
					break;
			case ElementProperty.Darkness:
                    HWTools.PlaySound(_sfxAttackDarkness, false);
					_attackShow(target, "darkness", callBackMethod, 2.6f);
					break;
			default:
                    HWTools.PlaySound(_sfxAttackFire, false);
					_attackShow(target, "fire", callBackMethod, 2.4f);
					break;
		}	
	}
	
	/// <summary>
	/// The copy of attackEffect plays frames named by epName at effectScale and reports to the
	/// board object when its animation calls back.
	/// </summary>
	private void _attackShow(Vector3 target, string epName, string callBackMethod, float effectScale) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		UISprite vfx = (UISprite)cbb.InstantiateObject(cbb.attackEffect);
        vfx.pivot = UIWidget.Pivot.Center;
		HWSpriteAnimation hWSpriteAnimation = vfx.GetComponent<HWSpriteAnimation>();
		hWSpriteAnimation.imgScale = effectScale;
		hWSpriteAnimation.namePrefix = epName;
		hWSpriteAnimation.callbackGameObject = cbb.gameObject;
		if (callBackMethod == null) {
            hWSpriteAnimation.callbackMethod = "_removeGameObjectByComponent";
        }else {
            hWSpriteAnimation.callbackMethod = callBackMethod;
        }
		// The parent is set before localPosition and localScale so that both values are taken in
		// board space; Unity keeps world position when reparenting.
		vfx.transform.parent = cbb.transform;
		vfx.transform.localPosition = target;
		vfx.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
		// Fades the effect from fully opaque to clear over 0.667 while its frames play.
		HWAnimationTools.AlphaChange(vfx.gameObject,1.0F,0F,0.667f,null);
	}
	
	/// <summary>
	/// With a null Skill this logs an error and returns, so the hero gets no skillReadyCheck on
	/// that path.
	/// </summary>
	public void showSkillEffect(HWHero hero,AttackResult ar) {
		if (ar.Skill == null) {
			Debug.LogError("Null ref when showSkillEffect in HWEffectShow");
			return;
		}
		switch (ar.Skill.SkillClass.Effect){
				case SkillEffect.Damage:
					_showDamageSkillEffect(hero, ar);
					break;
				// The outcome depends on who owns the skill: Normal refreshes shields, Leader runs
				// the damage path, and Enemy shows nothing and skips skillReadyCheck.
				case SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal:
					Debug.Log("OwnerType = "+ar.Skill.SkillClass.OwnerType);
					if (ar.Skill.SkillClass.OwnerType == SkillOwnerType.Normal) {
						_showShieldSkillEffect(hero, ar);
					}
					if (ar.Skill.SkillClass.OwnerType == SkillOwnerType.Leader) {
						_showDamageSkillEffect(hero, ar);
					}
					if (ar.Skill.SkillClass.OwnerType == SkillOwnerType.Enemy) {
						
					}
					break;
				case SkillEffect.Shield:
					_showShieldSkillEffect(hero, ar);
					break;
				case SkillEffect.Recover:
					_showRecoverSkillEffect(hero, ar);
					break;
				case SkillEffect.DiamondChange_EnhanceHp:
					_showDiamondChangeSkillEffect(hero, ar);
					break;
				case SkillEffect.AntiShield_Null_Null:
					_showAntiShieldSkillEffect(hero, ar);
					break;
				case SkillEffect.Poison_Null_SeriesDamage:
					_showPoisonSkillEffect(hero,ar);
					break;
				case SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond:
					_showTimeLimitedSkillEffect(hero,ar);
					break;
				case SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember:
					_diamondRefresh(hero,ar);
					break;
				case SkillEffect.DiamondFreese_Moving_EnhanceDamage:
					_diamondFreeseMoving(hero,ar);
					break;	
				case SkillEffect.EnhanceDiamond_Null_Null:
					_showEnchanceDiamondChangeSkillEffect(hero,ar);
					break;
				default:
					Debug.Log("nothing effect!");
					break;
			}
	}
	
	/// <summary>
	/// The freeze uses the skill's point computed for the hero's battleMonster; skillReadyCheck
	/// runs even when Skill is null.
	/// </summary>
	private void _diamondFreeseMoving(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		if (ar.Skill != null) {
			cbb.freeseMoving(ar.Skill.SkillClass.GetPoint(hero.battleMonster));
		} else {
			Debug.LogError("Skill is null when _diamondFreeseMoving in HWEffectShow");
		}
		hero.skillReadyCheck();
	}
	
	private void _diamondRefresh(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		cbb.randomChangeBall();
		hero.skillReadyCheck();
	}
	
	/// <summary>
	/// The time-limited, poison and anti-shield helpers share one body: refresh the receiving
	/// monster's status, then the hero's skill readiness.
	/// </summary>
	private void _showTimeLimitedSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		HWMonster monster = cbb.getHWMonsterByBattleMonster(ar.Receiver);
		monster.statCheck();
		hero.skillReadyCheck();
	}
	
	private void _showPoisonSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		HWMonster monster = cbb.getHWMonsterByBattleMonster(ar.Receiver);
		monster.statCheck();
		hero.skillReadyCheck();
	}
	
	private void _showAntiShieldSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		HWMonster monster = cbb.getHWMonsterByBattleMonster(ar.Receiver);
		monster.statCheck();
		hero.skillReadyCheck();
	}
	
	private void _showDiamondChangeSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		if (ar.Skill != null) {
			cbb.preChangeBall(ar.FromEp,ar.ToEp);
		}
		hero.skillReadyCheck();
	}
	
	private void _showEnchanceDiamondChangeSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		if (ar.Skill != null) {
			cbb.changeEnhanceDiamond(ar.FromEp);
		}
		hero.skillReadyCheck();
	}
	
	/// <summary>
	/// Clears the blood bar and then scrolls it by a ball amount of -999999 with the healed SendHp,
	/// naming _refreshBloodForSkill on the hero as its callback. The hero's own callback fields
	/// point to its skillReadyCheck before scrolling starts, and skillReadyCheck is also called
	/// right away.
	/// </summary>
	private void _showRecoverSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		HWBloodBar hbb = cbb.bloodPanel.GetComponent<HWBloodBar>();
		hbb.clearBloods();
		hero.callbackGameObject = hero.gameObject;
		hero.callbackMethod = "skillReadyCheck";
		hbb.scrollByBallAmount(-999999,ar.SendHp,hero.gameObject,"_refreshBloodForSkill");
		hero.skillReadyCheck();
	}
	
	private void _showShieldSkillEffect(HWHero hero,AttackResult ar) {
		HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
		cbb.shieldCheck();
		hero.skillReadyCheck();
	}
	
	/// <summary>
	/// Only enemy-scoped skills animate here. Any other scope does nothing, and unlike the other
	/// helpers this path never calls skillReadyCheck.
	/// </summary>
	private void _showDamageSkillEffect(HWHero hero,AttackResult ar) {
		if (ar.Skill != null) {
			if (ar.Skill.SkillClass.Scope == SkillScope.EnemyAll || ar.Skill.SkillClass.Scope == SkillScope.EnemySingle) {
				HWColorBallBoard cbb = _go.GetComponent<HWColorBallBoard>();
				if (ar.Receiver == null) {
					Debug.LogError("Receiver is null!!!");
					return;
				}
				HWMonster monster = cbb.getHWMonsterByBattleMonster(ar.Receiver);
				UIPanel panel = monster.GetComponent<UIPanel>();
				// The monster takes its new hp and death flag from the result before the hero's
				// attack plays.
				monster.currentHp = ar.ReceiverCurrentHp;
				monster.isDead = ar.ReceiverDead;
				// The order is fixed as tag, monster, hero, result for _doAfterAttack. The tag is
				// the hero's userData, which is then cleared so that it is used once; otherwise it
				// is "NORMAL_" plus a number from 1000 to 9999, e.g. "NORMAL_4821", because
				// Random.Range excludes its int maximum.
				System.Collections.ArrayList arayList = new System.Collections.ArrayList();
				if (hero.userData == null) {
					string udata = "NORMAL_"+Random.Range(1000, 10000);
					arayList.Add(udata);
				} else {
					arayList.Add(hero.userData);
					hero.userData = null;
				}
				arayList.Add(monster);
				arayList.Add(hero);
				arayList.Add(ar);
				// The target takes the panel's x and z but uses the monster's explodeY for height.
				Vector3 target = new Vector3(panel.transform.localPosition.x, monster.explodeY, panel.transform.localPosition.z);
				hero.attack(target,go,"_doAfterAttack",arayList);
			}
		}
	}
	
}
