/*
 * Keeps current and total battle numbers and, after the beginner guide ends, opens the battle menu
 * with a title built from them.
 */
using UnityEngine;

public class HWBattleMenu : MonoBehaviour {
	private int _currentBattle = 1;
	private int _totalBattle = 1;
	
	#region Utility
	public int currentBattle
	{
		set{ _currentBattle = value; }
		get{ return _currentBattle; }
	}

	public int totalBattle
	{
		set{ _totalBattle = value; }
		get{ return _totalBattle; }
	}
	#endregion
	
	#region Callbacks
	private void OnSafeClick()
	{
		if (!HWBeginnerGuide.IsGuideEnd ()) {
			return;
		}

		// Equal counts use the final-battle title; 2 of 3 gives a "2/3" suffix.
		if (_currentBattle == _totalBattle){
			BattleMenuTool.LoadMenu("- 决战 -");
		}else{
			BattleMenuTool.LoadMenu("战斗 " + _currentBattle + "/" + _totalBattle);
		}
	}
	#endregion
}
