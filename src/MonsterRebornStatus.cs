/// <summary>
/// Values run upward from unable to fully able.
/// </summary>
public enum MonsterRebornStatus {
	//转生变化状态.
	Unable=0, //不能转生
	AbleButNotEnough=1, //能转生，但素材不足
	Able=2 //能转生，素材充足
}
