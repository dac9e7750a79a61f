/// <summary>
/// Payment channel codes: AppStore is 1010 and Alipay is 1020.
/// </summary>
public enum PayChannelId
{
	AppStore = 1010,
	
	Alipay = 1020

}
