/*
 * An Item owned by a User, carrying an item id, a time difference value and a favourite flag that
 * outside code can only read.
 */
using UnityEngine;

public class UserItem : Item
{
	public UserItem()
	{

	}
	
	public UserItem(User user)
	{
		this.user = user;
	}

	public bool Fav
	{
		get { return fav; }
	}
	
	public User User
	{
		get { return user; }
		set { user = value; }
	}
	
	public int TimeDiff
	{
		get { return timeDiff; }
		set { timeDiff = value; }
	}
	
	public int ItemId
	{
		get { return this.itemId; }
		set { this.itemId = value; }
	}

	//The User belongs to
	protected User user;
	protected int timeDiff;
	protected int itemId;
	protected bool fav;
}
