/*
 * Holds the friend list as FriendItem entries in items. Update sends a friends request for the
 * logged-in user, with the table itself as delegate by default. UpdateWithDictionary rebuilds the
 * list from the response's friends strings and re-sorts it with the stored order, Favorite by
 * default. Sort changes that order and Resort reapplies it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendsTable : ListDataTable 
{
	private MonsterOrder monsterOrder = MonsterOrder.Favorite;
	
	public FriendsTable ()
	{
		// Replaces the inherited updateInterval with 3600.
		updateInterval = 3600;
	}

	/// <summary>
	/// Sets the favourite flag on the friend's User and returns the item, or returns null when the
	/// id is not in the list.
	/// </summary>
	public FriendItem Fav(bool fav, int userId)
	{
		FriendItem friendItem = FindFriendItem(userId);
		
		if(friendItem != null)
		{
			// Set Fav
			friendItem.User.Fav = fav;
			
			return friendItem;
		}
		
		return null;
	}

	public FriendItem FindFriendItem(int userId) 
	{
		// Every item is cast to FriendItem; the first match by user id wins.
		foreach(FriendItem friendItem in items)
		{
			if(friendItem.User.UserId == userId)
			{
				return friendItem;
			}
		}
		
		return null;
	}

	public override void UpdateWithDictionary (IDictionary json)
	{
		base.UpdateWithDictionary (json);
		// Items are cleared before the null check, so a null response empties the table.
		items.Clear ();
		if (json == null) {
			return;
		}
		
		Debug.Log ("json=" + json.Count);

		
		// friends must be a list of pipe-separated strings, each parsed by FriendItem.
		IList friendItemsStr = (IList) json ["friends"];
		
		
		Debug.Log ("friends=" + friendItemsStr.Count);
		
		
		for (int i = 0, len = friendItemsStr.Count; i < len; ++i) {
			string itemStr = (string) friendItemsStr [i];
			FriendItem friendItem = new FriendItem (itemStr);
			items.Add (friendItem);
		}
		
		Debug.Log ("items=" + items.Count);
		
		// Marks the data fresh and applies the current order.
		expired = false;
		Resort();
	}
	
	public override IEnumerator Update (DateTime updateTime)
	{
		// Passes the table itself as the delegate, so the response comes back to it.
		return Update (updateTime, this);
	}

	public override IEnumerator Update (DateTime updateTime, IRequestDelegate requestDelegate)
	{
		base.Update (updateTime, requestDelegate);
		
		SelrirexClient requestInstance = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		FriendsRequest request = FriendsRequest.Request (loginUser);
		// Records the request time before sending. The returned enumerator drives the request and
		// must be run by the caller.
		lastUpdateDateTime = updateTime;
		
		Debug.Log (this + " update at " + lastUpdateDateTime +".");
		
		return requestInstance.SendRequest (request, requestDelegate);
	}
	
	public MonsterOrder MonsterOrder 
	{ 
		get 
		{
			return monsterOrder;
		}
	}

	public void Resort()
	{
		items.Sort(new FriendComparer(monsterOrder));
	}
	
	/// <summary>
	/// Unlike Bag.Sort, this always re-sorts, even when the order is unchanged.
	/// </summary>
	public void Sort(MonsterOrder monsterOrder)
	{
		items.Sort(new FriendComparer(monsterOrder));
		this.monsterOrder = monsterOrder;
	}
	
	/// <summary>
	/// Sorts on the leader monster; falls back to leader id descending, 0 for the same id. Login
	/// puts the smallest time difference first; rank is only used for orders without their own
	/// case.
	/// </summary>
	class FriendComparer : IComparer<Item>
	{
		private MonsterOrder monsterOrder;
		
		public FriendComparer(MonsterOrder monsterOrder)
		{
			this.monsterOrder = monsterOrder;
		}
		
		public int Compare(Item o1, Item o2)
		{
			FriendItem friendItem1 = (FriendItem)o1;
			FriendItem friendItem2 = (FriendItem)o2;
			
			Monster monster1 = friendItem1.User.LeaderMonster;
			Monster monster2 = friendItem2.User.LeaderMonster;
			
			// ElementProperty sorts ascending and stat keys descending. Example under Login: time
			// differences 30 and 500 return -1, so the friend with 30 comes first.
			switch(monsterOrder) {
				case MonsterOrder.ElementProperty:
				if(monster1.MonsterClass.MainEp != monster2.MonsterClass.MainEp)
				{
					return monster1.MonsterClass.MainEp > monster2.MonsterClass.MainEp?1:-1;
				}
				break;
				case MonsterOrder.DamagePoint:
				if(monster1.BaseDp != monster2.BaseDp)
				{
					return monster1.BaseDp > monster2.BaseDp?-1:1;
				}
				break;
				case MonsterOrder.HealthPoint:
				if(monster1.BaseHp != monster2.BaseHp)
				{
					return monster1.BaseHp > monster2.BaseHp?-1:1;
				}
				break;
				case MonsterOrder.RecoverPoint:
				if(monster1.BaseRp != monster2.BaseRp)
				{
					return monster1.BaseRp > monster2.BaseRp?-1:1;
				}
				break;
				case MonsterOrder.Favorite:
				if(friendItem1.Fav != friendItem2.Fav)
				{
					return friendItem1.Fav?-1:1;
				}
				break;
				case MonsterOrder.PlusCount:
				if(monster1.TotalPlus != monster2.TotalPlus)
				{
					return monster1.TotalPlus > monster2.TotalPlus?-1:1;
				}
				break;
				case MonsterOrder.Newer:
				if(monster1.Newer != monster2.Newer)
				{
					return monster1.Newer?-1:1;
				}
				break;
				case MonsterOrder.Login:
				if(friendItem1.TimeDiff != friendItem2.TimeDiff)
				{
					return friendItem1.TimeDiff > friendItem2.TimeDiff?1:-1;
				}
				break;
				default:
					if(monster1.Rank != monster2.Rank) {
						return monster1.Rank > monster2.Rank ? -1 : 1;
					}
					break;
			}
			
			
			return monster1.MonsterId == monster2.MonsterId ? 0 : (monster1.MonsterId > monster2.MonsterId ? -1 : 1);
			
		}
	
	}
}
