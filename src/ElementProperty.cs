/// <summary>
/// Bit flags with one bit per element, so they can be combined with | and tested with &amp;. SELF
/// (64) is no element of its own: a skill with it takes on its sender's element.
/// </summary>
public enum ElementProperty {
		
	Unknow = 0, 
		
	//单属性
	Fire = 1, //火 
	//木属性
	Wood = 2, //木 
	//水属性
	Water = 4, //水 
	Lighting = 8, 
	

	Darkness = 16, //暗
	
	Peach = 32, //桃子
	
	SELF = 64,
	
	//无效属性
	InvalidBlock = 128, //无效方格
}
