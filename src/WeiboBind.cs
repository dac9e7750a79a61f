/*
 * Two Android-only social features. WeiBoShare posts text and an image through Java methods on
 * Unity's current activity, choosing Sina or Tencent Weibo by bind type. WeiboBind links a Weibo
 * account to the logged-in user in steps: an id arrives, a bind-test request checks whether it is
 * already bound, user info is fetched from the Java side, and a bind request sends the nick and
 * gender. Each step resumes from RequestDidFinish or from the next incoming string.
 */
using UnityEngine;
using System.Collections;

public static class WeiBoShare {

	public static GameObject AddShareButton (Vector3 position) {

		GameObject prefab = (GameObject)Resources.Load ("Prefabs/TexAnimations/OnceDoneButton");
		GameObject go = GameObject.Instantiate (prefab) as GameObject;
		// Instantiate is given no parent, so the local position is the world position.
		go.transform.localPosition = position;
		// Assigning Post as m_Event ties this button to Post.
		go.GetComponent<BattleMenuEvent> ().m_Event = Post;

		return go;
	}

	public static void Post() {
		Debug.Log ("Share Post");
		PostImageAndText ("test ", "text.png");
	}

	/// <summary>
	/// 帮助玩家第一次进行分享
	/// </summary>
	/// <param name="text">发送的文字</param>
	/// <param name="bindType">要求使用的微博类型</param>
	public static void FirstShare(string text, UserBindType bindType) {
		// On platforms other than Android nothing happens, since the calls below use Android JNI.
		if(Application.platform != RuntimePlatform.Android) {
			return ;
		}
		string filePath = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath("firstImage.png");
		if (bindType == UserBindType.SinaWeibo) {
			// Disposing both JNI wrappers releases their Java references after the call.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call ("sinaweiboPostImageAndText", filePath, text);
				}
			}
		}
		if (bindType == UserBindType.TencentWeibo) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call ("tcWeiboPostImageAndText", filePath, text);
				}
			}
		}
	}

	public static void PostImageAndText(string text, string imageName) {
		if(Application.platform != RuntimePlatform.Android) {
			return ;
		}
		LoginUser loginUser = LoginUser.Instance;
		string filePath = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath(imageName);
		// The screenshot is taken whatever the bind type; only Sina and Tencent bindings post it.
		SelriRexCamera.GetUIMainCamera().AndroidCapImage(filePath);
		if (loginUser.BindType == UserBindType.SinaWeibo) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call ("sinaweiboPostImageAndText", filePath, text);
				}
			}
		}
		if (loginUser.BindType == UserBindType.TencentWeibo) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call ("tcWeiboPostImageAndText", filePath, text);
				}
			}
		}
	}
}

public class WeiboBind : RequestBehaviour {

	public UserBindType bindType;

	private string m_WeiboId;

	private void SinaWeiboReceiveID(string sinaweiboId) {

		// The id is kept for CheckWeiboId and BindWeibo, which do nothing while it is null.
		m_WeiboId = sinaweiboId;		
		Debug.Log ("Weibo.cs Reveive sinaweiboId :" + sinaweiboId);


		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				if (bindType == UserBindType.SinaWeibo) {
					jo.Call("sinaweiboCreatAttentionSomeBody", "1000000000");
				}
				if (bindType == UserBindType.TencentWeibo) {
					jo.Call("tcWeiboCreatAttention");
				}
			}
		}


		// The bind test sent from here comes back in RequestDidFinish, with this component as the
		// delegate.
		StartCoroutine("CheckWeiboId");
	}

	private void SinaWeiboReceiveInfo(string info) {
		// BindWeibo reads this value back under the same key.
		HWPassValue.SetKeyAndValue ("weiboInfo", info);
		StartCoroutine ("BindWeibo");
	}

	IEnumerator CheckWeiboId() {
		if(null == m_WeiboId) {
			return null;
		}
		return SelrirexClient.Instance.SendRequest(UserBindTestRequest.Request(m_WeiboId), this);
	}

	IEnumerator BindWeibo() {

		if(null == m_WeiboId) {
			return null;
		}

		// The info must hold at least two '&'-separated fields, or indexing throws. For "nick&f"
		// the nick is "nick" and the gender Female; any sex other than m or f gives Both.
		string[] array = ((string)HWPassValue.GetValueWithKey("weiboInfo", false)).Split(new char[]{'&'});

		string nick = array[0];
		string sex = array[1];

		Gender gender = Gender.Both;
		if(sex.Equals("m")) {
			gender = Gender.Male;
		}else if(sex.Equals("f")) {
			gender = Gender.Female;
		}

		return SelrirexClient.Instance.SendRequest(UserBindRequest.Request(LoginUser.Instance, m_WeiboId, bindType, nick, gender), this);
	}

	private void WeiboBindDestroySelf() {
		Debug.Log ("WeiboBindDestroySelf");
		// Destroy(this) removes only this component, not its GameObject.
		GameObject.Destroy (this);
	}

	public override void RequestDidFinish(SelrirexClient client, Request request, Response response) {

		base.RequestDidFinish (client, request, response);

		// Each response type is handled and then returns; other responses are ignored.
		if(response is UserBindTestResponse) {
			if(response.RetCode == RetCode.Success) {
				if(((UserBindTestResponse)response).IsBindToUser) {
					HWNoticeWindowTool.ShowNotice("提示", response.RetUiMsg, "好", null);
					Debug.Log ("weibobind test bind but weibo has bind to user, WeiboBind destory self");
					GameObject.Destroy(this);
				} else {
					// The id is not yet bound, so the user info is requested from the Java side
					// next.
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							if (bindType == UserBindType.SinaWeibo) {
								jo.Call("sinaweiboUserInfo");
							}
							if (bindType == UserBindType.TencentWeibo) {
								jo.Call("tcWeiboUserInfo");
							}
						}
					}
				}
			} else {
				Debug.Log("weibobind test bind fail !!!, and destroy this cs");
				WeiboBindDestroySelf();
			}
			return;
		}

		if(response is UserBindResponse) {
			if(response.RetCode == RetCode.Success) {
				// WeiboBindDestroySelf is passed as the notice's callback rather than called here.
				HWNoticeWindowTool.ShowNotice("提示", "绑定微博成功，您可以使用该微博帐号在其它设备上进行登陆了。", "好", WeiboBindDestroySelf);
				Debug.Log ("weibo bind succeed");
				GameObject lobby = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName ("MainMenu_GameObject");
				// The main menu may not be registered, so a null result is checked before use.
				if (null != lobby) {
					lobby.GetComponent<MainMenu> ().SelectQita ();
				}
			} else {
				Debug.Log ("WeiboBind fail");
				WeiboBindDestroySelf();
			}
			return;
		}
	}
}
