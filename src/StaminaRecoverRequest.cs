/*
 * Builds a /user/recoverstamina call carrying only the login fields, with the reply parsed as
 * StaminaRecoverResponse.
 */
using System;

public class StaminaRecoverRequest : Request
{
    public StaminaRecoverRequest()
    {
        uri = "/user/recoverstamina";
    }

    public static StaminaRecoverRequest Request(LoginUser loginUser)
    {
        StaminaRecoverRequest request = new StaminaRecoverRequest();
        request.AddFieldByLoginUser(loginUser);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(StaminaRecoverResponse); }
    }
}
