/**
 * 此文件为绑定检测响应
 * 
 * @filename UserBindTestResponse.cs
 * 
 */

using System.Collections;

public class UserBindTestResponse : Response {

    private int userId;
    private string accessToken;

    public UserBindTestResponse(IDictionary jsonDic, UserBindTestRequest request)
        : base(jsonDic, request) {
        if (this.RetCode != RetCode.Success) {
            return;
        }

        // user_id is optional: when it is absent, userId stays 0 and IsBindToUser is false, which
        // PCSinaWeiboLogin treats as a new account.
        if (jsonDic.Contains("user_id")) {
            userId = (int)(long)jsonDic["user_id"];
            accessToken = (string)jsonDic["access_token"];
        }
    }

    public void ChangeUser() {
        LoginUser.ChangeUser(userId, accessToken);
        LoginUser.Instance = null;
    }

    public bool IsBindToUser {
        get {
            // Any positive id counts as bound; zero or a negative id does not.
            return userId > 0;
        }
    }

};
