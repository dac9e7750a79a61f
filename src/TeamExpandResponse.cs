/**
 * 此文件为扩充队伍的响应
 * 
 * @filename TeamExpandResponse.cs
 * 
 */

using System.Collections;

public class TeamExpandResponse : Response {

    public TeamExpandResponse(IDictionary jsonDic, TeamExpandRequest request)
        : base(jsonDic, request) {
        // On success the server's gold balance replaces the local one and the team layout is
        // rebuilt from teams_str; a failure leaves LoginUser unchanged.
        if (this.RetCode != RetCode.Success) {
            return;
        }

        LoginUser loginUser = LoginUser.Instance;
        loginUser.Gold = (int)(long)jsonDic["gold_balance"];

        string teamsStr = (string)jsonDic["teams_str"];
        loginUser.Team.UpdateTeam(teamsStr);
    }

};
