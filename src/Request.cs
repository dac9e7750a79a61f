/*
 * Base for the API calls. The constructor seeds the form with API version, app key, platform and
 * device fields, subclasses set uri and add their own fields, and ResponseType names the Response
 * subclass that parses the reply. Status, Type and RequestDelegate are set by the sending side, as
 * RequestBehaviour.Resend does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Request
{
    protected string uri;
    protected IDictionary<string, object> form = new Dictionary<string, object>();
    protected IRequestDelegate requestDelegate;
    protected RequestType type;
    protected RequestStatus status;

    public Request()
    {
        // Every request starts as a coroutine request; callers can change this through Type.
        type = RequestType.Coroutine;

        Config config = Config.GlobalConfig;
        form.Add("api_version", config.DefaultApiVersion);
        form.Add("app_api_key", config.AppApiKey);
        // platform 
        form.Add("platform", Application.platform);

        // unique device_unique_identifier
        form.Add("device_unique_identifier", SystemInfo.deviceUniqueIdentifier);

        // device device_name
        form.Add("device_name", SystemInfo.deviceName);

        // device device_type
        form.Add("device_type", SystemInfo.deviceType);
    }

    /// <summary>
    /// Must be called at most once per request, because Dictionary.Add throws on a duplicate
    /// user_id or access_token key. The stored token is decrypted with the configured key and IV
    /// before it is sent; if decryption throws, the error is logged and a constant string is sent
    /// in its place.
    /// </summary>
    protected void AddFieldByLoginUser(LoginUser loginUser)
    {
        form.Add("user_id", loginUser.UserId);
        string acessToken = loginUser.AccessToken;
        try
        {
        	acessToken=Aes.Decrypt(acessToken, Config.UserProfileK, Config.UserProfileV);
        }
        catch(Exception e)
        {
        	Debug.LogError(e.Message);
            acessToken = "FALLBACK_ACCESS_TOKEN_PLACEHOLDER";
        }

        form.Add("access_token", acessToken);
    }

    public virtual string GetUrl(string baseUrl)
    {
        string url = baseUrl + uri;
        return url;
    }

    public IDictionary<string, object> Form
    {
        get { return form; }
    }

    public IRequestDelegate RequestDelegate
    {
        get { return requestDelegate; }
        set { requestDelegate = value; }
    }

    public string Uri
    {
        get { return uri; }
    }
    
    public RequestType Type
    {
        get { return type; }
        set { type = value; }
    }

    public RequestStatus Status
    {
        get { return status; }
        set { status = value; }
    }
	public virtual Type ResponseType
	{
		get { return typeof(Response); }
    }

    /// <summary>
    /// 对中文字符进行编码(使用Unicode)
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string UrlEncode1(string str)
    {
        // Percent-encodes every UTF-8 byte, not only unsafe ones, in lowercase hex, so "é" (bytes
        // C3 A9) becomes "%c3%a9".
        StringBuilder result = new StringBuilder();
        byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(str);
        for (int i = 0; i < byteArray.Length; i++)
        {
            result.Append("%" + Convert.ToString(byteArray[i], 16));
        }
        return result.ToString();
    }
}
