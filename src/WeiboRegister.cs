/*
 * Registration through Weibo on Android. A received id is checked with a bind-test request. An
 * already-bound id switches to that user and loads the ConnectServer scene; otherwise user info is
 * requested, and once it arrives the id is handed to the register UI's next step.
 */
using UnityEngine;
using System.Collections;

public class WeiboRegister : RequestBehaviour {
	
	public UIRegister m_Regiser;

	private string m_WeiboId;
	
	private void SinaWeiboReceiveID(string sinaweiboId) {
		
		m_WeiboId = sinaweiboId;		
		Debug.Log ("Weibo.cs Reveive sinaweiboId :" + sinaweiboId);
		
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				// The stored platform string must be non-null, since Equals is called on it;
				// values other than "sina" or "tencent" trigger no call.
				string s = (string)HWPassValue.GetValueWithKey("weiboTpye", true);
				if (s.Equals("sina")) {
					jo.Call("sinaweiboCreatAttentionSomeBody", "1000000000");
				}
				if (s.Equals("tencent")) {
					jo.Call("tcWeiboCreatAttention");
				}
			}
		}
		
		
		StartCoroutine("CheckWeiboId");
	}
	
	private void SinaWeiboReceiveInfo(string info) {
		HWPassValue.SetKeyAndValue ("weiboInfo", info);
				
		m_Regiser.panel4.registerWeiboId = m_WeiboId;
		m_Regiser.ForwordStep2();
	}
	
	IEnumerator CheckWeiboId() {
		if(null == m_WeiboId) {
			return null;
		}
		return SelrirexClient.Instance.SendRequest(UserBindTestRequest.Request(m_WeiboId), this);
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response) {
		
		base.RequestDidFinish (client, request, response);

		Debug.Log (response);
		
		if(response is UserBindTestResponse) {
			if(response.RetCode == RetCode.Success) {
				UserBindTestResponse ubtr = (UserBindTestResponse)response;
				if(ubtr.IsBindToUser) {
					ubtr.ChangeUser();
					// Loading the scene by name replaces the current one.
					Application.LoadLevel("ConnectServer");
				} else {
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							string s = (string)HWPassValue.GetValueWithKey("weiboTpye", true);
							if (s.Equals("sina")) {
								jo.Call("sinaweiboUserInfo");
							}
							if (s.Equals("tencent")) {
								jo.Call("tcWeiboUserInfo");
							}
						}
					}
				}
			}
			// A failed test falls through to here with no further step.
			return;
		}
	}
}
