/*
 * Keeps the catalogue of monster class definitions. Server data arrives as a dictionary of
 * pipe-delimited strings, and UpgradeWithictionary parses every string into a MonsterClass, writes
 * each field to PlayerPrefs under per-class keys, stores the version and count, then clears the
 * static caches. Later reads go through GetMonsterClasses and GetMonsterClass, which rebuild the
 * whole array lazily from the stored keys, so class id N sits at index N-1. Each instance also
 * answers enhancement-recipe and reborn-material questions, splits its element value into two byte
 * fields, and persists seen or owned progress through Save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MonsterClass
{
	/// <summary>
	/// Lazily built cache indexed by class id minus one; it is null until GetMonsterClasses
	/// succeeds, and null again after UpgradeWithictionary.
	/// </summary>
	static MonsterClass[] static_MonsterClasses;
    MonsterClassHaveStatus haveStatus = MonsterClassHaveStatus.NeverSeen;
    private MonsterClass()
    {
    }
    /// <summary>
    /// Parses one server record of at least 24 pipe-separated fields in a fixed order. A short
    /// record throws IndexOutOfRangeException and a non-numeric field throws FormatException, while
    /// a null string leaves every field at its default.
    /// </summary>
    private MonsterClass(string itemStr)
    {
        if (itemStr == null)
        {
            return;
        }
		string[] values = itemStr.Split('|');
        classId = int.Parse(values[0]);
        className = values[1];
		int btype = int.Parse(values[2]);
		monsterType = (MonsterType)btype;
		typeName = values[3];
		int bep = int.Parse(values[4]);
		ep = (ElementProperty)bep;
        expFactor = int.Parse(values[5]);
		int brare = int.Parse(values[6]);
        rare = (MonsterRare)brare;
        maxRank = int.Parse(values[7]);
        materialExp = int.Parse(values[8]);
        minHp = int.Parse(values[9]);
        maxHp = int.Parse(values[10]);
        minDp = int.Parse(values[11]);
        maxDp = int.Parse(values[12]);
        minRp = int.Parse(values[13]);
        maxRp = int.Parse(values[14]);
		price = int.Parse(values[15]);
        cost = int.Parse(values[16]);
		int pd = int.Parse(values[17]);
        skillClass = SkillClass.GetSkillClass(pd);
		int pid = int.Parse(values[18]);
        leaderSkillClass = SkillClass.GetSkillClass(pid);
		int status = int.Parse(values[19]);
        haveStatus = (MonsterClassHaveStatus)status;
		rebornClassId = int.Parse(values[20]);
		// GetMonsterClass reads the static cache or the stored keys, not the records being parsed
		// alongside this one.
		rebornMonsterClass = GetMonsterClass(rebornClassId);
		rebornMaterialsClassId = values[21];
		BuildRebornMaterialMonsterClasses();
		int bshape = int.Parse(values[22]);
		shape = (MonsterShape)bshape;
		enhanceTargetsStr = values[23];
    }
	#region server version
	
	/// <summary>
	/// Both keys hold ints written through Aes; the version drives NeedUpgrade and the count sizes
	/// the cached array.
	/// </summary>
	static string monsterClassVersionKey = "monster_class_version_20130420";
	static string monsterClassCountKey = "monster_class_count_20130420";
	#endregion
	
	int classId;
	string className;
	MonsterType monsterType;
	ElementProperty ep;
	int expFactor;
	MonsterRare rare;
	int maxRank;
	int materialExp;
	int minHp;
	int maxHp;
	
	int minRp;
	int maxRp;
	
	int minDp;
	int maxDp;
	
	int cost;
    int price;
	
	SkillClass skillClass;
	
	SkillClass leaderSkillClass;
	
	MonsterClass[] rebornMaterialMonsterClasses;
	
	MonsterClass rebornMonsterClass;
	string rebornMaterialsClassId;
	int rebornClassId;
	MonsterShape shape;
	string typeName;
	string enhanceTargetsStr;
	/// <summary>
	/// -1 means not yet read from storage; MonsterClassCount fills it and UpgradeWithictionary
	/// resets it.
	/// </summary>
	static int monsterClassCount = -1;
	/// <summary>
	/// Loads ids 1..count from storage on the first call. When no count is stored or it is below 1,
	/// null is returned and nothing is cached, so the next call tries again.
	/// </summary>
	public static MonsterClass[] GetMonsterClasses()
    {
		if(static_MonsterClasses == null)
		{
			if(!PlayerPrefs.HasKey(monsterClassCountKey))
			{
				return null;
			}
			int count = Aes.GetInt(monsterClassCountKey);
			Debug.Log("monsterClass Count:" + count);
			if(count < 1)
			{
				return null;
			}
			static_MonsterClasses = new MonsterClass[count];
			for(int i = 0; i < count; i++)
			{
				static_MonsterClasses[i] = BuildMonsterClassBuyMonsterClassId(i + 1);
			}
		}
		return static_MonsterClasses;
    }
	
	
	
    /// <summary>
    /// Rebuilds one class from the per-field keys that Save wrote under GetFieldKey for this id.
    /// Skill ids are resolved through SkillClass.GetSkillClass, and the reborn material array is
    /// left unbuilt until RebornMaterialMonsterClasses asks for it.
    /// </summary>
    private static MonsterClass BuildMonsterClassBuyMonsterClassId(int classId)
    {
        if (classId <= 0)
        {
            return null;
        }
		MonsterClass mc = new MonsterClass();
		mc.classId = classId;
		mc.className = PlayerPrefs.GetString(GetFieldKey(classId, "className"));
        if (mc.className == null)
        {
            return null;
        }
        mc.monsterType = (MonsterType)Aes.GetInt(GetFieldKey(classId, "monsterType"));
		mc.typeName = PlayerPrefs.GetString(GetFieldKey(classId, "typeName"));
        mc.ep = (ElementProperty)Aes.GetInt(GetFieldKey(classId, "ep"));
        mc.expFactor = Aes.GetInt(GetFieldKey(classId, "expFactor"));
		mc.rare = (MonsterRare)Aes.GetInt(GetFieldKey(classId, "rare"));
        mc.maxRank = Aes.GetInt(GetFieldKey(classId, "maxRank"));
        mc.materialExp = Aes.GetInt(GetFieldKey(classId, "materialExp"));
        mc.minHp = Aes.GetInt(GetFieldKey(classId, "minHp"));
        mc.maxHp = Aes.GetInt(GetFieldKey(classId, "maxHp"));
        mc.minDp = Aes.GetInt(GetFieldKey(classId, "minDp"));
        mc.maxDp = Aes.GetInt(GetFieldKey(classId, "maxDp"));
        mc.minRp = Aes.GetInt(GetFieldKey(classId, "minRp"));
        mc.maxRp = Aes.GetInt(GetFieldKey(classId, "maxRp"));
        mc.price = Aes.GetInt(GetFieldKey(classId, "price"));
        mc.cost = Aes.GetInt(GetFieldKey(classId, "cost"));
        int skillClassId = Aes.GetInt(GetFieldKey(classId, "skillClassId"));
        mc.skillClass = SkillClass.GetSkillClass(skillClassId);
        int leaderSkillClassId = Aes.GetInt(GetFieldKey(classId, "leaderSkillClassId"));
        mc.leaderSkillClass = SkillClass.GetSkillClass(leaderSkillClassId);
        mc.haveStatus = (MonsterClassHaveStatus)Aes.GetInt(GetFieldKey(classId, "haveStatus"));
		mc.rebornClassId = Aes.GetInt(GetFieldKey(classId, "rebornClassId"));
        mc.rebornMaterialsClassId = PlayerPrefs.GetString(GetFieldKey(classId, "rebornMaterialsClassId"));
		mc.shape = (MonsterShape)Aes.GetInt(GetFieldKey(classId, "shape"));
		mc.enhanceTargetsStr = PlayerPrefs.GetString(GetFieldKey(classId, "enhanceTargetsStr"));
		return mc;
	}
	
	/// <summary>
	/// Maps an id to index id-1, so id 1 goes to slot 0. The bound uses MonsterClassCount, which is
	/// 0 when no count is stored, so an empty catalogue returns null instead of indexing a null
	/// array.
	/// </summary>
	public static MonsterClass GetMonsterClass(int classId)
	{
		if(static_MonsterClasses == null)
		{
			GetMonsterClasses();
		}
		int index = classId - 1;
		if(index < 0 || index > MonsterClassCount - 1)
		{
			Debug.Log("monsterClass not exist at:" + classId + ",monsterClassCount:" + MonsterClassCount);
			return null;
		}
		return static_MonsterClasses[index];
	}
	
	/// <summary>
	/// Expects "monster_class_version" boxed as a long and "classes" as a list of strings. Every
	/// record is parsed before any is saved, so a malformed record throws before storage changes.
	/// </summary>
	public static void UpgradeWithictionary(System.Collections.IDictionary classesDic)
	{
		int serverVersion = (int)(long)classesDic["monster_class_version"];
		System.Collections.IList monsterClassesDic = (System.Collections.IList)classesDic["classes"];
		IList<MonsterClass> monsterClassList = new List<MonsterClass>();
		for(int i = 0, count = monsterClassesDic.Count; i < count; i++)
		{
			string monsterClassStr = (string)monsterClassesDic[i];
			MonsterClass nowMonsterWithItemStr = new MonsterClass(monsterClassStr);
			monsterClassList.Add(nowMonsterWithItemStr);
		}
        for (int i = 0, count = monsterClassList.Count; i < count; i++)
        {
			MonsterClass nowMonsterWithItemStr = monsterClassList[i];
            nowMonsterWithItemStr.Save();
        }
		// Version and count are written only after all records, and PlayerPrefs.Save then flushes
		// everything at once.
		Aes.SetInt(monsterClassVersionKey, serverVersion);
		Aes.SetInt(monsterClassCountKey, monsterClassList.Count);
		PlayerPrefs.Save();
		//reset static data
		monsterClassCount = -1;
		static_MonsterClasses = null;
		
	}
	
	/// <summary>
	/// Searches the recipes in enhanceTargetsStr, written as "id:id:...,targetId" entries separated
	/// by ';'. It returns the target of the first recipe whose materials match the given monsters
	/// exactly, or null.
	/// </summary>
	public MonsterClass GetEnhanceToMonsterClass(Monster[] monsters)
	{
		if(monsters == null || monsters.Length == 0)
		{
			return null;
		}
		if(enhanceTargetsStr == null || enhanceTargetsStr.Length == 0)
		{
			return null;
		}
		string[] enhanceTargets = enhanceTargetsStr.Split(';');
		for(int i = 0; i < enhanceTargets.Length; i++)
		{
			// Candidates are rebuilt for each recipe because matching removes from the list; null
			// monsters and monsters whose class element is Unknow never count.
			List<Monster> nowMonsters = new List<Monster>();
			for(int j = 0; j < monsters.Length; j++)
			{
				Monster monster = monsters[j];
				if(monster == null || monster.MonsterClass.Ep == ElementProperty.Unknow)
				{
					continue;
				}
				nowMonsters.Add(monster);
			}
			string enhTarget = enhanceTargets[i];
			string[] enhTargetInfo = enhTarget.Split(',');
			string materialsStr = enhTargetInfo[0];
			Debug.Log("materialsStr " + i + "=" + materialsStr);
			int targetClassId = int.Parse(enhTargetInfo[1]);
			string[] materResult = materialsStr.Split(':');
			// When the material count differs from the candidate count, this recipe is skipped
			// and the search moves on to the next recipe.
			if(materResult.Length != nowMonsters.Count)
			{
				continue;
			}
			// Each material id consumes one matching candidate. For example, recipe "3:3:5,12"
			// with monsters of classes 3, 5 and 3 gives three candidates, and removing 3, 3 and 5
			// empties the list, so class 12 is returned. Materials 3:3:3 against the same monsters
			// leave the class-5 monster, so that recipe fails.
			for(int j = 0; j < materResult.Length; j++)
			{
				int materialId = int.Parse(materResult[j]);
				Monster removeMonster = null;
				//check material
				foreach(Monster tempMonster in nowMonsters)
				{
					if(tempMonster.MonsterClass.classId == materialId)
					{
						removeMonster = tempMonster;
						break;
					}
				}
				//remove match material
				if(removeMonster != null)
				{
					nowMonsters.Remove(removeMonster);
				}
			}
			//enhanceMonster
			if(nowMonsters.Count == 0)
			{
				Debug.Log("GetMonsterClass=" + targetClassId);
				return MonsterClass.GetMonsterClass(targetClassId);
			}
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Zeroing the stored version makes NeedUpgrade true for any positive server version, which
	/// forces the next download while keeping the stored classes.
	/// </summary>
	public static void RetsetBookmark()
	{
		Aes.SetInt(monsterClassVersionKey, 0);
	}
	
	private void EncodeSetInt(string key, int value)
	{
	}
    /// <summary>
    /// Writes every field under GetFieldKey keys, strings through PlayerPrefs and numbers through
    /// Aes. Skill ids are written only when the skill resolved, so a missing skill leaves any older
    /// stored id in place. No PlayerPrefs.Save happens here; UpgradeWithictionary flushes after its
    /// loop.
    /// </summary>
    private void Save()
    {
        PlayerPrefs.SetString(GetFieldKey(classId, "className"), className);
		PlayerPrefs.SetString(GetFieldKey(classId, "typeName"), typeName);
        Aes.SetInt(GetFieldKey(classId, "monsterType"), (int)monsterType);
        Aes.SetInt(GetFieldKey(classId, "ep"), (int)ep);
        Aes.SetInt(GetFieldKey(classId, "expFactor"), expFactor);
		Aes.SetInt(GetFieldKey(classId, "rare"), (int)rare);
        Aes.SetInt(GetFieldKey(classId, "maxRank"), maxRank);
        Aes.SetInt(GetFieldKey(classId, "materialExp"), materialExp);
        Aes.SetInt(GetFieldKey(classId, "minHp"), minHp);
        Aes.SetInt(GetFieldKey(classId, "maxHp"), maxHp);
        Aes.SetInt(GetFieldKey(classId, "minDp"), minDp);
        Aes.SetInt(GetFieldKey(classId, "maxDp"), maxDp);
        Aes.SetInt(GetFieldKey(classId, "minRp"), minRp);
        Aes.SetInt(GetFieldKey(classId, "maxRp"), maxRp);
        Aes.SetInt(GetFieldKey(classId, "cost"), cost);
		if(skillClass != null)
		{
			Aes.SetInt(GetFieldKey(classId, "skillClassId"), skillClass.ClassId);
		}
		if(leaderSkillClass != null)
		{
			Aes.SetInt(GetFieldKey(classId, "leaderSkillClassId"), leaderSkillClass.ClassId);
		}
        Aes.SetInt(GetFieldKey(classId, "haveStatus"), (int)haveStatus);
		PlayerPrefs.SetString(GetFieldKey(classId, "rebornMaterialsClassId"), rebornMaterialsClassId);
		Aes.SetInt(GetFieldKey(classId, "rebornClassId"), rebornClassId);
		Aes.SetInt(GetFieldKey(classId, "shape"), (int)shape);
        Aes.SetInt(GetFieldKey(classId, "price"), price);
		PlayerPrefs.SetString(GetFieldKey(classId, "enhanceTargetsStr"), enhanceTargetsStr);
    }
	
	
	
	public static void UnsetMonsterClass()
	{
		PlayerPrefs.DeleteKey(monsterClassVersionKey);
	}
	/// <summary>
	/// The comparison is strictly greater, so an equal server version means no upgrade.
	/// </summary>
	public static bool NeedUpgrade(int servVersion)
	{
		int clientVersion = Aes.GetInt(monsterClassVersionKey);
		return servVersion > clientVersion;
	}
	
	/// <summary>
	/// For example, class 12 and "maxHp" give "monster_12_maxHp".
	/// </summary>
	private static string GetFieldKey(int monsterClassId, string fieldName)
	{
		string keyStr = "monster_" + monsterClassId + "_" + fieldName;
		return keyStr;
	}
	
	/// <summary>
	/// Fills rebornMaterialMonsterClasses once from a comma-separated id list such as "4,4,7".
	/// Null, empty and "0" mean no materials and leave the array null; an entry that fails to parse
	/// is logged and its slot stays null.
	/// </summary>
	private void BuildRebornMaterialMonsterClasses()
	{
		if(rebornMaterialMonsterClasses != null)
		{
			return;
		}
		if(rebornMaterialsClassId == null)
		{
			return;
		}
		if(rebornMaterialsClassId.Length == 0)
		{
			return;
		}
		if("0".CompareTo(rebornMaterialsClassId) == 0)
		{
			return;
		}
		char[] dividers = { ',' };
        string[] rebornMaterialsStr = rebornMaterialsClassId.Split(dividers);
		if(rebornMaterialsStr.Length == 0)
		{
			return;
		}
		rebornMaterialMonsterClasses = new MonsterClass[rebornMaterialsStr.Length];
		for(int i = 0, count = rebornMaterialsStr.Length; i < count; i++)
		{
			int materialClassId = 0;
			if(!int.TryParse(rebornMaterialsStr[i], out materialClassId))
			{
				Debug.LogError("rebornMaterialsClassId=" + rebornMaterialsClassId);
				continue;
			}
			rebornMaterialMonsterClasses[i] = GetMonsterClass(materialClassId);
		}
	}
	
	/// <summary>
	/// Counts how many material slots hold the given class. With materials "4,4,7", class 4 gives 2
	/// and class 9 gives 0.
	/// </summary>
	public int NumOfRebornMaterialMonsterClass(int classId)
	{
		int result = 0;
		if(rebornMaterialMonsterClasses == null || rebornMaterialMonsterClasses.Length == 0)
		{
			return result;
		}
		for(int i = 0, count = rebornMaterialMonsterClasses.Length; i < count; i++)
		{
			if(rebornMaterialMonsterClasses[i].ClassId == classId)
			{
				result += 1;
			}
		}
		return result;
	}
	
	public MonsterType MonsterType
	{
		get{ return monsterType; }
	}
    public int Price
    {
        get { return price; }
    }
	/// <summary>
	/// Read from storage once and cached; it is 0 when no count key exists.
	/// </summary>
	public static int MonsterClassCount
	{
		get
		{
			if(monsterClassCount == -1)
			{
				if(!PlayerPrefs.HasKey(monsterClassCountKey))
				{
					monsterClassCount = 0;
				}
				else
				{
					monsterClassCount = Aes.GetInt(monsterClassCountKey);
				}
			}
			return monsterClassCount;
		}
	}
    /// <summary>
    /// Only NeverSeen advances to Seen, so an owned class is never downgraded, and Save runs only
    /// when the status changes.
    /// </summary>
    public void See()
    {
        if (haveStatus == MonsterClassHaveStatus.NeverSeen)
        {
            haveStatus = MonsterClassHaveStatus.Seen;
            Save();
        }
    }
    /// <summary>
    /// Sets Have from any other status and persists it; repeated calls write nothing.
    /// </summary>
    public void Have()
    {
        if (haveStatus != MonsterClassHaveStatus.Have)
        {
            haveStatus = MonsterClassHaveStatus.Have;
            Save();
        }
    }
	public int ClassId
	{
		get{return classId;}
	}
	
	public MonsterShape Shape
	{
		get{ return shape; }
	}
	
	public string TypeName
	{
		get{ return typeName; }
	}
	
	public string ClassName
	{
		get{
			// Empty or missing names fall back to "Unknow".
			if(className == null || className.Length == 0)
			{
				return "Unknow";
			}
			return className;
			
			}
	}
	
	public ElementProperty Ep
	{
        get
        {
            return ep;
        }
        set
        {
            ep = value;
        }
	}
    /// <summary>
    /// The element value packs two parts, and the low byte is the main element. For example, ep
    /// 0x0203 gives a main value of 0x03.
    /// </summary>
    public ElementProperty MainEp
    {
        get
        {
            return ep & (ElementProperty)0xFF;
            
        }
    }
    /// <summary>
    /// The second byte shifted down is the secondary element, so ep 0x0203 gives 0x02. Both getters
    /// ignore bits above 0xFFFF.
    /// </summary>
    public ElementProperty SecondaryEp
    {
        get
        {
            int value = (int)ep & 0xFF00;
            value = value >> 8;
            return (ElementProperty)value;

        }
    }
    /// <summary>
    /// True when the second byte maps to anything other than Unknow.
    /// </summary>
    public bool HasSecondaryEp
    {
        get
        {
            return SecondaryEp != ElementProperty.Unknow;
        }
    }
	
	public int ExpFactor
	{
		get{return expFactor;}
	}
	
	public MonsterRare Rare
	{
		get{return rare;}
	}
	
	public int MaxRank
	{
		get{return maxRank;}
	}
	
	public int MaterialExp
	{
		get{return materialExp;}
	}
	
	public int MinHp
	{
		get{return minHp;}
	}
	
	public int MaxHp
	{
		get{return maxHp;}
	}
	
	public int MinDp
	{
		get{return minDp;}
	}
	
	public int MaxDp
	{
		get{return maxDp;}
	}
	
	public int MinRp
	{
		get{return minRp;}
	}
	
	public int MaxRp
	{
		get{return maxRp;}
	}
	
	public int Cost
	{
		get{return cost;}
	}
	
	public SkillClass SkillClass
	{
		get{return skillClass;}
	}
	
	public SkillClass LeaderSkillClass
	{
		get{return leaderSkillClass;}
	}
    public MonsterClassHaveStatus HaveStatus
    {
        get { return haveStatus; }
        set { haveStatus = value;}
    }
	
	/// <summary>
	/// Built lazily only when the reborn target resolves and a material list is present; otherwise
	/// whatever array exists, possibly null, is returned.
	/// </summary>
	public MonsterClass[] RebornMaterialMonsterClasses
	{
		get{
			if(RebornMonsterClass != null && rebornMaterialsClassId != null && rebornMaterialsClassId.Length > 0)
			{
				BuildRebornMaterialMonsterClasses();
			}
			return rebornMaterialMonsterClasses;
		}
	}
	
	/// <summary>
	/// Resolved on first access when an id is set, and id 0 means no reborn target. A failed lookup
	/// stays null and is retried on the next access.
	/// </summary>
	public MonsterClass RebornMonsterClass
	{
		get{
			if(rebornMonsterClass == null && rebornClassId != 0)
			{
				rebornMonsterClass = GetMonsterClass(rebornClassId);
			}
			return rebornMonsterClass;
		}
	}
    /// <summary>
    /// Joins 17 stat and id values with ':' in a fixed order, writing 0 for a missing skill or
    /// leader skill. Names, shape, reborn and enhancement data are not included.
    /// </summary>
    public string Decode()
    {
        int pd = 0, pid = 0;
        if (skillClass != null)
            pd = skillClass.ClassId;
        if (leaderSkillClass != null)
            pid = leaderSkillClass.ClassId;
        string str = classId + ":" + (int)ep + ":" + minHp + ":" + maxHp+ ":" + minDp + ":" + maxDp + ":" + minRp
            + ":" + maxRp + ":" + cost + ":" + (int)monsterType + ":" + expFactor + ":" + (int)rare
            + ":" + maxRank + ":" + pd + ":" + pid + ":" + price + ":" + materialExp;
        return str;
    }
}
