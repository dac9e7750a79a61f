// The server stand-in's answers, one route a uri, each the JSON that the client's Response class for
// that request parses, built from the account; and the forms in which the client reads a user, a
// monster, a team, a stage table, friends, aids and mails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
    public sealed partial class Server
    {
        private Dictionary<string, Func<Form, Dictionary<string, object>>> MapRoutes()
        {
            return new Dictionary<string, Func<Form, Dictionary<string, object>>>
            {
                ["/checker/check"] = Check,
                ["/checker/checkdevice"] = CheckDevice,
                ["/user/bindtest"] = BindTest,
                ["/user/register"] = Register,
                ["/user/login"] = Login,
                ["/user/invitecodevalidate"] = InviteCodeValidate,
                ["/user/bind"] = Bind,
                ["/user/rename"] = Rename,
                ["/user/recoverstamina"] = RecoverStamina,
                ["/user/expandteam"] = ExpandTeam,
                ["/user/expandfriend"] = ExpandFriend,
                ["/user/search"] = Search,
                ["/user/friends"] = UserFriends,
                ["/monster/bookmarks"] = f => ClassesReply(Catalogue.MonsterClassVersion, "monster_class_version", BookMarks()),
                ["/skill/classes"] = f => ClassesReply(Catalogue.SkillClassVersion, "skill_class_version", Catalogue.SkillClasses),
                ["/monster/enhance"] = f => Enhance(f, false),
                ["/monster/enhancereborn"] = f => Enhance(f, true),
                ["/monster/reborn"] = Reborn,
                ["/monster/sell"] = Sell,
                ["/monster/favorite"] = f => MonsterFlag(f, "fav"),
                ["/monster/newer"] = f => MonsterFlag(f, "newer"),
                ["/team/update"] = TeamUpdate,
                ["/bag/expand"] = BagExpand,
                ["/lottery/gold"] = f => Lottery(f, 2, "gold"),
                ["/lottery/aidpoint"] = f => Lottery(f, 1, "aidpoint"),
                ["/battle/prepare"] = BattlePrepare,
                ["/battle/finish"] = BattleFinish,
                ["/battle/revive"] = Revive,
                ["/aid/aids"] = f => With(User(f), "aid_table", AidTable()),
                ["/friend/friends"] = f => With(User(f), "friend_table", FriendTable()),
                ["/friend/requests"] = FriendRequests,
                ["/friend/request"] = f => FriendAction(f, "request"),
                ["/friend/accept"] = f => FriendAction(f, "accept"),
                ["/friend/decline"] = f => FriendAction(f, "decline"),
                ["/friend/remove"] = f => FriendAction(f, "remove"),
                ["/friend/fav"] = f => FriendAction(f, "fav"),
                ["/gift/send"] = GiftSend,
                ["/gift/recv"] = GiftRecv,
                ["/mail/messages"] = f => With(User(f), "message_table", MessageTable()),
                ["/mail/mails"] = f => With(User(f), "message_table", MessageTable()),
                ["/mail/read"] = MailRead,
                ["/mail/remove"] = MailRemove,
                ["/mail/send"] = MailSend,
                ["/iap/products"] = Products,
                ["/iap/buy"] = f => Buy(f, f.Str("trade_no")),
                ["/iap/receipt"] = f => Buy(f, f.Str("receipt")),
                ["/iap/message"] = PayMessage,
                ["/push/addtoken"] = AddToken,
            };
        }

        // ---- sign-in ----

        private Dictionary<string, object> Check(Form f)
        {
            Dictionary<string, object> r = Ok();
            r["game_serv_url"] = BaseUrl;
            r["monster_class_version"] = Catalogue.MonsterClassVersion;
            r["skill_class_version"] = Catalogue.SkillClassVersion;
            r["timeout_threshold"] = 30;
            r["runtime_flag"] = RuntimeFlag;
            r["apple_app_store_open"] = Catalogue.AppleAppStoreOpen;
            return r;
        }

        /// <summary>The account registered from this device, if any.</summary>
        private Dictionary<string, object> CheckDevice(Form f)
        {
            Dictionary<string, object> r = Ok();
            if (Account.Registered && Account.DeviceId == f.Str("device_id"))
            {
                r["user_id"] = Account.UserId;
                r["access_token"] = Encrypt(Account.AccessToken);
            }
            return r;
        }

        /// <summary>Bound: the account's id and token; not bound: success without them.</summary>
        private Dictionary<string, object> BindTest(Form f)
        {
            Dictionary<string, object> r = Ok();
            if (Account.Registered && f.Has("bind_id") && Account.BindId == f.Str("bind_id"))
            {
                r["user_id"] = Account.UserId;
                r["access_token"] = Encrypt(Account.AccessToken);
            }
            return r;
        }

        /// <summary>A new account (replacing the one before) with the chosen starting monster.</summary>
        private Dictionary<string, object> Register(Form f)
        {
            string name = f.Str("user_name").Trim();
            if (name.Length == 0)
            {
                throw Refuse("empty user_name", "昵称不能为空。");
            }
            MonsterClassInfo starter = Catalogue.Class(f.Int("monster_class_id"));
            if (starter == null || !Catalogue.Starters.Contains(starter.ClassId))
            {
                throw Refuse("monster_class_id is not a starter", "请选择初始宠物。");
            }
            string invite = f.Str("invite_code");
            if (invite.Length > 0 && !InviteCodeKnown(invite))
            {
                throw Refuse("unknown invite_code", "邀请码无效。");
            }
            Account a = Account;
            a.Reset(Math.Max(a.UserId, 10000) + 1);
            a.UserName = name;
            a.AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            a.InviteCode = InviteCodeOf(a.UserId);
            a.InvitedBy = invite.Length > 0 ? invite : null;
            a.BindId = f.Has("bind_id") ? f.Str("bind_id") : null;
            a.BindType = f.Int("bind_type");
            a.Gender = f.Int("gender");
            a.DeviceId = f.Str("device_unique_identifier");
            a.Ep = starter.MainEp;
            OwnedMonster m = a.AddMonster(starter, 1);
            a.Teams.Add(new[] { m.MonsterId, 0, 0, 0, 0 });
            foreach (int[] held in Catalogue.StartBag)
            {
                a.AddMonster(Catalogue.Class(held[0]), held[1]);
            }
            foreach (PlayerInfo p in Catalogue.Players)
            {
                if (p.Friend > 0)
                {
                    a.Friends.Add(p.UserId);
                }
                if (p.RequestsFriend > 0)
                {
                    a.FriendRequests.Add(p.UserId);
                }
                if (!string.IsNullOrEmpty(p.Mail))
                {
                    a.Mails.Add(new Mail
                    {
                        MailId = ++a.LastMailId, FromUserId = p.UserId, ToUserId = a.UserId, Title = p.UserName, Content = p.Mail, Time = DateTime.Now,
                    });
                }
                if (p.Gift > 0)
                {
                    a.Gifts.Add(new Gift { GiftId = ++a.LastGiftId, FromUserId = p.UserId, Content = p.UserName + "送给你一份礼物。" });
                }
            }
            MailInfo w = Catalogue.WelcomeMail;
            a.Mails.Add(new Mail
            {
                MailId = ++a.LastMailId, FromUserId = Rules.SystemUserId, ToUserId = a.UserId, Title = w.Title,
                Content = w.Content, AttachType = w.AttachType, AttachNum = w.AttachNum, Time = DateTime.Now,
            });
            Dictionary<string, object> r = Ok();
            r["user_id"] = a.UserId;
            r["access_token"] = Encrypt(a.AccessToken);
            r["invite_weibo_text"] = InviteText(a);
            r["bind_type"] = a.BindType;
            return r;
        }

        private Dictionary<string, object> Login(Form f)
        {
            Account a = User(f);
            a.RefreshStamina(DateTime.Now);
            Dictionary<string, object> r = Ok();
            if (a.LoginDay != Today)
            {
                // The first login of a day: coins for the days in a row, and the friend points of
                // the friends who took this player's leader along the day before.
                a.LoginDays = a.LoginDay == DateTime.Now.AddDays(-1).ToString("yyyyMMdd") ? a.LoginDays + 1 : 1;
                a.LoginDay = Today;
                int coin = 100 * Math.Min(a.LoginDays, 5);
                a.Coin += coin;
                r["bonus_text"] = "连续登陆第" + a.LoginDays + "天，获得" + coin + "金币。";
                if (a.Friends.Count > 0)
                {
                    int points = 5 * a.Friends.Count;
                    a.AidPoint += points;
                    r["aid_data"] = new Dictionary<string, object> { ["aid_text"] = a.Friends.Count + "位好友带着你的队长出战，你获得" + points + "友情点。" };
                }
            }
            r["user"] = UserDict(a, true);
            r["message_num"] = a.UnreadCount;
            r["gift_send"] = a.GiftSentDay == Today ? 0 : 1;
            r["is_user_guide_open"] = 0;
            r["bind_type"] = a.BindType;
            r["news"] = Catalogue.News;
            if (a.Gifts.Count > 0)
            {
                r["gift"] = GiftStr(a.Gifts[0]);
            }
            r["invite_text"] = InviteText(a);
            r["invite_weibo_text"] = InviteText(a);
            return r;
        }

        /// <summary>Success echoing the code when some player has it.</summary>
        private Dictionary<string, object> InviteCodeValidate(Form f)
        {
            string code = f.Str("invite_code").Trim();
            if (!InviteCodeKnown(code))
            {
                throw Refuse("unknown invite_code", "邀请码无效，请仔细核对您的邀请码。");
            }
            return With(Ok(), "invite_code", code);
        }

        private Dictionary<string, object> Bind(Form f)
        {
            Account a = User(f);
            a.BindId = f.Str("bind_id");
            a.BindType = f.Int("bind_type");
            if (f.Has("gender"))
            {
                a.Gender = f.Int("gender");
            }
            Dictionary<string, object> r = Ok();
            r["invite_weibo_text"] = InviteText(a);
            r["bind_type"] = a.BindType;
            return r;
        }

        private Dictionary<string, object> ClassesReply(int version, string versionKey, List<string> records)
        {
            Dictionary<string, object> r = Ok();
            r[versionKey] = version;
            r["classes"] = records;
            return r;
        }

        /// <summary>The catalogue's class records with the account's have_status: 4 for a class it holds, 2
        /// for one it has seen (an enemy of a cleared substage, another player's leader in the aid list),
        /// 1 for the rest.</summary>
        private List<string> BookMarks()
        {
            Account a = Account;
            int statusField = Array.IndexOf(Catalogue.MonsterClassFields.Split('|'), "have_status");
            HashSet<int> seen = new HashSet<int>(Catalogue.Players.Select(p => p.LeaderClassId));
            foreach (StageInfo stage in Catalogue.Stages)
            {
                foreach (SubstageInfo sub in stage.Substages.Where(x => a.ClearedSubstages.Contains(x.StageId)))
                {
                    seen.UnionWith(sub.Enemies);
                }
            }
            return Catalogue.MonsterClasses.Select(record =>
            {
                string[] values = record.Split('|');
                int classId = int.Parse(values[0]);
                values[statusField] = a.Monsters.Any(m => m.ClassId == classId) ? "4" : seen.Contains(classId) ? "2" : "1";
                return string.Join("|", values);
            }).ToList();
        }

        // ---- the user ----

        private Dictionary<string, object> Rename(Form f)
        {
            Account a = User(f);
            string name = f.Str("user_name").Trim();
            if (name.Length == 0)
            {
                throw Refuse("empty user_name", "昵称不能为空。");
            }
            a.UserName = name;
            return With(Ok(), "new_user_name", name);
        }

        private Dictionary<string, object> RecoverStamina(Form f)
        {
            Account a = User(f);
            a.RefreshStamina(DateTime.Now);
            if (a.Stamina >= a.MaxStamina)
            {
                throw Refuse("stamina is full", "体力已满。");
            }
            Pay(a, Rules.RecoverStaminaGold);
            a.Stamina = a.MaxStamina;
            a.StaminaTime = DateTime.Now;
            Dictionary<string, object> r = Ok();
            r["current_stamina"] = a.Stamina;
            r["gold_balance"] = a.Gold;
            return r;
        }

        /// <summary>One more team, led by the current leader.</summary>
        private Dictionary<string, object> ExpandTeam(Form f)
        {
            Account a = User(f);
            if (a.Teams.Count >= Rules.MaxTeams)
            {
                throw Refuse("team count at the top", "阵容数量已达上限。");
            }
            Pay(a, Rules.ExpandTeamGold);
            a.Teams.Add(new[] { a.Teams[a.CurrentTeam][0], 0, 0, 0, 0 });
            Dictionary<string, object> r = Ok();
            r["gold_balance"] = a.Gold;
            r["teams_str"] = TeamsStr(a);
            return r;
        }

        private Dictionary<string, object> ExpandFriend(Form f)
        {
            Account a = User(f);
            Pay(a, Rules.ExpandFriendGold);
            a.MaxFriends += Rules.ExpandFriendBy;
            Dictionary<string, object> r = Ok();
            r["max_friends"] = a.MaxFriends;
            r["gold_balance"] = a.Gold;
            return r;
        }

        private Dictionary<string, object> BagExpand(Form f)
        {
            Account a = User(f);
            Pay(a, Rules.ExpandBagGold);
            a.BagSize += Rules.ExpandBagBy;
            Dictionary<string, object> r = Ok();
            r["gold_balance"] = a.Gold;
            r["new_bag_size"] = a.BagSize;
            return r;
        }

        /// <summary>Another player (or this one) by id.</summary>
        private Dictionary<string, object> Search(Form f)
        {
            Account a = User(f);
            int id = f.Int("s_user_id");
            Dictionary<string, object> s;
            if (id == a.UserId)
            {
                s = UserDict(a, false);
                s["time_diff"] = 0;
                s["leader_monster"] = MonsterDict(a.Monster(a.Teams[a.CurrentTeam][0]));
            }
            else
            {
                PlayerInfo p = Catalogue.Player(id);
                if (p == null)
                {
                    throw Refuse("no user " + id, "该玩家不存在。");
                }
                s = PlayerDict(p);
            }
            return With(Ok(), "s_user", s);
        }

        private Dictionary<string, object> UserFriends(Form f)
        {
            Account a = User(f);
            return With(Ok(), "friends", a.Friends.Select(id => (object)PlayerDict(Catalogue.Player(id))).ToList());
        }

        // ---- monsters and teams ----

        /// <summary>Feeds materials to a monster: exp, plus points and skill rank from them; with
        /// toClass, the monster also turns into the class its recipe for these materials names.</summary>
        private Dictionary<string, object> Enhance(Form f, bool toClass)
        {
            Account a = User(f);
            OwnedMonster m = OwnMonster(a, f.Int("monster_id"));
            List<OwnedMonster> mats = Materials(a, m, f.Ids("materials_str"));
            if (mats.Count == 0)
            {
                throw Refuse("no materials", "请选择强化素材。");
            }
            MonsterClassInfo c = Catalogue.Class(m.ClassId);
            int coin = mats.Sum(x => 100 * m.Rank + 1000 * x.TotalPlus);
            if (a.Coin < coin)
            {
                throw Refuse("not enough coin", "金币不足。");
            }
            MonsterClassInfo target = c;
            if (toClass)
            {
                List<int> have = mats.Select(x => x.ClassId).OrderBy(x => x).ToList();
                var recipe = c.EnhanceTargets.FirstOrDefault(t => t.Materials.OrderBy(x => x).SequenceEqual(have));
                if (recipe.Materials == null)
                {
                    throw Refuse("materials match no recipe", "素材不符合进化条件。");
                }
                target = Catalogue.Class(recipe.Target);
            }
            int exp = 0;
            foreach (OwnedMonster x in mats)
            {
                MonsterClassInfo xc = Catalogue.Class(x.ClassId);
                if (xc.Ep == 0)
                {
                    continue;
                }
                int e = xc.MaterialExp * x.Rank;
                exp += (c.MainEp & xc.MainEp) > 0 ? e * 150 / 100 : e;
            }
            OwnedMonster old = m.Copy();
            m.ClassId = target.ClassId;
            m.HpPlus = Math.Min(Rules.MaxPlus, m.HpPlus + mats.Sum(x => x.HpPlus));
            m.DpPlus = Math.Min(Rules.MaxPlus, m.DpPlus + mats.Sum(x => x.DpPlus));
            m.RpPlus = Math.Min(Rules.MaxPlus, m.RpPlus + mats.Sum(x => x.RpPlus));
            m.SkillRank = Math.Min(Rules.MaxSkillRank, m.SkillRank + mats.Count(x => x.ClassId == old.ClassId));
            // The rank climbs from where it stands, as the client's AddExp does, and the capped exp is the top rank.
            m.TotalExp = Math.Min(target.ExpForRank(target.MaxRank), m.TotalExp + exp);
            m.Rank = m.TotalExp == target.ExpForRank(target.MaxRank) ? target.MaxRank : Math.Max(old.Rank, target.RankForExp(m.TotalExp));
            a.Coin -= coin;
            a.Monsters.RemoveAll(mats.Contains);

            List<Dictionary<string, object>> steps = RankSteps(target.ExpForRank, target.MaxRank, old.Rank, old.TotalExp, m.Rank, m.TotalExp);
            for (int i = 0; i < steps.Count; i++)
            {
                // What the step's rank-up adds (the client shows "+N" for each step), and the plus points once.
                int r0 = (int)steps[i]["rank_0"], r1 = (int)steps[i]["rank_1"];
                steps[i]["delta_hp"] = target.Hp(r1) - target.Hp(r0) + (i == 0 ? m.HpPlus - old.HpPlus : 0);
                steps[i]["delta_dp"] = target.Dp(r1) - target.Dp(r0) + (i == 0 ? m.DpPlus - old.DpPlus : 0);
                steps[i]["delta_rp"] = i == 0 ? m.RpPlus - old.RpPlus : 0;
                steps[i]["delta_skill_rank"] = i == 0 ? m.SkillRank - old.SkillRank : 0;
            }
            Dictionary<string, object> result = new Dictionary<string, object>
            {
                ["success_type"] = 1,
                ["delta_exp"] = m.TotalExp - old.TotalExp,
                ["delta_hp_plus"] = m.HpPlus - old.HpPlus,
                ["delta_dp_plus"] = m.DpPlus - old.DpPlus,
                ["delta_rp_plus"] = m.RpPlus - old.RpPlus,
                ["delta_coin"] = -coin,
                ["delta_rank"] = m.Rank - old.Rank,
                ["delta_skill_rank"] = m.SkillRank - old.SkillRank,
                ["coin_balance"] = a.Coin,
                ["materials_str"] = string.Join(",", mats.Select(x => x.MonsterId)),
                ["enhance_data"] = new Dictionary<string, object> { ["enhance_ranks"] = steps },
                ["old_monster"] = MonsterDict(old),
                ["new_monster"] = MonsterDict(m),
            };
            return With(Ok(), "result", result);
        }

        /// <summary>A top-rank monster with its reborn materials becomes its reborn class at rank 1.</summary>
        private Dictionary<string, object> Reborn(Form f)
        {
            Account a = User(f);
            OwnedMonster m = OwnMonster(a, f.Int("monster_id"));
            MonsterClassInfo c = Catalogue.Class(m.ClassId);
            MonsterClassInfo target = Catalogue.Class(c.RebornClassId);
            if (target == null)
            {
                throw Refuse("class cannot be reborn", "该宠物不能转生。");
            }
            if (m.Rank < c.MaxRank)
            {
                throw Refuse("rank below the top", "宠物等级未满，不能转生。");
            }
            List<OwnedMonster> mats = Materials(a, m, f.Ids("materials_str"));
            if (!mats.Select(x => x.ClassId).OrderBy(x => x).SequenceEqual(c.RebornMaterials.OrderBy(x => x)))
            {
                throw Refuse("materials are not the reborn materials", "转生素材不足。");
            }
            int coin = 500 * m.Rank;
            if (a.Coin < coin)
            {
                throw Refuse("not enough coin", "金币不足。");
            }
            OwnedMonster old = m.Copy();
            m.ClassId = target.ClassId;
            m.Rank = 1;
            m.TotalExp = 0;
            a.Coin -= coin;
            a.Monsters.RemoveAll(mats.Contains);
            Dictionary<string, object> r = Ok();
            r["materials_str"] = string.Join(",", mats.Select(x => x.MonsterId));
            r["new_monster"] = MonsterDict(m);
            r["old_monster"] = MonsterDict(old);
            r["coin_balance"] = a.Coin;
            return r;
        }

        /// <summary>Monsters out of every team sell for rank * class price + 10000 a plus point.</summary>
        private Dictionary<string, object> Sell(Form f)
        {
            Account a = User(f);
            List<int> ids = f.Ids("monsters_str");
            if (ids.Count == 0)
            {
                throw Refuse("nothing to sell", "请选择要出售的宠物。");
            }
            List<OwnedMonster> sold = new List<OwnedMonster>();
            foreach (int id in ids)
            {
                OwnedMonster m = OwnMonster(a, id);
                if (a.InAnyTeam(id))
                {
                    throw Refuse("monster " + id + " is in a team", "队伍中的宠物不能出售。");
                }
                sold.Add(m);
            }
            int earned = sold.Sum(m => m.Rank * Catalogue.Class(m.ClassId).Price + m.TotalPlus * 10000);
            a.Coin += earned;
            a.Monsters.RemoveAll(sold.Contains);
            Dictionary<string, object> r = Ok();
            r["monsters_str"] = string.Join(",", sold.Select(m => m.MonsterId));
            r["coin_earned"] = earned;
            r["coin_balance"] = a.Coin;
            return r;
        }

        private Dictionary<string, object> MonsterFlag(Form f, string flag)
        {
            Account a = User(f);
            OwnedMonster m = OwnMonster(a, f.Int("monster_id"));
            if (flag == "fav")
            {
                m.Fav = f.Int("fav") > 0;
            }
            else
            {
                m.Newer = f.Int("newer") > 0;
            }
            return Ok();
        }

        /// <summary>teams_str "cur,count,a:b:c:d:e;..." for all teams, or members_str "0:a;1:b;..." for
        /// the current one; every member in the bag, a leader in each team, within the user's cost.</summary>
        private Dictionary<string, object> TeamUpdate(Form f)
        {
            Account a = User(f);
            List<int[]> teams = a.Teams.Select(t => (int[])t.Clone()).ToList();
            int current = a.CurrentTeam;
            try
            {
                if (f.Has("teams_str"))
                {
                    string[] parts = f.Str("teams_str").Split(',');
                    current = int.Parse(parts[0]);
                    int count = int.Parse(parts[1]);
                    string[] each = parts[2].Split(';');
                    if (count != teams.Count || each.Length != count)
                    {
                        throw Refuse("team count differs", "阵容数据有误。");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        teams[i] = each[i].Split(':').Select(int.Parse).ToArray();
                    }
                }
                else
                {
                    foreach (string slot in f.Str("members_str").Split(';', StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] kv = slot.Split(':');
                        teams[current][int.Parse(kv[0])] = int.Parse(kv[1]);
                    }
                }
            }
            catch (Exception e) when (!(e is Refusal))
            {
                throw Refuse("bad team data", "阵容数据有误。");
            }
            if (current < 0 || current >= teams.Count)
            {
                throw Refuse("bad current team", "阵容数据有误。");
            }
            foreach (int[] t in teams)
            {
                if (t.Length != 5 || t[0] <= 0 || t.Any(id => id > 0 && a.Monster(id) == null))
                {
                    throw Refuse("a member is not in the bag", "阵容数据有误。");
                }
                if (t.Where(id => id > 0).Sum(id => Catalogue.Class(a.Monster(id).ClassId).Cost) > a.Cost)
                {
                    throw Refuse("team cost over the user's cost", "统御力不足。");
                }
            }
            a.Teams = teams;
            a.CurrentTeam = current;
            return Ok();
        }

        /// <summary>Draws in turn from the lottery's pool in catalogue.json.</summary>
        private Dictionary<string, object> Lottery(Form f, int type, string pool)
        {
            Account a = User(f);
            int n = Math.Max(1, f.Int("lottery_num", 1));
            int price = n * (type == 2 ? Rules.LotteryGold : Rules.LotteryAidPoint);
            int balance = type == 2 ? a.Gold : a.AidPoint;
            if (balance < price)
            {
                throw Refuse("balance below the price", type == 2 ? "仙石不足。" : "援助点不足。");
            }
            if (a.Monsters.Count + n > a.BagSize)
            {
                throw new Refusal(BagSizeOverflow, "bag full", "背包已满，请扩充背包或出售宠物。");
            }
            if (type == 2)
            {
                a.Gold -= price;
            }
            else
            {
                a.AidPoint -= price;
            }
            List<int> classes = Catalogue.Lottery[pool];
            List<object> drawn = new List<object>();
            for (int i = 0; i < n; i++)
            {
                drawn.Add(MonsterDict(a.AddMonster(Catalogue.Class(classes[a.LotteryCount++ % classes.Count]), 1)));
            }
            Dictionary<string, object> r = Ok();
            r["lottery_type"] = type;
            r[type == 2 ? "gold_balance" : "aid_point_balance"] = balance - price;
            r[type == 2 ? "gold_spend" : "aid_point_spend"] = price;
            if (n > 1)
            {
                r["monster_arr"] = drawn;
            }
            else
            {
                r["monster"] = drawn[0];
            }
            return r;
        }

        // ---- battles ----

        /// <summary>Charges the stamina and lays out the waves: total_turn waves of one to three
        /// enemies from the substage's list; each wave's first enemy drops its own class.</summary>
        private Dictionary<string, object> BattlePrepare(Form f)
        {
            Account a = User(f);
            DateTime now = DateTime.Now;
            (StageInfo stage, SubstageInfo sub) = Catalogue.Substage(f.Int("substage_id"));
            if (sub == null || !SubstageOpen(a, sub.StageId))
            {
                throw Refuse("substage not open", "该关卡尚未开启。");
            }
            if (a.Monsters.Count >= a.BagSize)
            {
                throw new Refusal(BagSizeOverflow, "bag full", "背包已满，请扩充背包或出售宠物。");
            }
            int aidUser = f.Int("aid_user_id");
            if (aidUser > 0 && Catalogue.Player(aidUser) == null)
            {
                throw Refuse("no aid user " + aidUser, "援助玩家不存在。");
            }
            a.RefreshStamina(now);
            if (a.Stamina < sub.StaminaCost)
            {
                throw new Refusal(StaminaError, "not enough stamina", "体力不足。")
                {
                    Extra = new Dictionary<string, object> { ["current_stamina"] = a.Stamina },
                };
            }
            a.SpendStamina(sub.StaminaCost, now);
            Battle b = new Battle { BattleId = ++a.LastBattleId, SubstageId = sub.StageId, AidUserId = aidUser };
            List<object> turns = new List<object>();
            for (int w = 0; w < sub.TotalTurn; w++)
            {
                List<object> enemies = new List<object>();
                int count = 1 + w % 3;
                for (int j = 0; j < count; j++)
                {
                    MonsterClassInfo c = Catalogue.Class(sub.Enemies[(w + j) % sub.Enemies.Count]);
                    int rank = Math.Min(sub.EnemyRank, c.MaxRank);
                    bool last = w == sub.TotalTurn - 1;
                    Drop d = new Drop { ClassId = j == 0 ? c.ClassId : 0, Rank = 1, Coin = 10 * sub.EnemyRank };
                    b.Drops.Add(d);
                    enemies.Add(new Dictionary<string, object>
                    {
                        ["drop_class_id"] = d.ClassId,
                        ["drop_rank"] = d.ClassId > 0 ? d.Rank : 0,
                        ["drop_coin"] = d.Coin,
                        ["drop_coinbox_coin"] = 0,
                        ["drop_hp_plus"] = 0,
                        ["drop_dp_plus"] = 0,
                        ["drop_rp_plus"] = 0,
                        ["stage_monster"] = new Dictionary<string, object>
                        {
                            ["class_id"] = c.ClassId,
                            ["hp"] = c.Hp(rank) * (last ? 2 : 1),
                            ["dp"] = c.Dp(rank),
                            ["sp"] = 5 * rank,
                            ["cd"] = 2 + j % 2,
                            ["current_cd"] = 2 + j % 2,
                            ["skill_class_id"] = sub.EnemySkills == null ? "" : string.Join(",", sub.EnemySkills),
                        },
                    });
                }
                turns.Add(new Dictionary<string, object>
                {
                    ["position_holder"] = new Dictionary<string, object> { ["position_instances"] = enemies },
                });
            }
            a.Battle = b;
            bool clear = a.ClearedSubstages.Contains(sub.StageId);
            Dictionary<string, object> r = Ok();
            r["substage"] = new Dictionary<string, object>
            {
                ["stage_id"] = sub.StageId,
                ["class_name"] = sub.ClassName,
                ["clear"] = clear ? 1 : 0,
                ["newer"] = clear ? 0 : 1,
                ["type"] = stage.Type,
                ["total_turn"] = sub.TotalTurn,
                ["stamina_cost"] = sub.StaminaCost,
                ["bg"] = sub.Bg,
                ["ball_type"] = stage.BallType,
            };
            r["turns"] = turns;
            r["battle_id"] = b.BattleId;
            r["stage_table"] = StageTable(a);
            r["aid_table"] = AidTable();
            r["current_stamina"] = a.Stamina;
            return r;
        }

        /// <summary>A clear gives the substage's exp and coin, every drop of the battle, aid points
        /// for the aid used, and opens the next substage; a fail gives nothing.</summary>
        private Dictionary<string, object> BattleFinish(Form f)
        {
            Account a = User(f);
            Battle b = a.Battle;
            if (b == null || b.BattleId != f.Int("battle_id"))
            {
                throw Refuse("no such battle", "战斗已失效。");
            }
            a.Battle = null;
            Dictionary<string, object> r = Ok();
            if (f.Int("result") == 2)
            {
                r["result"] = 2;
                return r;
            }
            SubstageInfo sub = Catalogue.Substage(b.SubstageId).Item2;
            if (!a.ClearedSubstages.Contains(sub.StageId))
            {
                a.ClearedSubstages.Add(sub.StageId);
            }
            int rank0 = a.Rank, exp0 = a.TotalExp, stamina0 = a.MaxStamina, cost0 = a.Cost;
            a.TotalExp += sub.Exp;
            a.Rank = Rules.UserRankForExp(a.TotalExp);
            if (a.Rank > rank0)
            {
                a.Stamina = a.MaxStamina;
                a.StaminaTime = DateTime.Now;
            }
            int coin = sub.Coin + b.Drops.Sum(d => d.Coin);
            a.Coin += coin;
            List<object> dropped = new List<object>();
            foreach (Drop d in b.Drops.Where(d => d.ClassId > 0))
            {
                dropped.Add(MonsterDict(a.AddMonster(Catalogue.Class(d.ClassId), d.Rank)));
            }
            int aidPoints = b.AidUserId <= 0 ? 0 : a.Friends.Contains(b.AidUserId) ? Rules.FriendAidPoint : Rules.StrangerAidPoint;
            a.AidPoint += aidPoints;
            r["result"] = 1;
            r["new_user"] = UserDict(a, false);
            r["delta_rank"] = a.Rank - rank0;
            r["stage_table"] = StageTable(a);
            r["aid_table"] = AidTable();
            r["drop_monsters"] = dropped;
            r["upgrade_data"] = new Dictionary<string, object>
            {
                ["upgrade_ranks"] = RankSteps(Rules.UserExpForRank, Rules.MaxUserRank, rank0, exp0, a.Rank, a.TotalExp),
            };
            r["delta_gold"] = 0;
            r["total_delta_exp"] = sub.Exp;
            r["total_drop_coin"] = coin;
            r["aid_point_balance"] = a.AidPoint;
            r["delta_aid_point"] = aidPoints;
            r["delta_cost"] = a.Cost - cost0;
            r["delta_max_stamina"] = a.MaxStamina - stamina0;
            return r;
        }

        private Dictionary<string, object> Revive(Form f)
        {
            Account a = User(f);
            if (a.Battle == null)
            {
                throw Refuse("no battle under way", "战斗已失效。");
            }
            Pay(a, Rules.ReviveGold);
            return With(Ok(), "gold_balance", a.Gold);
        }

        // ---- friends, gifts, mails ----

        private Dictionary<string, object> FriendRequests(Form f)
        {
            Account a = User(f);
            List<object> list = a.FriendRequests.Select(id =>
            {
                PlayerInfo p = Catalogue.Player(id);
                return (object)new Dictionary<string, object>
                {
                    ["user_id"] = a.UserId,
                    ["f_user_id"] = p.UserId,
                    ["f_user_name"] = p.UserName,
                    ["f_rank"] = p.Rank,
                    ["f_leader_monster"] = PlayerMonsterDict(p),
                };
            }).ToList();
            return With(Ok(), "friend_requests", list);
        }

        /// <summary>The other players are stand-ins: they accept a request at once.</summary>
        private Dictionary<string, object> FriendAction(Form f, string action)
        {
            Account a = User(f);
            int id = f.Int("f_user_id");
            if (Catalogue.Player(id) == null)
            {
                throw Refuse("no user " + id, "该玩家不存在。");
            }
            bool friend = a.Friends.Contains(id);
            switch (action)
            {
                case "request":
                case "accept":
                    if (action == "accept" && !a.FriendRequests.Contains(id))
                    {
                        throw Refuse("no request from " + id, "好友请求已失效。");
                    }
                    if (!friend && a.Friends.Count >= a.MaxFriends)
                    {
                        throw Refuse("friend list full", "好友数量已达上限。");
                    }
                    a.FriendRequests.Remove(id);
                    if (!friend)
                    {
                        a.Friends.Add(id);
                    }
                    break;
                case "decline":
                    a.FriendRequests.Remove(id);
                    break;
                case "remove":
                    a.Friends.Remove(id);
                    a.FavFriends.Remove(id);
                    break;
                case "fav":
                    if (!friend)
                    {
                        throw Refuse(id + " is not a friend", "对方不是你的好友。");
                    }
                    a.FavFriends.Remove(id);
                    if (f.Int("flag") > 0)
                    {
                        a.FavFriends.Add(id);
                    }
                    break;
            }
            // The inbox's rows read the message table from an accept or a decline.
            return With(With(Ok(), "friend_table", FriendTable()), "message_table", MessageTable());
        }

        /// <summary>One gift a day to a friend: the sender gets a monster, and the friend sends one back.</summary>
        private Dictionary<string, object> GiftSend(Form f)
        {
            Account a = User(f);
            int id = f.Int("f_user_id");
            if (!a.Friends.Contains(id))
            {
                throw Refuse(id + " is not a friend", "对方不是你的好友。");
            }
            if (a.GiftSentDay == Today)
            {
                throw Refuse("a gift was sent today", "今天已经送过礼物了。");
            }
            a.GiftSentDay = Today;
            OwnedMonster m = a.AddMonster(Catalogue.Class(Catalogue.GiftClassId), 1);
            a.Gifts.Add(new Gift { GiftId = ++a.LastGiftId, FromUserId = id, Content = Catalogue.Player(id).UserName + "送给你一份礼物。" });
            return With(Ok(), "monster", MonsterDict(m));
        }

        private Dictionary<string, object> GiftRecv(Form f)
        {
            Account a = User(f);
            Gift g = a.Gifts.FirstOrDefault(x => x.GiftId == f.Int("gift_id"));
            if (g == null)
            {
                throw Refuse("no such gift", "礼物已领取。");
            }
            a.Gifts.Remove(g);
            OwnedMonster m = a.AddMonster(Catalogue.Class(Catalogue.GiftClassId), 1);
            Dictionary<string, object> r = With(Ok(), "monster", MonsterDict(m));
            if (a.Gifts.Count > 0)
            {
                r["next_gift"] = GiftStr(a.Gifts[0]);
            }
            return r;
        }

        /// <summary>Reading a mail pays out its attachment, once.</summary>
        private Dictionary<string, object> MailRead(Form f)
        {
            Account a = User(f);
            Mail m = a.Mails.FirstOrDefault(x => x.MailId == f.Int("mail_id"));
            if (m == null)
            {
                throw Refuse("no such mail", "邮件不存在。");
            }
            if (!m.Read)
            {
                m.Read = true;
                if (m.AttachType == 1)
                {
                    a.Gold += m.AttachNum;
                }
                else if (m.AttachType == 2)
                {
                    a.AidPoint += m.AttachNum;
                }
                else if (m.AttachType == 3)
                {
                    a.Coin += m.AttachNum;
                }
            }
            Dictionary<string, object> r = With(Ok(), "mail", MailDict(a, m));
            r["gold_balance"] = a.Gold;
            r["coin_balance"] = a.Coin;
            r["aid_point_balance"] = a.AidPoint;
            return r;
        }

        private Dictionary<string, object> MailRemove(Form f)
        {
            Account a = User(f);
            if (a.Mails.RemoveAll(x => x.MailId == f.Int("mail_id")) == 0)
            {
                throw Refuse("no such mail", "邮件不存在。");
            }
            return With(Ok(), "message_table", MessageTable());
        }

        /// <summary>A mail to a friend goes to the account's sent list (the stand-in players keep no inbox).</summary>
        private Dictionary<string, object> MailSend(Form f)
        {
            Account a = User(f);
            int id = f.Int("f_user_id");
            if (!a.Friends.Contains(id))
            {
                throw Refuse(id + " is not a friend", "对方不是你的好友。");
            }
            string content = f.Str("content");
            if (content.Trim().Length == 0)
            {
                throw Refuse("empty content", "内容不能为空。");
            }
            a.SentMails.Add(new Mail
            {
                MailId = ++a.LastMailId, FromUserId = a.UserId, ToUserId = id, Title = a.UserName, Content = content, Time = DateTime.Now,
            });
            return Ok();
        }

        // ---- the shop: unpaid unless PurchasesPaid ----

        private Dictionary<string, object> Products(Form f)
        {
            User(f);
            Dictionary<string, object> r = Ok();
            r["products"] = ProductList();
            r["pay_channels"] = Catalogue.PayChannels.Select(c => (object)new Dictionary<string, object>
            {
                ["pay_channel_id"] = c.PayChannelId,
                ["pay_channel_name"] = c.PayChannelName,
            }).ToList();
            r["currency_unit"] = Catalogue.CurrencyUnit;
            return r;
        }

        /// <summary>/iap/buy and /iap/receipt: the product's gems, once per trade.</summary>
        private Dictionary<string, object> Buy(Form f, string trade)
        {
            Account a = User(f);
            ProductInfo p = Catalogue.Products.FirstOrDefault(x => x.ProductId == f.Str("product_id"));
            if (p == null)
            {
                throw Refuse("no such product", "商品不存在。");
            }
            if (!PurchasesPaid)
            {
                throw Refuse("unpaid", "支付未完成，购买失败。");
            }
            if (!a.PaidTrades.Contains(trade))
            {
                a.PaidTrades.Add(trade);
                a.Gold += p.Gold;
            }
            return With(Ok(), "gold_balance", a.Gold);
        }

        /// <summary>The 91 platform's order check: paid orders send the gems by mail.</summary>
        private Dictionary<string, object> PayMessage(Form f)
        {
            Account a = User(f);
            string trade = f.Str("consume_stream_id");
            Dictionary<string, object> data = new Dictionary<string, object> { ["status"] = 0, ["req_interval"] = 10 };
            // The client's trade number starts with the product's p_no and the user id.
            ProductInfo p = Catalogue.Products.FirstOrDefault(x => trade.StartsWith(x.PNo.ToString() + a.UserId));
            if (PurchasesPaid && p != null)
            {
                if (!a.PaidTrades.Contains(trade))
                {
                    a.PaidTrades.Add(trade);
                    a.Mails.Add(new Mail
                    {
                        MailId = ++a.LastMailId, FromUserId = Rules.SystemUserId, ToUserId = a.UserId, Title = "购买成功",
                        Content = "您购买的" + p.ProductName + "已送达。", AttachType = 1, AttachNum = p.Gold, Time = DateTime.Now,
                    });
                }
                data["status"] = 1;
                data["message_table"] = MessageTable();
                data["product_info"] = new Dictionary<string, object> { ["products"] = ProductList() };
            }
            return With(Ok(), "data", data);
        }

        private Dictionary<string, object> AddToken(Form f)
        {
            User(f).DeviceToken = f.Str("device_token");
            return Ok();
        }

        // ---- helpers ----

        private static string Today
        {
            get { return DateTime.Now.ToString("yyyyMMdd"); }
        }

        private static Refusal Refuse(string msg, string uiMsg)
        {
            return new Refusal(Refused, msg, uiMsg);
        }

        private static Dictionary<string, object> With(Dictionary<string, object> r, string name, object value)
        {
            r[name] = value;
            return r;
        }

        /// <summary>A success reply with one key, for a route whose account (already checked by
        /// User) the value is built from.</summary>
        private static Dictionary<string, object> With(Account signedIn, string name, object value)
        {
            return With(Ok(), name, value);
        }

        /// <summary>The signed-in account: user_id and the (decrypted) access_token must match it.</summary>
        private Account User(Form f)
        {
            if (!Account.Registered || f.Int("user_id") != Account.UserId || f.Str("access_token") != Account.AccessToken)
            {
                throw new Refusal(UserNotExists, "user not found or token wrong", "用户不存在，请重新登录。");
            }
            return Account;
        }

        private static void Pay(Account a, int gold)
        {
            if (a.Gold < gold)
            {
                throw Refuse("not enough gold", "仙石不足。");
            }
            a.Gold -= gold;
        }

        private static OwnedMonster OwnMonster(Account a, int monsterId)
        {
            OwnedMonster m = a.Monster(monsterId);
            if (m == null)
            {
                throw Refuse("no monster " + monsterId, "宠物不存在。");
            }
            return m;
        }

        /// <summary>Materials: in the bag, not the target, in no team.</summary>
        private static List<OwnedMonster> Materials(Account a, OwnedMonster target, List<int> ids)
        {
            List<OwnedMonster> mats = new List<OwnedMonster>();
            foreach (int id in ids.Distinct())
            {
                OwnedMonster m = OwnMonster(a, id);
                if (m == target || a.InAnyTeam(id))
                {
                    throw Refuse("material " + id + " is the target or in a team", "队伍中的宠物不能作为素材。");
                }
                mats.Add(m);
            }
            return mats;
        }

        private string InviteCodeOf(int userId)
        {
            return "YQ" + userId;
        }

        private bool InviteCodeKnown(string code)
        {
            return Catalogue.Players.Any(p => InviteCodeOf(p.UserId) == code) || (Account.Registered && Account.InviteCode == code);
        }

        private static string InviteText(Account a)
        {
            return "我的邀请码是" + a.InviteCode + "，快来一起玩吧！";
        }

        private static string GiftStr(Gift g)
        {
            return g.GiftId + "|" + g.Content;
        }

        /// <summary>Rank-by-rank progress from (rank0, exp0) to (rank1, exp1), as upgrade_ranks and
        /// enhance_ranks carry it: one entry a rank passed through.</summary>
        private static List<Dictionary<string, object>> RankSteps(Func<int, int> expFor, int maxRank, int rank0, int exp0, int rank1, int exp1)
        {
            List<Dictionary<string, object>> steps = new List<Dictionary<string, object>>();
            for (int r = rank0; r <= Math.Max(rank0, rank1); r++)
            {
                int span = r >= maxRank ? 0 : expFor(r + 1) - expFor(r);
                int from = r == rank0 ? Math.Max(0, exp0 - expFor(r)) : 0;
                int to = r < rank1 ? span : exp1 - expFor(r);
                steps.Add(new Dictionary<string, object>
                {
                    ["rank_0"] = r,
                    ["rank_1"] = r < rank1 ? r + 1 : r,
                    ["rank_up_exp"] = span,
                    ["rank_exp_0"] = from,
                    ["rank_exp_1"] = to,
                    ["delta_exp"] = to - from,
                    ["delta_rank"] = r < rank1 ? 1 : 0,
                    ["total_exp_0"] = expFor(r) + from,
                    ["total_exp_1"] = expFor(r) + to,
                });
            }
            return steps;
        }

        // ---- the forms the client reads ----

        /// <summary>The user dictionary of User/LoginUser.UpdateWithDictionary; full adds the bag,
        /// team, stage table and aids (login), which a battle's new_user must not repeat.</summary>
        private Dictionary<string, object> UserDict(Account a, bool full)
        {
            Dictionary<string, object> u = new Dictionary<string, object>
            {
                ["user_id"] = a.UserId,
                ["user_name"] = a.UserName,
                ["ep"] = a.Ep,
                ["total_exp"] = a.TotalExp,
                ["gold"] = a.Gold,
                ["coin"] = a.Coin,
                ["rank"] = a.Rank,
                ["vip"] = a.Vip,
                ["gender"] = a.Gender,
                ["max_stamina"] = a.MaxStamina,
                ["current_rank_exp"] = a.TotalExp - Rules.UserExpForRank(a.Rank),
                ["current_rank_up_exp"] = Rules.UserExpForRank(a.Rank + 1) - Rules.UserExpForRank(a.Rank),
                ["cost"] = a.Cost,
                ["max_friends"] = a.MaxFriends,
                ["friends_count"] = a.Friends.Count,
                ["expand_bag_gold"] = Rules.ExpandBagGold,
                ["expand_friend_gold"] = Rules.ExpandFriendGold,
                ["expand_team_gold"] = Rules.ExpandTeamGold,
                ["invite_code"] = a.InviteCode,
                ["current_stamina"] = a.Stamina,
                ["stamina_recover_interval"] = Rules.StaminaRecoverInterval,
                ["aid_point"] = a.AidPoint,
            };
            if (full)
            {
                u["bag_size"] = a.BagSize;
                u["bag"] = a.Monsters.Select(MonsterStr).ToList();
                // LoginUser reads the teams from teams_str once "team" is there; "team" is the current one.
                u["team"] = string.Join(":", a.Teams[a.CurrentTeam]);
                u["teams_str"] = TeamsStr(a);
                u["stage_table"] = StageTable(a);
                u["aid_table"] = AidTable();
            }
            return u;
        }

        private static string TeamsStr(Account a)
        {
            return a.CurrentTeam + "," + a.Teams.Count + "," + string.Join(";", a.Teams.Select(t => string.Join(":", t)));
        }

        /// <summary>Rank exp within the rank, and the span of the rank, from the class's curve.</summary>
        private (int, int) RankExp(int classId, int rank, int totalExp)
        {
            MonsterClassInfo c = Catalogue.Class(classId);
            int upExp = rank >= c.MaxRank ? 0 : c.ExpForRank(rank + 1) - c.ExpForRank(rank);
            return (totalExp - c.ExpForRank(rank), upExp);
        }

        /// <summary>"id|class|rank|skill rank|hp+|dp+|rp+|fav|newer|rank up exp|rank exp" (Monster(string)).</summary>
        private string MonsterStr(OwnedMonster m)
        {
            (int rankExp, int upExp) = RankExp(m.ClassId, m.Rank, m.TotalExp);
            return string.Join("|", m.MonsterId, m.ClassId, m.Rank, m.SkillRank, m.HpPlus, m.DpPlus, m.RpPlus,
                m.Fav ? 1 : 0, m.Newer ? 1 : 0, upExp, rankExp);
        }

        /// <summary>The dictionary form of Monster(IDictionary).</summary>
        private Dictionary<string, object> MonsterDict(OwnedMonster m)
        {
            return MonsterDict(m, Account.UserId);
        }

        private Dictionary<string, object> MonsterDict(OwnedMonster m, int userId)
        {
            (int rankExp, int upExp) = RankExp(m.ClassId, m.Rank, m.TotalExp);
            return new Dictionary<string, object>
            {
                ["monster_id"] = m.MonsterId,
                ["user_id"] = userId,
                ["class_id"] = m.ClassId,
                ["fav"] = m.Fav ? 1 : 0,
                ["newer"] = m.Newer ? 1 : 0,
                ["total_exp"] = m.TotalExp,
                ["rank"] = m.Rank,
                ["hp_plus"] = m.HpPlus,
                ["dp_plus"] = m.DpPlus,
                ["rp_plus"] = m.RpPlus,
                ["current_rank_exp"] = rankExp,
                ["current_rank_up_exp"] = upExp,
                ["skill_rank"] = m.SkillRank,
            };
        }

        private OwnedMonster PlayerMonster(PlayerInfo p)
        {
            MonsterClassInfo c = Catalogue.Class(p.LeaderClassId);
            return new OwnedMonster
            {
                MonsterId = p.LeaderMonsterId, ClassId = c.ClassId, Rank = p.LeaderRank, TotalExp = c.ExpForRank(p.LeaderRank), SkillRank = 1,
            };
        }

        private Dictionary<string, object> PlayerMonsterDict(PlayerInfo p)
        {
            return MonsterDict(PlayerMonster(p), p.UserId);
        }

        /// <summary>Another player in the user dictionary form, with time_diff and leader_monster.</summary>
        private Dictionary<string, object> PlayerDict(PlayerInfo p)
        {
            return new Dictionary<string, object>
            {
                ["user_id"] = p.UserId,
                ["user_name"] = p.UserName,
                ["ep"] = p.Ep,
                ["total_exp"] = Rules.UserExpForRank(p.Rank),
                ["gold"] = 0,
                ["coin"] = 0,
                ["rank"] = p.Rank,
                ["vip"] = p.Vip,
                ["gender"] = p.Gender,
                ["max_stamina"] = Rules.MaxStamina(p.Rank),
                ["current_rank_exp"] = 0,
                ["current_rank_up_exp"] = Rules.UserExpForRank(p.Rank + 1) - Rules.UserExpForRank(p.Rank),
                ["cost"] = Rules.Cost(p.Rank),
                ["max_friends"] = Rules.StartMaxFriends,
                ["time_diff"] = p.TimeDiff,
                ["leader_monster"] = PlayerMonsterDict(p),
            };
        }

        /// <summary>The friend table: "friends", each "id|name|ep|rank|fav|time diff|leader id|class|leader
        /// rank|skill rank|hp+|dp+|rp+|gender|vip" (FriendItem).</summary>
        private Dictionary<string, object> FriendTable()
        {
            Account a = Account;
            List<string> friends = a.Friends.Select(id =>
            {
                PlayerInfo p = Catalogue.Player(id);
                return string.Join("|", p.UserId, p.UserName, p.Ep, p.Rank, a.FavFriends.Contains(id) ? 1 : 0, p.TimeDiff,
                    p.LeaderMonsterId, p.LeaderClassId, p.LeaderRank, 1, 0, 0, 0, p.Gender, p.Vip);
            }).ToList();
            return new Dictionary<string, object> { ["friends"] = friends, ["expire_time"] = 3600 };
        }

        /// <summary>The aid table: every other player, "id|name|ep|rank|friend|aid point|time diff|monster
        /// id|class|rank|skill rank|hp+|dp+|rp+|fav|gender|vip" (AidItem).</summary>
        private Dictionary<string, object> AidTable()
        {
            Account a = Account;
            List<string> items = Catalogue.Players.Select(p =>
            {
                bool friend = a.Friends.Contains(p.UserId);
                return string.Join("|", p.UserId, p.UserName, p.Ep, p.Rank, friend ? 1 : 0,
                    friend ? Rules.FriendAidPoint : Rules.StrangerAidPoint, p.TimeDiff, p.LeaderMonsterId, p.LeaderClassId,
                    p.LeaderRank, 1, 0, 0, 0, a.FavFriends.Contains(p.UserId) ? 1 : 0, p.Gender, p.Vip);
            }).ToList();
            return new Dictionary<string, object> { ["aid_expire_time"] = 600, ["aid_items"] = items };
        }

        /// <summary>A normal substage opens when the one before it (across stages) is cleared;
        /// activity stages are always open.</summary>
        private bool SubstageOpen(Account a, int substageId)
        {
            bool open = true;
            foreach (StageInfo s in Catalogue.Stages)
            {
                foreach (SubstageInfo sub in s.Substages)
                {
                    bool thisOpen = s.Type != 1 || open;
                    if (sub.StageId == substageId)
                    {
                        return thisOpen;
                    }
                    if (s.Type == 1)
                    {
                        open = open && a.ClearedSubstages.Contains(sub.StageId);
                    }
                }
            }
            return false;
        }

        /// <summary>The stage table: "user_stages", each {"str": the StageCatalog record, "substages":
        /// the open Substage records}; stages with nothing open are left out.</summary>
        private Dictionary<string, object> StageTable(Account a)
        {
            List<object> stages = new List<object>();
            foreach (StageInfo s in Catalogue.Stages)
            {
                List<string> subs = new List<string>();
                bool anyNew = false;
                foreach (SubstageInfo sub in s.Substages.Where(x => SubstageOpen(a, x.StageId)))
                {
                    bool clear = a.ClearedSubstages.Contains(sub.StageId);
                    anyNew |= !clear;
                    subs.Add(string.Join("|", sub.StageId, sub.ClassName, clear ? 1 : 0, clear ? 0 : 1, s.Type, sub.TotalTurn, sub.StaminaCost, sub.Bg));
                }
                if (subs.Count == 0)
                {
                    continue;
                }
                bool allClear = s.Substages.All(x => a.ClearedSubstages.Contains(x.StageId));
                string str = string.Join("|", s.StageId, s.ClassName, s.Type, s.RewardType, s.BallType, s.TimeDiff,
                    allClear ? 1 : 0, anyNew ? 1 : 0, s.Bg, s.RewardTitle);
                stages.Add(new Dictionary<string, object> { ["str"] = str, ["substages"] = subs });
            }
            return new Dictionary<string, object> { ["user_stages"] = stages };
        }

        /// <summary>The message table: "mails" (MailItem) and "friend_requests" (FriendRequestItem).</summary>
        private Dictionary<string, object> MessageTable()
        {
            Account a = Account;
            List<object> mails = a.Mails.Select(m => (object)MailDict(a, m)).ToList();
            List<object> requests = a.FriendRequests.Select(id =>
            {
                PlayerInfo p = Catalogue.Player(id);
                return (object)new Dictionary<string, object>
                {
                    ["f_user_id"] = p.UserId,
                    ["f_rank"] = p.Rank,
                    ["f_ep"] = p.Ep,
                    ["f_user_name"] = p.UserName,
                    ["time_diff"] = p.TimeDiff,
                    ["gender"] = p.Gender,
                    ["vip"] = p.Vip,
                    ["f_leader_monster"] = PlayerMonsterDict(p),
                };
            }).ToList();
            return new Dictionary<string, object> { ["mails"] = mails, ["friend_requests"] = requests };
        }

        /// <summary>A mail as MailItem reads it; the game's own mails come from the system id with the
        /// account's leader as their picture.</summary>
        private Dictionary<string, object> MailDict(Account a, Mail m)
        {
            PlayerInfo p = Catalogue.Player(m.FromUserId);
            return new Dictionary<string, object>
            {
                ["mail_id"] = m.MailId,
                ["f_user_id"] = m.FromUserId,
                ["f_rank"] = p != null ? p.Rank : 1,
                ["f_ep"] = p != null ? p.Ep : a.Ep,
                ["f_user_name"] = p != null ? p.UserName : "系统",
                ["gender"] = p != null ? p.Gender : 0,
                ["vip"] = p != null ? p.Vip : 0,
                ["f_leader_monster"] = p != null ? PlayerMonsterDict(p) : MonsterDict(a.Monster(a.Teams[a.CurrentTeam][0])),
                ["time_diff"] = (int)(DateTime.Now - m.Time).TotalMinutes,
                ["attach_type"] = m.AttachType,
                ["attach_num"] = m.AttachNum,
                ["title"] = m.Title,
                ["content"] = m.Content,
                ["status"] = m.Read ? 0 : 1,
            };
        }

        private List<object> ProductList()
        {
            return Catalogue.Products.Select(p => (object)new Dictionary<string, object>
            {
                ["p_no"] = p.PNo,
                ["product_id"] = p.ProductId,
                ["product_name"] = p.ProductName,
                ["price"] = p.ProductPrice,
                ["gold"] = p.Gold,
                ["callback_url"] = p.CallbackUrl,
            }).ToList();
        }
    }
}
