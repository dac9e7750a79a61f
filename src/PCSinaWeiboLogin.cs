/*
 * Lets a PC player type a Sina weibo id and asks the server whether that id is already bound to an
 * account. Submitting the input stores the id and starts a bind-test request. If the id is bound,
 * the finished response switches to that user and loads the ConnectServer scene. Otherwise weibo
 * defaults are stored in HWPassValue and the UIRegister flow moves to its second step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//使用微博登录

public class PCSinaWeiboLogin : RequestBehaviour
{
   
    public UIInput m_Input;
    public UIRegister m_Regiser;
    private string m_WeiboId;

    void Awake()
    {
        m_Input.onSubmit = PCInputWeiboId;
    }

    void PCInputWeiboId(string sinaweiboId)
    {
        m_WeiboId = sinaweiboId;
        // The coroutine is started by name, so the string must match the method name exactly.
        StartCoroutine("CheckWeiboId");
    }

    void PCSinaWeiboDefaultInfo()
    {
        HWPassValue.SetKeyAndValue("weiboInfo", "PcSinaWeibo&m");
        HWPassValue.SetKeyAndValue("weiboTpye", "sina");
        // The id goes to step four's panel before step two is pushed, so it is already set when
        // registration later reaches that panel.
        m_Regiser.panel4.registerWeiboId = m_WeiboId;
        m_Regiser.ForwordStep2();
    }

    IEnumerator CheckWeiboId()
    {
        if (m_WeiboId == null)
        {
            return null;
        }
          
        return SelrirexClient.Instance.SendRequest(UserBindTestRequest.Request(m_WeiboId), this);
    }

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        Debug.Log(response);

        if (response is UserBindTestResponse && response.RetCode == RetCode.Success)
        {
            UserBindTestResponse userBindTestResponse = (UserBindTestResponse)response;
            // A bound id resets local bookmarks and shop products before the connect scene loads
            // as the switched user.
            if (userBindTestResponse.IsBindToUser)
            {
                userBindTestResponse.ChangeUser();
                MonsterClass.RetsetBookmark();
                ShangCheng.ClearProducts();

                Application.LoadLevel("ConnectServer");
            }
            else
			{
                //这是一个新的账号 需要设定默认值
                PCSinaWeiboDefaultInfo();
            }
        }
        else
        {

        }
    }

}
