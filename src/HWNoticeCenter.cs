/*
 * Keeps an ordered list of callbacks per string key and calls each of them with one message object
 * when that key is posted. One shared instance is reached through SharedInstance.
 * RegisterBroadcast adds a callback at most once per key, and PostNotice calls the callbacks in
 * registration order. LogoutFromBroadcast removes one callback and drops the key once its list is
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HWNoticeCenter {

	IDictionary<string,IList<NoticeMethod>> broadcastStation = new Dictionary<string, IList<NoticeMethod>>();

	public delegate void NoticeMethod(object str);

	public static HWNoticeCenter noticeCenter = new HWNoticeCenter();
	
	public static HWNoticeCenter SharedInstance {
		get {
			return noticeCenter;
		}
	}

	public void RegisterBroadcast(string broadcastIdentifier,NoticeMethod method)
	{
		if (broadcastStation.ContainsKey (broadcastIdentifier)) {
			IList<NoticeMethod> methodList = broadcastStation[broadcastIdentifier];
			// Delegate equality compares both target and method, so the same method on the same
			// object is added only once per key.
			if( methodList.Contains (method) )
			{
				Debug.Log ("RegisterBroadcast Repeat,Please check it");
				return;
			}
			else
			{
				methodList.Add (method);
			}
		} else {
			IList<NoticeMethod> m= new List<NoticeMethod>();
			m.Add (method);
			broadcastStation.Add (broadcastIdentifier, m);
		}
	}

	public void PostNotice(string broadcastIdentifier,System.Object message = null)
	{
		// Posting a key that has no listeners does nothing.
		if (!broadcastStation.ContainsKey (broadcastIdentifier)) {
			return;
		}
		IList<NoticeMethod> methodList = new List<NoticeMethod>(broadcastStation[broadcastIdentifier]);
		// Handlers may register or log out for this key during a post; the copy being enumerated
		// is unaffected, so such changes apply from the next post.
		foreach( NoticeMethod method  in methodList )
		{
			method(message);
		}
	}

	public void LogoutFromBroadcast(string broadcastIdentifier, NoticeMethod method)
	{
		if (!broadcastStation.ContainsKey (broadcastIdentifier)) {
			return;
		}
		IList<NoticeMethod> methodList = broadcastStation[broadcastIdentifier];
		// Logging out a key or callback that was never registered is silently ignored.
		if( !methodList.Contains(method) )
		{
			return ;
		}
		if( !methodList.Remove(method) )
		{
			Debug.Log ("broadcst logout failed!!!!!");
		}
		
		if (methodList.Count == 0 
		    && !broadcastStation.Remove (broadcastIdentifier)) {
			Debug.Log ("broadcst remove failed!!!!!");
		}
	}
}
