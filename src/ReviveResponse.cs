/*
 * On Success it sets the logged-in user's gold to gold_balance from the reply, which must then be
 * present.
 */
using System.Collections;

public class ReviveResponse : Response
{
    public ReviveResponse(IDictionary json, ReviveRequest request) : base(json, request)
    {
        if (retCode != RetCode.Success)
        {
            return;
        }

        LoginUser user = LoginUser.Instance;

        user.Gold = (int)(long)json["gold_balance"];
    }
}
