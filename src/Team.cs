/*
 * Keeps all of a player's team setups in one flat int array: slot 0 is the current team index,
 * slot 1 the team count, and each team then takes five monster ids, its first being the leader and
 * 0 meaning an empty slot. Ids are resolved and checked through the Bag given to the constructor,
 * and cost, HP, RP and DP totals are summed over the resolved monsters. A separate aid monster
 * adds to the WithAid totals and fills the sixth battle slot. OnPush saves a copy of the array
 * under "teamKeepArr" through HWPassValue, which TeamHasChange and IsInFormation later look up.
 */
using UnityEngine;
using System;

public class Team
{
	public int[] Groups
	{
		get { return groups; }
	}
	
	/// <summary>
	/// Returns a new five-element copy of one team's ids, or null when the index is outside
	/// 0..TeamCount-1; for index 1 it reads groups[7] through groups[11].
	/// </summary>
	public int[] TeamMembersAtTeamIndex(int index)
	{
		if (index < 0 || index > this.TeamCount - 1)
		{
			return null;
		}
		int[] members = new int[5];
		for (int i = 0; i < 5; i++)
		{
			members[i] = groups[2 + 5 * index + i];
		}
		return members;
	}

	public int[] CurrentTeamMembers
	{
		get { return TeamMembersAtTeamIndex(CurTeamIndex); }
	}

	public int[] Members
	{
		get { return TeamMembersAtTeamIndex(CurTeamIndex); }
	}

	public void UpdateTeam(string teams_str)
	{
		parse(teams_str);
	}

	/// <summary>
	/// Returns the bag's monster only when the id sits in one of the current team's five slots; ids
	/// of 0 or less return null at once.
	/// </summary>
	public Monster GetMemberById(int monsterId)
	{
		if (monsterId <= 0)
		{
			return null;
		}
		for (int i = 0; i < 5; i++)
		{
			if (MemberInTeam(CurTeamIndex, i) == monsterId)
			{
				return bag.GetMonster(monsterId);
			}
		}
		return null;
	}

	public Team(string teams_str, Bag bag)
	{
		// The bag has to be set before parse runs, because parse checks every id against it.
		this.bag = bag;
		parse(teams_str);
	}

	public void parse(string teams_str)
	{
		if (teams_str == null)
		{
			Debug.LogError("parse team_str null");
			return;
		}
		// Expected text is "current,count,team;team;..." with each team as five ids joined by ':';
		// "1,2,5:6:0:0:0;7:8:9:0:0" gives a 12-slot array with current index 1. The current index
		// is stored as given, without the clamping done by the CurTeamIndex setter.
		string[] arr1 = teams_str.Split(new char[] { ',' });
		int curIndex = Convert.ToInt32(arr1[0]);
		int teamCount = Convert.ToInt32(arr1[1]);
		groups = new int[teamCount * 5 + 2];
		groups[0] = curIndex;
		groups[1] = teamCount;
		string[] arr2 = arr1[2].Split(new char[] { ';' });
		for (int i = 0; i < this.TeamCount; i++)
		{
			string[] arr3 = arr2[i].Split(new char[] { ':' });
			for (int j = 0; j < 5; j++)
			{
				int member = Convert.ToInt32(arr3[j]);
				// A leader id missing from the bag is replaced with whatever groups[2] holds at
				// that moment, which for later teams is team 0's leader; other missing ids become
				// 0.
				if (j == 0 && bag.GetMonster(member) == null)
				{
					member = groups[2];
				}
				if (j != 0 && bag.GetMonster(member) == null)
				{
					member = 0;
				}
				SetMemberInTeam(i, j, member);
			}
		}
	}

	public int CurTeamIndex
	{
		get { return groups[0]; }
		// Clamps into 0..TeamCount-1: with three teams, 5 becomes 2 and -1 becomes 0.
		set{
			if (value < 0) {
				value = 0;
			}
			if (value > TeamCount - 1) {
				value = TeamCount - 1;
			}
			groups[0] = value;
		}
	}

	public int TeamCount
	{
		get { return groups[1]; }
		set { groups[1] = value; }
	}

	public int LeaderMonsterId
	{
		get { return MemberInTeam(CurTeamIndex, 0); }
	}
	
	public int LeaderMonsterIdAtTeam(int teamIndex)
	{
		return MemberInTeam(teamIndex, 0);
	}

	public Monster LeaderMonster
	{
		get { return bag.GetMonster(LeaderMonsterId); }
	}
	
	public Monster LeaderMonsterAtTeam(int teamIndex)
	{
		return bag.GetMonster(MemberInTeam(teamIndex, 0));
	}
	
