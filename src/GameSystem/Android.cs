/*
 * Forwards method calls to the current Unity Android activity through JNI only when running on
 * Android; elsewhere the void call does nothing and the generic call returns default(T).
 */
using UnityEngine;

namespace GameSystem
{
	public static class Android
	{
		public static void Call(string methodName, params object[] args)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call(methodName, args);
			}
		}
		
		public static T Call<T>(string methodName, params object[] args)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				return jo.Call<T>(methodName, args);
			}
			else
			{
				return default(T);
			}
		}
	}
}
