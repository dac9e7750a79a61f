/**
 * 
 * 此文件为查找玩家请求
 * 
 * @filename UserSearchRequest.cs
 * 
 */
using System;

public class UserSearchRequest : Request {


    private int searchUserId;

    public UserSearchRequest() {
        this.uri = "/user/search";
    }

    public static UserSearchRequest Request(LoginUser loginUser, int searchUserId) {
        UserSearchRequest request = new UserSearchRequest();
        request.AddFieldByLoginUser(loginUser);
        // The searched id is posted as s_user_id and also kept on the request in searchUserId.
        request.searchUserId = searchUserId;
        request.form.Add("s_user_id", searchUserId);

        return request;
    }


    public override Type ResponseType {
        get {
            // The reply is parsed as UserSearchResponse.
            return typeof(UserSearchResponse);
        }
    }
};
