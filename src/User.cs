/*
 * Holds a player's profile and fills it from two inputs. One is a pipe-delimited string carrying
 * only id, name, element and rank. The other is a dictionary, passed first to the base Updatable,
 * that sets most fields. Dictionary numbers arrive boxed as long and are narrowed to int. Missing
 * vip or gender keys only log an error, and absent optional keys keep the previous value.
 */
using System;
using System.Collections;
using UnityEngine;

public class User : Updatable
{
	private VIPLevel viplevel;
	public VIPLevel VipLevel  
	{  
		get {return viplevel;}  
		set{ viplevel = value;}  
	}

	private Gender playergender;
	public Gender PlayerGender  
	{  
		get {return playergender;}  
		set{ playergender = value;}  
	}

	protected int userId;
	protected string userName;
	protected ElementProperty ep;
	protected int rank;
	
	protected int gold;
	protected int coin;

	protected int cost;
	protected int totalExp;
	protected int currentRankExp;
	protected int currentRankUpExp;
	
	protected int maxStamina;
	
	protected int maxFriends;
	protected int friendsCount;

	protected int expand_team_gold;
	protected int expand_friend_gold;

	protected int expand_bag_gold;

	protected string inviteCode;

	protected Monster leaderMonster;

	/// <summary>
	/// Neither update method touches Fav or the leader monster, so they change only through their
	/// setters.
	/// </summary>
	private bool fav;
	public bool Fav 
	{  
		get {return fav;}  
		set{ fav = value;}  
	}

	/// <summary>
	/// With "12|hero|3|7" this sets userId 12, name "hero", ep from 3 and rank 7; items after the
	/// fourth are ignored. Fewer than four items throws IndexOutOfRangeException, and non-numeric
	/// parts throw FormatException.
	/// </summary>
	public void UpdateWithStr(string userStr)
	{
		if (userStr == null)
		{
			return;
		}
		
		string[] items = userStr.Split(new char[]{'|'});
		userId = int.Parse(items[0]);
		userName = items[1];
		ep= (ElementProperty) int.Parse(items[2]);
		rank = int.Parse(items[3]);
	}

	public override void UpdateWithDictionary(IDictionary userDic)
	{
		base.UpdateWithDictionary(userDic);
		
		// Each value must be a boxed long, since unboxing an int or double to long throws
		// InvalidCastException. The narrowing to int is unchecked by default, so out-of-range
		// values wrap.
		userId = (int)(long)userDic["user_id"];
		userName = (string)userDic["user_name"];
		long ep_l = (long)userDic["ep"];
		ep = (ElementProperty)(int)ep_l;
		totalExp = (int)(long)userDic["total_exp"];
		gold = (int)(long)userDic["gold"];
		coin = (int)(long)userDic["coin"];
		rank = (int)(long)userDic["rank"];

	// When vip is absent, the old level stays and only an error is logged.
	if (userDic.Contains("vip")) {
			viplevel = (VIPLevel)(int)(long)userDic ["vip"];
		} else {
			Debug.LogError ("UpdateWithDictionary dic no vip");
		}
		
		if (userDic.Contains("gender")) {
			playergender = (Gender)(int)(long)userDic ["gender"];
		} else {
			Debug.LogError ("UpdateWithDictionary dic no gender");
		}

		maxStamina = (int)(long)userDic["max_stamina"];
		currentRankExp = (int)(long)userDic["current_rank_exp"];
		currentRankUpExp = (int)(long)userDic["current_rank_up_exp"];

		cost = (int)(long)userDic["cost"];

		maxFriends = (int)(long)userDic["max_friends"];
		// Unlike max_friends, which is required, a missing friends_count leaves the old count in
		// place.
		if (userDic.Contains("friends_count"))
		{
			friendsCount = (int)(long)userDic["friends_count"];
		}

		if(userDic.Contains("expand_bag_gold"))
		{
			expand_bag_gold = (int)(long)userDic["expand_bag_gold"];
		}
		if(userDic.Contains("expand_friend_gold"))
		{
			expand_friend_gold = (int)(long)userDic["expand_friend_gold"];
		}
		if(userDic.Contains("expand_team_gold"))
		{
			expand_team_gold = (int)(long)userDic["expand_team_gold"];
		}

		if(userDic.Contains("invite_code"))
		{
			inviteCode = (string) userDic["invite_code"];
		}
	}
	
	/// <summary>
	/// This stays null until a dictionary containing invite_code has been applied.
	/// </summary>
	public string InviteCode{
		get{
			return inviteCode;
		}
	}
	
	public int ExpandBagGold{
		get{
			return expand_bag_gold;
		}
	}
	
	public int ExpandFriendGold{
		get{
			return expand_friend_gold;
		}
	}
	
	public int ExpandTeamGold{
		get{
			return expand_team_gold;
		}
	}

	public int MaxFriends{
		get{
			return maxFriends;
		}
		set{
			maxFriends = value;
		}
	}
	
	public int FriendsCount{
		get{
			return friendsCount;
		}
	}

	public int UserId{
		get{
			return userId;
		}
		set{
			userId = value;
		}
	}
	
	public string UserName{
		get{
			return userName;
		}
		set{
			userName = value;
		}
	}
	
	public int Rank{
		get{
			return rank;
		}
		set{
			rank = value;
		}
	}
	
	public int Gold{
		get{
			return gold;
		}
		set{
			gold = value;
		}
	}
	
	/// <summary>
	/// This has no setter, so only a dictionary update changes the cost.
	/// </summary>
	public int Cost{
		get{
			return cost;
		}
	}
	
	public int Coin{
		get{
			return coin;
		}
		set{
			coin = value;
		}
	}
	
	public ElementProperty Ep{
		get{
			return ep;
		}
		set{
			ep = value;
		}
	}

	public int TotalExp {get {return totalExp;}}
	public int CurrentRankExp {get {return currentRankExp;}}
	public int CurrentRankUpExp {get {return currentRankUpExp;}}
	
	public int MaxStamina {get {return maxStamina;}}
	
	public Monster LeaderMonster {
		get{
			return leaderMonster;
		}
		set{
			leaderMonster = value;
		}
	}
}
