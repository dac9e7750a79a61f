/*
 * Holds shared tuning values for the board: counts of ball, hero and monster kinds, grid size,
 * sprite and screen sizes, and animation durations. Most are plain mutable static fields. Two
 * durations shrink by a fixed step each time they are read, stop lowering their result at a floor,
 * and start over from whatever value is assigned to them.
 */
using UnityEngine;

public static class HWConstant {
	public static int fps = 60;
	
	//6种小球
	public static int ballAmountOfType = 6;
	
	// 5种英雄
	public static int heroAmountOfType = 5;
	// 最大英雄数量
	public static int maxHeroAmount = 6;
	
	// 5种怪物
	public static int monsterAmountOfType = 5;
	// 最大怪物数量
	public static int maxMonsterAmount = 5;
	
	
	// 行列设置
	public static int row = 5;
	public static int col = 6;
	
	public static float ballEdgeLen = 105;
	
	public static float heroEdgeLenW = 104;
	public static float heroEdgeLenH = 101;
	
	public static float screenWidth = 640;
	public static float screenHeight = 960;
	
	public static float powerBallSize = 72f;
	
	public static float downDropDuration = 0.3f;
	public static float nearBallsAlphaDuration = 0.5f;
	
	/// <summary>
	/// Backing value that the getter lowers on every read.
	/// </summary>
	private static float m_powerBallFlyDuration = 0.3f;
	public static float powerBallFlyDuration {
        set {
            m_powerBallFlyDuration = value;
        }
        get {
			// Each read lowers the stored value by 0.012 before clamping, so from 0.3 the reads
			// give 0.288, 0.276, 0.264, 0.252, and then 0.25 on every later read; the field keeps
			// falling, so only the setter brings back a longer duration.
			return Mathf.Max(0.25f, m_powerBallFlyDuration-=0.012f);
        }
    }
	public static float comboScaleDuration = 0.3f;
	public static float switchBallDuration = 0.0666f;
	public static float powerScrollDuration = 0.2f;
	
	private static float m_powerAttackDuration = 0.15f;
	public static float powerAttackDuration {
		set {
            m_powerAttackDuration = value;
        }
        get {
			// Each read subtracts 0.01 first, so from 0.15 the reads give 0.14, 0.13, 0.12, 0.11
			// and then about 0.1 from then on; assign the property to reset it.
			return Mathf.Max(0.1f, m_powerAttackDuration-=0.01f);
        }
	}
	public static float monsterAttackDuration = 0.2f;
	
	public static float activeBallDuration = 0.3f;
	public static float showInfoDuration = 0.5f;
	public static float roundSwitchInterval = 1.5f;
	public static float roundNormalInterval = 0.5f;
	
	public static float waitForRefreshBlood = 0.1f;
	
	public static float animNormalDuration = 0.3f;
}
