/**
 * 
 * 此文件为好友列表请求
 * 
 * @filename UserFriendsRequest.cs
 * 
 */
using System;

public class UserFriendsRequest : Request {

    public UserFriendsRequest() {
        this.uri = "/user/friends";
    }

    /// <summary>
    /// Only the login user's fields go into the friends request form.
    /// </summary>
    public static UserFriendsRequest Request(LoginUser loginUser, int searchUserId) {
        UserFriendsRequest request = new UserFriendsRequest();
        request.AddFieldByLoginUser(loginUser);

        return request;
    }


    public override Type ResponseType {
        get {
            // The reply is parsed into UserFriendsResponse.
            return typeof(UserFriendsResponse);
        }
    }
};
