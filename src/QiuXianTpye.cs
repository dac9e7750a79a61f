/// <summary>
/// BattleResult shares value 0 with Default, so both compare equal.
/// </summary>
public enum QiuXianTpye
{
	Default = 0,
	QiuXian = 1,
	SendGift = 2,
	ReceiveGift = 3,
	Zhuanshen = 4,
	Qianghua = 5 ,
	
	BattleResult = 0
}
