/*
 * Static helpers for the UI: a music volume kept in PlayerPrefs, display formatting of numbers and
 * of elapsed or remaining minutes, a device check, and sound playback. Playback goes through one
 * AudioSource shared on the scene's AudioListener. The listener is found once and cached in a
 * static field, and each PlaySound overload funnels into the four-argument form.
 */
using UnityEngine;

public class HWTools {
	
	private static bool mLoaded = false;
	private static float mGlobalMusicVolume = 1.0f;
	private static AudioListener mListener = null;

    //把Frame 速度设为最大
	public static void SetFrameSpeed()
	{
		Application.targetFrameRate = 0; //设置帧数
	}
	
	public static float musicVolume
	{
		get
		{
			// Read from the PlayerPrefs key "Music" on the first get, defaulting to 1. A changed
			// value from the setter is saved and marked loaded, so it is not reread.
			if( !mLoaded )
			{
		        mLoaded = true;
				mGlobalMusicVolume = PlayerPrefs.GetFloat("Music", 1.0f);
			}
			return mGlobalMusicVolume;
		}
		set
		{
			if (mGlobalMusicVolume != value)
			{
				mLoaded = true;
				mGlobalMusicVolume = value;
				PlayerPrefs.SetFloat("Music", value);
			}
		}
	}
	
	public static string FormatNumber(string number)
	{
		if (!string.IsNullOrEmpty(number))
		{
			// The "n" format adds group separators and, under a culture with two decimal digits,
			// ".00". Dropping the last three characters turns "1234" into "1,234", and any
			// fraction is lost. Text that is not a number makes double.Parse throw.
			string tmp = double.Parse(number).ToString("n");
			return tmp.Substring(0,tmp.Length - 3 );
		}
		
		return string.Empty;
	}

	public static string FormateTime( int minutes)
	{
		// Minutes are truncated to whole hours and days: 1500 minutes gives 25 hours and 1 day, so
		// the day form is shown. Fewer than 3 minutes reads as just now.
		int hour = minutes /60;
		int day = hour/24;

		if( day > 0 )
		{
			return day + "天前"; 
		}
		else if(hour >0 )
		{
			return hour + "小时前";
		}
		else
		{
			if( minutes < 3)
			{
				return "刚刚";
			}
			else
			{
				return minutes + "分钟前";            
			}
		}
	}

    public static string FormateTime2(int minutes)
    {
        // Same truncation as FormateTime but worded as time remaining, and 0 to 59 minutes stay in
        // minutes; 119 gives 1 hour.
        int hour = minutes / 60;
        int day = hour / 24;
         
        if (day > 0)
        {
            return "剩余 " + day + " 天";
        }
        else if (hour > 0)
        {
            return "剩余 " + hour + " 小时";
        }
        else
        {
            return "剩余 " + minutes + " 分钟";
        }
    }
			
	public static bool IsPad()
    {
        // Matches by substring of the device model string.
        return SystemInfo.deviceModel.Contains("iPad");
    }
	
    public static AudioSource PlaySound (AudioClip clip) { return PlaySound(clip, false, 1f, 1f); }
	
    public static AudioSource PlaySound (AudioClip clip, bool loop) { return PlaySound(clip, loop, 1f, 1f); } 
	
	public static void PlaySoundEffectOnce(AudioClip clip)
    {
        if (clip == null) return;
        // Uses the clip's own length as the duration of a single play.
        float duration = clip.length;
        PlaySoundEffectManyTimes(clip, duration, 1);
    }

    public static void PlaySoundEffectManyTimes(AudioClip clip, float onceDuration, int playCount)
    {
        // Adds a new component to the UI camera on every call, so the SelriRexCamera must already
        // have woken.
        if (clip == null || playCount < 1) return;
        // Nothing plays unless the sound-effect setting is ON.
        if( GameSettingTool.SharedInstance.SoundEffect == GameSettingValue.ON )
        {
            SelriRexCamera.GetUIMainCamera().gameObject.AddComponent<PlaySoundEffectManyTimes_Script>().PlaySoudEffect(clip, onceDuration, playCount);	
        }
    }

    public static AudioSource PlaySound (AudioClip clip, float volume) { return PlaySound(clip, false, volume, 1f); }
	
    public static AudioSource PlaySound (AudioClip clip, bool loop, float volume) { return PlaySound(clip, loop, volume, 1f); } 
	
    public static AudioSource PlaySound (AudioClip clip, bool loop, float volume, float pitch)
	{
		// The requested volume is scaled by NGUI's global sound volume, and anything at or below
		// 0.01 is not played.
		volume *= NGUITools.soundVolume;

		if (clip != null && volume > 0.01f)
		{
			// The first listener found is cached; if none exists, one is added to the main camera,
			// or else to any camera.
			if (mListener == null )
			{
				mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

				if (mListener == null)
				{
					Camera cam = Camera.main;
					if (cam == null) cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
					if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			if(  mListener != null )
			{
				// One AudioSource on the listener object serves every call and is created on first
				// use.
				AudioSource source = mListener.audio;
				if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();

                source.pitch = pitch;
                source.priority = 255;
                // Pan level 0 plays the sound as 2D, and priority 255 is the lowest, so other
                // sources win when voices run out.
                source.panLevel = 0f;
				
                if (loop)
                {
                    // A looping clip replaces whatever clip the shared source was playing. A
                    // one-shot layers over it, and the loop flag is cleared only while the source
                    // is idle.
                    source.loop = loop;
                    source.volume = volume;
                    source.clip = clip;
                    source.Play();
                }
				else
                {
					if (!source.isPlaying) source.loop = false;
                    source.PlayOneShot(clip, volume);
                }
				
				return source;
			}
		}
		return null;
	}
}
