/*
 * Builds the /push/addtoken request from the login user's fields plus a device_token; its reply is
 * read as the plain Response type.
 */
using System;

public class AddTokenRequest : Request
{
	public AddTokenRequest ()
    {
        uri = "/push/addtoken";
    }
    
	public static AddTokenRequest Request (LoginUser loginUser, string deviceToken)
	{
	    AddTokenRequest request = new AddTokenRequest();
        request.AddFieldByLoginUser(loginUser);
        request.form.Add("device_token", deviceToken);
        return request;
	}

    public override Type ResponseType {
        get {
            return typeof(Response);
        }
    }
}
