/*
 * Builds an aid entry, meaning a user plus that user's leader monster, either from a
 * pipe-separated string of 17 fields or from a dictionary of server values. The String property
 * writes the fields back out in the same order the string constructor reads them, so its output
 * can be parsed by that constructor. AidPoint and Friend live on this type; the user, time
 * difference and favourite flag are fields inherited from UserItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AidItem : UserItem
{
    private int aidPoint;
    private bool friend;

    /// <summary>
    /// Expects at least 17 fields: fewer throw IndexOutOfRangeException, and a non-numeric value in
    /// a numeric slot makes int.Parse throw FormatException. A null string returns at once and
    /// leaves user unset.
    /// </summary>
    public AidItem(string itemStr)
    {
        if (itemStr == null)
        {
            return;
        }

        string[] fields = itemStr.Split('|');

        user = new User();
        user.UserId = int.Parse(fields[0]);
        user.UserName = fields[1];
        user.Ep = (ElementProperty)int.Parse(fields[2]);
        user.Rank = int.Parse(fields[3]);
        friend = int.Parse(fields[4]) > 0;
        aidPoint = int.Parse(fields[5]);
        timeDiff = int.Parse(fields[6]);

        user.LeaderMonster = new Monster();
        user.LeaderMonster.MonsterId = int.Parse(fields[7]);
        int monsterClassId = int.Parse(fields[8]);
        user.LeaderMonster.MonsterClass = MonsterClass.GetMonsterClass(monsterClassId);
        // Skills are built only when the class id resolves to a MonsterClass. Field 10, the skill
        // rank, is read only when that class has a skill class with a positive id; otherwise it is
        // never parsed.
        if (user.LeaderMonster.MonsterClass != null)
        {
            if (user.LeaderMonster.MonsterClass.SkillClass != null && user.LeaderMonster.MonsterClass.SkillClass.ClassId > 0)
            {
                int SkillRank = int.Parse(fields[10]);
                user.LeaderMonster.Skill = new Skill(user.LeaderMonster.MonsterClass.SkillClass.ClassId, SkillRank);
            }
            if (user.LeaderMonster.MonsterClass.LeaderSkillClass != null && user.LeaderMonster.MonsterClass.LeaderSkillClass.ClassId > 0)
            {
                // The leader skill always gets rank 1; no field carries its rank.
                user.LeaderMonster.LeaderSkill = new Skill(user.LeaderMonster.MonsterClass.LeaderSkillClass.ClassId, 1);
            }
        }
        // Rank comes from field 9, even though it is read after field 10.
        user.LeaderMonster.Rank = int.Parse(fields[9]);
        user.LeaderMonster.HpPlus = int.Parse(fields[11]);
        user.LeaderMonster.DpPlus = int.Parse(fields[12]);
        user.LeaderMonster.RpPlus = int.Parse(fields[13]);
        fav = int.Parse(fields[14]) > 0;
        user.Fav = fav;
        user.PlayerGender = (Gender)int.Parse(fields[15]);
        user.VipLevel = (VIPLevel)int.Parse(fields[16]);

    }

    public AidItem(IDictionary aidItemDic)
    {
        // Numbers arrive as boxed long, so each is unboxed to long before narrowing to int; a
        // value boxed as another type would throw InvalidCastException.
        aidPoint = (int)((long)aidItemDic["aid_point"]);
        int isFriend = (int)((long)aidItemDic["friend"]);
        friend = isFriend > 0;
        string monsterStr = (string)aidItemDic["aid_leader_monster"];
        // The leader monster and the user each come from their own encoded string and are joined
        // below.
        Monster monster = new Monster(monsterStr);

        string userStr = (string)aidItemDic["aid_user"];
        User tmpUser = new User();
        tmpUser.UpdateWithStr(userStr);
        tmpUser.LeaderMonster = monster;

        timeDiff = (int)((long)aidItemDic["active_time_diff"]);
        user = tmpUser;
    }

    public string String
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(user.UserId);
            sb.Append('|');
            sb.Append(user.UserName);
            sb.Append('|');
            sb.Append((int)user.Ep);
            sb.Append('|');
            sb.Append(user.Rank);

            sb.Append('|');
            sb.Append(friend ? 1 : 0);
            sb.Append('|');
            sb.Append(aidPoint);
            sb.Append('|');
            sb.Append(timeDiff);
            sb.Append('|');
            sb.Append(user.LeaderMonster.MonsterId);
            sb.Append('|');
            sb.Append(user.LeaderMonster.MonsterClass.ClassId);
            sb.Append('|');
            sb.Append(user.LeaderMonster.Rank);

            sb.Append('|');
            // When SkillClass is null the slot still gets a 1, which keeps the count at 17 fields
            // so the reader's indexes stay aligned.
            if (user.LeaderMonster.MonsterClass.SkillClass != null)
            {
                sb.Append(user.LeaderMonster.Skill.Rank);
            }
            else
            {
                sb.Append(1);
            }
            sb.Append('|');
            sb.Append(user.LeaderMonster.HpPlus);
            sb.Append('|');
            sb.Append(user.LeaderMonster.DpPlus);
            sb.Append('|');
            sb.Append(user.LeaderMonster.RpPlus);

            sb.Append('|');
            sb.Append(fav ? 1 : 0);
            sb.Append('|');
            sb.Append((int)user.PlayerGender);
            sb.Append('|');
            sb.Append((int)user.VipLevel);

            return sb.ToString();
        }
    }

    public int AidPoint
    {
        get { return aidPoint; }
    }

    public bool Friend
    {
        get { return friend; }
    }

}
