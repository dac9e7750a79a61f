/*
 * Pairs a Skill with the monsters that sent and received it and a remaining-duration counter. The
 * String property joins the class id, the rank, the skill's own cooldown and that counter with
 * '|'. The string constructor parses the same four fields back and leaves sender and receiver
 * null.
 */
using System;
using System.Text;

public class BattleSkill {
	private BattleMonster sender;
	private BattleMonster receiver;
	private int currentCd;
	private Skill skill;

	public BattleSkill(string str) {
		string[] strs = str.Split('|');
		int classId = int.Parse(strs[0]);
		int rank = int.Parse(strs[1]);
		int cd = int.Parse(strs[2]);
		skill = new Skill(classId, rank, cd);

		CurrentCd = int.Parse(strs[3]);
		sender = null;
		receiver = null;
	}

	public BattleSkill(BattleMonster sender, BattleMonster receiver, Skill skill, int currentCd) {
		this.sender = sender;
		this.receiver = receiver;
		this.skill = skill;
		this.currentCd = currentCd;
	}
	
	/// <summary>
	/// Starts the counter at the skill class's EffectCd, replacing the 0 passed to the main
	/// constructor; the owners' MinusBattleSkillCd loops decrement this counter.
	/// </summary>
	public BattleSkill(BattleMonster sender, BattleMonster receiver, Skill skill) : this(sender, receiver, skill, 0) {
		currentCd = skill.SkillClass.EffectCd;
	}

	/// <summary>
	/// Used for a monster's own skills, so the receiver stays null.
	/// </summary>
	public BattleSkill(BattleMonster sender, Skill skill) : this(sender, null, skill) {

	}

	public string String {
		get {
			StringBuilder sb = new StringBuilder();
			sb.Append(skill.SkillClass.ClassId);
			sb.Append('|');
			sb.Append(skill.Rank);
			sb.Append('|');
			sb.Append(skill.CurrentCd);
			sb.Append('|');
			sb.Append(CurrentCd);
			return sb.ToString();
		}
	}

	public Skill Skill {
		get {
			return skill;
		}
		set {
			skill = value;
		}
	}

	public SkillClass SkillClass {
		get {
			return skill != null ? skill.SkillClass : null;
		}
	}
	
	public int CurrentCd {
		get {
			return currentCd;
		}
		set {
			currentCd = value;
		}
	}
	public BattleMonster Sender {
		get {
			return sender;
		}
		set {
			sender = value;
		}
	}
	public BattleMonster Receiver {
		get {
			return receiver;
		}
		set {
			receiver = value;
		}
	}

	public override string ToString() {
		return string.Format("[BattleSkill: Skill={0}, CurrentCd={1}, Sender={2}, Receiver={3}]", Skill, CurrentCd, Sender, Receiver);
	}
	
}
