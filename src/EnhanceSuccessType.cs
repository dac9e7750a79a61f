/// <summary>
/// Strength of an enhance result; it starts at 1, so 0 is not a valid value.
/// </summary>
public enum EnhanceSuccessType
{
	Normal = 1, //普通
	
	Big = 2, //强化成功
	
	Supper = 3, //超级强化成功
}
