/// <summary>
/// Kinds of attachment: none, gold, aid points or coins.
/// </summary>
public enum AttachType
{
	None = 0,
	
	Gold = 1,
	
	AidPoint = 2,
	
	Coin = 3,
}
