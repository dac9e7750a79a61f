/// <summary>
/// A user's VIP level as the server sends it ("vip"). None shows no VIP icon; level n shows the
/// sprite "vip_n".
/// </summary>
public enum VIPLevel
{
	None = 0
}
