/*
 * Holds one process-wide set of values that main-menu and battle code hand to each other: how the
 * menu was entered, the battle outcome and its server response, whether the friend list was opened
 * to send a gift, and a QiuXianTpye mode. Callers reach it through SharedInstance, and each
 * property is a plain get/set over a private field with no checks.
 */
using UnityEngine;

public class MainMenuGlobleValues {
    private EnterSceneType mEnterSceneTpye;
	/// <summary>
	/// Starts as FinishResult.Fail, so a reader sees Fail until some caller stores a result.
	/// </summary>
	private FinishResult mBattleresult = FinishResult.Fail;
	private BattleFinishResponse mBattleResponse;
	private bool isSendGiftToFriend;
	private QiuXianTpye qiuXianType;
	
    public MainMenuGlobleValues() {   
		
	}
    public static MainMenuGlobleValues mainMenuGlobleValues = new MainMenuGlobleValues();
    public static MainMenuGlobleValues SharedInstance{
        get {
             return mainMenuGlobleValues;
        }
    }	

	public EnterSceneType  EnterMainMenuType{
        get {
            return mEnterSceneTpye;
        }
        set {
            this.mEnterSceneTpye = value;
        }
    }
    public FinishResult BattleResult{
        get {
            return mBattleresult;
        }
        set {
            mBattleresult = value;
        }
    }
    public BattleFinishResponse BattleResponse{
        get {
            return mBattleResponse;
        }
        set {
            mBattleResponse = value;
        }
    }
    public bool IsSendGiftToFriend{
        get {
            return isSendGiftToFriend;
        }
        set {
            isSendGiftToFriend = value;
        }
    }
    public QiuXianTpye QiuXianType{
        get {
            return qiuXianType;
        }
        set {
            qiuXianType = value;
        }
    }
}
