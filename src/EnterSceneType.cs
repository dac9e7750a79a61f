/// <summary>
/// Scene entry kinds; EnterGame equals Default, both being 0.
/// </summary>
public enum EnterSceneType
{
	Default = 0,
	
	ExitFromBattle = 1,
	
	NewPlayer = 2,

	EnterGame = 0
}
