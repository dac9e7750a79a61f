/// <summary>
/// Stage enums: StageFlag and StageType use power-of-two values, while the others count
/// sequentially.
/// </summary>
public enum StageBallType
{
	Normal = 0,
	ThreeLimit = 1,
	NoPeach = 2	
}
	
public enum StageFlag
{
	TimeLimitNone = 1,
	TimeLimitOnce = 2,
	Adance = 4,
}

public enum StageRewardType
{
	None = 0,
	Coin = 1,
	Monster = 2,
	Stamina = 3,
}

public enum StageType
{
	Normal = 1,
	Activity = 2,
	Advance = 4	
}
