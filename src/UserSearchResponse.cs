/**
 * 此文件为查找玩家响应
 * 
 * @filename UserSearchResponse.cs
 * 
 */
using System.Collections;

public class UserSearchResponse : Response {

    private UserItem userItem;

    public UserSearchResponse(IDictionary jsonDic, UserSearchRequest request)
        : base(jsonDic, request) {
        if (this.RetCode != RetCode.Success) {
            return;
        }

        // userItem stays null on failure or when s_user is null, so readers of UserItem must
        // handle null.
        IDictionary sUserJson = (IDictionary)jsonDic["s_user"];
        if (sUserJson != null) {
            User user = new User();

            user.UpdateWithDictionary(sUserJson);

            this.userItem = new UserItem(user);

            // time_diff is optional and copied only when present.
            if (sUserJson.Contains("time_diff")) {
                userItem.TimeDiff = (int)(long)sUserJson["time_diff"];
            }


            // A Monster is built from leader_monster and set as the user's leader after the
            // UserItem has been created.
            IDictionary monsterJson = (IDictionary)sUserJson["leader_monster"];
            Monster leaderMonster = new Monster(monsterJson);
            user.LeaderMonster = leaderMonster;
        }

    }

    public UserItem UserItem {
        get {
            return this.userItem;
        }
    }




};
