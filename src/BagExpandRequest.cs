/*
 * Builds the /bag/expand request from the login user's fields and their current gold, with
 * BagExpandResponse as the reply type.
 */
using System;

public class BagExpandRequest : Request
{
    public BagExpandRequest ()
    {
        uri = "/bag/expand";
    }
    
	public static BagExpandRequest Request (LoginUser loginUser )
	{
	    BagExpandRequest request = new BagExpandRequest();
        request.AddFieldByLoginUser(loginUser);
        request.form.Add("gold", loginUser.Gold);
        return request;
	}
	
    public override Type ResponseType {
        get {
            return typeof(BagExpandResponse);
        }
    }
}
