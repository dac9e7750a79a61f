/**
 * 此文件为更新阵容请求
 * 
 * @filename TeamUpdateRequest.cs
 * 
 */

using System.Text;

public class TeamUpdateRequest : Request {
    
    private int[] members;

    public TeamUpdateRequest() {
        this.uri = "/team/update";
    }

    /**
     * 发起一个更新队伍的请求
     */
    public static TeamUpdateRequest Request(LoginUser loginUser, int[] members) {
        TeamUpdateRequest request = new TeamUpdateRequest();
        request.AddFieldByLoginUser(loginUser);

        request.members = members;
        string membersStr = string.Empty;

        // Pairs are index:member joined by semicolons: members {11, 0, 42} give "0:11;1:0;2:42",
        // and an empty array sends an empty string.
        for (int i = 0, l = request.members.Length; i < l; i++) {

            if (i == 0) {
                membersStr += i + ":" + request.members[i];
            } else {
                membersStr += ";" + i + ":" + request.members[i];
            }

        }

        request.form.Add("members_str", membersStr);

        return request;
    }

    public static TeamUpdateRequest Request(LoginUser loginUser, int[] members, int[] groups)
    {
        TeamUpdateRequest request = new TeamUpdateRequest();
        request.AddFieldByLoginUser(loginUser);

        request.members = members;

        // Only teams_str is added to the form, and only when groups is non-null.
        if (groups != null)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(groups[0].ToString());
            builder.Append(",");
            builder.Append(groups[1].ToString());
            builder.Append(",");
            // groups holds two header values, then groups[1] teams of five ids each, so it needs
            // at least 2 + 5 × groups[1] entries. For {0, 2, 1,2,3,4,5, 6,7,8,9,10} the result is
            // "0,2,1:2:3:4:5;6:7:8:9:10", and with zero teams it is "g0,0,".
            var sum = groups[1];
            for (int i = 0; i < sum; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    builder.Append(groups[2 + i * 5 + j].ToString());
                    if (j != 4)
                    {
                        builder.Append(":");
                    }
                    else if (i != sum - 1)
                    {
                        builder.Append(";");
                    }

                }
                
            }
            request.form.Add("teams_str", builder.ToString());
        }
        return request;
    }
}
