/**
 * 此文件为拓展队伍请求
 * 
 * @filename TeamExpandRequest.cs
 * 
 */

using System;

public class TeamExpandRequest : Request {

    public TeamExpandRequest() {
        this.uri = "/user/expandteam";
    }

    /// <summary>
    /// Adds the login user's fields plus the user's current gold to the expand-team request.
    /// </summary>
    public static TeamExpandRequest Request(LoginUser loginUser) {
        TeamExpandRequest request = new TeamExpandRequest();
        request.AddFieldByLoginUser(loginUser);

        request.form.Add("gold", loginUser.Gold);

        return request;
    }

    public override Type ResponseType {
        get {
            // The reply is parsed as TeamExpandResponse.
            return typeof(TeamExpandResponse);
        }
    }

};
