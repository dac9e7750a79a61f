/// <summary>
/// Single-bit values that can be combined, as the comment above shows.
/// </summary>
public enum MonsterClassHaveStatus {
	/*描述：怪物图鉴的状态. 
		0x0000001 从未见过
		0x0000010 见过但没有(现在的图鉴)
		0x0000100 已经拥有(包括现在拥有，以前拥有)
	*/
	NeverSeen=1, 
	Seen=2, 
	Have=4, 
}
