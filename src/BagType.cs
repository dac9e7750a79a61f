/// <summary>
/// Mode the bag panel opens in; the numbers must stay fixed.
/// </summary>
public enum BagType
{
	/// <summary>
    /// 阵型
    /// </summary>
	Formation = 0,
	
	/// <summary>
    /// 合成
    /// </summary>
	Composite = 1,

    /// <summary>
    /// 合成，点击形式，单选
    /// </summary>
    CompositeClickSingle = 2,

    /// <summary>
    /// 合成，点击形式，多选
    /// </summary>
    CompositeClickMulti = 3,

	/// <summary>
    /// 转生
    /// </summary>
	Reincarnation = 4,
	
	/// <summary>
    /// 出售
    /// </summary>
	Sell = 5,

    Bag = 6

}