	public int Cost
	{
		get
		{
			int cost = 0;
			for (int i = 0; i < 5; i++)
			{
				Monster monter = MonsterInTeam(CurTeamIndex, i);
				if (monter != null)
				{
					cost += monter.MonsterClass.Cost;
				}
			}
			return cost;
		}
	}
	
	public int CostAtTeam(int teamIndex)
	{
		int cost = 0;
		for (int i = 0; i < 5; i++)
		{
			Monster monter = MonsterInTeam(teamIndex, i);
			if (monter != null)
			{
				cost += monter.MonsterClass.Cost;
			}
		}
		return cost;
	}
	
	public int Hp
	{
		get { return HpAtTeam(CurTeamIndex);}
	}
	
	public int HpAtTeam(int teamIndex)
	{
		int hp = 0;
		for (int i = 0; i < 5; i++)
		{
			Monster monster = this.MonsterInTeam(teamIndex, i);
			if (monster != null)
			{
				hp += monster.TotalHp;
			}
		}
		return hp;
	}
	
	public int HpWithAid
	{
		get {
			int hp = Hp;
			if (aidMonster != null)
			{
				hp += aidMonster.TotalHp;
			}
			return hp;
		}
	}
	
	public int Rp
	{
		get { return RpAtTeam(CurTeamIndex);}
	}
	
	public int RpAtTeam(int teamIndex)
	{
		int rp = 0;
		for (int i = 0; i < 5; i++)
		{
			Monster monster = this.MonsterInTeam(teamIndex, i);
			if (monster != null)
			{
				rp += monster.TotalRp;
			}
		}
		return rp;
	}
	
	public int RpWithAid
	{
		get {
			int rp = Rp;
			if (aidMonster != null)
			{
				rp += aidMonster.TotalRp;
			}
			return rp;
		}
	}
	
	/// <summary>
	/// Only members whose MainEp equals ep add their TotalDp; the others count nothing.
	/// </summary>
	public int Dp(ElementProperty ep)
	{
		return DpWithEpAtTeam(ep, CurTeamIndex);
	}
	
	public int DpWithEpAtTeam(ElementProperty ep, int teamIndex)
	{
		int dp = 0;
		for (int i = 0; i < 5; i++)
		{
			Monster monster = this.MonsterInTeam(teamIndex, i);
			if (monster != null && monster.MonsterClass.MainEp == ep)
			{
				dp += monster.TotalDp;
			}
		}
		return dp;
	}

	public Monster AidMonster
	{
		get { return aidMonster; }
	}

	public bool AidFriend
	{
		get { return aidFriend; }
		set { aidFriend = value; }
	}

	public void SetAidMonster(Monster aidMonster, bool friend, AidItem aidItem)
	{
		this.aidMonster = aidMonster;
		this.aidFriend = friend;
		this.aidItem = aidItem;
	}

	public AidItem AidItem
	{
		get { return aidItem; }
	}

	public bool IsTeamLeader(int monsterId)
	{
		return monsterId > 0 && monsterId == MemberInTeam(CurTeamIndex, 0);
	}

	/// <summary>
	/// Rejects slots outside 0..4 and positive ids the bag cannot find; ids of 0 or less skip that
	/// check, so a caller can clear a slot this way.
	/// </summary>
	public bool SetTeamMember(int idx, int monsterId)
	{
		if (idx < 0 || idx > 4)
		{
			return false;
		}

		if (monsterId > 0)
		{
			Monster monster = bag.GetMonster(monsterId);
			if (monster == null)
			{
				return false;
			}
		}
		SetMemberInTeam(CurTeamIndex, idx, monsterId);
		return true;
	}

	/// <summary>
	/// Clears slots 1 to 4 of the current team and keeps the leader in slot 0.
	/// </summary>
	public void ResetCurrentTeam()
	{
		for (int i = 1; i < 5; i++)
		{
			SetMemberInTeam(CurTeamIndex, i, 0);
		}
	}

	public bool IsCurrentTeamUsing(int monsterId)
	{
		if (monsterId <= 0)
		{
			return false;
		}
		return (monsterId == MemberInTeam(CurTeamIndex, 0)
		        || monsterId == MemberInTeam(CurTeamIndex, 1)
		        || monsterId == MemberInTeam(CurTeamIndex, 2)
		        || monsterId == MemberInTeam(CurTeamIndex, 3)
		        || monsterId == MemberInTeam(CurTeamIndex, 4) );
	}

