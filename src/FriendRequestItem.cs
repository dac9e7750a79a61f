/*
 * Builds a friend request item from a server dictionary, with the sender's User and leader
 * monster, and marks the item newer.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendRequestItem : UserItem
{
    public FriendRequestItem (IDictionary mailItemDic)
	{
		// parse user info
		User user = new User();
		// Numbers arrive boxed as long, so they are unboxed to long before narrowing to int; a
		// direct int cast would throw InvalidCastException.
		user.UserId = (int)(long)mailItemDic["f_user_id"];
		user.Rank = (int)(long)mailItemDic["f_rank"];
        int ep = (int)(long)mailItemDic["f_ep"];
		user.Ep = (ElementProperty) ep;
		user.UserName = (string)mailItemDic["f_user_name"];
		timeDiff = (int)(long)mailItemDic["time_diff"];
		
		// Gender and VIP are optional; when missing, the User keeps its defaults.
		if (mailItemDic.Contains ("gender")) {
			user.PlayerGender = (Gender)(int)(long)mailItemDic ["gender"];
		}
		
        if (mailItemDic.Contains("vip"))
            user.VipLevel = (VIPLevel)(int)(long)mailItemDic["vip"];
		
		// parse monster info
		IDictionary monsterDic = (IDictionary) mailItemDic ["f_leader_monster"];
		Monster monster = new Monster(monsterDic);
		
		// construct user object
		user.LeaderMonster = monster;
		
		if(monster.MonsterClass == null)
			Debug.LogError(monster + " MonsterClass is null");
		
		Debug.Log("monster=" + monster);


		this.user = user;
		
		newer = true;
	}

}
