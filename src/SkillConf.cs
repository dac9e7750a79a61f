/// <summary>
/// Skill configuration enums, most of them using power-of-two values so members can serve as bit
/// flags.
/// </summary>
public enum SkillEffect
{
	None = 0,
	Damage = 1,
	Recover = 2,
	/// <summary>
	/// Equals Damage | Recover, the two bits above combined.
	/// </summary>
	DamageAndRecover = 3,
	ChangeCd_EnhanceRecover_BlackDiamond = 4,
	Shield = 8, 
	DiamondChange_EnhanceHp = 16,
	DiamondRefresh_EnhanceDamage_FreezeMember = 32,
	Poison_Null_SeriesDamage = 64,
	DiamondFreese_Moving_EnhanceDamage = 128,
	AntiShield_Null_Null = 256,
	EnhanceDamage_CounterAttack_ImmuneAbnormal = 512,
	EnhanceDiamond_Null_Null = 1024,
}

public enum SkillFlag
{
	None = 0,
	IgnoreEp = 1,
	IgnoreShield = 2,
	/// <summary>
	/// Equals IgnoreEp | IgnoreShield, both flags at once.
	/// </summary>
	IgnoreEpAndShield = 3,
	NeedErace = 4,
	/// <summary>
	/// High bit set apart from the low ignore flags.
	/// </summary>
	OpenSoon = 1024,	
}

public enum SkillOwnerType
{
	Normal = 1,
	Leader = 2,
	Enemy = 3,
}

public enum SkillPointType
{
	Fixed = 1,
	SelfDpPercent = 2,
	SelfRpPercent = 4,
	SelfHpPercent = 8,
	EnemyHpPercent = 16,
	EnemyDpPercent = 32,
	EnemySpPercent = 64,
	EnemyCurrentHpPercent = 128,
}


public enum SkillScope
{
	None = 0,
	EnemyAll = 1,
	EnemySingle = 2,
	SelfAll = 4,
	SelfSingle = 8,
}
