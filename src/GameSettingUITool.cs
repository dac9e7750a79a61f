/*
 * Handles one settings button. buttonTpye picks what it does: set fast casting, switch background
 * music or sound effects, or go back. It also recolours the ON/OFF labels to match. A
 * "GameSettingInBattle" broadcast sets isInBattle. In battle, music goes through HWColorBallBoard
 * and the back button calls method; outside battle they use BackgroundMusicController and
 * MainMenu.Pop.
 */
using UnityEngine;

public class GameSettingUITool : MonoBehaviour {
	
	
	
	public UILabel backgroundMusicONLabel;
	public UILabel backgroundMUsicOFFLabel;
	public UILabel soundEffectONLabel;
	public UILabel soundEffectOFFLabel;
	
	public UILabel fastCastRateON;
	public UILabel fastCastRateOFF;
	
	public string buttonTpye;
	
	private Color ONColor = new Color(0.39215f,1, 0.39215f, 1);
	private Color OFFColor =new Color(0.58824f,0.58824f,0.58824f,1);
	
	public bool isInBattle;
	
	public VoidFuncPointer method;
	
	void Awake()
	{
		HWNoticeCenter.SharedInstance.RegisterBroadcast("GameSettingInBattle", SetInBattle);
	}
	
	void SetInBattle(object msg)
	{
		// Any message other than "in" clears the in-battle flag. A null message would throw at
		// Equals.
		if(msg.Equals("in"))
		{
			isInBattle = true;
		}else
		{
			isInBattle = false;
		}
	}
	
	void OnDestroy()
	{
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("GameSettingInBattle", SetInBattle);
	}
	
	void OnSafeClick()
	{
		if(buttonTpye == null)
		{
			return;
		}
		
		// Each check is its own if and not an else-if, so every name is compared. A button acts on
		// only the one name it matches.
		if(buttonTpye.Equals("fastCastRateON"))
		{
			GameSettingTool.SharedInstance.IsFastCastRate = true;
			fastCastRateON.color = ONColor;
			fastCastRateOFF.color = OFFColor;
		}
		if(buttonTpye.Equals("fastCastRateOFF"))
		{
			GameSettingTool.SharedInstance.IsFastCastRate = false;
			fastCastRateON.color = OFFColor;
			fastCastRateOFF.color = ONColor;
		}
		if(buttonTpye.Equals("MenuBack"))
		{
			
			HWTools.PlaySound(Resources.Load("Sounds/click_back") as AudioClip);
			
			if(isInBattle)
			{
				// In battle the back button never pops the menu; it only calls the callback, if
				// one is set.
				if(method != null)
				{
					method();
				}
				return;
			} 
			MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
			
			mainMenu.Pop();
		}
		
		if(buttonTpye.Equals("backgroundMusicON"))
		{
			if(isInBattle)
			{
				HWColorBallBoard.switchBgMusic(true);
			}else
			{
				// This runs before the setting below changes, so BackgroundMusicSetON still sees
				// OFF and starts the fade-in.
				BackgroundMusicController.BackgroundMusicSetON();
			}
			
			//设置1为开，下次打开，无需判断
			PlayerPrefs.SetInt("BackGroundMusic", 1);
			
			
			GameSettingTool.SharedInstance.BackgroundMusic = GameSettingValue.ON;
			backgroundMusicONLabel.color = ONColor;
			backgroundMUsicOFFLabel.color = OFFColor;
		}
		
		if(buttonTpye.Equals("backgroundMUsicOFF"))
		{
			
			
			if(isInBattle)
			{
				HWColorBallBoard.switchBgMusic(false);
			}else
			{
				BackgroundMusicController.BackgroundMusicSetOFF();
			}
			
			//设置-2为关，下次打开，无需判断
			PlayerPrefs.SetInt("BackGroundMusic", -2);
			
			GameSettingTool.SharedInstance.BackgroundMusic = GameSettingValue.OFF;
			backgroundMusicONLabel.color = OFFColor;
			backgroundMUsicOFFLabel.color = ONColor;
		}
		
		if(buttonTpye.Equals("soundEffectON"))
		{
			// The volume is set directly and also through the SoundEffect setter, so NGUI's volume
			// changes either way.
			NGUITools.soundVolume = 1;
			GameSettingTool.SharedInstance.SoundEffect = GameSettingValue.ON;
			soundEffectONLabel.color = ONColor;
			soundEffectOFFLabel.color = OFFColor;
			
			// The click sound plays after sound is back on, so it can be heard.
			HWTools.PlaySound(Resources.Load("Sounds/click") as AudioClip);
		}
		
		if(buttonTpye.Equals("soundEffectOFF"))
		{
			NGUITools.soundVolume = 0;
			GameSettingTool.SharedInstance.SoundEffect = GameSettingValue.OFF;
			soundEffectONLabel.color = OFFColor;
			soundEffectOFFLabel.color = ONColor;
		}
		
		
	}
	
}
