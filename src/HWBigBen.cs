/*
 * Animates a clock: the minute hand makes loopCount full turns while the hour hand makes one, then
 * the message named by the caller is sent to the caller's object. Each hand turns in two half-turn
 * tweens, and each tween names that hand's own method as its callback, so the minute hand keeps
 * re-entering _doMin until the count is reached.
 */
using UnityEngine;

public class HWBigBen : MonoBehaviour
{
	public UISprite benBg;
	public UISprite benHour;
	public UISprite benMin;
	GameObject _callbackGameObject;
	string _callbackMethod;
	int _loopCount;
	int _currentLoop;
	bool _passHalf;

	AudioClip _sfxClock;

	void _reset ()
	{
		_callbackGameObject = null;
		_callbackMethod = null;
		_loopCount = 0;
		_currentLoop = 0;
		_passHalf = false;
		
		benHour.transform.localRotation = Quaternion.Euler (0, 0, 0);
		benMin.transform.localRotation = Quaternion.Euler (0, 0, 0);

		_sfxClock = Resources.Load ("Sounds/clock") as AudioClip;
	}

	public void play (int loopCount, GameObject go, string callbackMethod)
	{
		_reset ();

		_callbackGameObject = go;
		_callbackMethod = callbackMethod;
		_loopCount = loopCount;

		_doMin ();
		_doHour (null);
	}

	void _finish ()
	{
		_callbackGameObject.SendMessage (_callbackMethod, this, SendMessageOptions.DontRequireReceiver);
	}

	void _doMin ()
	{
		// With loopCount 0 or less the message is sent at once, while play still starts the hour
		// hand's tween with a zero duration.
		if (_currentLoop >= _loopCount) {
			_finish ();
			return;
		}

		// Each turn is two 0.5 s tweens, first to 179 degrees, then snapped to -180 and tweened
		// back to 0. One loop therefore takes one second, and only the second half counts it.
		if (_passHalf) {
			benMin.transform.localRotation = Quaternion.Euler (0, 0, -180);
			HWTransform.transformRotation (benMin.gameObject, 0.5f, Quaternion.Euler (0, 0, 0), UITweener.Style.Once, UITweener.Method.Linear, "_doMin", this.gameObject);
			_currentLoop++;
		} else {
			HWTransform.transformRotation (benMin.gameObject, 0.5f, Quaternion.Euler (0, 0, 179), UITweener.Style.Once, UITweener.Method.Linear, "_doMin", this.gameObject);
		}

		_passHalf = !_passHalf;

		HWTools.PlaySound (_sfxClock, false);
	}

	/// <summary>
	/// play passes null, which selects the first half; a non-null argument selects the second,
	/// which names no callback. Each half lasts loopCount / 2 seconds, so loopCount 3 gives two 1.5
	/// s halves, matching the minute hand's six 0.5 s tweens.
	/// </summary>
	void _doHour (Object obj)
	{
		if (obj != null) {
			benHour.transform.localRotation = Quaternion.Euler (0, 0, -180);
			HWTransform.transformRotation (benHour.gameObject, _loopCount / 2.0f, Quaternion.Euler (0, 0, 0), UITweener.Style.Once, UITweener.Method.Linear, null, null);
		} else {
			HWTransform.transformRotation (benHour.gameObject, _loopCount / 2.0f, Quaternion.Euler (0, 0, 179), UITweener.Style.Once, UITweener.Method.Linear, "_doHour", this.gameObject);
		}
	}
}
