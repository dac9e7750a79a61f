/// <summary>
/// Names of ElementProperty values used by the reincarnation panels.
/// </summary>
public static class EpType
{
	public const ElementProperty UNKNOWN = ElementProperty.Unknow;
}