	public bool IsInFormation
	{
		get
		{
			int[] oldTeam = (int[])HWPassValue.GetValueWithKey("teamKeepArr", true);
			if (oldTeam == null)
			{
				return false;
			}
			return true;
		}
	}

	
	/// <summary>
	/// Scans the slots of every team, not only the current one.
	/// </summary>
	public bool IsUing(int monsterId)
	{
		if (monsterId <= 0)
		{
			return false;
		}
		
		int count = groups.Length;
		for (int i = 2; i < count; ++ i)
		{
			if (groups[i] == monsterId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With a saved snapshot the result is the slot 0..4 within the current team; without one it is
	/// the raw index into groups, so team 1 slot 2 gives 2+5*1+2 = 9. Returns -1 when not found or
	/// when the id is 0 or less.
	/// </summary>
	public int IsTeamMember(int monsterId)
	{
		if (0 >= monsterId)
		{
			return -1;
		}
		if (this.IsInFormation)
		{
			for (int i = 0; i < 5; i++)
			{
				if (monsterId > 0 && MemberInTeam(CurTeamIndex, i) == monsterId)
				{
					return i;
				}
			}
		}
		else
		{
			int count = groups.Length;
			for (int i = 2; i < count; ++ i)
			{
				if (monsterId > 0 && groups[i] == monsterId)
				{
					return i;
				}
			}
		}
		return -1;
	}
	
	public Monster[] MonsterMembers
	{
		get
		{
			Monster[] members = new Monster[5];
			for (int i = 0; i < 5; i++)
			{
				members[i] = MonsterInTeam(CurTeamIndex, i);
			}
			return  members;
		}
	}

	public Monster[] BattleMonsterMembers
	{
		get
		{
			// Index 5 holds the aid monster, which may be null.
			Monster[] members = new Monster[6];
			for (int i = 0; i < 5; i++)
			{
				members[i] = MonsterInTeam(CurTeamIndex, i);
			}
			members[5] = aidMonster;
			return members;
		}
	}
	
	public int MemberInTeam(int teamIndex, int memberIndex)
	{
		if (groups == null)
		{
			Debug.LogError("no team data");
			return 0;
		}
		if (teamIndex < 0 || teamIndex > this.TeamCount - 1)
		{
			Debug.LogError("team index has out of");
			return 0;
		}
		// Only teamIndex is checked here, so callers keep memberIndex within 0..4.
		return groups[2 + 5 * teamIndex + memberIndex]; 
	}
	
	public void SetMemberInTeam(int teamIndex, int memberIndex, int member)
	{
		if (groups == null)
		{
			Debug.LogError("no team data");
			return;
		}
		if (teamIndex < 0 || teamIndex > this.TeamCount - 1)
		{
			Debug.LogError("team index has out of");
			return;
		}
		// Any id the bag cannot resolve is stored as 0, an empty slot.
		if (bag.GetMonster (member) == null) {
			member = 0;		}
		groups[2 + 5 * teamIndex + memberIndex] =  member; 
	}

	public Monster MonsterInTeam(int teamIndex, int i)
	{
		int memberId = MemberInTeam(teamIndex, i);
		return bag.GetMonster(memberId);
	}

	public void OnPush()
	{
		if (groups != null)
		{
			int count = groups.Length;
			// Copies element by element so that later edits to groups leave the saved snapshot
			// unchanged.
			int[] tmp = new int[count];
			for (int i = 0; i < count; ++ i)
			{
				tmp[i] = groups[i];
			}
			HWPassValue.SetKeyAndValue("teamKeepArr", tmp);
		}
	}

	public bool TeamHasChange
	{
		get
		{
			// Gives false when no snapshot exists or the lengths differ, and true at the first
			// differing slot, including the current index in slot 0.
			int[] oldTeam = (int[])HWPassValue.GetValueWithKey("teamKeepArr", false);
			if (oldTeam == null)
			{
				return false;
			}
			int count = oldTeam.Length;
			if (count != groups.Length)
			{
				return false;
			}
			for (int i = 0; i < count; ++ i)
			{
				if (oldTeam[i] != groups[i])
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool RightWards()
	{
		return ChangeTeam(1);
	}

	public bool LeftWards()
	{
		return ChangeTeam(-1);
	}

	public bool ChangeTeam(int direction)
	{
		if (groups == null)
		{
			return false;
		}

		// At either end the index stays put and false is returned, so LeftWards on team 0 does
		// nothing.
		int newIndex = this.CurTeamIndex + direction;
		if (newIndex < 0 || newIndex > this.TeamCount - 1)
		{
			return false;
		}
		this.CurTeamIndex = newIndex;
		return true;
	}

	private int[] groups;
	
	private Monster aidMonster;

	private bool aidFriend;

	private AidItem aidItem;
	
	private Bag bag;
	
	private Monster[] monsterMembers;
	
}
