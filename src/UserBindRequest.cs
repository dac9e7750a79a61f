/**
 * 此文件为用户绑定请求
 * 
 * @filename UserBindRequest.cs
 * 
 */

using System;

public class UserBindRequest : Request {

    private UserBindType bindType;

    public UserBindRequest() {
        this.uri = "/user/bind";
    }

    /// <summary>
    /// Adds bind_id, user_name and the bind type and gender as integers to the login user's fields.
    /// </summary>
    public static UserBindRequest Request(LoginUser loginUser, string bindId, UserBindType bindType, string userName, Gender gender) {
        UserBindRequest request = new UserBindRequest();
        request.AddFieldByLoginUser(loginUser);

        request.form.Add("bind_id", bindId);
        request.form.Add("bind_type", (int)bindType);
        // The bind type is also kept on the request because UserBindResponse reads it back through
        // BindType to set LoginUser.BindType.
        request.bindType = bindType;

        request.form.Add("user_name", userName);
        request.form.Add("gender", (int)gender);

        return request;
    }

    public UserBindType BindType {
        get {
            return this.bindType;
        }
    }

    public override Type ResponseType {
        get {
            return typeof(UserBindResponse);
        }
    }

};
