/*
 * Wraps a Team for battle with up to six BattleMonster slots, a shared team HP pool, and skills
 * applied to the team as a whole. MaxHp recomputes the pool's maximum from the non-frozen members
 * after leader and aider skills, and reading it can lower currentHp to fit. HP changes accumulate
 * in damageHp until DamageHp is read, which resets it. MinusReceivedBattleSkillsCd ages the team's
 * received skills and removes them at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleTeam {
	/// <summary>
	/// Slot 0 is read as Leader and slot 5 as Aider. Empty slots stay null, so loops over members
	/// check for null.
	/// </summary>
	private BattleMonster[] members = new BattleMonster[6];
	private IList<BattleSkill> receivedBattleSkills = new List<BattleSkill>();
	/// <summary>
	/// Cache for MemberList, filled once and not refreshed afterwards.
	/// </summary>
	private IList<BattleMonster> memberList = new List<BattleMonster>();
	private Team team;
	private int currentHp;
	private int damageHp;

	public BattleTeam(Team team) {
		this.team = team;
		if (this.team == null) {
			return;
		}
		// Slots follow positions in team.Members, and an id of 0 or an unknown monster leaves its
		// slot null. After the loop i equals team.Members.Length, so the aid monster takes that
		// slot; it matches Aider only when Members has five entries.
		int i = 0;
		for (; i < this.team.Members.Length; i++) {
			int memberId = this.team.Members[i];
			if (memberId == 0) {
				continue;
			}
			Monster monster = this.team.GetMemberById(memberId);
			if (monster == null) {
				Debug.LogError("monster is null, id =" + memberId);
				continue;
			}
			this.members[i] = new BattleMonster(monster);
			this.members[i].Index = i;
			if (i == 0) {
				Debug.Log("Leader Skill:" + this.members[i]);
			}
		}

		this.members[i] = new BattleMonster(this.team.AidMonster);
		this.members[i].Index = i;
		Debug.Log("Aid Leader Skill:" + this.members[i]);
		
		
	}

	public void AddBattleSkill(BattleSkill battleSkill) {
		Debug.Log("Team AddBattleSkill,currentCd=" + battleSkill.CurrentCd + ", skill=" + battleSkill);
		receivedBattleSkills.Add(battleSkill);
	}
	
	public IList<BattleSkill> ReceivedBattleSkills {
		get {
			return receivedBattleSkills;
		}
	}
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
	/// Removals are gathered first, because removing while enumerating would throw. A skill with
	/// CurrentCd 2 survives one call and is removed on the next.
	/// </summary>
	public void MinusReceivedBattleSkillsCd(BattleDirector battleDirector) {
		IList<BattleSkill> removeSkills = new List<BattleSkill>();
		foreach (BattleSkill battleSkill in receivedBattleSkills) {
			battleSkill.CurrentCd --;
			Debug.Log("MinusBattleSkillCd:CurrentCd=" + battleSkill.CurrentCd + ", battleSkill=" + battleSkill);
			if (battleSkill.CurrentCd <= 0) {
				removeSkills.Add(battleSkill);
			}
		}
		
		foreach (BattleSkill battleSkill in removeSkills) {
			RemoveBattleSkill(battleSkill);
			if (battleSkill.Skill.SkillClass.Effect == SkillEffect.DiamondFreese_Moving_EnhanceDamage && battleSkill.Skill.SkillClass.OwnerType == SkillOwnerType.Normal) {
				Debug.Log("Reset BallBoard ResetBallMovingTime.");
			}
		}

		foreach (BattleMonster battleMonster in MemberList) {
		}
	}

	private void RemoveBattleSkill(BattleSkill battleSkill) {
		receivedBattleSkills.Remove(battleSkill);
		Debug.Log("Team RemoveBattleSkill,currentCd=" + battleSkill.CurrentCd + ", skill=" + battleSkill);
	}
	
	public BattleSkill ShieldSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.Shield);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}
	
	public BattleSkill EnhanceDamageSkill {
		get {
			IList<BattleSkill> battleSkillList = GetReceivedBattleSkills(SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal);
			if (battleSkillList.Count > 0) {
				return battleSkillList[0];
			}
			return null;
		}
	}
	
	/// <summary>
	/// Truncated percentage of the pool; reading MaxHp here may also clamp currentHp.
	/// </summary>
	public int CurrentHpPercent {
		get {
			return currentHp * 100 / MaxHp;
		}
	}

	/// <summary>
	/// Clamps a change so the pool stays within 0 to MaxHp, without applying it. With 500 of 800,
	/// -600 returns -500 and +400 returns 300.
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

	public void EndBattle() {
		
	}

	public void StartTurn() {
		
	}

	public  void EndTurn() {
		
	}

	public BattleMonster GetMemberById(int monsterId) {
		for (int i = 0; i < members.Length; i++) {
			if (members[i] != null && members[i].MonsterId == monsterId) {
				return members[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns every non-null member in slot order.
	/// </summary>
	public IList<BattleMonster> GetMembersByEp(ElementProperty ep) {
		IList<BattleMonster> tmp = new List<BattleMonster>();
		
		for (int i = 0; i < members.Length; i++) {
			if (members[i] != null) {
				tmp.Add(members[i]);
			}
		}

		return tmp;
	}
	
	public bool IsMemberOf(BattleMonster battleMonster) {
		if (battleMonster == null) {
			return false;
		}
		for (int i = 0; i < members.Length; i++) {
			if (members[i] == battleMonster) {
				return true;
			}
		}
		return false;
	}

	public BattleMonster Leader {
		get {
			return members[0];
		}
	}

	public bool IsFullHp {
		get {
			return currentHp >= MaxHp;
		}
	}
	
	public BattleMonster Aider {
		get {
			return members[5];
		}
	}
	
	public Team Team {
		get {
			return team;
		}
	}
	public int CurrentHp {
		get {
			return currentHp;
		}
	}
	
	/// <summary>
	/// Adds without clamping, so the pool can go below 0 or above MaxHp; the change is also counted
	/// in damageHp.
	/// </summary>
	public void TeamHpAdd(int deltaHp) {
		damageHp += deltaHp;
		this.currentHp += deltaHp;
	}

	/// <summary>
	/// Reading is destructive: it returns the total change since the previous read and resets it.
	/// Two reads in a row give that total and then 0.
	/// </summary>
	public int DamageHp {
		get {
			int ret = damageHp;
			damageHp = 0;
			return ret;
		}
		
	}

	public void SetTeamHp(int hp) {
		int deltaHp = hp - currentHp;
		damageHp += deltaHp;
		this.currentHp = hp;
	}

	/// <summary>
	/// Restores HP without counting it as a change, and discards any pending damageHp.
	/// </summary>
	public void RecoveryBattleHp(int hp) {
		currentHp = hp;
		damageHp = 0;
	}

	/// <summary>
	/// Forces a maximum of at least 1 and lowers currentHp to it through SetTeamHp, so the cut is
	/// recorded in damageHp. With currentHp 900 and maxHp 800, damageHp gains -100.
	/// </summary>
	public int CheckMaxHp(int maxHp) {
		maxHp = System.Math.Max(maxHp, 1);
		if (currentHp > maxHp) {
			SetTeamHp(maxHp);
		}
		return maxHp;
	}


	
	/// <summary>
	/// Frozen members add nothing. Each member's TotalHp goes through the leader's leader skill for
	/// DiamondChange_EnhanceHp, then through the aider's when team.AidFriend is set, so the aider
	/// works on the leader-adjusted value.
	/// </summary>
	public int MaxHp {
		get {
			int teamSumHp = 0;
			for (int i = 0; i < members.Length; i++) {
				BattleMonster monster = members[i];
				if (monster == null) {
					continue;
				}
				if (monster.IsFreezing) {
					continue;
				}
				int monsterTotalHp = monster.TotalHp;
				int monsterMyHp = monsterTotalHp;
				if (Leader != null && Leader.LeaderSkill != null) {
					int monsterHpWithLeader = Leader.LeaderSkill.SkillClass.GetPoint(monsterMyHp,
					                                                          SkillEffect.DiamondChange_EnhanceHp,
					                                                          Leader,
					                                                          monster, null);
					if (monsterMyHp != monsterHpWithLeader) {
						Debug.Log("member " + monster.Index + ", hp=" + monsterTotalHp + ", my hp=" + monsterMyHp + ", hpWithLeader=" + monsterHpWithLeader + ", leader=" + Leader.Index);
						monsterMyHp = monsterHpWithLeader;
					}
				}
				
				if (Aider != null && team.AidFriend && Aider.LeaderSkill != null) {
					int monsterHpWithAider = Aider.LeaderSkill.SkillClass.GetPoint(monsterMyHp, 
					                                                      SkillEffect.DiamondChange_EnhanceHp,
					                                                      Aider,
					                                                      monster, null);
					if (monsterMyHp != monsterHpWithAider) {
						Debug.Log("member " + monster.Index + ", hp=" + monsterTotalHp + ", my hp=" + monsterMyHp + ", hpWithAider=" + monsterHpWithAider + ", leader=" + Aider.Index);
						monsterMyHp = monsterHpWithAider;
					}
				}
				
				teamSumHp += monsterMyHp;
			}
			
			// Reading MaxHp therefore has a side effect: a pool above the new total is cut down to
			// it.
			return CheckMaxHp(teamSumHp);
			
		}
	}

	public int RpWithAid {
		get {
			return team.RpWithAid;
		}
	}

	/// <summary>
	/// Sums TotalRp over occupied, non-frozen slots, with no leader or aider adjustment.
	/// </summary>
	public int Rp {
		get {
			int rpTotal = 0;
			for (int i = 0; i < members.Length; i++) {
				BattleMonster m = members[i];
				if (m != null && m.FreezingSkill == null) {
					rpTotal += m.Monster.TotalRp;
				}
			}
			return rpTotal;
		}
	}

	public BattleMonster[] Members {
		get {
			return members;
		}
	}

	/// <summary>
	/// Matches by reference over the six slots; a null monster or one from outside the team gives
	/// -1.
	/// </summary>
	public int IndexOfMember(BattleMonster monster) {
		if (monster == null) {
			Debug.LogError("the monster you find is null, return -1, this will cause bug!");
			return -1;
		}
		for (int i = 0; i < 6; i++) {
			BattleMonster m = members[i];
			if (m == monster) {
				return i;
			}
		}
		Debug.LogError("the monster you find is not in the team, return -1, this will cause bug!");
		return -1;
	}
	
	public BattleMonster MemberOfIndex(int index) {
		if (index < -1 || index > 5) {
			Debug.LogError("your member index outof the team");
		}
		return members[index];
	}

	/// <summary>
	/// Built on the first call that finds members and reused after that. While every slot is null,
	/// it returns an empty list and tries again on the next call.
	/// </summary>
	public IList<BattleMonster> MemberList {
		get {
			if (memberList.Count != 0) {
				return memberList;
			}
			for (int i = 0; i < members.Length; i++) {
				if (members[i] != null) {
					memberList.Add(members[i]);
				}
			}
			return memberList;
		}
	}

	/// <summary>
	/// Picks from occupied, non-frozen slots. If there are more candidates than count,
	/// RemoveForCount drops random ones until count remain, and slot order is kept; six candidates
	/// with count 2 means four removals.
	/// </summary>
	public IList<BattleMonster> GetMemberWithRandom(int count) {
		
		IList<BattleMonster> tmp = new List<BattleMonster>();
		
		for (int i = 0; i < members.Length; i++) {
			if (members[i] != null && members[i].FreezingSkill == null) {
				tmp.Add(members[i]);
			}
		}

		if (tmp.Count <= count) {
			return tmp;
		}

		RemoveForCount(tmp, count);
		return tmp;
	}

	/// <summary>
	/// Each recursion removes one random entry and stops once the list holds count or fewer.
	/// </summary>
	private void RemoveForCount(IList<BattleMonster> tmp, int count) {
		int index = new System.Random().Next(tmp.Count);
		tmp.RemoveAt(index);
		if (tmp.Count <= count) {
			return;
		}
		RemoveForCount(tmp, count);
	}

}
