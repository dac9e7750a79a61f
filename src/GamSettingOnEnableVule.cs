/*
 * Colours each ON/OFF label pair in the settings menu from GameSettingTool whenever the object is
 * enabled. The label for the current choice gets the green ON colour and the other label gets
 * grey, for background music, sound effects and fast casting. Each reopening of the menu shows the
 * current settings.
 */
using UnityEngine;

public class GamSettingOnEnableVule : MonoBehaviour {

	
	
	public UILabel backgroundMusicONLabel;
	public UILabel backgroundMUsicOFFLabel;
	public UILabel soundEffectONLabel;
	public UILabel soundEffectOFFLabel;
	
	public UILabel fastCastRateON;
	public UILabel fastCastRateOFF;


	
	/// <summary>
	/// Green is about (100, 255, 100) and grey about (150, 150, 150) in 0–255 terms.
	/// </summary>
	Color ONColor = new Color(0.39215f,1, 0.39215f, 1);
	Color OFFColor =new Color(0.58824f,0.58824f,0.58824f,1);
	
	
	void OnEnable()
	{
		GameSettingTool tool = GameSettingTool.SharedInstance;
		
		if(tool.BackgroundMusic == GameSettingValue.ON)
		{
			backgroundMusicONLabel.color = ONColor;
			backgroundMUsicOFFLabel.color = OFFColor;
		}
		else
		{
			backgroundMusicONLabel.color = OFFColor;
			backgroundMUsicOFFLabel.color = ONColor;
		}
		
		if(tool.SoundEffect == GameSettingValue.ON)
		{
			soundEffectONLabel.color = ONColor;
			soundEffectOFFLabel.color = OFFColor;
		}
		else
		{
			soundEffectONLabel.color = OFFColor;
			soundEffectOFFLabel.color = ONColor;
		}
		
		// Here the two labels swap colours on one boolean instead of an if/else.
		fastCastRateON.color = tool.IsFastCastRate ? ONColor : OFFColor;
		fastCastRateOFF.color = tool.IsFastCastRate ? OFFColor : ONColor;
	}
}
