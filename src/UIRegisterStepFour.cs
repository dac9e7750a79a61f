/*
 * Sends the final registration request and handles the reply. StartRegister runs the Register
 * coroutine, which picks one of three request forms depending on which pass values are present,
 * then sends it with this object as the delegate. A register reply carrying a token stores the new
 * user id and token and loads ConnectServer; a reply to a LoginRequest updates the login user and
 * loads MainMenu. mRegister is found in Start, so Register must not run before Start.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRegisterStepFour : RequestBehaviour
{
    public UIRegisterInviteCode registerInviteCode;
    public string registerWeiboId=null;
    private UIRegister mRegister;

    void Start()
    {
        mRegister = NGUITools.FindInParents<UIRegister>(gameObject.transform.parent.gameObject);
    }

    void Update()
    {
    }

    public void StartRegister()
    {
        // The coroutine is started by its method name as a string, so renaming Register breaks
        // this call without a compile error.
        StartCoroutine("Register");
    }

    IEnumerator Register()
    {
        SelrirexClient client = SelrirexClient.Instance;
        int sex = 0;
        // Fire, Water and Wood map to 1, 5 and 9; any other element leaves sex at 0.
        switch (mRegister.panel3.SelectedEp)
        {
            case ElementProperty.Fire:
                sex = 1;
                break;
            case ElementProperty.Water:
                sex = 5;
                break;
            case ElementProperty.Wood:
                sex = 9;
                break;
        }

        // when login from 91
        RegisterRequest request;
        string info91 = (string)HWPassValue.GetValueWithKey("91info",false);
        // The info91 pass value takes precedence over both the registerWeiboId path and the plain
        // user name path.
        if (info91 != null)
        {
            request = RegisterRequest.Request_91(sex, info91);
        }
        else
        {
            string userName = mRegister.userName;
            if (registerWeiboId != null)
            {
                // The stored weibo info must hold at least a name and a gender separated by '&'.
                // "m" and "f" map to Male and Female; anything else maps to Unknow.
                string[] tempString = ((string)HWPassValue.GetValueWithKey("weiboInfo", false)).Split('&');
                string weiboName = ValidateRegisterName(tempString[0]);
                Debug.Log("register weiboName:" + weiboName);
                string weiboGender = tempString[1];
                Gender tempGender = Gender.Unknow;
                if (weiboGender.Equals("m"))
                {
                    tempGender = Gender.Male;
                }
                else if (weiboGender.Equals("f"))
                {
                    tempGender = Gender.Female;
                }
                UserBindType sourceType = UserBindType.None;
                string weiboType = (string)HWPassValue.GetValueWithKey("weiboTpye", false);
                // Only two type strings set a bind type; any other value leaves None.
                if (weiboType.Equals("sina"))
                {
                    sourceType = UserBindType.SinaWeibo;
                }
                if (weiboType.Equals("tencent"))
                {
                    sourceType = UserBindType.TencentWeibo;
                }
                request = RegisterRequest.Request(sex, weiboName, registerWeiboId, sourceType, tempGender, registerInviteCode.InviteCode);
            }
            else
            {
                request = RegisterRequest.Request(sex, userName, registerInviteCode.InviteCode);
            }

        }

        return client.SendRequest(request, this);
    }

    /**
     * validate register name from weibo name.
     */
    static string ValidateRegisterName(string name)
    {
        // Keeps at most 9 characters that the validator accepts, dropping those it turns into
        // '\0'. A 12-character name made only of accepted characters becomes its first 9, matching
        // the upper limit for a typed name.
        char[] nameCharArray = name.ToCharArray();

        int n = nameCharArray.Length;
        int index = 0;
        char[] validChars = new char[9];
        for (int i = 0; i < n; i++)
        {
            char onechar = HWInputValidator.ValidateRegisterNameChar(nameCharArray[i]);
            if (onechar != '\0')
            {
                validChars[index] = onechar;
                index = index + 1;
                if (index >= 9)
                {
                    break;
                }
            }
        }
        char[] nameHasValidChars = new char[index];
        for (int j = 0; j < index; j++)
        {
            nameHasValidChars[j] = validChars[j];
        }
        return new string(nameHasValidChars);
    }

    IEnumerator Login()
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser user = LoginUser.Instance;
        LoginRequest request = LoginRequest.Request(user);
        return client.SendRequest(request, this);
    }

    public override void RequestDidStart(SelrirexClient client, Request request)
    {
        base.RequestDidStart(client, request);
        Debug.Log("didStart");

    }

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        Debug.Log("Register RequestDidFinish:url=" + request.Uri);

        if (response is RegisterResponse)
        {
            RegisterResponse rr = (RegisterResponse)response;
            // Without a token, nothing is stored and no scene is loaded.
            if (rr.AccessToken == null)
            {
                Debug.Log("Register failed: no access token in response");
                return;
            }
            LoginUser.Register(rr.UserId, rr.AccessToken);
            LoginUser.Instance = null;
            Application.LoadLevel("ConnectServer");
        }
        else if (request is LoginRequest)
        {
            User user = LoginUser.Instance;
            IDictionary dic = response.JsonDic;
            user.UpdateWithDictionary((IDictionary)dic["user"]);
            Application.LoadLevel("MainMenu");
        }
    }
}
