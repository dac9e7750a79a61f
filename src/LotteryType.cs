/// <summary>
/// Lottery kinds, named for aid points, gold and Gift20.
/// </summary>
public enum LotteryType
{
	AidPoint = 1,
	
	Gold = 2,
	
	Gift20 = 3
}
