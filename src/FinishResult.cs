//一场战斗的结果，只有成功和失败，不会出现未决状态。
public enum FinishResult
{
	/// <summary>
	/// Starts at 1, so a default 0 is neither result.
	/// </summary>
	Clear = 1, //胜利
	
	Fail = 2, //失败
}
