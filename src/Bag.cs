/*
 * Keeps the player's monsters in the inherited items list, loads them from server strings and
 * sorts them with MonsterComparer around the assigned Team. The constructor parses without
 * sorting, because the comparer reads team, which is only set later through the Team property;
 * LoginUser then sets Team and calls Resort. Every add or remove sets shouldUpdateRebornStatus,
 * and UpdateRebornStatus recomputes each monster's reborn status only while that flag is set.
 * Lookups scan the list by monster id or class id, and the reborn material search passes earlier
 * picks as exclusions so each slot gets a different monster.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bag : ListDataTable
{
	/// <summary>
	/// Stores size and loads the list; parse leaves the items in server order and refreshes reborn
	/// status once at the end.
	/// </summary>
	public Bag(int size, System.Collections.IList bagList)
	{
		this.size = size;
		items.Clear ();
		parse (bagList);
	}
	
	/// <summary>
	/// Private one-argument form used while parsing; it appends without sorting.
	/// </summary>
	void AddMonster(Monster monster)
	{
		AddMonster (monster, false);
	}
	
	/// <summary>
	/// A null monster is ignored. Without sort, the new monster stays at the end until a Resort.
	/// Reborn status is only flagged here, not recomputed; call UpdateRebornStatus to refresh it.
	/// </summary>
	public void AddMonster(Monster monster, bool sort)
	{
		if(monster == null)
		{
			return;
		}
		
		items.Add(monster);
		
		// Sort
		if(sort)
		{
			Resort();
		}
		
		shouldUpdateRebornStatus = true;
	}

	void parse(System.Collections.IList bagList)
	{
		// A null or empty list returns before UpdateRebornStatus, so no statuses are computed.
		if(bagList == null || bagList.Count == 0) {
			return;
		}
		
		for(int i = 0, count = bagList.Count; i < count; ++i) {
			// Each entry must be a string; the cast throws InvalidCastException for anything else.
			string monsterStr = (string)bagList[i];
			AddMonster(monsterStr);
			
		}
		
		// Runs once after all the adds, each of which set the flag, so every status is computed
		// against the whole bag.
		UpdateRebornStatus ();
	}
	
	public int Count
	{
		get 
		{
			return items.Count;
		}
	}
	
	/// <summary>
	/// Capacity as stored; nothing in this class compares it with Count.
	/// </summary>
	public int Size
	{
		get 
		{
			return size;
		}
		set 
		{
			size = value;
		}
	}

	/// <summary>
	/// Builds the monster from server data and appends it unsorted, like the string overload below.
	/// </summary>
	public void AddMonster(System.Collections.IDictionary monsterDic) 
	{
		Monster monster = new Monster (monsterDic);
		AddMonster (monster);
	}
	
	public void AddMonster(string monsterStr) 
	{
		Monster monster = new Monster (monsterStr);
		AddMonster (monster);
	}

	public Monster GetMonsterAtIndex(int index)
	{
		return (Monster)items[index];
	}
	
	public Monster GetMonster(int monsterId)
	{
		// Id 0 is treated as no monster and returns null without scanning.
		if(monsterId == 0) {
			return null;
		}

		// Linear scan; with duplicate ids, the first one in the current list order wins.
		for(int i = 0, count = items.Count; i < count; ++i) {
			Monster monster = (Monster)items[i];
			if(monster.MonsterId == monsterId) {
				return monster;
			}
			
		}
		
		// return null if it is not find
		return null;
	}
	
	public IList<Monster> GetMonstersByClassId(int classId)
	{
		IList<Monster> monsters = new List<Monster> ();
		for(int i = 0, count = items.Count; i < count; ++i) {
			Monster monster = (Monster)items[i];
			if(monster.MonsterClass.ClassId == classId) {
				monsters.Add(monster);
				return monsters;
			}
		}
		
		return monsters;
	}
	
	/// <summary>
	/// Returns every monster of the class whose id is not in exceptions[offset ..
	/// offset+length-1], or an empty list. With length 0 nothing is excluded.
	/// </summary>
	public IList<Monster> GetMonstersByClassId(int classId, int[] exceptions, int offset, int length)
	{
		IList<Monster> monsters = new List<Monster> ();
		for(int i = 0, count = items.Count; i < count; ++i) {
			Monster monster = (Monster)items[i];
			if(monster.MonsterClass.ClassId == classId) {
				// if length == 0, this monster can not be exception
				if(length == 0)
				{
					monsters.Add(monster);
				}
				else
				{
					bool isException = false;
					// Only the slice exceptions[offset .. offset+length-1] is read, so the array
					// may be longer than the part in use.
					for(int j = offset; j < (offset + length); ++j)
					{
						if(exceptions[j] == monster.MonsterId)
						{
							isException = true;
						}
					}
					
					if(!isException)
					{
						monsters.Add(monster);
					}
				}
				
			}
		}
		
		return monsters;
	}
	
	/// <summary>
	/// Fills materials with one bag monster id per reborn material class, in the same order, in a
	/// new array that replaces whatever was passed. noEnoughMaterial is set when a slot has no
	/// remaining monster of its class, and hasButFav when every candidate for a slot is a
	/// favourite. Either case stops the search and leaves the later slots at 0.
	/// </summary>
	public void GetMonsterRebornMaterials(Monster monster, ref int[] materials,  ref bool noEnoughMaterial, ref bool hasButFav)
	{
		MonsterClass[] rebornMaterials = monster.MonsterClass.RebornMaterialMonsterClasses;
		
		int length = rebornMaterials.Length;
		
		materials = new int[length];
		noEnoughMaterial = false;
		hasButFav = false;
		for(int i = 0; i < length; ++i)
		{
			// Earlier picks, materials[0..i-1], are passed as exclusions. Example: classes [A, A],
			// bag A ids 5 (fav), 7, 9. Slot 0 skips 5 and takes 7; slot 1 excludes 7, sees [5, 9]
			// and takes 9. With only 5 and 7, slot 1 sees [5], all favourites, so hasButFav is
			// set.
			IList<Monster> monsters
				= GetMonstersByClassId(rebornMaterials[i].ClassId, materials, 0, i);
			
			// Set default value
			materials[i] = 0;
			
			// No enough material
			if(monsters.Count <= 0)
			{
				noEnoughMaterial = true;
				return;
			}
			
			// Candidates come in bag order, so the first non-favourite in the current sort is
			// chosen.
			for(int j = 0; j < monsters.Count; ++j)
			{
				if(!monsters[j].Fav)
				{
					materials[i] = monsters[j].MonsterId;
					break;
				}
			}
			
			if(materials[i] == 0)
			{
				hasButFav = true;
				return;
			}
			
		}
	}
	
	/// <summary>
	/// Returns one monster id per class, in order, favourites included, excluding ids already
	/// chosen for earlier slots. A class with no remaining monster logs an error and leaves its
	/// slot 0.
	/// </summary>
	public int[] GetMonstersByClasses( MonsterClass[] classes)
	{
		int[] monstersId = new int[ classes.Length];
		for( int i = 0; i < classes.Length; i++ ){
			IList<Monster> mts = GetMonstersByClassId( classes[i].ClassId, monstersId, 0, i);
			if( mts.Count <= 0 ){
				Debug.LogError( "cann't find the monster");
			}else{
				monstersId[i] = mts[0].MonsterId;
			}
		}
		return monstersId;
	}
	
	public int NumOfMonsterClass(int classId)
	{
		int num = 0;
		for(int i = 0, count = items.Count; i < count; ++i) {
			Monster monster = (Monster)items[i];
			if(monster.MonsterClass.ClassId == classId) {
				num ++;
			}
		}
		
		// return the num
		return num;
	}

	/// <summary>
	/// Re-sorts with the stored order. Use it after adds or team changes; it requires team to be
	/// assigned.
	/// </summary>
	public void Resort()
	{
		items.Sort(new MonsterComparer(monsterOrder, team));
		Debug.Log(this + " Resort("+monsterOrder+").");
		
	}
	

	/// <summary>
	/// Sorts only when the order changes. Calling it with the current order leaves the list as it
	/// is, even if items were added since, so use Resort for that.
	/// </summary>
	public void Sort(MonsterOrder monsterOrder)
	{
		if(this.monsterOrder != monsterOrder) {
			items.Sort(new MonsterComparer(monsterOrder, team));
			this.monsterOrder = monsterOrder;
		}
		
		Debug.Log(this + " Sort("+monsterOrder+").");
	}
	
	/// <summary>
	/// Team members always come first, in team slot order; then the chosen key; then class id
	/// ascending, rank descending, id descending. Only the same monster gives 0.
	/// </summary>
	class MonsterComparer : IComparer<Item>
	{
		private MonsterOrder monsterOrder;
		private Team team;
		
		public MonsterComparer(MonsterOrder monsterOrder, Team team)
		{
			this.monsterOrder = monsterOrder;
			this.team = team;
		}
		
		public int Compare(Item o1, Item o2)
		{
			Monster monster1 = (Monster)o1;
			Monster monster2 = (Monster)o2;
			
			// A negative index from IsTeamMember means the monster is not in the team; a
			// non-negative one is its slot, which sets its place in the order.
			int teamIndex1 = team.IsTeamMember(monster1.MonsterId);
			int teamIndex2 = team.IsTeamMember(monster2.MonsterId);
			
			bool isTeamMember1 = (teamIndex1 >= 0);
			bool isTeamMember2 = (teamIndex2 >= 0);
			
			if(isTeamMember1 != isTeamMember2)
			{
				return isTeamMember1 ? -1 : 1;
			}
			
			if(isTeamMember1 && isTeamMember2)
			{
				return teamIndex1 == teamIndex2 ? 0 : (teamIndex1 < teamIndex2 ? -1 : 1);
			}
			
			// ElementProperty sorts MainEp ascending; every other key puts high values first, and
			// for Fav and Newer true comes first. Equal keys fall through to the tie-breakers
			// below. Example under DamagePoint: BaseDp 120 against 80 returns -1, so the 120
			// monster comes first.
			switch(monsterOrder) {
				case MonsterOrder.ElementProperty:
				if(monster1.MonsterClass.MainEp != monster2.MonsterClass.MainEp)
				{
					return monster1.MonsterClass.MainEp > monster2.MonsterClass.MainEp?1:-1;
				}
				break;
				case MonsterOrder.DamagePoint:
				if(monster1.BaseDp != monster2.BaseDp)
				{
					return monster1.BaseDp > monster2.BaseDp?-1:1;
				}
				break;
				case MonsterOrder.HealthPoint:
				if(monster1.BaseHp != monster2.BaseHp)
				{
					return monster1.BaseHp > monster2.BaseHp?-1:1;
				}
				break;
				case MonsterOrder.RecoverPoint:
				if(monster1.BaseRp != monster2.BaseRp)
				{
					return monster1.BaseRp > monster2.BaseRp?-1:1;
				}
				break;
				case MonsterOrder.Favorite:
				if(monster1.Fav != monster2.Fav)
				{
					return monster1.Fav?-1:1;
				}
				break;
				case MonsterOrder.PlusCount:
				if(monster1.TotalPlus != monster2.TotalPlus)
				{
					return monster1.TotalPlus > monster2.TotalPlus?-1:1;
				}
				break;
				case MonsterOrder.Newer:
				if(monster1.Newer != monster2.Newer)
				{
					return monster1.Newer?-1:1;
				}
				break;
				default:
					break;
			}
			
			if(monster1.MonsterClass.ClassId != monster2.MonsterClass.ClassId)
			{
				return monster1.MonsterClass.ClassId > monster2.MonsterClass.ClassId?1:-1;
			}

			if(monster1.Rank != monster2.Rank) {
				return monster1.Rank > monster2.Rank ? -1 : 1;
			}
			
			return monster1.MonsterId == monster2.MonsterId ? 0 : (monster1.MonsterId > monster2.MonsterId ? -1 : 1);
			
		}
	
	}
	
	public Team Team
	{
		get { return team; }
		set { team = value; }
	}
	
	/// <summary>
	/// Removes the first monster with that id. Ids not found, including 0, return null and leave
	/// the flag untouched.
	/// </summary>
	public Monster RemoveMonster(int monsterId)
	{
		Monster monster = GetMonster(monsterId);
		
		if(monster != null)
		{
			items.Remove(monster);
			
			this.shouldUpdateRebornStatus = true;
			
			Debug.Log("Remove Monster. Id=" + monsterId);
			return monster;
		}
		
		return null;
	}
	
	/// <summary>
	/// Swaps the stored monster with the same id for the new object and re-sorts. If no monster has
	/// that id, nothing is added and null is returned. Reborn status is flagged, not recomputed.
	/// </summary>
	public Monster UpdateMonster(Monster newMonster) 
	{
		if(newMonster == null)
		{
			return null;
		}
		
		Monster monster = GetMonster(newMonster.MonsterId);
		
		// Return null if the old one is not exist
		if(monster == null)
		{
			return null;
		}
		
		RemoveMonster(newMonster.MonsterId);
		AddMonster(newMonster);
		
		Debug.Log("Update Monster. Id=" + newMonster.MonsterId);
		
		Resort();
		return newMonster;
	}
	
	/// <summary>
	/// Unknown ids are skipped; a null or empty array does nothing.
	/// </summary>
	public void RemoveMonsters(int[] monstersId)
	{
		if(monstersId == null || monstersId.Length == 0)
		{
			return;
		}
		
		for(int i = 0, len = monstersId.Length; i < len; ++i)
		{
			RemoveMonster(monstersId[i]);
		}
	}
	
	#region __ LOCAL REBORN STATUS __

	public MonsterOrder MonsterOrder 
	{ 
		get 
		{
			return monsterOrder;
		}
	}

	private bool shouldUpdateRebornStatus;

	/// <summary>
	/// Each monster computes its status against this bag, so this should run after the contents are
	/// final. Clearing the flag makes repeated calls do nothing until the next add or remove.
	/// </summary>
	public void UpdateRebornStatus()
	{
		if(shouldUpdateRebornStatus)
		{
			for(int i = items.Count, j = 0; j < i; ++j)
			{
				Monster monster = (Monster)items[j];
				monster.RebornStatus = monster.GetRebornStatus(this);
			}
			
			shouldUpdateRebornStatus = false;
		}
			
	}
	
	#endregion
	
	private int size;
	/// <summary>
	/// Default order used by Resort until Sort picks another.
	/// </summary>
	private MonsterOrder monsterOrder = MonsterOrder.ElementProperty;
	private Team team;
}
