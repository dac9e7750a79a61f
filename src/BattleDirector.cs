/*
 * Runs a turn-based battle. Balls erased on the board are recorded into an EraseMatrix through
 * Erase, and team members turn those erasures and combos into damage against the current stage's
 * enemies. Enemies strike back on their cooldowns, with a normal hit or a randomly chosen skill.
 * Damage passes through one shared chain: combo scaling, leader and aider skill bonuses, the
 * team's enhance-damage skill, element advantage, then shields. Each outcome is stored as an
 * AttackResult in one of three lists (team, enemy, counter-attack) for callers to read. The stage
 * index must be made valid through reset and nextStage before StartTurn binds battleTurn, and
 * StartErase must precede the Erase calls of each phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Instances start empty. BattleField, Team and BallBoard are assigned through properties before
/// StartBattle, StartTurn and the board-dependent skills can do their work.
/// </summary>
public class BattleDirector {
        
	/// <summary>
	/// Board view used for UI side effects and ball queries: ResetBloodBar after an enemy freeze
	/// skill, the immune-effect animation, and hasBallForEp checks in the diamond skills.
	/// </summary>
	private HWColorBallBoard ballBoard;
	public HWColorBallBoard BallBoard {
		get {
			return this.ballBoard;
		}
		set {
			this.ballBoard = value;
		}
	}
	
	/// <summary>
	/// Assigned only in StartTurn from battleField.Turns at the current stage. Every enemy loop,
	/// Lookup and the target tests read it, so those methods need StartTurn to have run first.
	/// </summary>
	private BattleTurn battleTurn;
	private BattleField battleField;
	/// <summary>
	/// Created only by the Team setter, which wraps the given Team in a new BattleTeam each time it
	/// is assigned.
	/// </summary>
	private BattleTeam battleTeam;
	
    // Delegate
    private object _delegate;

	public BattleDirector ()
	{
	}
	
	/// <summary>
	/// Collects one EraseData per Erase call during an erase phase. It supplies erase numbers, AOE
	/// flags and combo counts to every damage and recovery calculation, and StartErase empties it.
	/// </summary>
	private EraseMatrix eraseMatrix = new EraseMatrix ();
	// 反擊結果
	private IList<AttackResult> counterAttackResults = new List<AttackResult> ();
	/// <summary>
	/// Returns a copy and then empties the internal list. The caller gets exactly the counter
	/// attacks raised since the previous call, and later counter attacks never show up in a list
	/// that was already handed out.
	/// </summary>
	public IList<AttackResult> GetAndClearCounterAttackResults() {
		IList<AttackResult> returnResults = new List<AttackResult>();
		foreach (AttackResult result in counterAttackResults) {
			returnResults.Add(result);
		}
		counterAttackResults.Clear();
		return returnResults;
	}
	// 敵人攻擊結果
	private IList<AttackResult> enemiesAttackResults = new List<AttackResult> ();
	/// <summary>
	/// Exposes the live list rather than a copy. It keeps growing during EnemyStartAttack, and
	/// StartErase and StartTurn clear it.
	/// </summary>
	public IList<AttackResult> EnemiesAttackResults {
		get {
			return this.enemiesAttackResults;
		}
	}
	// 怪物攻擊結果
	private IList<AttackResult> attackResults = new List<AttackResult>();

	/// <summary>
	/// Read by nextStage to decide whether the stage just entered is the boss stage.
	/// </summary>
	public int maxStage {
		get {
			return this._maxStage;
		}

		set {
			_maxStage = value;
		}
	}

	/// <summary>
	/// Changed only by reset, SetRecoveryContinuedStage and nextStage, and used as the index into
	/// battleField.Turns.
	/// </summary>
	public int currentStage {
		get {
			return this._currentStage;
		}
	}

	public int currentMonsterAmount {
		get {
			return this._currentMonsterAmount;
		}
		set {
			_currentMonsterAmount = value;
		}
	}

	public bool isBoss {
		get {
			return this._isBoss;
		}
	}

	public bool clearCurrentStage {
		get {
			return this._clearCurrentStage;
		}
		set {
			_clearCurrentStage = value;
		}
	}

	private int _maxStage;
	private int _currentStage;
	private int _currentMonsterAmount;
	private bool _clearCurrentStage;
	private bool _isBoss;

	/// <summary>
	/// Set when a team attack result or a recovery bonus shows that the leader or the aider skill
	/// changed a value. ResetLeaderEffect clears them, and GetLeaderEffectType reads them.
	/// </summary>
	private bool teamLeaderEffect;
	private bool aiderLeaderEffect;
	
	private void ResetLeaderEffect() {
		this.aiderLeaderEffect = false;
		this.teamLeaderEffect = false;
        Debug.Log("ResetLeaderEffect");
	}


	/// <summary>
	/// Stores stage - 1 so that a following nextStage lands on the saved stage. For example, stage
	/// 3 is stored as 2, and nextStage brings it back to 3 and recomputes isBoss.
	/// </summary>
	public void SetRecoveryContinuedStage(int stage){
		_currentStage = stage - 1;
		_clearCurrentStage = false;
		_isBoss = false;
	}
	public void reset ()
	{
		// -1 makes the first nextStage produce index 0, the first entry in battleField.Turns.
		_currentStage = -1;
		_clearCurrentStage = false;
		_isBoss = false;
	}
	
	public void nextStage ()
	{
		_currentStage++;
		_clearCurrentStage = false;
		// The boss flag is raised once the index reaches maxStage - 1. With maxStage 5, stages 0
		// to 3 are normal and stage 4 is the boss. With a maxStage of 0 or 1, every stage counts
		// as a boss stage.
		if (_currentStage >= _maxStage -1) {
			_isBoss = true;
		} else {
			_isBoss = false;
		}
	}
	
	public BattleField BattleField {
		get {
			return battleField;
		}
		set {
			battleField = value;
		}
	}
	
	private BattleMonster targetMonster;
	public BattleMonster TargetMonster {
		set {
			targetMonster = value;
		}
	}

	/// <summary>
	/// Restores the current stage's enemies from values produced by
	/// EnemyHpsAndCdsAndReceivedSkills. '&amp;' separates enemies, ',' separates skills and '#'
	/// separates a skill string from its sender index. hps and cds must hold at least one entry per
	/// monster. When enemy_buff is null, nothing is restored, including HP and cooldown.
	/// </summary>
	public void RecoveryStageEnemy (int[] hps, int[] cds, string enemy_buff)
	{
		// Reads Turns at currentStage directly instead of the battleTurn field, so this works
		// before StartTurn has bound a turn.
		BattleTurn battleTurn = this.battleField.Turns [this.currentStage];
		int count = battleTurn.BattleMonsters.Length;
		if (enemy_buff != null){
			string[] enemyBuffs = enemy_buff.Split ('&');
			
			for (int i=0; i<count; i++) {
				BattleMonster enemy = battleTurn.BattleMonsters [i];
				enemy.CurrentHp = hps [i];
				enemy.CurrentCd = cds [i];
				
				// The literal "null" is what the save side writes for an enemy without received
				// skills. In that case the enemy keeps whatever ReceivedBattleSkills it already
				// had.
				if (enemyBuffs[i] != null && ! enemyBuffs[i].Equals("null")){
					IList<BattleSkill> receivedSkills = new List<BattleSkill>();
					string[] enemyBuff = enemyBuffs[i].Split (',');
					foreach (string str in enemyBuff){
						string[] enemyBuffSettings = str.Split ('#');
						BattleSkill skill = new BattleSkill(enemyBuffSettings[0]);
						skill.Receiver = enemy;
						// 999 is the marker written for a skill an enemy applied to itself. Any
						// other number is an index into the team, resolved through MemberOfIndex.
						if ( int.Parse(enemyBuffSettings[1]) == 999)
						{
							skill.Sender = enemy;
						}
						else
						{
							skill.Sender = this.BattleTeam.MemberOfIndex ( int.Parse(enemyBuffSettings[1]) );
						}
						receivedSkills.Add(skill);
					}
					// Replaces the enemy's whole received-skill list with the rebuilt one.
					enemy.ReceivedBattleSkills = receivedSkills;
				}
			}
		}
	}

	/// <summary>
	/// Serialises the bound turn's enemies. For example, a first enemy with skill S1 sent by team
	/// index 2 plus self-applied S2, and a second enemy with no received skills, give
	/// "S1#2,S2#999&amp;null", where S1 and S2 stand for each skill's String. Separators are added
	/// only between items, never after the last.
	/// </summary>
	public void EnemyHpsAndCdsAndReceivedSkills (ref int[] hps, ref int[] cds, ref StringBuilder enemy_buff)
	{
		int count = battleTurn.BattleMonsters.Length;
		hps = new int[count];
		cds = new int[count];
		enemy_buff = new StringBuilder();
       
		for (int i = 0; i < count; i++) {
			BattleMonster enemy = battleTurn.BattleMonsters [i];
			hps[i] = enemy.CurrentHp;
			cds[i] = enemy.CurrentCd;
			IList<BattleSkill> receivedSkills = enemy.ReceivedBattleSkills;
			if(receivedSkills == null || receivedSkills.Count == 0)
			{
				enemy_buff.Append("null");
			}
			else
			{
				 for (int j = 0, size = receivedSkills.Count; j < size; j++)
				 {
				 	 enemy_buff.Append(receivedSkills[j].String);
				 	 enemy_buff.Append('#');
				 	 // A self-applied skill, where sender equals receiver, is written as 999. Any
				 	 // other sender is written as its index in the team, which is how
				 	 // RecoveryStageEnemy reads it back.
				 	 if (receivedSkills[j].Sender != receivedSkills[j].Receiver)
				 	 {
				 		 enemy_buff.Append(this.BattleTeam.IndexOfMember(receivedSkills[j].Sender));
				 	 }
				 	 else
				 	 {
				 		 enemy_buff.Append(999);
				 	 }
					 if (j != size -1)
					 {
						 enemy_buff.Append(',');
					 }
				 }
			}
			if (i != count - 1)
			{
				enemy_buff.Append('&');
			}
		}
        Debug.Log("save enemy buff:" + enemy_buff.ToString());
	}

    /// <summary>
    /// Puts the shared static power-attack duration back to its base value. TeamAttack calls this
    /// at its start.
    /// </summary>
    public void ResetpowerAttackDuration()
    {
        HWConstant.powerAttackDuration = 0.16f;
    }
	/// <summary>
	/// For every present, unfrozen member, attacks with the main element if any of its balls were
	/// erased, then again with the secondary element if the member has one and those balls were
	/// erased. Results are appended to attackResults without clearing it first. The freeze check
	/// sits before both attacks, so a frozen member does neither.
	/// </summary>
	public void TeamAttack ()
	{
		// Returns before the leader flags are reset, so an empty wave leaves earlier flags in
		// place.
		if (this.IsAllEnemiesDie ()) {
            Debug.LogError ("All enemies are dead.");
			return;
		}
        Debug.Log("// Start of TeamAttack  ////////////////////////////////////////////////////////////////////////");
        // Clearing the flags here makes GetLeaderEffectType after this attack reflect only results
        // produced from this point on.
        this.ResetLeaderEffect();
		this.ResetpowerAttackDuration();
		foreach (BattleMonster battleMonster in battleTeam.Members) {
			if (battleMonster == null)
				continue;
			ElementProperty mainEp = battleMonster.Monster.MonsterClass.MainEp;
			int eraseNum = eraseMatrix.GetEraseNum (mainEp);
			if (battleMonster.FreezingSkill != null)
			{
				continue;
			}
			if (eraseNum > 0) {
				 // When the matrix marks the element as AOE, Lookup returns every living enemy.
				 // Otherwise it returns one chosen target, possibly none.
				 bool aoe = eraseMatrix.IsAOE (mainEp);
				 Debug.Log(mainEp +" aoe "+aoe);
				 IList<BattleMonster> enemies = Lookup (battleMonster, aoe);
				 foreach (BattleMonster enemy in enemies) {
				 	MemberNormalAttack (battleMonster, enemy, false);
				 }
			}
			bool hasSecondaryEp = battleMonster.Monster.MonsterClass.HasSecondaryEp;
			// 有第二屬性和有隊長技不一樣
			if (hasSecondaryEp) {	
				 ElementProperty secondaryEp = ElementProperty.Unknow;
				 int eraseNumWithSecondaryEp = 0;
				 secondaryEp = battleMonster.Monster.MonsterClass.SecondaryEp;
				eraseNumWithSecondaryEp = eraseMatrix.GetEraseNum (secondaryEp);
				if (eraseNumWithSecondaryEp > 0) {
					
					bool aoe = eraseMatrix.IsAOE (secondaryEp);
					Debug.Log(secondaryEp +" aoe "+aoe);
					// Lookup runs again for the secondary element. If the main attack killed the
					// chosen target, a different living enemy can be selected here.
					IList<BattleMonster> enemies = Lookup (battleMonster, aoe);
					foreach (BattleMonster enemy in enemies) {
						MemberNormalAttack (battleMonster, enemy, true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears attackResults, then performs the leader skill and, when a friend aider is present,
	/// the aider skill, in each case only if the member is not frozen. Of the handlers reached from
	/// MemberPerformSkill, only Damage, Recover, Poison and AntiShield act on a leader skill; the
	/// rest return false when isLeaderSkill is true.
	/// </summary>
	public void StartLeaderAttack ()
	{
		this.ClearTeamAttackResults ();
        Debug.Log("// Start of StartLeaderAttack ////////////////////////////////////////////////////////////////////////");
		// 處理隊長攻擊
		if (battleTeam.Leader != null) {
			// 還沒冰住
			if (battleTeam.Leader.FreezingSkill == null)
			{
				this.MemberPerformSkill (battleTeam.Leader, false, true);
			}
		}
		// 處理副隊長攻擊
		if (battleTeam.Aider != null && battleTeam.Team.AidFriend) {
			// 還沒冰住
			if (battleTeam.Aider.FreezingSkill == null)
			{
				this.MemberPerformSkill (battleTeam.Aider, false, true);
			}
		}
		// Member battle-skill cooldowns tick only when this phase produced at least one combo.
		if (eraseMatrix.GetComboNum () > 0) {
			foreach (BattleMonster member in battleTeam.MemberList) {
				member.MinusBattleSkillCd();
			}
		}
	}
	
	/// <summary>
	/// Clears attackResults, then applies one poison tick for every received skill on each living
	/// enemy. A skill counts when its Effect shares any bit with Poison_Null_SeriesDamage. Each
	/// tick adds its own result.
	/// </summary>
	public void ExecuteEnemyReceivedBattleSkills()
	{
        Debug.Log("// Start of ExecuteEnemyReceivedBattleSkills  ////////////////////////////////////////////////////////////////////////");
		this.ClearTeamAttackResults ();
		for (int i = 0; i < battleTurn.BattleMonsters.Length; i++) {
			BattleMonster monster = battleTurn.BattleMonsters [i];
			if (monster.Dead)
				continue;
			IList<BattleSkill> receivedBattleSkills = monster.ReceivedBattleSkills;
			foreach (BattleSkill receivedSkill in receivedBattleSkills)
			{
				if ((receivedSkill.SkillClass.Effect & SkillEffect.Poison_Null_SeriesDamage) > 0)
				{
					this.MemberSkillAttack_PoisonExecute(receivedSkill);
				}
			}
		}
	}

	/// <summary>
	/// Returns true for a turn with no monsters as well, because the loop never finds a living one.
	/// </summary>
	public bool IsAllEnemiesDie ()
	{
		for (int i = 0; i < battleTurn.BattleMonsters.Length; i++) {
			BattleMonster monster = battleTurn.BattleMonsters [i];
			if (!monster.Dead)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Each living enemy attacks when its cooldown would reach zero or below after this turn's
	/// decrement, and the cooldown is decremented either way. For example, CurrentCd 2 means no
	/// attack this turn and 1 afterwards; next turn 1 - 1 = 0 triggers the attack and leaves 0,
	/// which EnemyEndAttack then refills.
	/// </summary>
	public void EnemyStartAttack ()
	{
		if (this.IsAllEnemiesDie ()) {
			Debug.Log ("All enemies are dead.");
			// With no enemies alive, the board state is saved through the static board call and no
			// enemy acts.
			HWColorBallBoard.SaveCurrentData();
			return;
		}
        Debug.Log("// Start of EnemyStartAttack  ////////////////////////////////////////////////////////////////////////");
        this.ResetLeaderEffect();
		for (int i = 0; i < battleTurn.BattleMonsters.Length; i++) {
			BattleMonster monster = battleTurn.BattleMonsters [i];
			if (monster.Dead)
				continue;

			if (monster.CurrentCd - 1 <= 0) {
				this.EnemyAttack (monster);
			}
			monster.CurrentCd--;
			Debug.Log (string.Format ("enemy {0} cd-- , current cd={1}", monster.Index, monster.CurrentCd));
		}
	}
	
	/// <summary>
	/// Must follow EnemyStartAttack. Enemies whose cooldown reached zero or below are refilled to
	/// their full Cd here. Every living enemy's own battle-skill cooldowns are decremented, and
	/// finally the team's received-skill cooldowns are decremented.
	/// </summary>
	public void EnemyEndAttack ()
	{

        Debug.Log("// End of EnemyAttack  ////////////////////////////////////////////////////////////////////////");
		for (int i = 0; i < battleTurn.BattleMonsters.Length; i++) {
			BattleMonster monster = battleTurn.BattleMonsters [i];
			if (monster.Dead)
				continue;

			if (monster.CurrentCd <= 0) {
				monster.CurrentCd = monster.Cd;
				Debug.Log ("enemy " + monster.Index + " cd reset to " + monster.CurrentCd);
			}
			// 恢復未發動技能的cd
			monster.MinusBattleSkillCd();
		}
		// 減少我方受到的技能效果cd
		this.battleTeam.MinusReceivedBattleSkillsCd (this);
	}
	
	/// <summary>
	/// Entry point for a player-triggered active skill. It is a real run (test false) of the
	/// member's own skill, not the leader skill.
	/// </summary>
	public bool MemberPerformSkill (int monsterId)
	{
		BattleMonster battleMonster = battleTeam.GetMemberById (monsterId);
		return MemberPerformSkill (battleMonster, false, false);
	}
	
	/// <summary>
	/// With test true, this only asks whether the skill could act now: IsSkillEnable plus the
	/// handler's test branch. No cooldown changes and no results are added. With test false, an
	/// active skill also spends cooldown and clears attackResults before the handler runs. A
	/// missing skill returns false and logs only for active skills.
	/// </summary>
	public bool MemberPerformSkill (BattleMonster member, bool test, bool isLeaderSkill)
	{
		Skill skill = null;
		if (isLeaderSkill) {
			skill = member.Monster.LeaderSkill;
		} else {
			skill = member.Monster.Skill;
		}
		if (skill == null) {
			if (! isLeaderSkill)
			{
				Debug.LogError ("member " + member.Index + " skill is null");
			}
			return false;
		}
		SkillClass skillClass = skill.SkillClass;
		if (skillClass == null)
		{
			Debug.LogError ("member " + member.Index + " skill class is null");
		}
        // A leader-owned skill with this effect is refused in both test and real runs, before any
        // cooldown change.
        if (skillClass.Effect == SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal 
            && skillClass.OwnerType == SkillOwnerType.Leader)
        {
            return false;
        }
        if (!test)
        {
			// 技能發動
			if (!isLeaderSkill)
			{
				if (!member.IsSkillEnable)
					return false;

				// Traced: CurrentSkillCd 3 becomes 2. CurrentSkillCd 0 becomes -1, which is then
				// reset to the skill's full Cd.
				member.CurrentSkillCd--;
				if (member.CurrentSkillCd < 0) {
					member.CurrentSkillCd = member.Skill.Cd;
					Debug.Log (string.Format ("member at {0} id {1}  skill cd reset to {2}",
						member.Index,member.MonsterId, member.CurrentSkillCd));
				} else {
					Debug.Log (string.Format ("member at {0} id {1} minus cd to {2}",
						member.Index,member.MonsterId, member.CurrentSkillCd));
				}
				// Clearing after the cooldown step and before the handler leaves only this skill's
				// results in attackResults for the caller.
				this.ClearTeamAttackResults ();
			}

		} else {
			if (!member.IsSkillEnable)
				return false;
		}
		
		// Matches the effect by exact equality, unlike the bit tests used elsewhere. Shield and
		// EnhanceDamage_CounterAttack_ImmuneAbnormal share the shield handler. Any other effect
		// falls to MemberSkillAttack, which records a result without touching HP.
		switch (skillClass.Effect) {
		case SkillEffect.Damage:
			return MemberSkillAttack_Damage (member, test, isLeaderSkill);
		case SkillEffect.Recover:
			return MemberSkillAttack_Recover (member, test, isLeaderSkill);
		case SkillEffect.DiamondChange_EnhanceHp:
			return MemberSkillAttack_DiamondChange (member, test, isLeaderSkill);
		case SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond:
			return MemberSkillAttack_ChangeCd_EnhanceRecover_BlackDiamond (member, test, isLeaderSkill);
		case SkillEffect.Shield:
			return MemberSkillAttack_Shield (member, test, isLeaderSkill);
		case SkillEffect.Poison_Null_SeriesDamage:
			return MemberSkillAttack_Poison (member, test, isLeaderSkill);
		case SkillEffect.AntiShield_Null_Null:
			return MemberSkillAttack_AntiShield (member, test, isLeaderSkill);
		case SkillEffect.DiamondFreese_Moving_EnhanceDamage:
			return MemberSkillAttack_DiamondFreese (member, test, isLeaderSkill);
		case SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal:
			return MemberSkillAttack_Shield (member, test, isLeaderSkill);
        case SkillEffect.EnhanceDiamond_Null_Null:
            return MemberSkillAttack_EnhanceDiamond (member, test, isLeaderSkill);
        default:
			return MemberSkillAttack (member, test, isLeaderSkill);
		}
		
	}
	
	/// <summary>
	/// Dry run for the UI: returns whether the member's active skill could act now. The AntiShield,
	/// Poison and ChangeCd test paths can still trigger the immune animation on the board for an
	/// immune enemy.
	/// </summary>
	public bool PerformSkillTest (int monsterId)
	{
		BattleMonster battleMonster = battleTeam.GetMemberById (monsterId);
		return MemberPerformSkill (battleMonster, true, false);
	}

	public BattleTeam BattleTeam {
		get {
			return this.battleTeam;
		}
	}
	
	/// <summary>
	/// r is uniform over 0..Count. With two skills, r is 0, 1 or 2, each a third of the time. 0
	/// means a normal attack; r = 2 picks BattleSkills[1]. A skill whose test fails falls back to a
	/// normal attack, so the enemy always acts.
	/// </summary>
	private void EnemyAttack (BattleMonster enemy)
	{
		System.Random random = new System.Random ();
		int r = random.Next (enemy.BattleSkills.Count + 1);
        Debug.Log ("EnemyAttack, enemy skill count=" + enemy.BattleSkills.Count + ", random=" + r);
		if (r == 0) {
			EnemyNormalAttack (enemy);
		} else {
			BattleSkill battleSkill = enemy.BattleSkills[r-1];
			bool perform = EnemySkillAttack (enemy, battleSkill);
			if (! perform)
			{
				this.EnemyNormalAttack(enemy);
			}
		}
	}
	
	/// <summary>
	/// Effects with a precondition run their handler twice: once with test true and, only if that
	/// passes, once for real. Damage, series damage and the default branch always report success.
	/// The freeze branch refreshes the board's blood bar whether or not the freeze happened.
	/// </summary>
	private bool EnemySkillAttack (BattleMonster enemy, BattleSkill battleSkill)
	{
		Skill skill = battleSkill.Skill;
		SkillClass skillClass = skill.SkillClass;
		bool testResult = false;
		Debug.Log ("EnemySkillAttack, skillName=" + skillClass.ClassName + ", effect=" + skillClass.Effect + ", class_id=" + skillClass.ClassId+ ",skillClass.EffectCd = "+skillClass.EffectCd);
		switch (skillClass.Effect) {
		case SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember:
			testResult = this.EnemySkillAttack_FreezeMember(enemy,battleSkill, true);
			Debug.Log ("FreezeMember testResult="+testResult);
			bool doResult = false;
			if (testResult)
			{
				doResult = this.EnemySkillAttack_FreezeMember(enemy,battleSkill, false);
			}
			else
			{
				doResult = false;
			}
			ballBoard.ResetBloodBar();
			return doResult;
		case SkillEffect.Recover:
			testResult = this.EnemySkillAttack_Recover(enemy,battleSkill, true);
			Debug.Log ("Recover testResult="+testResult);
			if (testResult) {
				return this.EnemySkillAttack_Recover(enemy,battleSkill, false);
			} else {
				return false;
			}
		case SkillEffect.Damage:
			this.EnemySkillAttack_Damage (enemy, battleSkill);
			return true;
		 case SkillEffect.DiamondFreese_Moving_EnhanceDamage:
			 testResult = this.EnemySkillAttack_EnhanceDamage(enemy,battleSkill, true);
			Debug.Log ("EnhanceDamage testResult="+testResult);
			if (testResult) {
				return this.EnemySkillAttack_EnhanceDamage (enemy,battleSkill, false);
			} else {
				return false;
			}
		 case SkillEffect.Poison_Null_SeriesDamage:
			this.EnemySkillAttack_SeriesDamage (enemy, battleSkill);
			return true;
		case SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal:
			testResult = this.EnemySkillAttack_ImmuneAbnormal(enemy,battleSkill, true);
			Debug.Log ("EnemySkillAttack_ImmuneAbnormal testResult="+testResult);
			if (testResult) {
				return this.EnemySkillAttack_ImmuneAbnormal (enemy,battleSkill, false);
			} else {
				return false;
			}
		 default:
			 this.EnemySkillAttack_Normal(enemy,battleSkill);
			 return true;
		}
	}

	/// <summary>
	/// In a real run the result is recorded before the class-specific branches, so it exists even
	/// when the chosen members receive nothing. Class 606 targets two random members, 607 one, and
	/// 637 four; the test for 637 passes only when four are returned. Any other class targets every
	/// member whose element and monster type share bits with the skill and who is not already
	/// frozen.
	/// </summary>
	private bool EnemySkillAttack_FreezeMember(BattleMonster enemy, BattleSkill battleSkill, bool test)
	{
        Debug.Log("// Start of EnemySkillAttack_FreezeMember  ////////////////////////////////////////////////////////////////////////");
		Skill skill = battleSkill.Skill;
		SkillClass skillClass = skill.SkillClass;
		BattleMonster attackBattleMonster = enemy;
		AttackResult result = new AttackResult ();
		result.Sender = attackBattleMonster;
		result.SenderDp = 0;
		result.ReceiverDp = 0;
		result.ReceiverDeltaHp = 0;
		result.ReceiverCurrentHp = battleTeam.CurrentHp;
		result.TeamDeltaHp = 0;
		result.TeamCurrentHp = battleTeam.CurrentHp;
		result.Skill = battleSkill.Skill;
		if (!test)
			this.enemiesAttackResults.Add (result);
		if (skillClass.ClassId == 606) {
			IList<BattleMonster> receivers = battleTeam.GetMemberWithRandom(2);
			if (test) {
				if (receivers.Count <= 0)
				{
					return false;
				}
				return true;
			}
			foreach (BattleMonster receiver in receivers) {
				// Next(2) yields 0 or 1, so each target's duration is EffectCd or EffectCd + 1.
				BattleSkill receivedSkill = new BattleSkill (enemy, receiver, skill, skillClass.EffectCd + new System.Random().Next(2));
				receiver.AddReceivedBattleSkill (receivedSkill);
			}
			
		} else if (skillClass.ClassId == 607) {
			IList<BattleMonster> receivers = battleTeam.GetMemberWithRandom(1);
			
			if (test) {
				if (receivers.Count <= 0)
				{
					return false;
				}
				return true;
			}
			foreach (BattleMonster receiver in receivers) {
				BattleSkill receivedSkill = new BattleSkill (enemy, receiver, skill, skillClass.EffectCd + new System.Random().Next(2));
				receiver.AddReceivedBattleSkill (receivedSkill);
			}
		} else if (skillClass.ClassId == 637) {
			IList<BattleMonster> receivers = battleTeam.GetMemberWithRandom(4);
			
			if (test) {
				if (receivers.Count <= 3)
				{
					return false;
				}
				return true;
			}
			foreach (BattleMonster receiver in receivers) {
				BattleSkill receivedSkill = new BattleSkill (enemy, receiver, skill, skillClass.EffectCd);
				receiver.AddReceivedBattleSkill (receivedSkill);
			}
		}
		else {
				int num = 0;
				foreach (BattleMonster receiver in battleTeam.MemberList) {
					ElementProperty skillEp = skillClass.Ep;
					ElementProperty receiverEp = receiver.MainEp;
					MonsterType skillMonsterType = skillClass.MonsterType;
					MonsterType receiverMonsterType = receiver.MonsterType;
					Debug.Log("skillEp="+(int)skillEp+", receiverEp="+receiverEp+", skillMonsterType="+skillMonsterType+", receiverMonsterType="+receiverMonsterType);
					// Element and monster type are compared as bit masks. One shared bit in each
					// is enough for a member to qualify.
					if ((skillEp&receiverEp) > 0 && (skillMonsterType & receiverMonsterType) > 0 && receiver.FreezingSkill == null) {
						if (test) {
							num++;
						} else {
							
							BattleSkill receivedSkill = new BattleSkill (enemy, receiver, skill, skillClass.EffectCd + new System.Random().Next(2));
							receiver.AddReceivedBattleSkill (receivedSkill);
						}
					}
				}
				if (test) {
					if (num <= 0)
					{
						return false;
					}
					return true;
				}
		}
		Debug.Log(string.Format("EnemySkillAttack, {0} at  {1} perform {2}", attackBattleMonster.MonsterId, attackBattleMonster.Index, result.Skill.SkillClass.ClassName));
		return true;
	}

		/// <summary>
		/// The test passes only while the enemy has no enhance-damage skill active. A real run
		/// attaches the skill to the enemy itself, lasting EffectCd + 1 for class 635 and the
		/// enemy's attack Cd + 1 otherwise. EnemyNormalAttack then reads it through
		/// EnhanceDamageSkill.
		/// </summary>
		private bool EnemySkillAttack_EnhanceDamage (BattleMonster enemy, BattleSkill battleSkill, bool test)
		{
            Debug.Log("// Start of EnemySkillAttack  ////////////////////////////////////////////////////////////////////////");
			if (test) {
				return enemy.EnhanceDamageSkill == null;
			}
			Skill skill = battleSkill.Skill;
			// 攻擊者
			BattleMonster attackBattleMonster = enemy;
			// 被攻擊者
			BattleMonster attackedBattleMonster = enemy;
			AttackResult result = new AttackResult ();
			result.Sender = attackBattleMonster;
            result.SenderDp = 0;
			result.Receiver = attackedBattleMonster;
			result.ReceiverDp = 0;
			result.ReceiverDeltaHp = 0;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = 0;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.Skill = battleSkill.Skill;
			this.enemiesAttackResults.Add (result);
			BattleSkill enhanceSkill = null;
			if (skill.SkillClass.ClassId == 635)
			{
				enhanceSkill = new BattleSkill (attackBattleMonster, attackedBattleMonster, skill, skill.SkillClass.EffectCd+1);
			}
			else
			{
				enhanceSkill = new BattleSkill (attackBattleMonster, attackedBattleMonster, skill, attackBattleMonster.Cd+1);
			}
			attackedBattleMonster.AddReceivedBattleSkill (enhanceSkill);
			Debug.Log(string.Format("EnemySkillAttack, {0} at  {1} perform {2}", attackBattleMonster.MonsterId, attackBattleMonster.Index, result.Skill.SkillClass.ClassName));
			return true;
		}

		/// <summary>
		/// The test passes only while the enemy has no immunity active. A real run first strips any
		/// received poison, anti-shield and cooldown-change skills from the enemy, then attaches
		/// the immunity to the enemy for EffectCd + 1.
		/// </summary>
		private bool EnemySkillAttack_ImmuneAbnormal (BattleMonster enemy, BattleSkill battleSkill, bool test)
		{
            Debug.Log("// Start of EnemySkillAttack_ImmuneAbnormal  ////////////////////////////////////////////////////////////////////////");
			if (test) {
				return enemy.ImmuneAbnormalSkill == null;
			}
			IList<BattleSkill> userBattleSkills = enemy.ReceivedBattleSkills;
			IList<BattleSkill> removeBattleSkills = new List<BattleSkill>();
			// 抵抗
			if (userBattleSkills != null && userBattleSkills.Count > 0) {
				foreach (BattleSkill skill in userBattleSkills) {
					if (skill.SkillClass.Effect == SkillEffect.Poison_Null_SeriesDamage) {
						Debug.Log (skill.SkillClass.ClassName);
						removeBattleSkills.Add (skill);
					} else if (skill.SkillClass.Effect == SkillEffect.AntiShield_Null_Null) {
						Debug.Log (skill.SkillClass.ClassName);
						removeBattleSkills.Add (skill);
					} else if (skill.SkillClass.Effect == SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond) {
						Debug.Log (skill.SkillClass.ClassName);
						removeBattleSkills.Add (skill);
					}
				}
				// Removal runs over a separate list because removing from a List while a foreach
				// enumerates it throws InvalidOperationException.
				foreach (BattleSkill skill in removeBattleSkills) {
					enemy._RemoveBattleSkill (skill);
				}
			}
			Skill skill1 = battleSkill.Skill;
			// 攻擊者
			BattleMonster attackBattleMonster = enemy;
			// 被攻擊者
			BattleMonster attackedBattleMonster = enemy;
			AttackResult result = new AttackResult ();
			result.Sender = attackBattleMonster;
			result.SenderDp = 0;
			result.Receiver = attackedBattleMonster;
			result.ReceiverDp = 0;
			result.ReceiverDeltaHp = 0;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = 0;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.Skill = battleSkill.Skill;
			this.enemiesAttackResults.Add (result);

			BattleSkill enhanceSkill = new BattleSkill (attackBattleMonster, attackedBattleMonster, skill1, skill1.SkillClass.EffectCd+1);
			attackedBattleMonster.AddReceivedBattleSkill (enhanceSkill);
			Debug.Log(string.Format("EnemySkillAttack, {0} at  {1} perform {2}", attackBattleMonster.MonsterId, attackBattleMonster.Index, result.Skill.SkillClass.ClassName));

			return true;
		}

		/// <summary>
		/// Only records a result carrying the skill and the team's current HP. No HP or skill state
		/// changes here.
		/// </summary>
		private void EnemySkillAttack_Normal (BattleMonster enemy, BattleSkill battleSkill)
		{
            Debug.Log("// Start of EnemySkillAttack  ////////////////////////////////////////////////////////////////////////");
			// 攻擊者
			BattleMonster attackBattleMonster = enemy;

			AttackResult result = new AttackResult ();
			result.Sender = attackBattleMonster;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverDeltaHp = 0;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = 0;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.Skill = battleSkill.Skill;

			this.enemiesAttackResults.Add (result);
			Debug.Log(string.Format("EnemySkillAttack, {0} at  {1} perform {2}", attackBattleMonster.MonsterId, attackBattleMonster.Index, result.Skill.SkillClass.ClassName));
		
		}

		/// <summary>
		/// The test passes only below 50 percent HP. A real run heals the enemy by the skill's
		/// point computed from its MaxHp, clamped through ReceiveHpTest before it is added.
		/// </summary>
		private bool EnemySkillAttack_Recover (BattleMonster enemy, BattleSkill battleSkill, bool test)
		{
			if (test) {
				if (enemy.CurrentHpPercent < 50)
				{
					return true;
				}
				return false;
			}

            Debug.Log("// Start of EnemySkillAttack  ////////////////////////////////////////////////////////////////////////");
			Skill skill = battleSkill.Skill;
			SkillClass skillClass = skill.SkillClass;
			BattleMonster attackBattleMonster = enemy;

			BattleMonster attackedBattleMonster = enemy;
			int recoverPoint = skillClass.GetPoint (attackBattleMonster.MaxHp, SkillEffect.Recover, null, attackBattleMonster, attackedBattleMonster, battleTeam, eraseMatrix);
			int deltaHp = attackBattleMonster.ReceiveHpTest (recoverPoint);
			attackBattleMonster.CurrentHp += deltaHp;
			AttackResult result = new AttackResult ();
			result.Sender = attackBattleMonster;
			result.SenderDp = 0;
			result.SendHp = recoverPoint;
			result.Receiver = attackedBattleMonster;
			result.ReceiverDp = 0;
			result.ReceiverDeltaHp = deltaHp;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = 0;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.Skill = battleSkill.Skill;

			this.enemiesAttackResults.Add (result);
			Debug.Log(string.Format("EnemySkillAttack, {0} at  {1} perform {2}, sender.MaxHp={3}, recoverPoint={4}, receiverDeltaHp={5}", 
				attackBattleMonster.MonsterId, attackBattleMonster.Index, result.Skill.SkillClass.ClassName, attackBattleMonster.MaxHp, recoverPoint,deltaHp));
			return true;
		}

		/// <summary>
		/// Hits EffectCd times within a single call. EffectCd 3 means three full damage passes,
		/// three enemy results, and up to three chances of a counter attack.
		/// </summary>
		private void EnemySkillAttack_SeriesDamage (BattleMonster enemy, BattleSkill battleSkill)
		{
            Debug.Log("// Start of EnemySkillAttack_SeriesDamage  ////////////////////////////////////////////////////////////////////////");
			Skill skill = battleSkill.Skill;
			SkillClass skillClass = skill.SkillClass;
			int turn = skillClass.EffectCd;
			Debug.Log("turn="+turn);
			for (int i = 0; i < turn; i++)
			{
				this.EnemySkillAttack_Damage (enemy, battleSkill);
			}
		}

		/// <summary>
		/// Converts the skill into a damage value from the enemy's TotalDp, then reuses the normal
		/// attack pipeline. Enhance damage, shields, leader protection and counter attacks all
		/// still apply.
		/// </summary>
		private void EnemySkillAttack_Damage (BattleMonster enemy, BattleSkill battleSkill)
		{
            Debug.Log("// Start of EnemySkillAttack_Damage  ////////////////////////////////////////////////////////////////////////");
			Skill skill = battleSkill.Skill;
			SkillClass skillClass = skill.SkillClass;
			// 攻擊者
			BattleMonster attackBattleMonster = enemy;
			int myPoint = skillClass.GetPoint (attackBattleMonster.TotalDp, skillClass.Effect, null, attackBattleMonster, null, battleTeam, eraseMatrix);
			this.EnemyNormalAttack (enemy, myPoint);
		}
		
		/// <summary>
		/// A plain enemy hit uses the enemy's full TotalDp as its starting damage.
		/// </summary>
		private void EnemyNormalAttack (BattleMonster enemy)
		{
			int senderDp = enemy.TotalDp;
			this.EnemyNormalAttack (enemy, senderDp);
		} 
		
		// 敵人一般攻擊
		private void EnemyNormalAttack (BattleMonster enemy, int senderDp)
		{
            Debug.Log("// Start of EnemyNormalAttack  ////////////////////////////////////////////////////////////////////////");
			AttackResult result = new AttackResult ();
			BattleMonster attackBattleMonster = enemy;
			int dpWithEnhanceDamageSkill = senderDp;
	
			// 考慮自己的敵人是否有增傷害技
			if (enemy.EnhanceDamageSkill != null) {
				dpWithEnhanceDamageSkill = enemy.EnhanceDamageSkill.SkillClass.GetPoint(dpWithEnhanceDamageSkill, SkillEffect.DiamondFreese_Moving_EnhanceDamage, null, attackBattleMonster);
                Debug.Log("senderDpWithEnhanceDamageSkill="+dpWithEnhanceDamageSkill);
			}
			int senderDpWithShield = dpWithEnhanceDamageSkill;
			BattleSkill shieldSkill = battleTeam.ShieldSkill;
			if (shieldSkill != null) {
				SkillClass shieldSkillClass = shieldSkill.Skill.SkillClass;
				// A shield with an element cancels the whole hit only when it matches the
				// attacker's main element; any other attacker passes it unchanged. A shield
				// without an element adds whatever adjustment its GetPoint returns.
				if (shieldSkillClass.Ep != ElementProperty.Unknow)
				{
					Debug.Log ("shieldSkillClass.ClassId = "+shieldSkillClass.ClassId);
					if (shieldSkillClass.Ep == enemy.MainEp)
					{
						senderDpWithShield = 0;
					}
				}
				else
				{
					// 計算減去敵人傷害
					int shield = shieldSkillClass.GetPoint (senderDpWithShield, SkillEffect.Shield, null, attackBattleMonster);
					senderDpWithShield += shield;
					if (shield != 0)
						Debug.Log ("enemy at " + enemy.Index + " send dp=" + senderDp + ", sp=" + shield + ",senderDpWithShield=" + senderDpWithShield + ", shield=" + shieldSkill);
				}
			}
			// 加護類型
			int myDeltaSp = GetDpWithLeader (senderDpWithShield, SkillEffect.Shield, enemy, null, result);
			int senderDpWithLeader = senderDpWithShield + myDeltaSp;
			// 傷害
			int receiverDp = senderDpWithLeader;
			// Computes the clamped HP change without applying it, so the survival rule below can
			// still lower the damage.
			int receiverDeltaHp = battleTeam.ReceiveHpTest (-receiverDp);
			// 判斷攻擊後是否會死
			bool willDie = battleTeam.CurrentHp + receiverDeltaHp <= 0;
			Debug.Log ("Team willDie="+willDie+", senderDp="+senderDp+", receiverDp="+receiverDp+",receiverDeltaHp="+receiverDeltaHp+",myDeltaSp="+myDeltaSp+
				",percent="+battleTeam.CurrentHpPercent+", "+battleTeam.CurrentHp+"/"+battleTeam.MaxHp+",AiderLeaderEffect="+result.AiderLeaderEffect+",TeamLeaderEffect="+result.TeamLeaderEffect);
			if (willDie) {
				bool has = false;
				// If a killing blow lands while the team is at 70 percent or more and the leader
				// or aider holds class 365 or 366, or at 50 percent or more with class 366, damage
				// becomes CurrentHp - 1. For example, 800 HP hit for 900 becomes a 799 hit,
				// leaving 1 HP. Leader is checked before aider, and only one effect flag is set.
				if (battleTeam.CurrentHpPercent >= 70) {
					if (battleTeam.Leader.LeaderSkillClass != null) {
						if (battleTeam.Leader.LeaderSkillClass.ClassId == 365 || battleTeam.Leader.LeaderSkillClass.ClassId == 366) {
							has = true;
							result.TeamLeaderEffect = true;
						}
					}
					if (!has && battleTeam.Aider.LeaderSkillClass != null) {
						if (battleTeam.Aider.LeaderSkillClass.ClassId == 365 || battleTeam.Aider.LeaderSkillClass.ClassId == 366) {
							has = true;
							result.AiderLeaderEffect = true;
						}
					}
				} else if (battleTeam.CurrentHpPercent >= 50) {
					if (battleTeam.Leader.LeaderSkillClass != null && battleTeam.Leader.LeaderSkillClass.ClassId == 366) {
						has = true;
						result.TeamLeaderEffect = true;
					}
					else if (battleTeam.Aider.LeaderSkillClass != null && battleTeam.Aider.LeaderSkillClass.ClassId == 366) {
						has = true;
						result.AiderLeaderEffect = true;
					}
				}
				if (has) {
					receiverDp = battleTeam.CurrentHp - 1;
					receiverDeltaHp = battleTeam.ReceiveHpTest (-receiverDp);
				}
			}
			battleTeam.TeamHpAdd (receiverDeltaHp);
			result.Sender = attackBattleMonster;
            result.SenderDp = senderDp;
			result.ReceiverDp = receiverDp;
			result.ReceiverDeltaHp = receiverDeltaHp;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = receiverDeltaHp;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			this.enemiesAttackResults.Add (result);
			Debug.Log (string.Format ("EnemyAttack: {0} sender dp {1}, sender dp with shield={2}, senderDpWithLeader={3}, myDeltaSp={4}, receive dp {5},  delta hp {6} current hp {7}, leaderEffect={8}", 
				enemy.Index, senderDp, senderDpWithShield, senderDpWithLeader,myDeltaSp,receiverDp, receiverDeltaHp, battleTeam.CurrentHp, result.LeaderEffectType));
			// Counter attacks are considered only while the team survives. For a leader skill
			// class in 402..406, Next(100) < 25 gives a 25 percent chance, and the counter damage
			// is senderDp * Point / 100; senderDp 400 with Point 150 gives 600. attack stays
			// false, so the aider can also counter on the same hit.
			if (battleTeam.CurrentHp > 0) {
				BattleMonster leaderMember = battleTeam.Leader;
				Skill leaderSkill = leaderMember.LeaderSkill;
				BattleMonster aiderMember = battleTeam.Aider;
				Skill aiderLeaderSkill = aiderMember.LeaderSkill;
				bool attack = false;
				
				long timestamp = DateTime.Now.Ticks;
				// Seeds from both the low and high 32 bits of the tick count.
				System.Random rnd = new System.Random((int)(timestamp & 0xFFFFFFFF) | (int)(timestamp >> 32));
				
				if (leaderSkill != null && leaderSkill.SkillClass.ClassId >= 402 && leaderSkill.SkillClass.ClassId <= 406) {
						int random = rnd.Next(100);
						// 觸發反擊
						if (random < 25) {
							Debug.Log ("trigger the counter attack");
							int attackDp = senderDp * leaderSkill.SkillClass.Point / 100;
							this.CounterAttack(leaderMember, enemy, attackDp);
						}
				}

				bool hasAider = battleTeam.Team.AidFriend;
				if(hasAider && !attack && aiderLeaderSkill != null && aiderLeaderSkill.SkillClass.ClassId >= 402 && aiderLeaderSkill.SkillClass.ClassId <= 406) {
					int random = rnd.Next(100);

					// 觸發反擊
					if (random < 25) {
						Debug.LogError ("trigger the counter attack");
						int attackDp = senderDp * aiderLeaderSkill.SkillClass.Point / 100;
						this.CounterAttack(aiderMember, enemy, attackDp);
					}
				}
			}
		}
		
		// 反擊
		private void CounterAttack (BattleMonster sender, BattleMonster receiver, int senderDp)
		{
			AttackResult result = new AttackResult();
			result.Sender = sender;
			result.Receiver = receiver;
			result.SenderDp = senderDp;
			int receiverDp = ReceiverDpTest (senderDp, sender, sender.LeaderSkill.SkillClass.Ep, receiver);
			int deltaHp = receiver.ReceiveHpTest (-receiverDp);
			receiver.CurrentHp += deltaHp;
			result.ReceiverDp = receiverDp;
			result.ReceiverDeltaHp = deltaHp;
			result.ReceiverCurrentHp = receiver.CurrentHp;
			result.IsSecondaryEp = false;
			result.Skill = sender.LeaderSkill;
			this.counterAttackResults.Add(result);
		}
		
		// 敵人受到傷害測試
		private int ReceiverDpTest (int dp, BattleMonster sender, ElementProperty senderEp, BattleMonster receiver)
		{
			return ReceiverDpTest (dp, sender, senderEp, receiver, false, false, false);
		}

		// 敵人受到傷害測試
		private int ReceiverDpTest (int originalDp, BattleMonster sender, ElementProperty senderEp, BattleMonster receiver, bool igoreEp, bool igoreShield, bool isSkill)
		{
			int dp = originalDp;
			ElementProperty receiverEp = receiver.MainEp;
			// 只計算主屬性
			if (! igoreEp){
				int percent = 100;
				if (Monster.RestrictionEp (senderEp) == receiverEp) {
					percent = 100 + 100;
				} else if (Monster.RestrictionEp (receiverEp) == senderEp) {
					percent = 100 - 50;
				}
				dp = dp * percent / 100;
			}
			if (!igoreShield) {
				int shield = receiver.Sp;
				// 抗護的技能
				int deltaSp = 0;
				int sp = shield;
				BattleSkill antiShieldBattleSkill = receiver.AntiShieldSkill;
				if (antiShieldBattleSkill != null) {
					deltaSp = antiShieldBattleSkill.Skill.SkillClass.GetPoint(sp, SkillEffect.AntiShield_Null_Null, null, sender, receiver);
					sp = sp + deltaSp;
					dp -= sp;
					Debug.Log ("enemy " + receiver.Index + " recevied anti shield skill, originalSp= " + shield+ ",delta sp=" + deltaSp + ",sp=" 
						+ sp + ", original dp=" +originalDp+ ", receiverDp=" + dp + ", skill=" + antiShieldBattleSkill.Skill);
				} else {
					dp -= sp;
					Debug.Log ("enemy " + receiver.Index + ", originalSp=" + shield+ ", sp= " + sp + ", original dp=" + originalDp + ", receiverDp=" + dp);
				}
			}
			if (dp <= 0) {
				if (isSkill)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
			return dp;
		}
		
		
		// 隊員攻擊
		private void MemberNormalAttack (BattleMonster member, BattleMonster enemy, bool isSecondaryEp)
		{
			if (enemy == null) {
				Debug.Log ("被攻击的怪为null");
			}
			// A dead target is only logged; the attack still runs and its result is recorded.
			if (enemy.Dead) {
				Debug.Log ("被攻击的怪已死");
			}
			AttackResult result = new AttackResult ();
			int comboSeq = eraseMatrix.GetComboNum () ;
			int comboDp = GetComboDp (member, comboSeq -1, isSecondaryEp);
			if (comboDp <= 0 && isSecondaryEp) {
				return;
			}
			// 計算有隊長技的影響
			int dpWithLeader = GetDpWithLeader (member, result, isSecondaryEp);
			Debug.Log ("dpWithLeader = " + dpWithLeader);
			// 計算第二個子彈的影響
			int dpWithSkill = GetDpWithSkill (dpWithLeader, member, isSecondaryEp);
			Debug.Log ("dpWithSkill = " + dpWithSkill);
			
			// 計算敵人受傷血量
			int senderDp = 0;
			int receiverDp = 0;
			if (! isSecondaryEp) {
				senderDp = dpWithSkill;
				receiverDp = ReceiverDpTest (senderDp, member, member.MainEp, enemy);
			}
			else {
				senderDp = dpWithSkill;
				receiverDp = ReceiverDpTest (senderDp, member, member.Monster.MonsterClass.SecondaryEp, enemy);
			}
			
			int deltaHp = enemy.ReceiveHpTest (-receiverDp);
			enemy.CurrentHp += deltaHp;
			// 收集一般攻擊結果
			result.Sender = member;
			result.Receiver = enemy;
			result.SenderDp = senderDp;
			result.ReceiverDp = receiverDp;
			result.ReceiverDeltaHp = deltaHp;
			result.ReceiverCurrentHp = enemy.CurrentHp;
			result.IsSecondaryEp = isSecondaryEp;
			this.attackResults.Add (result);
			// Leader flags raised on this result are copied into the director's flags, which
			// GetLeaderEffectType reads once the attack is over.
			if (result.TeamLeaderEffect && !this.teamLeaderEffect)
			{
				this.teamLeaderEffect = true;
			}

			if (result.AiderLeaderEffect && !this.aiderLeaderEffect)
			{
				this.aiderLeaderEffect = true;
			}
			Debug.Log (string.Format ("MemberNormalAttack {0} at {1} base dp {2}, total dp  {3}, erace dp {4}, combo num {5}, combo dp {6}, leader dp {7}, attack {8} send {9} recevie {10}, delta hp {11}, current hp {12}, Dead {13} {14}, EffectType {15}, Results {16},  isSecondaryEp {17}",
				member.Monster.MonsterId, member.Index, member.Monster.BaseDp, member.Monster.TotalDp, GetEraseDp (member, isSecondaryEp), comboSeq, comboDp, dpWithSkill, enemy.Index, senderDp, receiverDp, deltaHp, enemy.CurrentHp, enemy.Dead, 
				result.ReceiverDead, result.LeaderEffectType, this.attackResults.Count, isSecondaryEp));
		}
		
		// 技能發動
		// 只處理抗技，增技等會改變屬性的不在此處理
		private bool MemberSkillAttack (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Fallback handler for effects without their own logic. It always passes its test,
			// does nothing for leader skills, and in a real run records a target-less result with
			// no damage.
			if (test) {
				return true;
			}
			if (isLeaderSkill) {
				return false;
			}
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;
			AttackResult result = new AttackResult ();
			result.Sender = sender;
			result.Receiver = null;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverCurrentHp = 0;
			result.ReceiverDeltaHp = 0;
			result.IsSecondaryEp = false;
			result.Skill = skill;
			Debug.Log(string.Format("MemberSkillAttack, {0} at  {1} perform {2}, Effect = {3}, ep = {4}", sender.MonsterId, sender.Index, skillClass.ClassName, skillClass.Effect, skillClass.Ep));
			this.attackResults.Add ( result );
			return true;
		}
		
		// 中毒持續傷害
		private bool MemberSkillAttack_PoisonExecute (BattleSkill battleSkill)
		{
			Debug.Log ("MemberSkillAttack_PoisonExecute, battleSkill="+battleSkill);
			Skill skill = battleSkill.Skill;
			SkillClass skillClass = skill.SkillClass;
			BattleMonster sender = battleSkill.Sender;
			BattleMonster receiver = battleSkill.Receiver;
			// 對方有免疫
			if (receiver.ImmuneAbnormalSkill != null) {
					Debug.Log ("*************Has ImmuneAbnormalSkill!");
				return false;
			}
			AttackResult result = new AttackResult ();
			int myPoint = skillClass.GetPoint (sender.TotalDp, SkillEffect.Poison_Null_SeriesDamage,null, sender, receiver, null, eraseMatrix);
			int senderDp = ReceiverDpTest (myPoint, sender, sender.MainEp, receiver, skillClass.IgnoreEp, skillClass.IgnoreShield, true);
			int deltaHp = receiver.ReceiveHpTest (-senderDp);
			receiver.CurrentHp += deltaHp;
			result.Sender = sender;
			result.Receiver = receiver;
			result.SenderDp = myPoint;
			result.ReceiverDp = senderDp;
			result.ReceiverCurrentHp = receiver.CurrentHp;
			result.ReceiverDeltaHp = deltaHp;
			result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack, {0} at  {1} perform {2},sender total dp={3}, senderDp={4},receiverDp={5}, ReceiverCurrentHp={6}, ReceiverDeltaHp={7}",
				sender.MonsterId, sender.Index, skillClass.ClassName,sender.TotalDp,myPoint, senderDp, receiver.CurrentHp, deltaHp));
			this.attackResults.Add ( result );
			return true;
		}
		
		// 冰凍攻擊
		private bool MemberSkillAttack_DiamondFreese (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Always passes its test. A real active skill records a result and adds the skill to
			// the team's battle skills. The computed point is only logged.
			if (test) {
				return true;
			}
			if (isLeaderSkill) {
				return false;
			}
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;
			AttackResult result = new AttackResult ();
			float myPoint = skillClass.GetPoint (sender);
			result.Sender = sender;
			result.Receiver = null;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverCurrentHp = 0;
			result.ReceiverDeltaHp = 0;
			result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack, {0} at  {1} perform {2}, myPoint={3}",
				sender.MonsterId, sender.Index, skillClass.ClassName, myPoint));
			this.attackResults.Add ( result );
			BattleSkill receivedBattleSkill = new BattleSkill(sender, skill);
			battleTeam.AddBattleSkill(receivedBattleSkill);
			return true;
		}
		
		// 一般攻擊
		private bool MemberSkillAttack_Damage (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			bool aoe = false;
			if (isLeaderSkill) {
				aoe = (sender.LeaderSkill.SkillClass.Scope & TargetScope.All) > 0;
			} else {
				aoe = (sender.Skill.SkillClass.Scope & TargetScope.All) > 0;
			}

			IList<BattleMonster> enemies = Lookup (sender, aoe);
			foreach (BattleMonster enemy in enemies) {
				bool success = this.MemberSkillAttack_Damage (sender, enemy, test, isLeaderSkill);
				if (test && success)
					return true;
			}
			if (test)
				return false;
			return true;
		}

		// 一般攻擊
		private bool MemberSkillAttack_Damage (BattleMonster sender, BattleMonster receiver, bool test, bool isLeaderSkill)
		{
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;
			if (test) {
				// Classes 86, 87 and 88 may only hit receivers whose main element is Wood, Fire or
				// Water respectively. Every other class may hit any receiver.
				if (skillClass.ClassId == 86) {
					return receiver.Monster.MonsterClass.MainEp == ElementProperty.Wood;
				} else if (skillClass.ClassId == 87) {
					return receiver.Monster.MonsterClass.MainEp == ElementProperty.Fire;
				} else if (skillClass.ClassId == 88) {
					return receiver.Monster.MonsterClass.MainEp == ElementProperty.Water;
				} else {
					return true;
				}

			} else {
				if (skillClass.ClassId == 86 && receiver.Monster.MonsterClass.MainEp != ElementProperty.Wood) {
					return false;
				} else if (skillClass.ClassId == 87 && receiver.Monster.MonsterClass.MainEp != ElementProperty.Fire) {
					return false;
				} else if (skillClass.ClassId == 88 && receiver.Monster.MonsterClass.MainEp != ElementProperty.Water) {
					return false;
				}
			}
			AttackResult result = new AttackResult();

			BattleMonster enemy = receiver;
			int myPoint = skillClass.GetPoint (sender.TotalDp, SkillEffect.Damage, null, 
				sender, enemy, battleTeam, eraseMatrix);

			// 全隊血量和減10後/10
			if (skillClass.ClassId == 47)
			{
				// Traced with MaxHp 1000 and CurrentHp 650: 350 lost is 35 percent; 35 % 10 = 5; 5
				// * 2000 + 2000 = 12000. Because of the modulo, 5 percent and 35 percent lost give
				// the same point.
				myPoint = (battleTeam.MaxHp - battleTeam.CurrentHp) * 100 / (battleTeam.MaxHp) % 10 * 2000 + 2000;
			}
			// Skill hits use the skill's ignore flags and may deal 0.
			int senderDp = ReceiverDpTest (myPoint, sender, sender.MainEp, enemy, skillClass.IgnoreEp, skillClass.IgnoreShield, true);
			int deltaHp = enemy.ReceiveHpTest (-senderDp);
			int sendHp = 0;
			int teamDeltaHp = 0;
			// Class 25 heals the team by half of the HP the enemy is about to lose. A deltaHp of
			// -400 gives sendHp 200, clamped through the team's ReceiveHpTest before it is added.
			// deltaHp is computed before the enemy's HP changes.
			if (skillClass.ClassId == 25) {
				sendHp = - deltaHp / 2;
				teamDeltaHp = battleTeam.ReceiveHpTest (sendHp);
				battleTeam.TeamHpAdd (teamDeltaHp);
			}
			enemy.CurrentHp += deltaHp;
			result.Sender = sender;
			result.Receiver = enemy;
			result.SenderDp = myPoint;
			result.ReceiverDp = senderDp;
			result.ReceiverCurrentHp = enemy.CurrentHp;
			result.ReceiverDeltaHp = deltaHp;
			result.Skill = skill;
			result.SendHp = sendHp;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = teamDeltaHp;
			Debug.Log (string.Format ("{0} at  {1} perform {2} to {3}, total dp {4}, send dp {5}, receive dp {6}, receiver delta hp {7}, current hp {8}, skill desc {9}, Dead {10}, sendHp={11}",
				sender.MonsterId, sender.Index, skillClass.ClassName, enemy.Index, sender.TotalDp, myPoint, senderDp, deltaHp, enemy.CurrentHp, skillClass.Description, result.ReceiverDead, result.SendHp));
			this.attackResults.Add ( result );
			return true;
		}
		
		// 加護攻擊
		private bool MemberSkillAttack_Shield (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Only one team shield at a time. While one is active, both test and real runs fail.
			if (this.battleTeam.ShieldSkill != null) {
				Debug.Log ("Battle Team already wield shield. shield=" + battleTeam.ShieldSkill);
				return false;
			}
			if (test) {
				return true;
			}
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;

			// Leader skills pass the test above but never raise a shield.
			if (isLeaderSkill)
			{
				return false;
			}

				Debug.Log ("MemberSkillAttack_Shield, sender=" + sender);
				// 加護者
				AttackResult result = new AttackResult ();
				result.Sender = sender;
				result.Receiver = null;
				result.SenderDp = 0;
				result.ReceiverDp = 0;
				result.ReceiverCurrentHp = 0;
				result.ReceiverDeltaHp = 0;
				result.Skill = skill;
				Debug.Log (string.Format ("MemberSkillAttack_Shield, {0} at  {1} perform {2}, sender = {3}, skill = {4}",
					sender.MonsterId, sender.Index, skillClass.ClassName, sender.Monster.MonsterClass.ClassId,skill.SkillClass.ClassName));
				this.attackResults.Add (result);
				// Added to the team's battle skills. EnemyNormalAttack later reads the team's
				// ShieldSkill to cut incoming damage.
				BattleSkill battleSkill = new BattleSkill(sender, skill);
				battleTeam.AddBattleSkill(battleSkill);
				return true;
		}
		
		// 抗護攻擊
		private bool MemberSkillAttack_AntiShield (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Same targeting and return rules as the damage skill: AOE by the All scope bit,
			// otherwise one Lookup target. The test succeeds on the first enemy that can receive
			// the skill.
			bool aoe = false;
			if (isLeaderSkill) {
				aoe = (sender.LeaderSkill.SkillClass.Scope & TargetScope.All) > 0;
			} else {
				aoe = (sender.Skill.SkillClass.Scope & TargetScope.All) > 0;
			}
			IList<BattleMonster> enemies = Lookup (sender, aoe);
			foreach (BattleMonster enemy in enemies) {
			bool success = this.MemberSkillAttack_AntiShield (sender, enemy, test, isLeaderSkill);
			if (test && success)
				return true;
			}
			if (test)
				return false;
			return true;
		}
	
		// 抗護攻擊
		private bool MemberSkillAttack_AntiShield (BattleMonster sender, BattleMonster receiver, bool test, bool isLeaderSkill)
		{
			// One anti-shield per enemy. An immune enemy shows the immune effect on the board, in
			// test runs too, and is skipped.
			if (receiver.AntiShieldSkill != null) {
				Debug.Log ("Battle Team already received anti shield. anti shield=" + receiver.AntiShieldSkill);
				return false;
			}
			// 不能發動護盾技能
			if (receiver.ImmuneAbnormalSkill != null) {
				Debug.Log ("*************Has ImmuneAbnormalSkill!");
				HWMonster hwReceiver = ballBoard.getHWMonsterByBattleMonster(receiver);
				hwReceiver.immuneAbnormalEffect(null);
				return false;
			}
		if (test) {
			return true;
		}
		Debug.Log ("MemberSkillAttack_Shield, sender=" + sender);
		Skill skill = null;
		if (isLeaderSkill) {
			skill = sender.Monster.LeaderSkill;
		} else {
			skill = sender.Monster.Skill;
		}
		SkillClass skillClass = skill.SkillClass;
			AttackResult result = new AttackResult ();
			result.Sender = sender;
			result.Receiver = receiver;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverCurrentHp = 0;
			result.ReceiverDeltaHp = 0;
			result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack_Shield, {0} at  {1} perform {2}",
				sender.MonsterId, sender.Index,  skillClass.ClassName));
			// Attached to the receiver. ReceiverDpTest then finds it through AntiShieldSkill and
			// adjusts that enemy's Sp before subtracting it.
			BattleSkill battleSkill = new BattleSkill(sender,receiver,skill);
			receiver.AddReceivedBattleSkill (battleSkill);
			this.attackResults.Add (result);
			return true;
		}
		
		// 中毒攻擊
		private bool MemberSkillAttack_Poison (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Same targeting rules as the damage skill. The test reports whether any chosen enemy
			// can still be poisoned.
			bool aoe = false;
			if (isLeaderSkill) {
				aoe = (sender.LeaderSkill.SkillClass.Scope & TargetScope.All) > 0;
			} else {
				aoe = (sender.Skill.SkillClass.Scope & TargetScope.All) > 0;
			}
			
			IList<BattleMonster> enemies = Lookup (sender, aoe);
			foreach (BattleMonster enemy in enemies) {
				bool success = this.MemberSkillAttack_Poison (sender, enemy, test, isLeaderSkill);
				if (test && success)
					return true;
			}
			if (test)
				return false;
			return true;
		}

		private bool MemberSkillAttack_Poison (BattleMonster sender, BattleMonster receiver, bool test, bool isLeaderSkill)
		{
			// 中毒只能上一次
			if (receiver.PoisonSkill != null) {
				Debug.Log ("Battle Team already received poison. poison=" + receiver.PoisonSkill);
				return false;
			}
			// 不能中毒
			if (receiver.ImmuneAbnormalSkill != null) {
				Debug.Log ("*************Has ImmuneAbnormalSkill!");
				HWMonster hwReceiver = ballBoard.getHWMonsterByBattleMonster(receiver);
				hwReceiver.immuneAbnormalEffect(null);
				return false;
			}
			if (test) {
				return true;
			}
			Debug.Log ("MemberSkillAttack_Poison, sender=" + sender);
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
				SkillClass skillClass = skill.SkillClass;
				AttackResult result = new AttackResult ();
				result.Sender = sender;
				result.Receiver = receiver;
				result.SenderDp = 0;
				result.ReceiverDp = 0;
				result.ReceiverCurrentHp = 0;
				result.ReceiverDeltaHp = 0;
				result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack_Poison, {0} at  {1} perform {2}",sender.MonsterId, sender.Index, skillClass.ClassName));
				this.attackResults.Add (result);
				// The poison does no damage now. ExecuteEnemyReceivedBattleSkills deals one tick
				// per call while the received skill is present.
				BattleSkill battleSkill = new BattleSkill(sender,receiver,skill);
				receiver.AddReceivedBattleSkill (battleSkill);
			return true;
		}
		
		// 回復攻擊
		private bool MemberSkillAttack_Recover (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// The test fails only when the team is already at full HP.
			if (test) {
				if (battleTeam.IsFullHp)
				{
					return false;
				}
				return true;
			}
			Debug.Log ("MemberSkillAttack_Recover, sender=" + sender);
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;
			AttackResult result = new AttackResult ();
			// The heal is the skill's point from the sender's TotalRp, clamped so the team does
			// not exceed what ReceiveHpTest allows.
			int recoverPoint = skillClass.GetPoint (sender.TotalRp, SkillEffect.Recover,null, sender, null, battleTeam, eraseMatrix);
			int deltaHp = battleTeam.ReceiveHpTest (recoverPoint);
			battleTeam.TeamHpAdd (deltaHp);
			result.Sender = sender;
			result.Receiver = null;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverCurrentHp = battleTeam.CurrentHp;
			result.ReceiverDeltaHp = deltaHp;
			result.SendHp = recoverPoint;
			result.TeamCurrentHp = battleTeam.CurrentHp;
			result.TeamDeltaHp = deltaHp;
			result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack_Recover: monster {0} at  {1} SendHp={2},receiverDeltaHp={3}, team current hp={4}, sender rp={5}, perform {6}",
				sender.MonsterId, sender.Index, result.SendHp, deltaHp, result.TeamCurrentHp, sender.Monster.TotalRp,skillClass));
			this.attackResults.Add (result);
			return true;
		}

		// 冷卻波變時間
		private bool MemberSkillAttack_ChangeCd_EnhanceRecover_BlackDiamond (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			// Leader skills never act here, in test or real runs. Targeting then follows the same
			// scope and Lookup rules as the damage skill.
			if (isLeaderSkill) {
				return false;
			}

			bool aoe = false;
			if (isLeaderSkill) {
				aoe = (sender.LeaderSkill.SkillClass.Scope & TargetScope.All) > 0;
			} else {
				aoe = (sender.Skill.SkillClass.Scope & TargetScope.All) > 0;
			}
			
			IList<BattleMonster> enemies = Lookup (sender, aoe);
			foreach (BattleMonster enemy in enemies) {
				bool success = this.MemberSkillAttack_ChangeCd_EnhanceRecover_BlackDiamond (sender, enemy, test, isLeaderSkill);
				if (test && success)
					return true;
			}
			if (test)
				return false;
			return true;
		}
		
		
		// 冷卻波變時間
		private bool MemberSkillAttack_ChangeCd_EnhanceRecover_BlackDiamond (BattleMonster sender, BattleMonster receiver, bool test, bool isLeaderSkill)
		{
			if (isLeaderSkill) {
				return false;
			}
			// Immune enemies show the immune effect on the board, in test runs too, and are
			// skipped.
			if (receiver.ImmuneAbnormalSkill != null) {
				Debug.Log ("*************Has ImmuneAbnormalSkill!");
				HWMonster hwReceiver = ballBoard.getHWMonsterByBattleMonster(receiver);
				hwReceiver.immuneAbnormalEffect(null);
				return false;
			}
			if (test) {
				return true;
			}
			Debug.Log ("MemberSkillAttack_ChangeCd, sender=" + sender);
			Skill skill = null;
			if (isLeaderSkill) {
				return false;
			} else {
				skill = sender.Monster.Skill;
			}
				SkillClass skillClass = skill.SkillClass;
				AttackResult result = new AttackResult ();
				result.Sender = sender;
				result.Receiver = receiver;
				result.SenderDp = 0;
				result.ReceiverDp = 0;
				result.ReceiverCurrentHp = 0;
				result.ReceiverDeltaHp = 0;
				result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack_ChangeCd, member {0} at  {1} perform {2}", sender.MonsterId, sender.Index,  skillClass));
				this.attackResults.Add (result);
			// The skill's point is added to the enemy's current cooldown. For example, 2 moves a
			// CurrentCd of 1 to 3, and the received skill is created carrying the new value 3.
			int point = skillClass.GetPoint(sender);
			Debug.Log ("member " + sender.Index + " change enemy " + receiver.Index + " cd from " + (receiver.CurrentCd + point) + " to " + receiver.CurrentCd + ", delta cd=" + point);
			receiver.CurrentCd += point;
			BattleSkill battleSkill = new BattleSkill(sender,receiver,skill, receiver.CurrentCd);
			receiver.AddReceivedBattleSkill (battleSkill);
			return true;
		}
	
		/// <summary>
		/// Leader skills never act. The target element comes from GetEp of FirstFromEp, and the
		/// test passes only when the board holds balls of that element. A real run only records a
		/// result carrying that element in FromEp; this method does not change the board.
		/// </summary>
		private bool MemberSkillAttack_EnhanceDiamond (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			if (isLeaderSkill) {
				return false;
			}
			
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;
			
			ElementProperty toEp = skillClass.GetEp(skillClass.FirstFromEp);
			Debug.Log (sender.MainEp);
			bool hasBall = false;
			if (test) {
				hasBall = this.ballBoard.hasBallForEp(toEp);
				Debug.Log("hasBall = "+ hasBall);
				return hasBall;
			}
			
			AttackResult result = new AttackResult ();
			
			result.Sender = sender;
			result.Receiver = null;
			result.SenderDp = 0;
			result.ReceiverDp = 0;
			result.ReceiverCurrentHp = 0;
			result.ReceiverDeltaHp = 0;
			result.FromEp = toEp;
			result.Skill = skill;
			Debug.Log (string.Format ("MemberSkillAttack_DiamondChange, member {0} at  {1} perform {2}", sender.MonsterId, sender.Index,  skillClass));
			this.attackResults.Add (result);
			
			return true;
		}


		// 水火地變
		private bool MemberSkillAttack_DiamondChange (BattleMonster sender, bool test, bool isLeaderSkill)
		{
			if (isLeaderSkill) {
				return false;
			}

			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
		SkillClass skillClass = skill.SkillClass;

			ElementProperty toEp = skillClass.GetEp(sender.MainEp);
			ElementProperty fromEp = skillClass.FirstFromEp;
			ElementProperty secondFromEp = skillClass.SecondFromEp;
			bool twoStep = false;
			if (secondFromEp != ElementProperty.Unknow)
			{
				twoStep = true;
			}

			// 一段式
			if (!twoStep)
			{
				if (test)
				{
					Debug.Log("isTwoStep = "+twoStep);
					return this.ballBoard.hasBallForEp(toEp);
				}

				Debug.Log ("MemberSkillAttack_DiamondChange, sender=" + sender);
				AttackResult result = new AttackResult ();
				result.Sender = sender;
				result.Receiver = null;
				result.SenderDp = 0;
				result.ReceiverDp = 0;
				result.ReceiverCurrentHp = 0;
				result.ReceiverDeltaHp = 0;
				result.FromEp = toEp;
				result.ToEp = (ElementProperty)skillClass.Point;
				result.Skill = skill;
				Debug.Log (string.Format ("MemberSkillAttack_DiamondChange, member {0} at  {1} perform {2}",sender.MonsterId, sender.Index,  skillClass));
				this.attackResults.Add (result);
			}
			// 二段式
			else {
				Debug.Log("isTwoStep = "+twoStep);
				Debug.Log ("secondFromEp = " +secondFromEp);
				
				Debug.Log("secondFromEp = " + secondFromEp);
				bool hasBall = false;
				if (test)
				{

					hasBall = this.ballBoard.hasBallForEp(toEp) || this.ballBoard.hasBallForEp(secondFromEp);
					Debug.Log("hasBall = "+ hasBall);
					return hasBall;
				}
				AttackResult result = new AttackResult ();
				
				result.Sender = sender;
				result.Receiver = null;
				result.SenderDp = 0;
				result.ReceiverDp = 0;
				result.ReceiverCurrentHp = 0;
				result.ReceiverDeltaHp = 0;
				result.Skill = skill;
				result.FromEp = fromEp;
				// The low byte of Point is the first target element, and the next byte (masked
				// with 0xff00 and shifted right 8) is the second. Point 0x0302 gives element value
				// 2 for the first change and 3 for the second.
				result.ToEp = (ElementProperty)(skillClass.Point & 0x00ff);
				Debug.Log (string.Format ("MemberSkillAttack_DiamondChange, member {0} at  {1} perform {2}", sender.MonsterId, sender.Index,  skillClass));
				this.attackResults.Add (result);
				
				AttackResult result1 = new AttackResult ();
				
				result1.Sender = sender;
				result1.Receiver = null;
				result1.SenderDp = 0;
				result1.ReceiverDp = 0;
				result1.ReceiverCurrentHp = 0;
				result1.ReceiverDeltaHp = 0;
				result1.FromEp = secondFromEp;
				int toEpValue = skillClass.Point & 0xff00;

				toEpValue = toEpValue >> 8;
				ElementProperty secondToEp = (ElementProperty)toEpValue;

				result1.ToEp = secondToEp;
				result1.Skill = skill;
				Debug.Log (string.Format ("MemberSkillAttack_DiamondChange, member {0} at  {1} perform {2}", sender.MonsterId, sender.Index,  skillClass));
				this.attackResults.Add (result1);
			}
			return true;
		}
	
		// 一般攻擊
		private bool MemberSkillAttack (BattleMonster sender, BattleMonster enemy, bool test, bool isLeaderSkill)
		{
			if (test) {
				return true;
			}
			Skill skill = null;
			if (isLeaderSkill) {
				skill = sender.Monster.LeaderSkill;
			} else {
				skill = sender.Monster.Skill;
			}
			SkillClass skillClass = skill.SkillClass;

			int myPoint = skillClass.GetPoint (sender.TotalDp, SkillEffect.Damage, sender, enemy);
			int senderDp = ReceiverDpTest (myPoint, sender, sender.MainEp, enemy, skillClass.IgnoreEp, skillClass.IgnoreShield, true);
			int deltaHp = enemy.ReceiveHpTest (-senderDp);
			AttackResult result = new AttackResult ();
			enemy.CurrentHp += deltaHp;
			result.Sender = sender;
			result.Receiver = enemy;
			result.SenderDp = myPoint;
			result.ReceiverDp = senderDp;
			result.ReceiverCurrentHp = enemy.CurrentHp;
			result.ReceiverDeltaHp = deltaHp;
			result.Skill = skill;
			Debug.Log (string.Format ("{0} at  {1} perform {2} to {3}, total dp {4}, send dp {5}, receive dp {6}, receiver delta hp {7}, current hp {8}, skill desc {9}, Dead {10}",
				sender.MonsterId, sender.Index, skillClass.ClassName, enemy.Index, sender.TotalDp, myPoint, senderDp, deltaHp, enemy.CurrentHp, skillClass.Description,result.ReceiverDead));
			this.attackResults.Add ( result );
			return true;
		}
		
		/// <summary>
		/// Returns the live list, not a copy. StartErase, StartLeaderAttack,
		/// ExecuteEnemyReceivedBattleSkills, StartTurn and a real active skill each clear it.
		/// </summary>
		public IList<AttackResult> GetAttackResult ()
		{
			return attackResults;
		}
		
		/// <summary>
		/// Every result added to attackResults sets Sender, so filtering by the sender's MonsterId
		/// covers all of them.
		/// </summary>
		public IList<AttackResult> GetAttackResult (int monsterId)
		{
			IList<AttackResult> results = new List<AttackResult>();
			foreach (AttackResult result in attackResults) {
                if (monsterId == result.Sender.MonsterId)
                {
					results.Add(result);
				}
			}
			return results;
		}
		
		public void ResetPowerBallFlyDuration()
		{
			HWConstant.powerBallFlyDuration = 0.33f;
		}
		
		/// <summary>
		/// Begins an erase phase. It restores the ball fly duration, empties the erase matrix, both
		/// team and enemy result lists and the leader flags, and must come before that phase's
		/// Erase calls.
		/// </summary>
		public void StartErase()
		{
            Debug.Log("// Start of Erase  ////////////////////////////////////////////////////////////////////////");
			ResetPowerBallFlyDuration();
			ResetForStartErace ();
		}
		
		private void ResetForStartErace ()
		{
			Debug.Log ("ResetForStartErace");
			this.eraseMatrix.ResetForStartErace ();
			ClearTeamAttackResults ();
			this.enemiesAttackResults.Clear();
			ResetLeaderEffect ();
		}

		// 尋找攻擊目標
		private IList<BattleMonster> Lookup (BattleMonster member, bool aoe)
		{
			IList<BattleMonster> enemies = new List<BattleMonster>();
			BattleMonster[] enemiesMonsters = battleTurn.BattleMonsters;
			ElementProperty memberEp = member.MonsterClass.MainEp;
			if (aoe) {
				// 選定全部
				foreach (BattleMonster monster in enemiesMonsters) {
					if (monster == null)
						continue;
					if (monster.Dead)
						continue;
					enemies.Add (monster);
				}
				return enemies;
			}
			// 選定上次
			if (this.targetMonster != null) {
				// The stored target is looked up again by Index in the current turn, so a
				// reference from an earlier turn resolves to the monster now at that index.
				BattleMonster targetMonster = this.GetBattleMonster(this.targetMonster.Index);
				if (targetMonster != null && !targetMonster.Dead) {
					enemies.Add (targetMonster);
					return enemies;
				}
			}
			// 根據kill本身屬性的怪 優先選擇
			BattleMonster enemy = KillTest (member);
			if (enemy != null && !enemy.Dead) {
				enemies.Add (enemy);
				return enemies;
			}
			// 根據怪的屬性剋我方屬性 優先選擇
			enemy = RestrictionTest (memberEp);
			if (enemy != null && !enemy.Dead) {
				enemies.Add (enemy);
				return enemies;
			}
			// 根據怪的 HP 高低 優先選擇
			enemy = HpTest (memberEp);
			if (enemy != null && !enemy.Dead) {
				enemies.Add (enemy);
				return enemies;
			}
			return enemies;
		}

	/// <summary>
	/// Linear search by Index over the bound turn; returns null when no monster has that index.
	/// </summary>
	public BattleMonster GetBattleMonster (int idx)
	{
		foreach (BattleMonster monster in battleTurn.BattleMonsters) {
			if (monster.Index == idx) {
				return monster;
			}
		}
		return null;
	}
		
		// 可殺測試
		private BattleMonster KillTest (BattleMonster sender)
		{
			BattleMonster[] enemies = battleTurn.BattleMonsters;
			// 被選中者
			BattleMonster resultEnemy = null;

			for (int i = 0; i < enemies.Length; i++) {
				BattleMonster enemy = enemies [i];
				if (enemy.Dead) {
					continue;
				}
				int orginalDp = GetDpWithLeader (SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember, sender, enemy, null, false);
				int myPoint = orginalDp;
				int senderDp = ReceiverDpTest (myPoint, sender, sender.MainEp, enemy);
				// 如果要殺掉
				if (enemy.CurrentHp <= senderDp) {
					resultEnemy = enemy;
					Debug.Log ("KillTest " + resultEnemy + ", receiverDp=" + senderDp);
					break;
				}
			}
			return resultEnemy;
		}
		
		// 剋制測試
		private BattleMonster RestrictionTest (ElementProperty ep)
		{
			// Picks the first living enemy whose main element is RestrictionEp of the given
			// element, which is the case ReceiverDpTest doubles.
			BattleMonster[] enemies = battleTurn.BattleMonsters;
			// 被選中者
			BattleMonster resultEnemy = null;
			for (int i = 0; i < enemies.Length; i++) {
				BattleMonster enemy = enemies [i];
				if (enemy.Dead) {
					continue;
				}
				
				ElementProperty enemyMainEp = enemy.MonsterClass.MainEp;
				// 剋
				if (enemyMainEp == Monster.RestrictionEp (ep)) {
					resultEnemy = enemy;
					Debug.Log ("RestrictionTest " + resultEnemy);
					return resultEnemy;
				}
			}
			return resultEnemy;
		}
		
		// hp 生命
		private BattleMonster HpTest (ElementProperty senderEp)
		{
			BattleMonster[] enemies = battleTurn.BattleMonsters;
			// 被選中者
			BattleMonster resultEnemy = null;
			for (int i = 0; i < enemies.Length; i++) {
				BattleMonster enemy = enemies [i];
				if (enemy.Dead) {
					continue;
				}
				
				// 取第一個不是死亡的
				if (resultEnemy == null) {
					resultEnemy = enemy;
				// 獲得隊長屬性剋的屬性
				} else if (senderEp == Monster.RestrictionEp (resultEnemy.MonsterClass.MainEp)
					&& senderEp != Monster.RestrictionEp(enemy.MonsterClass.MainEp)) {
					// 優先選擇不被剋制的怪物
					resultEnemy = enemy;
				} else if (enemy.CurrentHp < resultEnemy.CurrentHp) {
					// 當血量小於限制
					if (enemy.MonsterClass.MainEp == resultEnemy.MonsterClass.MainEp)
					{
						resultEnemy = enemy;
						continue;
					}
					// 沒被剋制
					else if(senderEp != Monster.RestrictionEp(enemy.MonsterClass.MainEp))
					{
						resultEnemy = enemy;
					}
				}
			}
			Debug.Log ("HpTest " + resultEnemy);
			return resultEnemy;
		}

		/// <summary>
		/// Both is reported only when both flags are set and neither leader nor aider is frozen.
		/// Otherwise the leader, then the aider, wins if its flag is set and it is not frozen; a
		/// frozen holder's effect is not reported.
		/// </summary>
		public LeaderEffectType GetLeaderEffectType (SkillEffect skillEffect)
		{
			if(teamLeaderEffect && aiderLeaderEffect 
				&& this.BattleTeam.Leader.FreezingSkill == null && this.BattleTeam.Aider.FreezingSkill == null)
			{
				Debug.Log("BattleDirector GetLeaderEffectType="+LeaderEffectType.Both);
				return LeaderEffectType.Both;
			}
			else if(teamLeaderEffect && this.BattleTeam.Leader.FreezingSkill == null)
			{
				Debug.Log("BattleDirector GetLeaderEffectType="+LeaderEffectType.TeamLeader);
				return LeaderEffectType.TeamLeader;
			}
			else if(aiderLeaderEffect && this.BattleTeam.Aider.FreezingSkill == null)
			{
				Debug.Log("BattleDirector GetLeaderEffectType="+LeaderEffectType.Aider);
				return LeaderEffectType.Aider;
			}
			
			else
			{
				Debug.Log("BattleDirector GetLeaderEffectType="+LeaderEffectType.None);
				return LeaderEffectType.None;
			}
		}
		
		// 根據隊長技能和副隊長技能重新計算球球移動時間
		public float GetBallBoardMovingTimeWithLeader (float originalTime)
		{
			int myTime = (int)originalTime;
			myTime += GetPointWithLeader (SkillEffect.DiamondFreese_Moving_EnhanceDamage, battleTeam.Leader);
			Debug.Log ("GetBallBoardMovingTimeWithLeader:originalTime=" + originalTime +", myTime="+myTime );
			return myTime;
		}
		
		// 根據隊長技能和副隊長技能重新計算回復值
		public int GetTeamRpWithLeader ()
		{
			int comboNum = eraseMatrix.GetComboNum ();
			int comboRp = GetComboRp (comboNum-1);
			IList<BattleMonster> battleMonsterList = this.battleTeam.MemberList;
			int extraRpWithLeader = 0;
			foreach (BattleMonster battleMonster in battleMonsterList) {
				extraRpWithLeader += this.GetBattleMonsterExtraRpWithLeader(battleMonster);
					
			}
		if (extraRpWithLeader > 0)
		{
			Debug.Log("GetTeamRpWithLeader:combo rp = "+ comboRp +",extraRp=" + extraRpWithLeader +", comboNum="+comboNum);
		}
			comboRp += extraRpWithLeader;
			Debug.Log ("GetTeamRpWithLeader:rp = " + comboRp +",extraRp=" + extraRpWithLeader+", comboNum="+comboNum);
			return comboRp;
		}
		
		// 復活
		public void Revive ()
		{
			this.battleTeam.SetTeamHp (this.BattleTeam.MaxHp);
		}
		
		// 開始戰鬥
		public bool StartBattle ()
		{
			if (battleTeam == null) {
				Debug.LogError ("Team is null.");
				return false;
			}
			if (battleField == null) {
				Debug.LogError ("BattleField is null.");
				return false;
			}
			
			battleTeam.SetTeamHp (this.BattleTeam.MaxHp);
			for (int i = 0; i < battleTeam.Members.Length; i++) {
				if (battleTeam.Members [i] == null)
					continue;
				BattleMonster monster = battleTeam.Members [i];
				monster.ResetForBattle ();
			}
			return true;
		}
		
		// 結束戰鬥
		public bool EndBattle ()
		{
			return true;
		}
		
		// 開始begin一輪
		public bool StartTurn ()
		{
			battleTurn = battleField.Turns [ this._currentStage];
			for (int i = 0; i < battleTurn.BattleMonsters.Length; i++) {
				if (battleTurn.BattleMonsters [i] == null)
					continue;
				BattleMonster monster = battleTurn.BattleMonsters [i];
				monster.ResetForBattle ();
			}
			ClearTeamAttackResults ();
			this.enemiesAttackResults.Clear();
			HWColorBallBoard.RecoveryEnemyData();
			HWColorBallBoard.SaveCurrentData();
			return true;
		}
		
		// 結束erase
		public bool EndErase ()
		{
            Debug.Log ("// End of Erase  ////////////////////////////////////////////////////////////////////////");
			// Only when a combo occurred, positive skill cooldowns drop by 1 and negative ones
			// refill to the skill's full Cd; 0 stays 0.
			if (eraseMatrix.GetComboNum() > 0) {
				// 恢復怪物技能CD
				for (int i = 0; i < battleTeam.Members.Length; i++) {
					if (battleTeam.Members [i] == null)
						continue;
					BattleMonster member = battleTeam.Members [i];
					if (member.CurrentSkillCd > 0) {
						member.CurrentSkillCd--;
					} else if (member.CurrentSkillCd < 0) {
						member.CurrentSkillCd = member.Monster.Skill.Cd;
						Debug.LogError (string.Format ("member at {0} id {1}  skill cd reset to {2}",
							member.Index,member.MonsterId, member.CurrentSkillCd));
					} 
				}
			}
			// The team then heals by the combo recovery with leader bonuses, clamped through
			// ReceiveHpTest.
			int teamRp = GetTeamRpWithLeader ();
			int deltaHp = battleTeam.ReceiveHpTest (teamRp);
			this.BattleTeam.TeamHpAdd (deltaHp);
			return true;
		}
		
		// 結束回合
		public bool EndTurn ()
		{
			Reset ();
			return true;
		}
		
		private void Reset ()
		{
			
		}
		
		/// <summary>
		/// Each assignment builds a fresh BattleTeam, replacing the previous team object along with
		/// its HP and skills.
		/// </summary>
		public Team Team {
			set {
				Debug.Log("Set Team "+value);
				battleTeam = new BattleTeam (value);
			}
		}
		
		// 清空team攻擊結果
		private void ClearTeamAttackResults ()
		{
			Debug.Log ("// Start of ClearTeamAttackResults("+attackResults.Count+")  ////////////////////////////////////////////////////////////////////////");
			attackResults.Clear ();
		}
		
		// 消除
		public void Erase (ElementProperty ep, int ballNum, int enhanceBallNum)
		{
			eraseMatrix.Add (new EraseData (ep, ballNum, enhanceBallNum));
		}

		// 獲得指定怪物消除後的傷害值
		public int GetEraseDp (int monsterId, bool isSecondaryEp)
		{

			BattleMonster member = battleTeam.GetMemberById (monsterId);
			if (member == null) {
				Debug.LogError ("monster id " + monsterId + " is null.");
			}
			return GetEraseDp (member, isSecondaryEp);
		}

		// 獲得指定怪物消除後的傷害值
		public int GetEraseDp (BattleMonster monster, bool isSecondaryEp)
		{
			if (!isSecondaryEp) {
				ElementProperty ep = monster.MonsterClass.MainEp;
				int totalDp = monster.TotalDp;
				float myDp = totalDp * eraseMatrix.GetEraseNum (ep) / 100.0f;

				return ((int)(myDp + 0.5));
			} else {
				if (!monster.MonsterClass.HasSecondaryEp) {
					return -1;			
				}
				ElementProperty ep = monster.MonsterClass.SecondaryEp;
				int totalDp = monster.TotalDp;
					
				float myDp = (totalDp / 3.0f) * eraseMatrix.GetEraseNum (ep) / 100.0f;
				return ((int)(myDp + 0.5));
			}
		}
		
		// 消除為回復需求
		public int GetEraseRp(BattleMonster monster)
		{
			int totalRp = monster.TotalRp;
			// 指定怪物傷害
			int myDp = totalRp * eraseMatrix.GetEraseNum (ElementProperty.Peach) / 100;
			return myDp;
		}
		
		public int GetEraseRp()
		{
			// Uses the team's combined Rp with the same truncating scale.
			int totalRp = battleTeam.Rp;
			// 指定怪物傷害
			totalRp = totalRp * eraseMatrix.GetEraseNum (ElementProperty.Peach) / 100;
			return totalRp;
		}

		// 獲得指定怪物combo後傷害
		public int GetComboDp (int monsterId, int comboSeq, bool isSecondaryEp)
		{
			BattleMonster member = battleTeam.GetMemberById (monsterId);
			int comboDp =GetComboDp (member, comboSeq, isSecondaryEp);
			Debug.Log ("GetComboDp monsterId = " + monsterId + ", comboSeq = " + comboSeq + ", isSecondaryEp = " + isSecondaryEp + ", comboDp = " + comboDp);
			return comboDp;
		}

		// 獲得指定怪物combo後傷害
		public int GetComboDp (BattleMonster monster, int comboSeq, bool isSecondaryEp)
		{
			if (isSecondaryEp && !monster.Monster.MonsterClass.HasSecondaryEp) {
				return -1;
			}
			if (monster.FreezingSkill != null) {
				return 0;
			}

			int comboCount = eraseMatrix.GetComboNum ();
			if (comboSeq >= comboCount) {
				Debug.LogError ("the combo seq is " + comboSeq + ", but total combo num is " + comboCount);
				return 0;
			}
			// 指定怪物傷害
			float eraseWithMemberDp = this.GetEraseDp (monster, isSecondaryEp);

			if (comboSeq <= 0) {
				return (int)eraseWithMemberDp;
			}
			float comboDp = eraseWithMemberDp * (1 + 0.25f * comboSeq);
			int result = (int)(comboDp + 0.5 );
			Debug.Log ("member at " + monster.Index + " combo "+ (comboSeq+1) + " dp=" + result);
			return (result);
		}

		// 獲得指定怪物combo後傷害
		public int GetComboDp (BattleMonster monster, bool isSecondaryEp)
		{
			// Uses the last combo's sequence. With no combos this passes -1, which takes the
			// no-bonus branch.
			int comboCount = eraseMatrix.GetComboNum ();
			return GetComboDp (monster, comboCount - 1, isSecondaryEp);
		}
		
		// 獲得指定怪物combo後回復
		private int GetComboRp (BattleMonster monster)
		{
			int comboNum = eraseMatrix.GetComboNum();
			return GetComboRp (monster, comboNum-1);
		}
		
		// 獲得指定怪物combo後回復
		private int GetComboRp (BattleMonster monster, int comboSeq)
		{
			if (monster.FreezingSkill != null)
			{
				return 0;
			}	

		    int comboNum = eraseMatrix.GetComboNum ();
		    if (comboSeq >= comboNum) {
			    Debug.LogError ("the combo seq is " + comboSeq + ", but total combo num is " + comboNum);
			    return 0;
		    }

			// 指定怪物回復
			int eraseRp = this.GetEraseRp (monster);
			if (comboSeq <= 0) {
				return eraseRp;
			}
			float comboRp = eraseRp * (1 + 0.25f * comboSeq);
			int result = (int)(comboRp + 0.5 );

			return result;
		}
		
		// 獲得隊伍加成combo後回復 (planning)
		public int GetComboRp (int comboSeq)
		{
			int eraseRp = this.GetEraseRp ();
			float comboRp = eraseRp * (100.0f + 25.0f * comboSeq) / 100;
			int result = (int)(comboRp + 0.5 );
			return result;
		}
		
		public int GetComboRp ()
		{
			int comboCount = eraseMatrix.GetComboNum ();
			return GetComboRp (comboCount - 1);
		}
		
		// 獲得隊長技能(團隊技能)對怪物的額外的影響
		private int GetBattleMonsterExtraRpWithLeader (BattleMonster battleMonster)
		{
			int comboRp = GetComboRp (battleMonster);
			int aidedRp = GetPointWithLeader (comboRp, SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond, this.battleTeam.Leader, battleMonster);

			int extraRp = aidedRp - comboRp;
			if (extraRp > 0)
			{
				teamLeaderEffect = true;
			}

			int aidedRp2 = GetPointWithLeader (aidedRp, SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond, this.battleTeam.Aider, battleMonster);
			int extraRp2 = aidedRp2 - aidedRp;

			if (extraRp2 > 0)
			{
				aiderLeaderEffect = true;
			}
			int sumExtraRp = extraRp + extraRp2;
			if (sumExtraRp > 0) {
				Debug.Log ("GetBattleMonsterExtraRpWithLeader:comboRp=" + comboRp +", extraRp="+sumExtraRp +", member=" + battleMonster.Index);
			}
			return sumExtraRp;
		}

		// 計算使用技能後的已消除的傷害
		public int GetDpWithSkill (int orgDp, BattleMonster member, bool isSecondaryEp)
		{
			// 計算第二個子彈的影響
			ElementProperty ep = ElementProperty.Unknow;
			if (member.Monster.MonsterClass.HasSecondaryEp) {
				ep = isSecondaryEp ? member.Monster.MonsterClass.SecondaryEp : member.Monster.MonsterClass.MainEp;
			} else {
				Debug.Log ("isSecondaryEp = " + isSecondaryEp);
				// 不含第二個子彈但傳入的是第二個子彈
				if (isSecondaryEp) {
					return orgDp;
				}
				ep = member.Monster.MonsterClass.MainEp;
			}
			if (ep == ElementProperty.Unknow){
				return orgDp;
			}
			
			BattleSkill enhanceDamageSkill = battleTeam.EnhanceDamageSkill;
			// 消除增技屬性
			if (enhanceDamageSkill != null && enhanceDamageSkill.SkillClass != null && 
				ep == enhanceDamageSkill.SkillClass.GetEp(enhanceDamageSkill.Sender.MainEp)) {
				float doubleOrgDp = orgDp;
				Debug.Log("1.orgDp = "+orgDp);
				doubleOrgDp *= enhanceDamageSkill.SkillClass.Point / 100.0f;
				orgDp = (int)(doubleOrgDp + 0.5);
				Debug.Log("2.orgDp = "+orgDp);
			}
			return orgDp;
		}


		/// <summary>
		/// Public helpers: leader-adjusted damage for a member's last combo, optionally also
		/// recording leader effects on a result.
		/// </summary>
		public int GetDpWithLeader (int monsterId, bool isSecondaryEp)
		{
			BattleMonster member = battleTeam.GetMemberById (monsterId);
			return GetDpWithLeader (member, isSecondaryEp);
		}

		// 獲得計算隊長技能後的傷害
		public int GetDpWithLeader (BattleMonster member, bool isSecondaryEp)
		{
			BattleMonster sender = member;
			int myDp = GetDpWithLeader (SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember, sender, null, null, isSecondaryEp);
			return myDp;
		}

		// 獲得計算隊長技能後的傷害
		public int GetDpWithLeader (BattleMonster member, AttackResult attackResult, bool isSecondaryEp)
		{
			BattleMonster sender = member;
			int myDp = GetDpWithLeader (SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember, sender, null, attackResult, isSecondaryEp);
			return myDp;
		}

		// 獲得計算隊長技後的傷害
		private int GetDpWithLeader (SkillEffect effect, BattleMonster sender, BattleMonster receiver, AttackResult attackResult, bool isSecondaryEp)
		{
			// Starts from the member's damage at the last combo and passes it through leader and
			// aider bonuses.
			int comboDp = GetComboDp (sender, isSecondaryEp);
			return GetDpWithLeader (comboDp, effect, sender, receiver, attackResult);

		}
		// 獲得計算隊長技後的傷害
		// 類型是隊長技能類型
		private int GetDpWithLeader (int dp, SkillEffect effect, BattleMonster sender, BattleMonster receiver, AttackResult attackResult)
		{
			// 隊長技加成
			int deltaDp = GetPointWithLeader (dp, effect, battleTeam.Leader, sender, receiver, attackResult);
			// 副隊長加成
			if (effect == SkillEffect.Shield) {
				int dpWithLeader = GetPointWithLeader (dp+deltaDp, effect, battleTeam.Aider, sender, receiver, attackResult);
				deltaDp += dpWithLeader;
			} else {
				deltaDp = GetPointWithLeader (deltaDp, effect, battleTeam.Aider, sender, receiver, attackResult);
				
			}
			return deltaDp;
		}
		
		/// <summary>
		/// Asks the leader's skill for its point starting from 0, with the leader as sender, as
		/// used for the ball moving time.
		/// </summary>
		private int GetPointWithLeader (SkillEffect effect, BattleMonster leader)
		{
			return GetPointWithLeader (0, effect, leader, leader, null, null);
		}

		private int GetPointWithLeader (int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender)
		{
			return GetPointWithLeader (originalPoint, effect, leader, sender, null, null);
		}

		/// <summary>
		/// Returns 0 for Shield, or the original point for other effects, when there is no leader,
		/// the leader is frozen, the aider is not a friend aid, or there is no leader skill. A
		/// missing skill class returns the original point even for Shield. When GetPoint reports a
		/// change, the result records whether the team leader or the aider produced it.
		/// </summary>
		private int GetPointWithLeader (int originalPoint, SkillEffect effect, BattleMonster leader, BattleMonster sender,BattleMonster receiver,
			AttackResult attackResult)
		{
			if (leader == null) {
				Debug.LogError ("GetPointWithLeader:leader is null.");
				if (effect == SkillEffect.Shield) {
					return 0;
				}
				return originalPoint;
			}
			// 受到冰凍的隊長技能無效
			if (leader.FreezingSkill != null)
			{
				if (effect == SkillEffect.Shield) {
					return 0;
				}
				return originalPoint;
			}
			if (leader == battleTeam.Aider && !battleTeam.Team.AidFriend)
			{
				if (effect == SkillEffect.Shield) {
					return 0;
				}
				return originalPoint;
			}
			// 隊長技能
			Skill leaderSkill = leader.LeaderSkill;
			if (leaderSkill == null) {
				if (effect == SkillEffect.Shield) {
					return 0;
				}
				return originalPoint;
			}
			
			SkillClass leaderSkillClass = leaderSkill.SkillClass;
			if (leaderSkillClass == null) {
				Debug.Log ("GetPointWithLeader.6");
				return originalPoint;
			}

			bool changed = false;
			int myPoint = leaderSkillClass.GetPoint (originalPoint, effect, leader, sender, receiver, battleTeam, eraseMatrix, out changed);
			
			if (changed) {
				if (leader == battleTeam.Leader) {
					if (attackResult != null)
						attackResult.TeamLeaderEffect = true;
				} else {
					if (attackResult != null)
						attackResult.AiderLeaderEffect = true;
				}		
				Debug.Log ("sender="+sender.Index+", originalPoint="+originalPoint+", myPoint="+myPoint +", effect type="+effect+",leader="+leader.Index
					+",leaderSkillClass.effect="+ leaderSkillClass.Effect+",leaderSkillClass.point="+leaderSkillClass.Point);
			}
			return myPoint;
		}
			
		public void SaveCurrentValue ()
		{
			UnityEngine.Debug.Log ("存储本回合数据");
		}
		
		public void RecoveryValue ()
		{
			UnityEngine.Debug.Log ("从存档恢复数据");
		}
}
