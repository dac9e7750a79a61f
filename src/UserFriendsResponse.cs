/**
 * 此文件为好友列表响应
 * 
 * @filename UserFriendsRespnose.cs
 * 
 */
using System.Collections.Generic;
using System.Collections;

public class UserFriendsResponse : Response {

    /// <summary>
    /// The list starts empty, so Friends is never null, even after a failure or an empty friends
    /// list.
    /// </summary>
    private IList<User> friends = new List<User>();

    public UserFriendsResponse(IDictionary jsonDic, UserFriendsRequest request)
        : base(jsonDic, request) {
            if (this.RetCode != RetCode.Success) {
                return;
            }

        IList friendsJsonList = (IList)jsonDic["friends"];

        if (friendsJsonList == null || friendsJsonList.Count == 0) {
            return;
        }

            // Each entry must be a dictionary; it becomes a User through UpdateWithDictionary and
            // is appended in server order.
            for (int i = 0, l=friendsJsonList.Count;i<l; i++) {
        IDictionary friendJson = (IDictionary)friendsJsonList[i];
        User friend = new User();
        friend.UpdateWithDictionary(friendJson);
             friends.Add(friend);

            }

        
        
    }

    public IList<User> Friends {
        get {
            return this.friends;
        }
    }
};
