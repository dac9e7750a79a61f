/// <summary>
/// A user's VIP level as the server sends it ("vip"). None shows no VIP icon; level n shows the
/// sprite "vip_n".
/// </summary>
public enum VIPLevel
{
	None = 0,
	
	VIP1 = 1,
	
	VIP2 = 2,
	
	VIP3 = 3,
	
	VIP4 = 4,
	
	VIP5 = 5,
	
	VIP6 = 6,
	
	VIP7 = 7,
	
	VIP8 = 8,
	
	VIP9 = 9,
	
	VIP10 = 10
}
