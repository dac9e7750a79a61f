/*
 * Tracks a battle's progress through its stages. Callers set maxStage, reset returns to stage 0
 * with no boss, and each nextStage call moves one stage on, clears the stage-cleared flag and
 * decides whether the new stage is the boss.
 */
using UnityEngine;

public class HWBattleDirector : MonoBehaviour
{
	private int _maxStage;
	private int _currentStage;
	private int _currentMonsterAmount;
	private bool _clearCurrentStage;
	private bool _isBoss;
	
	public int maxStage
	{
		get { return _maxStage; }
		set { _maxStage = value; }
	}
	
	public int currentStage
	{
		get { return _currentStage; }
	}
	
	public int currentMonsterAmount
	{
		get { return _currentMonsterAmount; }
		set { _currentMonsterAmount = value; }
	}
	
	public bool isBoss
	{
		get { return _isBoss; }
	}

	public bool clearCurrentStage
	{
		get { return _clearCurrentStage; }
		set { _clearCurrentStage = value; }
	}
	
	public void reset()
	{
		_currentStage = 0;
		_clearCurrentStage = false;
		_isBoss = false;
	}
	
	public void nextStage()
	{
		_currentStage += 1;
		_clearCurrentStage = false;
		// With maxStage 5, reaching stage 4 sets isBoss, and any other stage clears it.
		if (_currentStage == _maxStage - 1)
		{
			_isBoss = true;
		}
		else
		{
			_isBoss = false;
		}
	}

}
