/*
 * Holds the player's message list, built from a server dictionary that carries mail entries and
 * friend requests, and keeps it sorted by a chosen order. MailItem reads one mail entry into its
 * fields and into a User whose leader Monster comes from a nested dictionary. MessageTable.Update
 * sends a MessageRequest for the logged-in user through the client. UpdateWithDictionary rebuilds
 * the items from a response dictionary and re-sorts them with the order last given to Sort.
 * FriendComparer ranks entries by a field of each sender's leader monster, or by time difference
 * for the Login order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailItem : UserItem {
    private string title;
    private string content;
    private AttachType attachType;
    private int attachNum;

    /// <summary>
    /// JSON numbers arrive boxed as long, so each one is unboxed to long before narrowing to int,
    /// because a direct (int) unbox of a boxed long throws. A null dictionary leaves every field at
    /// its default.
    /// </summary>
    public MailItem(IDictionary json) {
        if (json == null)
            return;

        User user = new User();
        user.UserId = (int)(long)json["f_user_id"];
        user.Rank = (int)(long)json["f_rank"];
        int ep = (int)(long)json["f_ep"];
        user.Ep = (ElementProperty)ep;
        user.UserName = (string)json["f_user_name"];
        // gender, vip and content are optional keys; when one is absent, the matching field keeps
        // its default.
        if (json.Contains("gender"))
            user.PlayerGender = (Gender)(int)(long)json["gender"];
        if (json.Contains("vip"))
            user.VipLevel = (VIPLevel)(int)(long)json["vip"];
        IDictionary mJson = (IDictionary)json["f_leader_monster"];
        Monster leadMon = new Monster(mJson);
        user.LeaderMonster = leadMon;
        timeDiff = (int)(long)json["time_diff"];
        attachNum = (int)(long)json["attach_num"];
        itemId = (int)(long)json["mail_id"];
        int type = (int)(long)json["attach_type"];
        attachType = (AttachType)type;
        title = (string)json["title"];
        if (json.Contains("content"))
            content = (string)json["content"];
        // Only status 1 marks the mail as new; any other value counts as not new.
        newer = ((int)(long)json["status"]) == 1;  // 邮件新旧用的newer

        this.user = user;
    }

    public bool IsSystem {
        get {
            // Compares the sender id against a fixed constant; no other field decides whether a
            // mail is system mail.
            return user.UserId == 999999999;
        }
    }

    public int AttachNum {
        get {
            return attachNum;
        }
    }

    public string Title {
        get {
            return title;
        }
    }

    public string Content {
        get {
            return content;
        }
    }

    public AttachType AttachType {
        get {
            return attachType;
        }
    }
}

public class MessageTable : ListDataTable {
    /// <summary>
    /// Order remembered by Sort and reused by Resort. It starts as Login, so fresh data sorts by
    /// time difference until Sort is called.
    /// </summary>
    private MonsterOrder monsterOrder = MonsterOrder.Login;

    public MessageTable() {

    }

    public override void UpdateWithDictionary(IDictionary json) {
        base.UpdateWithDictionary(json);
        if (json == null)
            return;

        // The list is rebuilt from scratch on each response. Mails are added before friend
        // requests, but the final Resort decides the display order, not this insertion order.
        items.Clear();
        // 系统邮件添加
        IList mails = (IList)json["mails"];
        if (mails != null && mails.Count > 0) {
            for (int i = 0, len = mails.Count; i < len; i++) {
                IDictionary item = (IDictionary)mails[i];
                MailItem mailItem = new MailItem(item);
                items.Add(mailItem);
            }
        }
        // 邮件结束
        IList requests = (IList)json["friend_requests"];
        if (requests != null && requests.Count > 0) {
            for (int i = 0, len = requests.Count; i < len; i++) {
                IDictionary item = (IDictionary)requests[i];
                FriendRequestItem requestItem = new FriendRequestItem(item);
                items.Add(requestItem);
            }
        }

        // Marks the data fresh, then applies the remembered order, so a refresh keeps the order
        // the user last picked.
        expired = false;
        Resort();
    }

    public override IEnumerator Update(DateTime updateTime, IRequestDelegate requestDelegate) {
        base.Update(updateTime, requestDelegate);

        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        MessageRequest request = MessageRequest.Request(loginUser);
        // The timestamp is recorded when the request is sent, not when a response arrives. The
        // enumerator from SendRequest is returned for the caller to run.
        lastUpdateDateTime = updateTime;
        return client.SendRequest(request, requestDelegate);
    }

    public override IEnumerator Update(DateTime updateTime) {
        // Passes the table itself as the request delegate.
        return Update(updateTime, this);
    }


    public void Resort() {
        // Sorts with the stored order and does not change it.
        items.Sort(new FriendComparer(monsterOrder));
    }

    /// <summary>
    /// Sorts first, then stores the order so that later Resort calls repeat it.
    /// </summary>
    public void Sort(MonsterOrder monsterOrder) {
        items.Sort(new FriendComparer(monsterOrder));
        this.monsterOrder = monsterOrder;
    }

    class FriendComparer : IComparer<Item> {
        private MonsterOrder monsterOrder;

        public FriendComparer(MonsterOrder monsterOrder) {
            this.monsterOrder = monsterOrder;
        }

        /// <summary>
        /// Every item must be a UserItem whose User has a leader monster, or the cast or the field
        /// access fails. Orders that return -1 when the first value is larger put bigger values
        /// first. ElementProperty and Login sort ascending, and Favorite and Newer put true first.
        /// Example: under DamagePoint, BaseDp 300 against 200 returns -1, placing the 300 monster
        /// ahead.
        /// </summary>
        public int Compare(Item o1, Item o2) {
            UserItem item1 = (UserItem)o1;
            UserItem item2 = (UserItem)o2;
            Monster mon1 = item1.User.LeaderMonster;
            Monster mon2 = item2.User.LeaderMonster;
            switch (monsterOrder) {
            case MonsterOrder.ElementProperty:
                if (mon1.MonsterClass.MainEp != mon2.MonsterClass.MainEp) {
                    return ((int)mon1.MonsterClass.MainEp > (int)mon2.MonsterClass.MainEp) ? 1 : -1;
                }
                break;
            case MonsterOrder.DamagePoint:
                if (mon1.BaseDp != mon2.BaseDp) {
                    return (mon1.BaseDp > mon2.BaseDp) ? -1 : 1;
                }
                break;
            case MonsterOrder.HealthPoint:
                if (mon1.BaseHp != mon2.BaseHp) {
                    return (mon1.BaseHp > mon2.BaseHp) ? -1 : 1;
                }
                break;
            case MonsterOrder.RecoverPoint:
                if (mon1.BaseRp != mon2.BaseRp) {
                    return (mon1.BaseRp > mon2.BaseRp) ? -1 : 1;
                }
                break;
            case MonsterOrder.Favorite:
                if (mon1.Fav != mon2.Fav) {
                    return (mon1.Fav) ? -1 : 1;
                }
                break;
            case MonsterOrder.PlusCount:
                if (mon1.TotalPlus != mon2.TotalPlus) {
                    return (mon1.TotalPlus > mon2.TotalPlus) ? -1 : 1;
                }
                break;
            case MonsterOrder.Newer:
                if (mon1.Newer != mon2.Newer) {
                    return (mon1.Newer) ? -1 : 1;
                }
                break;

            case MonsterOrder.Login:
                // A smaller TimeDiff sorts first; for example, 10 against 60 returns -1.
                if (item1.TimeDiff != item2.TimeDiff) {
                    return (item1.TimeDiff > item2.TimeDiff) ? 1 : -1;
                }
                break;
            default:
                // Any order not listed above falls back to higher rank first.
                if (mon1.Rank != mon2.Rank) {
                    return (mon1.Rank > mon2.Rank) ? -1 : 1;
                }
                break;
            }
            // Ties fall back to higher monster id first; equal ids give 0.
            return mon1.MonsterId == mon2.MonsterId ? 0 : ((mon1.MonsterId > mon2.MonsterId) ? -1 : 1);
        }
    }
}
