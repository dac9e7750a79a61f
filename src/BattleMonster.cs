/*
 * Tracks one monster's state in a battle: current HP against the monster's total HP, turn and
 * skill cooldowns, drop rewards, and two skill lists, one it owns and one it has received as
 * effects. Stage enemies are filled from a JSON dictionary through UpdateWIthStageMonsterDic,
 * while team members wrap an existing Monster. The effect getters filter received skills by
 * SkillEffect and return the first match, and MinusBattleSkillCd ages those skills and drops them.
 * Numeric state round-trips through SaveToString and RecoveryWithString; the Monster and both
 * skill lists are not part of that string.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;

public class BattleMonster {

	private Monster monster;
	private int dropCoin;
	private int dropCoinboxCoin;
	private int dropClassId;
	private int dropRank;
	private int dropHpPlus;
	private int dropDpPlus;
	private int dropRpPlus;
	private int cd;
	private int currentCd;
	private int sp;
	private int currentHp;
	private int maxHp;
	private int index;
	/// <summary>
	/// Skills applied to this monster by others; MinusBattleSkillCd ages each one and removes it
	/// once its CurrentCd reaches zero or below.
	/// </summary>
	private IList<BattleSkill> receivedBattleSkills = new List<BattleSkill>();
	/// <summary>
	/// Skills this monster owns, filled from skill_class_id by UpdateWIthStageMonsterDic; nothing
	/// in this class removes them.
	/// </summary>
	private IList<BattleSkill> battleSkills = new List<BattleSkill>();
	private int currentSkillCd;

	/// <summary>
	/// Leaves monster null, so UpdateWIthStageMonsterDic must run before any member that reads
	/// monster, such as MaxHp or MonsterClass.
	/// </summary>
	public BattleMonster() {
	}

	public BattleMonster (Monster monster) {
		this.monster = monster;
	}

	/// <summary>
	/// Writes 14 integers, each followed by ':', so the text ends with a colon and Split yields 15
	/// parts, the last one empty. The order here must match the indexes that RecoveryWithString
	/// reads.
	/// </summary>
	public string SaveToString() {
		StringBuilder sb = new StringBuilder();
		sb.Append(dropCoin);
		sb.Append(':');

		sb.Append(dropCoinboxCoin);
		sb.Append(':');
		
		sb.Append(dropClassId);
		sb.Append(':');

		sb.Append(dropRank);
		sb.Append(':');

		sb.Append(dropHpPlus);
		sb.Append(':');

		sb.Append(dropDpPlus);
		sb.Append(':');

		sb.Append(dropRpPlus);
		sb.Append(':');

		sb.Append(cd);
		sb.Append(':');

		sb.Append(currentCd);
		sb.Append(':');

		sb.Append(sp);
		sb.Append(':');

		sb.Append(currentHp);
		sb.Append(':');

		sb.Append(maxHp);
		sb.Append(':');

		sb.Append(index);
		sb.Append(':');

		sb.Append(currentSkillCd);
		sb.Append(':');

		return sb.ToString();
	}
	/// <summary>
	/// Reads parts 0 to 13 in SaveToString order and ignores the empty trailing part. A non-numeric
	/// part makes Convert.ToInt32 throw FormatException, and fewer than 14 parts throw
	/// IndexOutOfRangeException.
	/// </summary>
	public void RecoveryWithString(string str) {
		string[] strs = str.Split(':');
		dropCoin = Convert.ToInt32(strs[0]);
		dropCoinboxCoin = Convert.ToInt32(strs[1]);
		dropClassId = Convert.ToInt32(strs[2]);
		dropRank = Convert.ToInt32(strs[3]);
		dropHpPlus = Convert.ToInt32(strs[4]);
		dropDpPlus = Convert.ToInt32(strs[5]);
		dropRpPlus = Convert.ToInt32(strs[6]);
		cd = Convert.ToInt32(strs[7]);
		currentCd = Convert.ToInt32(strs[8]);
		sp = Convert.ToInt32(strs[9]);
		currentHp = Convert.ToInt32(strs[10]);
		maxHp = Convert.ToInt32(strs[11]);
		index = Convert.ToInt32(strs[12]);
		currentSkillCd = Convert.ToInt32(strs[13]);
	}

	public void AddReceivedBattleSkill(BattleSkill battleSkill) {
		Debug.Log("BattleMonster " + index + " AddBattleSkill, current cd=" + battleSkill.CurrentCd + ", class name=" + battleSkill.SkillClass.ClassName);
		receivedBattleSkills.Add(battleSkill);
	}

	
	/// <summary>
	/// Integer division truncates: 37 of 120 HP gives 3700 / 120 = 30.
	/// </summary>
	public int CurrentHpPercent {
		get {
			return currentHp * 100 / MaxHp;
		}
	}
	
	public void AddMyBattleSkill(BattleSkill battleSkill) {
		Debug.Log("BattleMonster AddMyBattleSkill, current cd=" + battleSkill.CurrentCd + ", class name=" + battleSkill.SkillClass.ClassName);
		battleSkills.Add(battleSkill);
	}

	public IList<BattleSkill> ReceivedBattleSkills {
		get {
			return receivedBattleSkills;
		}
		set {
			receivedBattleSkills = value;
		}
	}
	public IList<BattleSkill> BattleSkills {
		get {
			return battleSkills;
		}
	}

	/// <summary>
	/// Compares each skill's own SkillClass effect and keeps insertion order, so the effect getters
	/// below return the earliest matching skill.
	/// </summary>
	public IList<BattleSkill> GetReceivedBattleSkills(SkillEffect skillEffect) {
		IList<BattleSkill> battleSkills = new List<BattleSkill>();
		foreach (BattleSkill battleSkill in receivedBattleSkills) {
			if (skillEffect == battleSkill.Skill.SkillClass.Effect) {
				battleSkills.Add(battleSkill);
			}
		}
		return battleSkills;
	}

	/// <summary>
	/// Removals are collected first and applied after the loop, because removing from the list
	/// while enumerating it would throw InvalidOperationException.
	/// </summary>
	public void MinusBattleSkillCd() {
		IList<BattleSkill> removeSkills = new List<BattleSkill>();
		foreach (BattleSkill battleSkill in receivedBattleSkills) {
			// A skill received with CurrentCd 1 drops to 0 on this call and is removed; one with 3
			// lasts for three calls.
			battleSkill.CurrentCd --;
			Debug.Log("MinusBattleSkillCd:" + index + " CurrentCd=" + battleSkill.CurrentCd + ", battleSkill=" + battleSkill.SkillClass.ClassName);
			if (battleSkill.CurrentCd <= 0) {
				Debug.Log("Remove BattleSkillCd: " + index + " CurrentCd=" + battleSkill.CurrentCd + ", battleSkill=" + battleSkill.SkillClass.ClassName);
				removeSkills.Add(battleSkill);
			}
		}
		
		foreach (BattleSkill battleSkill in removeSkills) {
			RemoveBattleSkill(battleSkill);
		}
	}

	private void RemoveBattleSkill(BattleSkill battleSkill) {
		receivedBattleSkills.Remove(battleSkill);
		Debug.Log ("BattleMonster RemoveBattle, has " + receivedBattleSkills.Count + ",Skill=" + battleSkill);
	}

	/// <summary>
	/// Public entry to the private removal, so callers can drop a received skill before its
	/// cooldown runs out.
	/// </summary>
	public void _RemoveBattleSkill(BattleSkill battleSkill) {
		RemoveBattleSkill(battleSkill);
	}

	public BattleSkill AntiShieldSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.AntiShield_Null_Null);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}

	public BattleSkill PoisonSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.Poison_Null_SeriesDamage);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}
	
	public BattleSkill EnhanceDamageSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.DiamondFreese_Moving_EnhanceDamage);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}
	
	public BattleSkill ImmuneAbnormalSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}

	/// <summary>
	/// True while any received skill has the DiamondRefresh_EnhanceDamage_FreezeMember effect;
	/// BattleTeam leaves such members out of MaxHp, Rp and random selection.
	/// </summary>
	public bool IsFreezing {
		get {
			return FreezingSkill != null;
		}
	}
	
	public BattleSkill FreezingSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}

	public ElementProperty MainEp {
		get {
			return this.MonsterClass.MainEp;
		}
	}
	
	public MonsterType MonsterType {
		get {
			return this.MonsterClass.MonsterType;
		}
	}
	
	
	/// <summary>
	/// Returns the HP change that can actually apply, keeping the result within 0 to MaxHp without
	/// changing currentHp. With 30 of 100 HP, -50 returns -30 and +90 returns 70.
	/// </summary>
	public int ReceiveHpTest(int deltaHp) {
		if (currentHp + deltaHp < 0) {
			return -currentHp;
		}
		if (currentHp + deltaHp > MaxHp) {
			return MaxHp - currentHp;
		}
		return deltaHp;
	}

	/// <summary>
	/// Needs both a skill and its class, and the skill is ready only when currentSkillCd is exactly
	/// 0; ResetForBattle sets that counter to the skill's Cd.
	/// </summary>
	public bool IsSkillEnable {
		get {
			if (monster.Skill == null || monster.Skill.SkillClass == null) {
				return false;
			}
			return currentSkillCd == 0;
		}
	}

	public int CurrentSkillCd {
		get {
			if (currentSkillCd < 0) {
			}
			return currentSkillCd;
		}
		set {
			currentSkillCd = value;
		}
	}

	public int DropCoinboxCoin {
		get {
			return dropCoinboxCoin;
		}
	}
	public int DropHpPlus {
		get {
			return dropHpPlus;
		}
	}
	public int DropDpPlus {
		get {
			return dropDpPlus;
		}
	}
	public int DropRpPlus {
		get {
			return dropRpPlus;
		}
	}
	public bool Dead {
		get {
			return currentHp <= 0;
		}
	}
	public int Index {
		get {
			return index;
		}
		set {
			index = value;
		}
	}
	public Monster Monster {
		get {
			return monster;
		}
	}
	public int TotalDp {
		get {
			return monster.TotalDp;
		}
	}
	public int TotalHp {
		get {
			return monster.TotalHp;
		}
	}
	public int TotalRp {
		get {
			return monster.TotalRp;
		}
	}

	public int TotalDropPlus {
		get {
			return dropHpPlus + dropDpPlus + dropRpPlus;
		}
	}


	public int MonsterId {
		get {
			return monster.MonsterId;
		}
	}
	public MonsterClass MonsterClass {
		get {
			return monster.MonsterClass;
		}
	}

	public Skill LeaderSkill {
		get {
			return monster.LeaderSkill;
		}
	}

	public Skill Skill {
		get {
			return monster.Skill;
		}
	}

	public SkillClass SkillClass {
		get {
			return monster.Skill != null ? monster.Skill.SkillClass : null;
		}
	}

	public SkillClass LeaderSkillClass {
		get {
			return monster.LeaderSkill != null ? monster.LeaderSkill.SkillClass : null;
		}
	}

	/// <summary>
	/// Every numeric value is unboxed as long before narrowing to int, so the dictionary must hold
	/// boxed long values; any other numeric type throws InvalidCastException, and a missing key
	/// fails as well.
	/// </summary>
	public void UpdateWIthStageMonsterDic(IDictionary jsonDic) {
		
		dropClassId = (int) (long) jsonDic["drop_class_id"];
		dropRank = (int) (long) jsonDic["drop_rank"];
		dropCoin = (int) (long) jsonDic["drop_coin"];
		dropCoinboxCoin = (int) (long) jsonDic["drop_coinbox_coin"];
		dropHpPlus = (int) (long) jsonDic["drop_hp_plus"];
		dropDpPlus = (int) (long) jsonDic["drop_dp_plus"];
		dropRpPlus = (int) (long) jsonDic["drop_rp_plus"];
		IDictionary monsterDic = (IDictionary) jsonDic["stage_monster"];
		// Each call creates a fresh Monster that replaces any earlier one; only its class, base DP
		// and base HP are set here.
		monster = new Monster();
		int classId = (int) (long) monsterDic["class_id"];
		monster.MonsterClass = MonsterClass.GetMonsterClass(classId);
		monster.BaseDp = (int) (long) monsterDic["dp"];
		cd = (int) (long) monsterDic["cd"];
		monster.BaseHp = (int) (long) monsterDic["hp"];
		sp = (int) (long) monsterDic["sp"];
		currentCd = (int) (long) monsterDic["current_cd"];
		// skill_class_id is a comma-separated list. For "12,0,x,7" only skills 12 and 7 are added,
		// because non-numeric and non-positive entries are skipped. Each one becomes a rank-1
		// Skill wrapped in a BattleSkill with this monster as the sender.
		if (monsterDic.Contains("skill_class_id")) {
			string value = (string) monsterDic["skill_class_id"];
			string[] skillIdStr = value.Split(',');
			for (int i = 0; i < skillIdStr.Length; i++) {
				int skillIdInt;
				if (int.TryParse(skillIdStr[i], out skillIdInt)) {
					if (skillIdInt <= 0) {
						continue;
					}
					Skill skillTmp = new Skill(skillIdInt, 1);
					if (skillTmp.SkillClass == null) {
						Debug.LogError("skill class id=" + skillIdInt + " not exists.");
					}
					BattleSkill battleSkill = new BattleSkill(this, skillTmp);
					AddMyBattleSkill(battleSkill);
				}
			}
		}
	}

	/// <summary>
	/// ResetForBattle fills currentHp to this value.
	/// </summary>
	public int MaxHp {
		get {
			return monster.TotalHp;
		}
	}
	public int CurrentHp {
		get {
			return currentHp;
		}
		set {
			this.currentHp = value;
		}
	}
	public int DropCoin {
		get {
			return dropCoin;
		}
	}
	public int DropClassId {
		get {
			return dropClassId;
		}
	}

	public int DropRank {
		get {
			return dropRank;
		}
	}

	/// <summary>
	/// Never below 1: a stored cd of 0 or less reads as 1. CurrentCd, however, falls back to the
	/// raw cd field.
	/// </summary>
	public int Cd {
		get {
			if (cd < 1) {
				return 1;
			}
			return cd;
		}
	}
	
	/// <summary>
	/// A negative value, whether stored or assigned, is replaced by the raw cd, so assigning -1
	/// when cd is 3 leaves 3.
	/// </summary>
	public int CurrentCd {
		get {
			if (currentCd < 0) {
				currentCd = cd;
			}
			return currentCd;
		}
		set {
			currentCd = value;
			if (currentCd < 0) {
				currentCd = cd;
			}
		}
	}


	
	public int Sp {
		get {
			return sp;
		}
	}

	/// <summary>
	/// Refills HP to MaxHp. When the monster has an active skill, its charge restarts from the
	/// skill's Cd; without one, currentSkillCd keeps its value.
	/// </summary>
	public void ResetForBattle() {
		currentHp = MaxHp;
		if (monster.Skill != null) {
			currentSkillCd = monster.Skill.Cd;
		}
	}

	/// <summary>
	/// Joins the index, monster id, rank and the three plus values with commas, then appends the
	/// class, skill and leader skill encodings. A missing skill leaves an empty field between
	/// commas.
	/// </summary>
	public string Decode() {
		string str = string.Empty
					+ this.Index + ","
					+ this.monster.MonsterId + ","
					+ this.monster.Rank + ","
					+ this.monster.HpPlus + ","
					+ this.monster.DpPlus + ","
					+ this.monster.RpPlus;
		str += "," + this.MonsterClass.Decode();
		str += "," + (this.Skill != null ? this.Skill.Decode() : string.Empty);
		str += "," + (this.LeaderSkill != null ? this.LeaderSkill.Decode() : string.Empty);
		return str;
	}

}
