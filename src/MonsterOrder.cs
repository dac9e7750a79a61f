/// <summary>
/// Sort keys for monster lists, covering element, stats, favorite, plus count, friend, login and
/// newness.
/// </summary>
public enum MonsterOrder {
	None = 0,
	
	/**
	 * 排序时，需要手工维护这些值。
	 * 
	 * 对怪物归类的属性，放在0～499位上，如：怪物类型、元素属性、飞行、稀有度等。
	 * 怪物的自然状态属性，放在500～999位上，如：怪物名、HP/RP/DP、HP/RP/DP、
	 * 系统状态属性（“最爱排序,表示自己最喜爱的排序；列表右上角的“最新排序”表示游戏操作中新入手的怪物，具体还没有想好该怎么做）
	 */
	ElementProperty = 1,
	DamagePoint = 2,
	HealthPoint = 3,
	RecoverPoint = 4,
	Favorite = 5,
	PlusCount = 6,
	Friend = 7,
	Login = 8,
	Newer = 9
	
	
}
