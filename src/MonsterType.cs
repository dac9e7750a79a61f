/// <summary>
/// Bit flags: one monster may hold several roles, such as Attack | Enhance.
/// </summary>
public enum MonsterType {
	
	Unknow = 0,
	
	/*
	 * 描述：怪物用途标志：复用掩码(位操作用).
	 */
	
	//////////////////////////
	//怪物的能力方向: 位操作用 止杀原则：三个色相的正好都没有选择(也跳过灵魂属性了)
	Soldier=1, //土兵
	Balance=2, //平衡型
	Assist=4, //辅助型
	Attack=8, //攻击型
	Defence=16, //防御型
	
	//////////////////////////
	//怪物的能力特化: 位操作用
	God=32, //神
	
	
	
	//////////////////////////
	//基本操作相关能力: 位操作用
	Reborn=64, //转生素材[魔王NG]
	Enhance=128, //强化素材[LLNE[未来]]. [魔王NG]
}
