/*
 * Plays a single background AudioSource and fades its volume over time; any other script can drive
 * it through static methods. Awake stores the instance in a static field, so every static member
 * needs one live controller that has already woken. A fade only sets a start volume, a per-second
 * speed and an optional callback, and Update then steps the volume each frame until the time runs
 * out and calls that callback. Turning the music off fades out and then mutes, and changing the
 * clip fades out, swaps the clip and fades back in.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	
	static BackgroundMusicController controller;
	
	void Awake()
	{
		// The static members all read this one instance; if several controllers wake, the last one
		// to do so wins.
		controller = this;
		m_BackgroundMusic = GetComponent<AudioSource>();
	}
	
	void Start()
	{
		GameSettingTool gameSettingTool = GameSettingTool.SharedInstance;
		if(gameSettingTool.BackgroundMusic == GameSettingValue.ON)
		{
			StartPlay();
		}
		else
		{
			m_BackgroundMusic.Pause();			
		}
	}
	
	void StartPlay()
	{
		// Starting from zero volume lets the two-second fade-in below ramp up from silence.
		m_BackgroundMusic.volume = 0;
		VolumeUpIn(2);
		m_BackgroundMusic.Play();
	}
	
	
	public static float Volume
	{
		get{return controller.m_BackgroundMusic.volume;
		}
		set{controller.m_BackgroundMusic.volume = value;}
	}
	
	//用于buttonEvent
	public static void BackgroundMusicSetON()
	{
		// This reads the setting before the caller updates it, so it passes only when the music
		// was off until now.
		if(GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.OFF)
		{
			VolumeUpIn(2, VolumeToOne);
		
			if(controller.m_BackgroundMusic.isPlaying)
			{
				VolumeUpIn(2, VolumeToOne);
				controller.m_BackgroundMusic.mute = false;
			}
			else
			{
				controller.StartPlay();
			}
		}
	}
	
	static void VolumeToOne()
	{
		controller.m_BackgroundMusic.volume = 1;
	}
	
	
	//用于buttonEvent
	public static void BackgroundMusicSetOFF()
	{
		if(GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.ON)
		{
			VolumeDownOut(2, Pause);
		}
	}
	
	static void Pause()
	{
		controller.m_BackgroundMusic.volume = 0;
		controller.m_BackgroundMusic.mute = true;
		
	}
	
	
	
	
	//用于方法封装
	public static void VolumeUpIn(float duration = 2, VoidFuncPointer method = null)
	{
		// The fade keeps its state on the instance, so a new fade replaces one still running,
		// along with that fade's callback.
		controller.m_duration = duration;
		controller.m_Volume = controller.m_BackgroundMusic.volume;
		// The speed is the volume change per second. From volume 0.4 over 2 seconds it is (1 -
		// 0.4) / 2 = 0.3 per second.
		controller.m_Speed = (1 - controller.m_Volume)/duration;
		controller.m_TimeContinued = 0;
		controller.m_Method = method;
		controller.m_Run = true;
	}
	
	//用于方法封装
	public static void VolumeDownOut(float duration = 2, VoidFuncPointer method = null)
	{
		controller.m_duration = duration;
		controller.m_Volume = controller.m_BackgroundMusic.volume;
		// The speed is negative here. From 0.8 over 2 seconds it is -0.4 per second, which reaches
		// 0 at the end.
		controller.m_Speed = (0 - controller.m_Volume)/duration;
		controller.m_TimeContinued = 0;
		controller.m_Method = method;
		controller.m_Run = true;
	}
	
	
	AudioClip m_ChangeClip;
	
	/// <summary>
	/// The new clip waits in m_ChangeClip until the one-second fade-out finishes and Change runs.
	/// </summary>
	public static void ChangeAudioClip(AudioClip clip)
	{
		controller.m_ChangeClip = clip;
		VolumeDownOut(1, Change);
	}
	
	static void Change()
	{
		// The source plays the new clip only if it was already playing, so a paused source stays
		// paused after the swap.
		bool wasPlaying = controller.m_BackgroundMusic.isPlaying;
		controller.m_BackgroundMusic.clip = controller.m_ChangeClip;
		controller.m_ChangeClip = null;
		if(wasPlaying)
		{
			controller.m_BackgroundMusic.Play();
		}
		VolumeUpIn(1);
	}
	
	//背景音控制塔
	AudioSource m_BackgroundMusic;
	
	//计时器
	float m_TimeContinued;
	
	//持续时间，单位秒为单位
	float m_duration;
	
	//每一秒增速
	float m_Speed;
	
	float m_Volume;
	
	//回调方法
	VoidFuncPointer m_Method;
	
	//是否开启
	bool m_Run = false;
	
	// Update is called once per frame
	void Update () {
	
		if(m_Run)
		{
			float deltatime = Time.deltaTime;
			
			m_TimeContinued += deltatime;
			// The volume moves by speed times frame time, so the fade takes the same time at any
			// frame rate.
			m_Volume += m_Speed * deltatime;
			m_BackgroundMusic.volume = m_Volume;
			
			
			// The fade stops on the first frame after the elapsed time exceeds the duration. The
			// callback runs once after that.
			if(m_TimeContinued > m_duration)
			{
				m_Run = false;
				if(m_Method != null)
				{
					m_Method();
				}
			}
		}
	}
}
