/*
 * On Success it sets the logged-in user's name to new_user_name from the reply, not to the name
 * that was requested.
 */
using System.Collections;

public class RenameResponse : Response
{
    public RenameResponse(IDictionary json, RenameRequest request) : base(json,request)
    {
        if (retCode != RetCode.Success)
        {
            return;
        }

        LoginUser user = LoginUser.Instance;
        user.UserName = (string) json["new_user_name"];
    }
}
