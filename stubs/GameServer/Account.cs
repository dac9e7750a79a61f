// The one in-memory account of the server stand-in (user, monsters, teams, friends, mails, stamina,
// coins, gems) and the plain rules that change it. A test may look at it through Server.Account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>Plain numbers of the stand-in's rules; not the game's real ones.</summary>
    public static class Rules
    {
        public const int StartGold = 10, StartCoin = 2000, StartBagSize = 30, StartMaxFriends = 20;
        public const int ExpandBagGold = 1, ExpandBagBy = 5, ExpandFriendGold = 1, ExpandFriendBy = 5;
        public const int ExpandTeamGold = 2, MaxTeams = 5;
        public const int RecoverStaminaGold = 1, ReviveGold = 1, StaminaRecoverInterval = 600;
        public const int LotteryGold = 5, LotteryAidPoint = 200;
        public const int FriendAidPoint = 10, StrangerAidPoint = 5;
        public const int MaxPlus = 99, MaxSkillRank = 10, MaxUserRank = 99;
        public const int SystemUserId = 999999999;

        public static int MaxStamina(int rank)
        {
            return 19 + rank;
        }

        public static int Cost(int rank)
        {
            return 18 + 2 * rank;
        }

        /// <summary>Total exp at a user rank: rank r needs 50 * r more to reach r + 1.</summary>
        public static int UserExpForRank(int rank)
        {
            return 25 * rank * (rank - 1);
        }

        public static int UserRankForExp(int totalExp)
        {
            int rank = 1;
            while (rank < MaxUserRank && totalExp >= UserExpForRank(rank + 1))
            {
                rank++;
            }
            return rank;
        }
    }

    public sealed class Account
    {
        /// <summary>0 until a player registers.</summary>
        public int UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>The plain token; the client holds it AES-encrypted.</summary>
        public string AccessToken { get; set; }
        public string BindId { get; set; }
        public int BindType { get; set; }
        public int Gender { get; set; }
        public string DeviceId { get; set; }
        public string DeviceToken { get; set; }
        public string InviteCode { get; set; }
        public string InvitedBy { get; set; }
        public int Ep { get; set; }
        public int Vip { get; set; }
        public int Rank { get; set; }
        public int TotalExp { get; set; }
        /// <summary>Gems (仙石).</summary>
        public int Gold { get; set; }
        public int Coin { get; set; }
        public int AidPoint { get; set; }
        /// <summary>Stamina as of StaminaTime; Refresh adds what has recovered since.</summary>
        public int Stamina { get; set; }
        public DateTime StaminaTime { get; set; }
        public int BagSize { get; set; }
        public int MaxFriends { get; set; }
        public List<OwnedMonster> Monsters { get; set; } = new List<OwnedMonster>();
        public int CurrentTeam { get; set; }
        /// <summary>Each team is five monster ids (0 for an empty slot); slot 0 is the leader.</summary>
        public List<int[]> Teams { get; set; } = new List<int[]>();
        public List<int> Friends { get; set; } = new List<int>();
        public List<int> FavFriends { get; set; } = new List<int>();
        /// <summary>Players who asked to be this account's friend.</summary>
        public List<int> FriendRequests { get; set; } = new List<int>();
        public List<Mail> Mails { get; set; } = new List<Mail>();
        public List<Mail> SentMails { get; set; } = new List<Mail>();
        public List<Gift> Gifts { get; set; } = new List<Gift>();
        /// <summary>The day (yyyyMMdd) a gift was last sent; one a day.</summary>
        public string GiftSentDay { get; set; }
        public List<int> ClearedSubstages { get; set; } = new List<int>();
        /// <summary>The day (yyyyMMdd) of the last login, and how many days in a row it has logged in.</summary>
        public string LoginDay { get; set; }
        public int LoginDays { get; set; }
        /// <summary>The battle prepared and not yet finished.</summary>
        public Battle Battle { get; set; }
        /// <summary>Trade numbers already paid out.</summary>
        public List<string> PaidTrades { get; set; } = new List<string>();
        public int LotteryCount { get; set; }
        public int LastMonsterId { get; set; }
        public int LastMailId { get; set; }
        public int LastGiftId { get; set; }
        public int LastBattleId { get; set; }

        public bool Registered
        {
            get { return UserId > 0; }
        }

        public int MaxStamina
        {
            get { return Rules.MaxStamina(Rank); }
        }

        public int Cost
        {
            get { return Rules.Cost(Rank); }
        }

        /// <summary>Clears everything for a newly registered user.</summary>
        public void Reset(int userId)
        {
            Account blank = new Account();
            foreach (var p in typeof(Account).GetProperties().Where(p => p.CanWrite))
            {
                p.SetValue(this, p.GetValue(blank));
            }
            UserId = userId;
            Rank = 1;
            Gold = Rules.StartGold;
            Coin = Rules.StartCoin;
            BagSize = Rules.StartBagSize;
            MaxFriends = Rules.StartMaxFriends;
            Stamina = MaxStamina;
            StaminaTime = DateTime.Now;
        }

        /// <summary>Adds what stamina has recovered by now, one point an interval, up to the maximum.</summary>
        public void RefreshStamina(DateTime now)
        {
            if (Stamina >= MaxStamina)
            {
                StaminaTime = now;
                return;
            }
            int points = (int)((now - StaminaTime).TotalSeconds / Rules.StaminaRecoverInterval);
            if (points <= 0)
            {
                return;
            }
            if (Stamina + points >= MaxStamina)
            {
                Stamina = MaxStamina;
                StaminaTime = now;
            }
            else
            {
                Stamina += points;
                StaminaTime = StaminaTime.AddSeconds(points * Rules.StaminaRecoverInterval);
            }
        }

        /// <summary>Spends stamina; leaving full starts the recovery clock.</summary>
        public void SpendStamina(int points, DateTime now)
        {
            if (Stamina >= MaxStamina)
            {
                StaminaTime = now;
            }
            Stamina -= points;
        }

        public OwnedMonster Monster(int monsterId)
        {
            return Monsters.FirstOrDefault(m => m.MonsterId == monsterId);
        }

        /// <summary>A new monster of a class at a rank (its exp the least that rank needs), put in the bag.</summary>
        public OwnedMonster AddMonster(MonsterClassInfo c, int rank)
        {
            rank = Math.Max(1, Math.Min(rank, c.MaxRank));
            OwnedMonster m = new OwnedMonster
            {
                MonsterId = ++LastMonsterId,
                ClassId = c.ClassId,
                Rank = rank,
                TotalExp = c.ExpForRank(rank),
                SkillRank = 1,
                Newer = true,
            };
            Monsters.Add(m);
            return m;
        }

        public bool InAnyTeam(int monsterId)
        {
            return monsterId > 0 && Teams.Any(t => t.Contains(monsterId));
        }

        public int UnreadCount
        {
            get { return Mails.Count(m => !m.Read) + FriendRequests.Count; }
        }
    }

    public sealed class OwnedMonster
    {
        public int MonsterId { get; set; }
        public int ClassId { get; set; }
        public int Rank { get; set; }
        public int TotalExp { get; set; }
        public int SkillRank { get; set; }
        public int HpPlus { get; set; }
        public int DpPlus { get; set; }
        public int RpPlus { get; set; }
        public bool Fav { get; set; }
        public bool Newer { get; set; }

        public int TotalPlus
        {
            get { return HpPlus + DpPlus + RpPlus; }
        }

        public OwnedMonster Copy()
        {
            return (OwnedMonster)MemberwiseClone();
        }
    }

    public sealed class Mail
    {
        public int MailId { get; set; }
        /// <summary>Rules.SystemUserId for the game's own mails.</summary>
        public int FromUserId { get; set; }
        public int ToUserId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>0 none, 1 gold, 2 aid points, 3 coin (the client's AttachType).</summary>
        public int AttachType { get; set; }
        public int AttachNum { get; set; }
        public bool Read { get; set; }
        public DateTime Time { get; set; }
    }

    public sealed class Gift
    {
        public int GiftId { get; set; }
        public int FromUserId { get; set; }
        public string Content { get; set; }
    }

    /// <summary>A prepared battle: what it was and what its enemies drop.</summary>
    public sealed class Battle
    {
        public int BattleId { get; set; }
        public int SubstageId { get; set; }
        public int AidUserId { get; set; }
        public List<Drop> Drops { get; set; } = new List<Drop>();
    }

    public sealed class Drop
    {
        public int ClassId { get; set; }
        public int Rank { get; set; }
        public int Coin { get; set; }
    }
}
