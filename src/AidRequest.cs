/*
 * Builds the /aid/aids request from the login user's fields; its AidResponse reply loads the aid
 * table into LoginUser.
 */
using System;

public class AidRequest : Request
{
    public AidRequest ()
    {
        uri = "/aid/aids";
    }
    
	public static AidRequest Request (LoginUser loginUser)
	{
	    AidRequest request = new AidRequest();
        request.AddFieldByLoginUser(loginUser);
        return request;
	}
	
    public override Type ResponseType {
        get {
            return typeof(AidResponse);
        }
    }
}
