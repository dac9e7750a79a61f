/**
 * 此文件为用户绑定响应
 * 
 * @filename UserBindResponse.cs
 * 
 */

using System.Collections;

public class UserBindResponse : Response {

    public UserBindResponse(IDictionary jsonDic, UserBindRequest request)
        : base(jsonDic, request) {
        
        if (this.RetCode != RetCode.Success) {
            return;
        }

        LoginUser loginUser = LoginUser.Instance;
        // The bind type stored on LoginUser comes from the request. The bind type passed with the
        // invite text to WeiBoShare.FirstShare comes from the response's bind_type.
        loginUser.BindType = request.BindType;

        string weiboText = (string)jsonDic["invite_weibo_text"];
        UserBindType bindType = (UserBindType)(int)(long)jsonDic["bind_type"];

        WeiBoShare.FirstShare(weiboText, bindType);


    }

};
