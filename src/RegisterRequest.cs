/*
 * Builds the /user/register call in three ways: a name with a starting monster class, a variant
 * that adds a bind id, bind type and gender, and Request_91, which takes those values from one
 * ampersand-separated string. None of them adds login fields. The reply is parsed as
 * RegisterResponse.
 */
using System;

/// <summary>
/// 玩家登陆
/// </summary>
public class RegisterRequest : Request
{
    public RegisterRequest()
        : base()
    {
        uri = "/user/register";
    }

    public static RegisterRequest Request(int monsterClassId, string userName, string inviteCode = "")
    {
        RegisterRequest request = new RegisterRequest();
        request.form.Add("user_name", userName);
        request.form.Add("monster_class_id", monsterClassId);
        // An invite code is sent only when it is neither null nor empty, so the empty default
        // leaves the field out.
        if (inviteCode != null && inviteCode != string.Empty)
        {
            request.form.Add("invite_code", inviteCode);
        }
        return request;
    }

    public static RegisterRequest Request(int monsterClassId, string userName, string bindId, UserBindType bindType, Gender gender, string inviteCode = "")
    {
        RegisterRequest request = new RegisterRequest();
        request.form.Add("user_name", userName);
        request.form.Add("monster_class_id", monsterClassId);
        request.form.Add("bind_id", bindId);
        request.form.Add("bind_type", (int)bindType);
        request.form.Add("gender", (int)gender);
        if (inviteCode != null && inviteCode != string.Empty)
        {
            request.form.Add("invite_code", inviteCode);
        }
        return request;
    }

    public static RegisterRequest Request_91(int monsterClassId, string info_91)
    {
        // info_91 needs at least three parts in uid&nickname&gender order; "u1&nick&Female" gives
        // bind id u1, name nick and Gender.Female. Fewer parts throw IndexOutOfRangeException, and
        // any gender text other than an exact, case-sensitive Male or Female maps to
        // Gender.Unknow.
        string[] infosplit91 = info_91.Split('&');
        string uid = infosplit91[0];
       string nickname = infosplit91[1].ToString();
        Gender gen;
       
        if (infosplit91[2].Equals("Male"))
        {
            gen = Gender.Male;
        }
        else if (infosplit91[2].Equals("Female"))
        {
            gen = Gender.Female;
        }
        else
        {
            gen = Gender.Unknow;
        }
        RegisterRequest request = new RegisterRequest();
        request.form.Add("user_name", nickname);
        request.form.Add("monster_class_id", monsterClassId);
        request.form.Add("bind_id", uid);
        request.form.Add("bind_type", (int)UserBindType.NetDragon);
        request.form.Add("gender", (int)gen);
        return request;
    }

    public override string GetUrl(string baseUrl)
    {
        string url = baseUrl + uri;
        return url;
    }

    public override Type ResponseType
    {
        get { return typeof(RegisterResponse); }
    }
}
