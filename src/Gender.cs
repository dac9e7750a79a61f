/// <summary>
/// Gender codes, where Unknow is 0 and Both is 3.
/// </summary>
public enum Gender
{
	Unknow = 0,
	
	Male = 1,
	
	Female = 2,
	
	Both = 3
}
