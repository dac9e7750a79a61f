/*
 * Holds the aid list. Update sends an AidRequest, and UpdateWithDictionary refills the inherited
 * items list from the reply, creating one AidItem per pipe-separated string. Callers read Items,
 * which returns tmpItems rather than the full list: a selection of every friend plus at most three
 * randomly picked strangers, built lazily by RefreshStranger. That selection is kept sorted by
 * FriendComparer using the stored monsterOrder, which starts as Favorite and changes only through
 * Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AidTable : ListDataTable
{
    private List<Item> tmpItems = new List<Item>();
    private MonsterOrder monsterOrder = global::MonsterOrder.Favorite;

    public override IEnumerator Update(DateTime updateTime)
    {
        return Update(updateTime, this);
    }

    public override IEnumerator Update(DateTime updateTime, IRequestDelegate requestDelegate)
    {
        base.Update(updateTime, requestDelegate);
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser user = LoginUser.Instance;
        AidRequest request = AidRequest.Request(user);
        // LastUpdateDateTime is set when the request is built, before any reply arrives;
        // UpdateWithDictionary sets it again when data comes in.
        LastUpdateDateTime = updateTime;
        Debug.Log(this + " update at " + lastUpdateDateTime + ".requestDelegate=" + requestDelegate);
        return client.SendRequest(request, requestDelegate);
    }

    public override void UpdateWithDictionary(IDictionary aidTableDic)
    {
        if (aidTableDic == null)
        {
            return;
        }
        Debug.Log("UpdateWithDictionary aidTableDic");

        items.Clear();

        // aid_expire_time becomes updateInterval, and expired is cleared only at the end, after
        // every item has been parsed.
        updateInterval = (int)((long)aidTableDic["aid_expire_time"]);

        IList aidItemDicList = (IList)aidTableDic["aid_items"];
        for (int i = 0, n = aidItemDicList.Count; i < n; i++)
        {
            // Each entry is cast to string and parsed by AidItem's pipe-separated constructor, not
            // by its dictionary one.
            string aidItemDic = (string)aidItemDicList[i];
            AidItem aidItem = new AidItem(aidItemDic);
            items.Add(aidItem);
        }

        LastUpdateDateTime = DateTime.Now;
        expired = false;
    }

    /// <summary>
    /// Every friend is kept and strangers are capped at three. With 2 friends and 5 strangers the
    /// selection holds 2 + 3 = 5 items; with 2 friends and 1 stranger it holds all 3. Every entry
    /// in items must be an AidItem, because the foreach casts each one.
    /// </summary>
    public void RefreshStranger()
    {
        tmpItems.Clear();
        IList<Item> allItems = items;
        List<Item> strangerItems = new List<Item>();
        foreach (AidItem aidItem in allItems)
        {
            if (aidItem.Friend)
            {
                tmpItems.Add(aidItem);
            }
            else
            {
                strangerItems.Add(aidItem);
            }
        }
        if (strangerItems.Count <= 3)
        {
            foreach (AidItem aidItem in strangerItems)
            {
                tmpItems.Add(aidItem);
            }
        }
        else
        {
            // Each pick removes the chosen stranger from the pool, so the three are distinct. A
            // new Random is created on each call.
            System.Random random = new System.Random();
            for (int i = 0; i < 3; i++)
            {
                int j = random.Next(strangerItems.Count);
                tmpItems.Add(strangerItems[j]);
                strangerItems.RemoveAt(j);
            }
        }
        Resort();
    }

    public List<Item> TmpItems
    {
        get { return tmpItems; }
    }

    override public IList<Item> Items
    {
        get
        {
            // The selection is rebuilt only when it is empty. Once filled it stays as it is until
            // RefreshStranger runs again, even after UpdateWithDictionary replaces items.
            if (tmpItems.Count <= 0)
            {
                RefreshStranger();
            }
            return tmpItems;
        }
    }

    public MonsterOrder MonsterOrder
    {
        get { return monsterOrder; }
    }

    public void Resort()
    {
        tmpItems.Sort(new FriendComparer(monsterOrder));
    }

    /// <summary>
    /// Sorts first and then stores the order, so later Resort calls reuse it.
    /// </summary>
    public void Sort(MonsterOrder monsterOrder)
    {
        tmpItems.Sort(new FriendComparer(monsterOrder));
        this.monsterOrder = monsterOrder;
    }

    private class FriendComparer : IComparer<Item>
    {
        private MonsterOrder monsterOrder;

        public FriendComparer(MonsterOrder monsterOrder)
        {
            this.monsterOrder = monsterOrder;
        }

        /// <summary>
        /// The chosen key decides first. Ties fall back to friends first, then a smaller TimeDiff
        /// first, then a higher MonsterId. The result is 0 only when all of these are equal.
        /// </summary>
        public int Compare(Item o1, Item o2)
        {
            AidItem a1 = (AidItem)o1;
            AidItem a2 = (AidItem)o2;

            Monster m1 = a1.User.LeaderMonster;
            Monster m2 = a2.User.LeaderMonster;


            // The chosen key is compared first. Only ElementProperty sorts ascending, putting the
            // lower MainEp first. The numeric keys put the larger value first, and the Friend,
            // Favorite and Newer flags put true first. Any order without its own case compares
            // leader Rank, higher first.
            switch (monsterOrder)
            {
                case global::MonsterOrder.Friend:
                    if (a1.Friend != a2.Friend)
                    {
                        return a1.Friend ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.ElementProperty:
                    if (m1.MonsterClass.MainEp != m2.MonsterClass.MainEp)
                    {
                        return m1.MonsterClass.MainEp > m2.MonsterClass.MainEp ? 1 : -1;
                    }
                    break;
                case global::MonsterOrder.DamagePoint:
                    if (m1.BaseDp != m2.BaseDp)
                    {
                        return m1.BaseDp > m2.BaseDp ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.HealthPoint:
                    if (m1.BaseHp != m2.BaseHp)
                    {
                        return m1.BaseHp > m2.BaseHp ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.RecoverPoint:
                    if (m1.BaseRp != m2.BaseRp)
                    {
                        return m1.BaseRp > m2.BaseRp ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.Favorite:
                    if (a1.Fav != a2.Fav)
                    {
                        return a1.Fav ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.PlusCount:
                    if (m1.TotalPlus != m2.TotalPlus)
                    {
                        return m1.TotalPlus > m2.TotalPlus ? -1 : 1;
                    }
                    break;
                case global::MonsterOrder.Newer:
                    if (m1.Newer != m2.Newer)
                    {
                        return m1.Newer ? -1 : 1;
                    }
                    break;
                default:
                    if (m1.Rank != m2.Rank)
                    {
                        return m1.Rank > m2.Rank ? -1 : 1;
                    }
                    break;
            }
            if (a1.Friend != a2.Friend)
            {
                return a1.Friend ? -1 : 1;
            }
            if (a1.TimeDiff != a2.TimeDiff)
            {
                return a1.TimeDiff > a2.TimeDiff ? 1 : -1;
            }
            return m1.MonsterId == m2.MonsterId ? 0 : (m1.MonsterId > m2.MonsterId ? -1 : 1);
        }
    }
}
