/*
 * Holds one skill definition and computes the number that skill contributes in battle. The
 * definition covers cooldowns, owner type, element, effect mask, scope, point rule, flags and
 * monster-type mask. UpgradeWithictionary parses definitions from '|'-separated strings and writes
 * them field by field under keys built by GetFieldKey, then records the version that NeedUpgrade
 * compares against a server version. GetSkillClass rebuilds a definition from those keys on first
 * request and caches it in skillClassesDic, which the upgrade clears so later lookups reread
 * storage. Every GetPoint overload ends in the eight-argument version, which filters by effect,
 * element and monster type before scaling by point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillClass {

	private int classId;

	private string className;

	private string description;

	
	private int maxCd;
	
	private int minCd;

	/// <summary>
	/// Element mask; the value SELF stands for the sender's main element (see GetEp), and
	/// FirstFromEp and SecondFromEp read its low two bytes separately.
	/// </summary>
	private ElementProperty ep;
	
	/// <summary>
	/// Treated as a bit set: GetPoint accepts a queried effect when it shares any bit with this
	/// mask.
	/// </summary>
	private SkillEffect effect;
	
	private SkillScope scope;
	
	private SkillPointType pointType;
	
	/// <summary>
	/// Either an absolute amount or a percentage, depending on pointType.
	/// </summary>
	private int point;
	
	private int effectCd;

	/// <summary>
	/// Bit flags read by IgnoreEp, IgnoreShield and NeedErace.
	/// </summary>
	private SkillFlag flag;
	
	/// <summary>
	/// Bit mask tested against the sender's monster type for leader skills.
	/// </summary>
	private MonsterType monsterType;

	private int animationId;

	/// <summary>
	/// Storage key holding the installed definition version.
	/// </summary>
	private static string skillClassVersionKey = "skill_class_version_20130506";

	private SkillOwnerType ownerType = SkillOwnerType.Normal;

	/// <summary>
	/// Sentinel with id 0; GetSkillClass returns null, not this instance, for ids of 0 or below.
	/// </summary>
	public static SkillClass NullSkillClass = new SkillClass();
	/// <summary>
	/// Cache keyed by classId, filled lazily by GetSkillClass and emptied after each upgrade.
	/// </summary>
	public static Dictionary<int, SkillClass> skillClassesDic = new Dictionary<int, SkillClass>();

	/// <summary>
	/// Used by NullSkillClass and by GetSkillClass, which then fills every other field itself.
	/// </summary>
	private SkillClass() {
		classId = 0;
		className = "无";
	}

	/// <summary>
	/// Expects at least 15 '|'-separated fields in this order: id, name, description, maxCd, minCd,
	/// ownerType, ep, effect, effectCd, scope, pointType, point, flag, monsterType, animationId.
	/// Null input leaves every field at its default. A non-numeric field makes int.Parse throw, and
	/// fewer fields throw an index error. This order differs from the one Decode writes.
	/// </summary>
	private SkillClass(string itemStr) {
		if (itemStr == null) return;
		string[] strs = itemStr.Split('|');
		this.classId = int.Parse(strs[0]);
		this.className = strs[1];
		this.description = strs[2];
		this.maxCd = int.Parse(strs[3]);
		this.minCd = int.Parse(strs[4]);
		int ownerTypeInt = int.Parse(strs[5]);
		this.ownerType = (SkillOwnerType) ownerTypeInt;
		int epInt = int.Parse(strs[6]);
		this.ep = (ElementProperty) epInt;
		int effectInt = int.Parse(strs[7]);
		this.effect = (SkillEffect) effectInt;
		this.effectCd = int.Parse(strs[8]);
		int scopeInt = int.Parse(strs[9]);
		this.scope = (SkillScope) scopeInt;
		int pointTypeInt = int.Parse(strs[10]);
		this.pointType = (SkillPointType) pointTypeInt;
		this.point = int.Parse(strs[11]);
		int flagInt = int.Parse(strs[12]);
		this.flag = (SkillFlag) flagInt;
		int monsterTypeInt = int.Parse(strs[13]);
		this.monsterType = (MonsterType) monsterTypeInt;
		this.animationId = int.Parse(strs[14]);
	}

	
	
	/// <summary>
	/// Numbers arrive boxed as long, so each is unboxed to long before narrowing to int; a missing
	/// key yields null and the unbox throws. The flag comes from the 'ignore_ep' key and the
	/// monster type from 'monster_type_id'.
	/// </summary>
	private SkillClass(IDictionary skillClassDic) {
		this.classId = (int) ((long) skillClassDic["class_id"]);
		this.className = (string) skillClassDic["class_name"];
		this.description = (string) skillClassDic["description"];
		this.maxCd = (int) ((long) skillClassDic["max_cd"]);
		this.minCd = (int) ((long) skillClassDic["min_cd"]);
		int ownerTypeInt = (int) ((long) skillClassDic["owner_type"]);
		this.ownerType = (SkillOwnerType) ownerTypeInt;
		int epInt = (int) ((long) skillClassDic["ep"]);
		this.ep = (ElementProperty) epInt;
		int effectInt = (int) ((long) skillClassDic["effect"]);
		this.effect = (SkillEffect) effectInt;
		this.effectCd = (int) ((long) skillClassDic["effect_cd"]);
		int scopeInt = (int)((long) skillClassDic["scope"]);
		this.scope = (SkillScope) scopeInt;
		int pointTypeInt = (int) ((long) skillClassDic["point_type"]);
		this.pointType = (SkillPointType) pointTypeInt;
		this.point = (int) ((long) skillClassDic["point"]);
		int flagInt = (int) ((long) skillClassDic["ignore_ep"]);
		this.flag = (SkillFlag) flagInt;
		int monsterTypeInt = (int) ((long) skillClassDic["monster_type_id"]);
		this.monsterType = (MonsterType) monsterTypeInt;
		this.animationId = (int) ((long) skillClassDic["ani_id"]);
	}

	/// <summary>
	/// Writes every field except classId, which lives only in the key, e.g. "skill_12_point". Text
	/// goes straight to PlayerPrefs and numbers go through Aes.SetInt. GetSkillClass reads the same
	/// key names, so a renamed key must change in both places.
	/// </summary>
	private void Save() {
		PlayerPrefs.SetString(GetFieldKey(classId,"className"), className);
		PlayerPrefs.SetString(GetFieldKey(classId,"description"), description);
		Aes.SetInt(GetFieldKey(classId,"maxCd"), maxCd);
		Aes.SetInt(GetFieldKey(classId,"minCd"), minCd);
		Aes.SetInt(GetFieldKey(classId,"ownerType"), (int) ownerType);
		Aes.SetInt(GetFieldKey(classId,"ep"), (int) ep);
		Aes.SetInt(GetFieldKey(classId,"effect"), (int) effect);
		Aes.SetInt(GetFieldKey(classId,"effectCd"), effectCd);
		Aes.SetInt(GetFieldKey(classId,"scope"), (int) scope);
		Aes.SetInt(GetFieldKey(classId,"pointType"), (int) pointType);
		Aes.SetInt(GetFieldKey(classId,"point"), point);
		Aes.SetInt(GetFieldKey(classId,"flag"), (int) flag);
		Aes.SetInt(GetFieldKey(classId,"monsterTypeId"), (int) monsterType);
		Aes.SetInt(GetFieldKey(classId,"animationId"), animationId);
	}

	/// <summary>
	/// Expects 'skill_class_version' as a boxed long and 'classes' as a list of '|' strings. Every
	/// string is parsed before any is saved, so a malformed record throws before anything is
	/// written. Ids absent from the list keep whatever was saved for them earlier.
	/// </summary>
	public static void UpgradeWithictionary(IDictionary classesDic) {
		int skillClassVersion = (int) ((long) classesDic["skill_class_version"]);
		IList skillClassList = (IList) classesDic["classes"];
		IList<SkillClass> skillClasses = new List<SkillClass>();
		for (int i = 0, iMax = skillClassList.Count; i < iMax; i ++) {
			string skillClassStr = (string) skillClassList[i];
			SkillClass skillClass = new SkillClass(skillClassStr);
			skillClasses.Add(skillClass);
		}
		for (int i = 0, iMax = skillClasses.Count; i < iMax; i ++) {
			SkillClass skillClass = skillClasses[i];
			skillClass.Save();
		}
		// Recorded only after all saves succeed, so NeedUpgrade keeps reporting true if a save
		// throws.
		Aes.SetInt(skillClassVersionKey, skillClassVersion);
		// Drops cached instances so GetSkillClass reloads the freshly saved values.
		skillClassesDic.Clear();
	}
	
	public MonsterType MonsterType {
		get {
			return this.monsterType;
		}
	}
	
	public SkillPointType PointType {
		get {
			return pointType;
		}
	}

	public int GetPoint() {
		// Passes this skill's own effect, which always clears the effect filter, with
		// originalPoint 0, so percentage rules that scale originalPoint give 0.
		return GetPoint(0, effect, null, null, null, null, null);
	}

	public int GetPoint(BattleMonster battleMonster) {
		return GetPoint(battleMonster, null);
	}

	public int GetPoint(BattleMonster sender, BattleMonster receiver) {
		// With originalPoint 0, the types that scale it give 0, while the enemy HP and SP types
		// read the receiver instead.
		return GetPoint(0, effect, null, sender, receiver, null, null);
	}

	public int GetPoint(int originalPoint, SkillEffect effect) {
		return GetPoint(originalPoint, effect, null, null, null, null, null);
	}

	public int GetPoint(int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender) {
		return GetPoint(originalPoint, effect, leader, sender, null, null, null);
	}
	
	public int GetPoint(int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender, BattleMonster receiver) {
		return GetPoint(originalPoint, effect, leader, sender, receiver, null, null);
	}
	
	public int GetPoint(int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender, BattleMonster receiver, BattleTeam battleTeam, EraseMatrix eraseMatrix) {
		bool isLeaderEffective = false;
		// The isLeaderEffective result is discarded.
		return GetPoint(originalPoint, effect, leader, sender, receiver, battleTeam, eraseMatrix, out isLeaderEffective);
	}

	/// <summary>
	/// Steps run in a fixed order: the id 365/366 shield case, the effect filter, the leader
	/// element and monster-type filters, the erase requirement, then scaling by pointType. A failed
	/// filter returns originalPoint unchanged (0 for Shield), so an inapplicable skill leaves the
	/// value as it was. isLeaderEffective is true only for leader skills whose scaling applied.
	/// </summary>
	public int GetPoint(int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender, BattleMonster receiver, BattleTeam battleTeam, EraseMatrix eraseMatrix, out  bool isLeaderEffective) {
		int myPoint = point;
		bool isLeader = ownerType == SkillOwnerType.Leader;
		// For these two ids a Shield query always returns 0 and reports whether this is a leader
		// skill.
		if (classId == 365 || classId == 366) {
			if (effect == SkillEffect.Shield) {
				isLeaderEffective = isLeader;
				return 0;
			}
		}

		// None matches every skill; any other effect has to share a bit with this skill's
		// effect mask.
		if (effect != SkillEffect.None && (effect & this.effect) == 0) {
			// A failed Shield query yields 0, meaning no shield, while other effects pass
			// originalPoint through.
			if (effect == SkillEffect.Shield) {
				isLeaderEffective = false;
				return 0;
			} else {
				isLeaderEffective = false;
				return originalPoint;
			}
		}

		// Leader skills apply only when the sender's main element shares a bit with the skill
		// element, with SELF resolved through GetEp to the sender's own element. After that, its
		// monster type must also share a bit with the skill's mask.
		if (ownerType == SkillOwnerType.Leader) {
			ElementProperty skillEp = ep;
			if (sender != null) {
				skillEp = GetEp(sender.MainEp);
			}
			// Leader skills need a non-null sender, since MainEp is read here unconditionally.
			ElementProperty senderEp = sender.MainEp;
			if ((skillEp & senderEp) == 0) {
				if (effect == SkillEffect.Shield) {
					isLeaderEffective = false;
					return 0;
				} else {
					Debug.Log("0.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + (sender == null ? -1 : sender.Index) + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType + ",leaderSkillClass.point=" + point + ",skillEp=" + skillEp + ", senderEp=" + senderEp);
					isLeaderEffective = false;
					return originalPoint;
				}
			} else {
				MonsterType skillMonsterType = monsterType;
				MonsterType senderMonsterType = sender.MonsterType;
				// Unlike the element check, this failure returns originalPoint even for Shield.
				if ((skillMonsterType & senderMonsterType) == 0) {
					isLeaderEffective = false;
					return originalPoint;
				}
			}
		}

		// Skills flagged NeedErace need a non-null eraseMatrix with at least one combo, otherwise
		// the result is 0.
		if (NeedErace && eraseMatrix.GetComboNum() < 1) {
			Debug.LogError("Not Erace:originalPoint=" + originalPoint);
			isLeaderEffective = false;
			return 0;
		}

		// Ignores originalPoint entirely.
		if (pointType == SkillPointType.Fixed) {
			myPoint = point;
			Debug.Log("1.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + (sender == null ? -1 : sender.Index) + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType);
			isLeaderEffective = isLeader;
			return myPoint;
		} else if ((SkillPointType.SelfDpPercent & pointType) > 0) {
			isLeaderEffective = isLeader;
			if (sender != null && originalPoint != sender.TotalDp) {
			}
			myPoint = (originalPoint * point) / 100;
			// These ids scale only while battleTeam, which must then be non-null, is at full HP;
			// otherwise originalPoint passes through and the leader effect is reported off.
			if (classId == 398 || classId == 399) {
				if (!battleTeam.IsFullHp) {
					myPoint = originalPoint;
					isLeaderEffective = false;
				}
			}
			return myPoint;
		} else if ((SkillPointType.SelfRpPercent & pointType) > 0) {
			if (sender != null && originalPoint != sender.TotalRp) {
			}
			myPoint = (originalPoint * point) / 100;
			Debug.Log("GetPoint:0.5");
			isLeaderEffective = isLeader;
			return myPoint;
		} else if ((pointType == SkillPointType.SelfHpPercent)) {
			if (sender != null && myPoint != sender.CurrentHp) {
			}
			myPoint = (originalPoint * point) / 100;
			isLeaderEffective = isLeader;
			return myPoint;
		} else if (pointType == SkillPointType.EnemyHpPercent || pointType == SkillPointType.EnemyCurrentHpPercent) {
			if (receiver == null) {
				Debug.LogError("Receiver is null");
				isLeaderEffective = false;
				return 0;
			}
			if (pointType == SkillPointType.EnemyCurrentHpPercent) {
				originalPoint = receiver.CurrentHp;
			} else if (pointType == SkillPointType.EnemyHpPercent) {
				originalPoint = receiver.MaxHp;
			}
			Debug.Log("4.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + sender.Index + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType);
			myPoint = (originalPoint * point) / 100;
			Debug.LogError("5.receiver CurrentHp=" + receiver.CurrentHp + ", percent=" + point);
			isLeaderEffective = isLeader;
			return myPoint;
		} else if (pointType == SkillPointType.EnemyDpPercent) {
			if (sender != null && originalPoint != sender.TotalDp) {
			}
			myPoint = (originalPoint * point) / 100;
			isLeaderEffective = isLeader;
			if (classId == 400 && !battleTeam.IsFullHp) {
				myPoint = 0;
				isLeaderEffective = false;
			}
			if (classId == 401 && battleTeam.CurrentHpPercent >= 30) {
				myPoint = 0;
				isLeaderEffective = false;
			}
			Debug.Log("GetPoint:0.01,class_id=" + classId);
			return myPoint;
		} else if (pointType == SkillPointType.EnemySpPercent) {
			if (receiver == null) {
				Debug.LogError("Receiver is null");
				isLeaderEffective = false;
				return 0;
			}
			if (originalPoint != receiver.Sp) {
				Debug.LogError("originalPoint " + originalPoint + " != receiver.Sp " + receiver.Sp + ", myPoint=" + myPoint);
			}
			myPoint = (receiver.Sp * point) / 100;
			isLeaderEffective = isLeader;
			Debug.Log("7.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + sender.Index + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType);
			return myPoint;
		} else {
			if (receiver != null) {
				if (pointType == SkillPointType.EnemyDpPercent) {
					myPoint = (receiver.Monster.TotalDp * point) / 100;
				} else if (pointType == SkillPointType.EnemyHpPercent) {
					myPoint = (receiver.CurrentHp * point) / 100;
				} else if (pointType == SkillPointType.EnemySpPercent) {
					myPoint = (receiver.Monster.TotalRp * point) / 100;
				}
				Debug.Log("8.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + sender.Index + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType);
				isLeaderEffective = isLeader;
				return myPoint;
			}
			Debug.Log("9.originalPoint=" + originalPoint + ", effect=" + effect + ", leader=" + (leader == null ? -1 : leader.Index) + ", sender=" + (sender == null ? -1 : sender.Index) + ",leaderSkillClass.effect=" + this.effect + ",leaderSkillClass.pointType=" + pointType);
			isLeaderEffective = isLeader;
			return myPoint;
		}
	}

	/// <summary>
	/// Works from a monster's base stats outside battle. Only Fixed, SelfDpPercent and
	/// SelfHpPercent give a value, each matched by equality rather than GetPoint's bit tests, and
	/// other types return 0. Example: BaseHp 1200 with point 5 gives 60.
	/// </summary>
	public int GetRp(Monster monster) {
		int myPoint = 0;
		if (pointType == SkillPointType.Fixed) {
			myPoint = point;
			return myPoint;
		} else if (pointType == SkillPointType.SelfDpPercent) {
			myPoint = monster.BaseDp * point / 100;
			return myPoint;
		} else if (pointType == SkillPointType.SelfHpPercent) {
			myPoint = monster.BaseHp * point / 100;
			return myPoint;
		}
		return myPoint;
	}

	public static void UnsetSkillClass() {
		// Removes only the version key; the per-field keys stay.
		PlayerPrefs.DeleteKey(skillClassVersionKey);
	}

	/// <summary>
	/// True only when the server version is strictly newer, so an equal version skips the upgrade.
	/// </summary>
	public static bool NeedUpgrade(int servVersion) {
		int clientVersion = Aes.GetInt(skillClassVersionKey);
		return servVersion > clientVersion ? true : false;
	}

	private static string GetFieldKey(int skillClassId, string fieldName) {
		// Example: id 12 and "maxCd" give "skill_12_maxCd".
		string key = "skill_" + skillClassId + "_" + fieldName;
		return key;
	}

	/// <summary>
	/// Ids of 0 or below return null. Otherwise the cached instance is shared with every caller, or
	/// else one is rebuilt from the keys Save wrote and cached.
	/// </summary>
	public static SkillClass GetSkillClass(int classId) {
		if (classId <= 0) {
			return null;
		}
		if (skillClassesDic.ContainsKey(classId)) {
			return skillClassesDic[classId];
		}
		SkillClass skillClass = new SkillClass();
		skillClass.classId = classId;
		skillClass.className = PlayerPrefs.GetString(GetFieldKey(classId, "className"));
		if (skillClass.className == null) {
			return null;
		}

		skillClass.description = PlayerPrefs.GetString(GetFieldKey(classId, "description"));
		skillClass.maxCd = Aes.GetInt(GetFieldKey(classId, "maxCd"));
		// Extra diagnostics for three ids, including a raw PlayerPrefs read of the maxCd key.
		if (classId == 306 || classId == 628 || classId == 626) {
			Debug.Log("classId=" + skillClass.classId + ",maxCd=" + skillClass.MaxCd + ", key=" + GetFieldKey(classId, "maxCd"));
			string value = PlayerPrefs.GetString(GetFieldKey(classId, "maxCd"));
			Debug.Log("value=" + value);
		}
		skillClass.minCd = Aes.GetInt(GetFieldKey(classId, "minCd"));
		skillClass.ownerType = (SkillOwnerType) Aes.GetInt(GetFieldKey(classId, "ownerType"));
		skillClass.ep = (ElementProperty) Aes.GetInt(GetFieldKey(classId, "ep"));
		skillClass.effect = (SkillEffect) Aes.GetInt(GetFieldKey(classId, "effect"));
		skillClass.effectCd = Aes.GetInt(GetFieldKey(classId, "effectCd"));
		skillClass.scope = (SkillScope) Aes.GetInt(GetFieldKey(classId, "scope"));
		skillClass.pointType = (SkillPointType) Aes.GetInt(GetFieldKey(classId, "pointType"));
		skillClass.point = Aes.GetInt(GetFieldKey(classId, "point"));
		skillClass.flag = (SkillFlag) Aes.GetInt(GetFieldKey(classId, "flag"));
		skillClass.monsterType = (MonsterType) Aes.GetInt(GetFieldKey(classId, "monsterTypeId"));
		skillClass.animationId = Aes.GetInt(GetFieldKey(classId, "animationId"));
		// Reached only after the ContainsKey miss above, so Add never meets a duplicate key.
		skillClassesDic.Add(skillClass.classId, skillClass);
		return skillClass;
	}

	//Gets the class_id
	public int ClassId {
		get {
			return classId;
		}
	}

	//Gets the description.
	public string Description {
		get {
			return description;
		}
	}

	//Gets the name of the class.
	public string ClassName {
		get {
			return className;
		}
	}

	public SkillOwnerType OwnerType {
		get {
			return ownerType;
		}
	}

	public SkillEffect Effect {
		get {
			return effect;
		}
	}

	public bool IgnoreEp {
		get {
			// Each flag property is a single-bit test on flag.
			return ((SkillFlag.IgnoreEp & flag) > 0);
		}
	}

	public bool IgnoreShield {
		get {
			return ((SkillFlag.IgnoreShield & flag) > 0);
		}
	}

	public bool NeedErace {
		get {
			return ((SkillFlag.NeedErace & flag) > 0);
		}
	}

	public int EffectCd {
		get {
			return effectCd;
		}
	}

	public SkillScope Scope {
		get {
			return scope;
		}
	}

	public ElementProperty GetEp(ElementProperty senderEp) {
		// SELF is resolved to the element passed in; any other value is returned as stored.
		if (ep == ElementProperty.SELF) {
			return senderEp;
		}
		return ep;
	}

	public ElementProperty Ep {
		get {
			return ep;
		}
	}

	public ElementProperty FirstFromEp {
		get {
			// Low byte only; e.g. 0x0302 gives 0x02.
			return (ElementProperty) ((int) this.ep & 0xFF);
		}
	}

	public ElementProperty SecondFromEp {
		get {
			// Bits 8 to 15 shifted down; e.g. 0x0302 gives 0x03.
			int epInt = (int) this.ep & 0xFF00;
			epInt >>= 8;
			return (ElementProperty) epInt;
		}
	}
	
	public int Point {
		get {
			return point;
		}
	}
	
	//Gets the max cd.
	public int MaxCd {
		get {
			return maxCd;
		}
	}

	//Gets the minimum cd.
	public int MinCd {
		get {
			return minCd;
		}
	}

	public override string ToString() {
		// Leaves out ep, animationId and the flag bits other than IgnoreEp.
		return string.Format ("[SkillClass: MonsterType={0}, PointType={1}, OwnerType={2}, IgnoreEp={3}, ClassId={4}, Description={5}, ClassName={6}, Effect={7}, EffectCd={8}, Scope={9}, Point={10}, MaxCd={11}, MinCd={12}]", this.MonsterType, this.PointType, this.OwnerType, this.IgnoreEp, this.ClassId, this.Description, this.ClassName, this.Effect, this.EffectCd, this.Scope, this.Point, this.MaxCd, this.MinCd);
	}


	public string Decode() {
		// Colon-joined numbers in a different order from the parse string; name, description and
		// animationId are left out.
		string s = classId + ":" + maxCd + ":" + minCd + ":" + effectCd + ":" + (int) ownerType + ":" + (int) ep + ":" + (int) effect + ":" + (int) scope + ":" + (int)pointType + ":" + point + ":" + (int)flag + ":" + (int) monsterType;
		return s;
	}
}
