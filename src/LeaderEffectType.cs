/// <summary>
/// Both (5) equals TeamLeader | Aider, so it can be tested as flags.
/// </summary>
public enum LeaderEffectType {
		
	None = 0,
	
	TeamLeader = 1, //队长效果
		
	Aider = 4, //助战效果
	
	Both = 5 //队长和助战均有效果
	
}
