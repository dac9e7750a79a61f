/// <summary>
/// Properties a monster exposes: identity, experience and rank progress, rarity, hit points and
/// other stats, element, cost, an active and a leader skill, and new and favorite flags.
/// </summary>
public interface IMonster {
	
	string MonsterName{get;set;}
	
	string Description{get;set;}
	
	int MonsterClassId{get;set;}
	
	int MonsterId{get;set;}
	
	int TotalExp{get;set;}
	
	int CurrentRankExp{get;set;}
	
	int CurrentRankUpExp{get;set;}

	int Rank{get;set;}
	
	int MaxRank{get;set;}
	
	MonsterRare Rare{get;set;}

	int MaxHp{get;set;}

	int CurrentHp{get;set;}

	int Rp{get;set;}
	
	int Dp{get;set;}
	
	ElementProperty Ep{get;set;}

	int Cost{get;set;}
	
	Skill Skill {get; set;} //主动技能
	
	
	Skill LeaderSkill {get; set;} //队长技能
	
	bool Newer {get;set;}
	
	bool Favorite {get;set;}
}
