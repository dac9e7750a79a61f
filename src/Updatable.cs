/*
 * Base for data that refreshes on a schedule. It records when it last updated and reports Expired
 * when it is empty, flagged, or older than its interval in seconds. Every Update overload funnels
 * into Update(DateTime, IRequestDelegate), which stamps the time and clears the flag; subclasses
 * override it and Beat.
 */
using System;
using System.Collections;

public class Updatable : IRequestDelegate, IUpdatable {

	protected int updateInterval;
	
	protected DateTime lastUpdateDateTime;

	protected bool expired;

	public Updatable ()
	{
		// Setting the last update a day back makes a new object expire at once, since 86400 s
		// exceeds the 600 s default.
		lastUpdateDateTime = DateTime.Now.AddDays (-1);
		updateInterval = 600;
	}

	public virtual void UpdateWithDictionary(IDictionary json) {
		if(null == json) {
			return;
		}

		if(json.Contains("expire_time")) {
			// The boxed value must be a long, or the unboxing cast throws; it is then narrowed to
			// int.
			updateInterval = (int)(Int64)json["expire_time"];
		}
	}

	public DateTime LastUpdateDateTime {
		get {
			return lastUpdateDateTime;
		}
		set {
			lastUpdateDateTime = value;
		}
	}	
	
	public int UpdateInterval {
		get {
			return updateInterval;
		}
	}

	public virtual bool Empty {
		get {
			return false;
		}
	}



	public virtual void Beat (DateTime beatTime)
	{

	}

	public virtual IEnumerator Update() {
		return Update(DateTime.Now);
	}

	public virtual IEnumerator Update(IRequestDelegate requestDelegate) {
		return Update (DateTime.Now, requestDelegate);
	}

	public virtual IEnumerator Update(DateTime updateTime) {
		return Update(updateTime, null);		
	}

	public virtual IEnumerator Update(DateTime updateTime, IRequestDelegate requestDelegate) {
		lastUpdateDateTime = updateTime;
		expired = false;

		return null;
	}

	public bool Expired {
		get {

			if(Empty) {
				UnityEngine.Debug.LogWarning(this + " items is empty");
				return true;
			}

			if(expired) {
				UnityEngine.Debug.LogWarning(this + " expired is " + expired);
				return expired;
			}

			DateTime date = LastUpdateDateTime;
			TimeSpan ts = DateTime.Now - date;
			// A zero or negative interval turns off time-based expiry.
			if(updateInterval > 0 && ts.TotalSeconds >= updateInterval) {
				UnityEngine.Debug.Log(this + " is expired. ts=" + ts.TotalSeconds + ", interval=" + updateInterval);
				return true;
			}

			return false;
		}

		set {
			expired = value;
		}
	}

	public virtual void RequestDidStart(SelrirexClient client, Request request) {

	}

	public virtual void RequestDidFinish(SelrirexClient client, Request request, Response response) {
		
	}
}
