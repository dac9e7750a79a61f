/*
 * Builds a /battle/revive call with only the login fields; ReviveResponse then updates the user's
 * gold.
 */
using System;

public class ReviveRequest : Request
{
    public ReviveRequest()
    {
        uri = "/battle/revive";
    }

    public static ReviveRequest Request(LoginUser loginUser)
    {
        ReviveRequest request = new ReviveRequest();
        request.AddFieldByLoginUser(loginUser);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(ReviveResponse); }
    }
}
