/*
 * Builds a /monster/newer call with the login fields, the monster id and the newer flag sent as 1
 * or 0. The reply is read with the plain base Response.
 */
using System;

public class MonsterNewerRequest : Request
{
    public MonsterNewerRequest()
    {
        uri = "/monster/newer";
    }

    public static MonsterNewerRequest Request(LoginUser loginUser, int monsterId, bool newer)
    {
        MonsterNewerRequest request = new MonsterNewerRequest();
        request.AddFieldByLoginUser(loginUser);
        request.form.Add("monster_id", monsterId);
        request.form.Add("newer", newer ? 1 : 0);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(Response); }
    }
}
