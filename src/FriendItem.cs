/*
 * Parses one pipe-separated friend string into a new User with a leader Monster, and keeps the
 * favourite flag and time difference on the item.
 */
using UnityEngine;

public class FriendItem : UserItem
{

	public FriendItem ()
	{

	}
	
	/// <summary>
	/// Fields by index: 0 user id, 1 name, 2 element, 3 rank, 4 favourite (above 0 is true), 5 time
	/// difference, 6 leader id, 7 class id, 8 leader rank, 9 skill level, 10 to 12 plus values, 13
	/// gender, 14 VIP level. Too few fields throw IndexOutOfRangeException, and a non-number throws
	/// FormatException.
	/// </summary>
	public FriendItem (string itemStr)
	{
		// A null string leaves user unset.
		if (itemStr == null) {
			return;
		}
		string[] itemInfo = itemStr.Split ('|');
		
		user = new User ();
		user.UserId = int.Parse (itemInfo [0]);
		user.UserName = itemInfo [1];
		user.Ep = (ElementProperty)int.Parse (itemInfo [2]);
		user.Rank = int.Parse (itemInfo [3]);
		fav = (int.Parse (itemInfo [4]) > 0) ? true : false;
		user.Fav = this.Fav;
		timeDiff = int.Parse (itemInfo [5]);
		
		user.LeaderMonster = new Monster ();
		user.LeaderMonster.MonsterId = int.Parse (itemInfo [6]);
		int classId = int.Parse (itemInfo [7]);
		// With an unknown class, the skills are skipped and field 9 is not read, but rank and plus
		// values are still set.
		user.LeaderMonster.MonsterClass = MonsterClass.GetMonsterClass (classId);
		if (user.LeaderMonster.MonsterClass != null) {
			if(user.LeaderMonster.MonsterClass.SkillClass != null && user.LeaderMonster.MonsterClass.SkillClass.ClassId > 0) {
				int skillLevel = int.Parse (itemInfo [9]);
				user.LeaderMonster.Skill = new Skill (user.LeaderMonster.MonsterClass.SkillClass.ClassId, skillLevel);
			}
			if(user.LeaderMonster.MonsterClass.LeaderSkillClass != null && user.LeaderMonster.MonsterClass.LeaderSkillClass.ClassId > 0) {
				user.LeaderMonster.LeaderSkill = new Skill (user.LeaderMonster.MonsterClass.LeaderSkillClass.ClassId, 1);
			}
		}
		user.LeaderMonster.Rank =int.Parse (itemInfo [8]);
		user.LeaderMonster.HpPlus = int.Parse (itemInfo [10]);
		user.LeaderMonster.DpPlus = int.Parse (itemInfo [11]);
		user.LeaderMonster.RpPlus = int.Parse (itemInfo [12]);

		user.PlayerGender = (Gender)int.Parse (itemInfo [13]);
        user.VipLevel = (VIPLevel)int.Parse(itemInfo[14]);

	}

}
