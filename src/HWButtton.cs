/*
 * Forwards click and long-press messages to delegates that callers assign, and can play a click
 * sound first. Both sound flags default to true, and a delegate left unassigned is skipped. The
 * static helpers load a named AudioClip from Resources and pass it to HWTools.PlaySound.
 */
using UnityEngine;

public class HWButtton : MonoBehaviour {

	//按下事后播放Click音效
	public bool IsOrNOPlayClickSound
	{
		get
		{
			return m_PlayClickSound;
		}

		set
		{
			m_PlayClickSound = value;
		}
	}

	bool m_PlayClickSound = true;

	//长按事后播放Click音效
	public bool IsOrNOLongPressPlayClickSound
	{
		get
		{
			return m_LongPressPlayClickSound;
		}
		
		set
		{
			m_LongPressPlayClickSound = value;
		}
	}
	
	bool m_LongPressPlayClickSound = true;

	public VoidFuncPointer Event
	{
		get
		{
			return m_Event;
		}

		set
		{
			m_Event = value;
		}
	}

	VoidFuncPointer m_Event;

	public VoidFuncPointer LongPressEvent
	{
		get
		{
			return m_LongPressEvent;
		}
		
		set
		{
			m_LongPressEvent = value;
		}
	}
	
	VoidFuncPointer m_LongPressEvent;

	public static void PlayClickSound()
	{
		// The "as AudioClip" cast gives null if the asset is missing or has another type.
		HWTools.PlaySound(Resources.Load("Sounds/click") as AudioClip);
	}

	public static void PlayClickBackSound()
	{
		HWTools.PlaySound(Resources.Load("Sounds/click_back") as AudioClip);
	}

	public static void PlayClickAlert()
	{
		HWTools.PlaySound(Resources.Load("Sounds/禁止提示声") as AudioClip);
	}

	/// <summary>
	/// The sound plays before the delegate runs, so it is heard even if the handler throws.
	/// </summary>
	void OnSafeClick()
	{
		if (IsOrNOPlayClickSound) {

			PlayClickSound();

		}

		if (m_Event != null) {

			m_Event();

		}
	}

	/// <summary>
	/// A long press plays the same click clip as a tap; only its flag and its delegate are
	/// separate.
	/// </summary>
	void OnLongPress()
	{
		if (IsOrNOLongPressPlayClickSound) {
			
			PlayClickSound();
			
		}
		
		if (m_LongPressEvent != null) {
			
			m_LongPressEvent();
			
		}
	}
}
