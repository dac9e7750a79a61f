/*
 * Holds the game's sound and fast-cast settings in one static instance made when the class is
 * first used. Only the fast-cast flag is read from and written to PlayerPrefs here. Background
 * music and sound effects start as ON in each session, unless other code sets them.
 */
using UnityEngine;

public class GameSettingTool {
	
	/// <summary>
	/// Stored as an int so it matches PlayerPrefs: 0 means off and 1 means on.
	/// </summary>
	int FastCastRate;
	

	
	GameSettingValue backgroundMusic = GameSettingValue.ON;
	GameSettingValue soundEffect = GameSettingValue.ON;
	
	GameSettingTool()
	{
		if(PlayerPrefs.HasKey("FastCastRate"))
		{
			FastCastRate = PlayerPrefs.GetInt("FastCastRate");
		}else
		{
			FastCastRate = 0;
		}
		
	}
	
	public static GameSettingTool gameSettingTool = new GameSettingTool();
	
	public static  GameSettingTool SharedInstance
	{
		get{return gameSettingTool;}
	}
	
	public GameSettingValue BackgroundMusic
	{
		get{return backgroundMusic;}
		set{backgroundMusic = value;}
	}
	
	public GameSettingValue SoundEffect
	{
		get{return soundEffect;}
		set
		{
			soundEffect = value;
			//NGUI声音开关
			NGUITools.soundVolume = (float)value;
		}
	}
	
	//是否开启快速施法
	public bool IsFastCastRate
	{
		// Any non-zero value read from PlayerPrefs counts as on.
		get{return FastCastRate == 0 ? false : true;}
		set
		{ 
			FastCastRate = value ? 1 : 0;
			// The flag is saved at once, so the next run's constructor reads it back.
			PlayerPrefs.SetInt("FastCastRate", value ? 1 : 0);
		}
	}
}
