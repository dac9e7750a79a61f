/*
 * Reads a successful register reply into the new user id and access token, then passes the invite
 * text and bind type to WeiBoShare.FirstShare. user_id and bind_type must be present, because
 * unboxing a missing value throws.
 */
using System.Collections;

/// <summary>
/// 玩家登陆返回
/// </summary>
public class RegisterResponse : Response
{
    private int userId;
    private string accessToken;

    public RegisterResponse(IDictionary jsonDic, RegisterRequest request) : base(jsonDic, request)
    {
        if (RetCode != RetCode.Success) return;
        userId = (int)(long)jsonDic["user_id"];
        accessToken = (string)jsonDic["access_token"];
        string text = (string) jsonDic["invite_weibo_text"];
        UserBindType bindType = (UserBindType) (long) jsonDic["bind_type"];
        WeiBoShare.FirstShare(text, bindType);
    }

    public int UserId
    {
        get { return userId; }
    }

    public string AccessToken
    {
        get { return accessToken; }
    }
}
