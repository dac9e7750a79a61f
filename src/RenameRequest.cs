/*
 * Builds a /user/rename call with the login fields and the requested name. RenameResponse applies
 * the name that the server returns.
 */
using System;

public class RenameRequest : Request
{
    public RenameRequest()
    {
        uri = "/user/rename";
    }

    public static RenameRequest Request(LoginUser loginUser, string newUserName)
    {
        RenameRequest request = new RenameRequest();
        request.AddFieldByLoginUser(loginUser);
        request.Form.Add("user_name",newUserName);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(RenameResponse); }
    }
}
