/*
 * Handles one button on the registration method panel, and the string in m_ButtonTpye decides
 * which action it takes. A click plays the click sound and then does one of three things. It loads
 * the ConnectServer scene, or it pushes the first registration panel with a cleared weibo id and a
 * reset beginner guide. Otherwise it records the weibo type in HWPassValue and asks the current
 * Android activity to start a Sina or Tencent weibo login.
 */
using UnityEngine;
using System;
public class SwichRegisterTpye : MonoBehaviour {
    public UIRegisterInviteCode registerInviteCode;
	public string m_ButtonTpye;
	public UIRegister m_Register;

    private void ContinueGame()
        {
            Application.LoadLevel("ConnectServer");
            
    }



	private void QuickStart()
	{
		m_Register.Push(m_Register.panel1.gameObject,"注册",string.Empty);
		m_Register.panel4.registerWeiboId = null;
        HWBeginnerGuide.ResetGuide();
	}
    private void RegisterWithSina()
    {
        HWPassValue.SetKeyAndValue("weiboTpye", "sina");
        using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject playerActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                playerActivity.Call("sinaweiboLogIn");
            }
        }
    }

    private void RegisterWithTencent()
    {
        HWPassValue.SetKeyAndValue("weiboTpye", "tencent");
        using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject playerActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                playerActivity.Call("tcWeiboLogIn");
            }
        }
    }
	void OnSafeClick()
	{
        HWButtton.PlayClickSound();
		// Comparisons are exact and case-sensitive; an unknown value only plays the sound, and a
		// null m_ButtonTpye throws here.
		if(m_ButtonTpye.Equals("continueGame"))
		{
            Application.LoadLevel("ConnectServer");
            return;
		}

		if(m_ButtonTpye.Equals("quickStart"))
		{
			m_Register.Push(m_Register.panel1.gameObject,"注册",string.Empty);
			// Clearing the id stops a weibo id set by an earlier weibo check from carrying into
			// this registration.
			m_Register.panel4.registerWeiboId = null;
            HWBeginnerGuide.ResetGuide();
			return;
		}

		if(m_ButtonTpye.Equals("sina"))
		{
            HWPassValue.SetKeyAndValue("weiboTpye", "sina");
            // The using blocks dispose the Java class and activity handles; the activity method is
            // called by name with no arguments.
            using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject playerActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("sinaweiboLogIn");
                }
            }
			
			return;
		}

        if (m_ButtonTpye.Equals("tencent"))
        {
            HWPassValue.SetKeyAndValue("weiboTpye", "tencent");
            using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject playerActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    playerActivity.Call("tcWeiboLogIn");
                }
            }

            return;
        }
	}
}
