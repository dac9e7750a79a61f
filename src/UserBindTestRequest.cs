/*
 * Builds the bind-test request, which posts only bind_id and no login-user fields, and names
 * UserBindTestResponse as the type for the reply.
 */
using System;
/**
 * 此文件为绑定检测请求
 * 
 * @filename UserBindTestRequest.cs
 * 
 */
public class UserBindTestRequest : Request {

    public UserBindTestRequest() {
        this.uri = "/user/bindtest";
    }

    public static UserBindTestRequest Request(string bindId) {
        UserBindTestRequest request = new UserBindTestRequest();

        request.form.Add("bind_id", bindId);

        return request;
    }

    public override Type ResponseType {
        get {
            return typeof(UserBindTestResponse);
        }
    }


};
