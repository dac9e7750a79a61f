/*
 * Builds a /monster/favorite call carrying the login fields, the monster id and the flag sent as 1
 * or 0. The reply is read by the base Response alone, so only the return code and messages are
 * parsed.
 */
using System;

/// <summary>
/// 加解锁怪兽的收藏状态
/// </summary>
public class MonsterFavoriteRequest : Request
{
    public MonsterFavoriteRequest()
    {
        uri = "/monster/favorite";
    }

    public static MonsterFavoriteRequest Request(LoginUser loginUser, int monsterId, bool fav)
    {
        MonsterFavoriteRequest request = new MonsterFavoriteRequest();
        request.AddFieldByLoginUser(loginUser);
        request.form.Add("monster_id", monsterId);
        request.form.Add("fav", fav ? 1 : 0);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(Response); }
    }
}
