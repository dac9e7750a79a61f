/// <summary>
/// Callback delegate types, plus RuntimeFlag bit values that can be combined.
/// </summary>
public delegate void Void__VoidFuncPointer(VoidFuncPointer pointer);
public delegate void VoidFuncPointer();

public enum RuntimeFlag
{
    SaveBattleData = 0x1,
    SubmitBattleData = 0x2,
}
