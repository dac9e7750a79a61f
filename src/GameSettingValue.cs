/// <summary>
/// Off or on state for a game setting; ON is 1.
/// </summary>
public enum GameSettingValue
{
	OFF = 0,

	ON
	
}
