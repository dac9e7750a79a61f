// The game data that the server stand-in serves, read from catalogue.json beside this assembly: the
// monster and skill catalogues (sent as they stand, in the '|' record forms that the client's
// MonsterClass and SkillClass parse), the stages, the other players, the shop and a few texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public sealed class Catalogue
    {
        public int MonsterClassVersion { get; set; }
        public int SkillClassVersion { get; set; }
        public string MonsterClassFields { get; set; }
        public List<string> MonsterClasses { get; set; }
        public string SkillClassFields { get; set; }
        public List<string> SkillClasses { get; set; }
        public List<int> Starters { get; set; }
        public int GiftClassId { get; set; }
        public Dictionary<string, List<int>> Lottery { get; set; }
        public List<StageInfo> Stages { get; set; }
        public List<PlayerInfo> Players { get; set; }
        public List<ProductInfo> Products { get; set; }
        public List<PayChannelInfo> PayChannels { get; set; }
        public string CurrencyUnit { get; set; }
        public string News { get; set; }
        public MailInfo WelcomeMail { get; set; }

        private List<MonsterClassInfo> classes;

        /// <summary>Reads catalogue.json from the given file, or from beside this assembly.</summary>
        public static Catalogue Load(string path = null)
        {
            if (path == null)
            {
                string dir = Path.GetDirectoryName(typeof(Catalogue).Assembly.Location);
                path = Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, "catalogue.json");
            }
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
                ReadCommentHandling = JsonCommentHandling.Skip,
            };
            Catalogue c = JsonSerializer.Deserialize<Catalogue>(File.ReadAllText(path), options);
            c.Parse();
            return c;
        }

        private void Parse()
        {
            string[] names = MonsterClassFields.Split('|');
            classes = new List<MonsterClassInfo>();
            foreach (string record in MonsterClasses)
            {
                string[] values = record.Split('|');
                if (values.Length != names.Length)
                {
                    throw new InvalidDataException("monster class record needs " + names.Length + " fields: " + record);
                }
                Dictionary<string, string> f = new Dictionary<string, string>();
                for (int i = 0; i < names.Length; i++)
                {
                    f[names[i]] = values[i];
                }
                classes.Add(new MonsterClassInfo(f));
            }
            // MonsterClass keeps the catalogue in an array indexed by id - 1.
            for (int i = 0; i < classes.Count; i++)
            {
                if (classes[i].ClassId != i + 1)
                {
                    throw new InvalidDataException("monster class ids must run 1, 2, 3... without gaps");
                }
            }
        }

        /// <summary>The class with this id, or null.</summary>
        public MonsterClassInfo Class(int classId)
        {
            return classId >= 1 && classId <= classes.Count ? classes[classId - 1] : null;
        }

        public PlayerInfo Player(int userId)
        {
            return Players.FirstOrDefault(p => p.UserId == userId);
        }

        /// <summary>The substage with this id and the stage holding it, or nulls.</summary>
        public (StageInfo, SubstageInfo) Substage(int substageId)
        {
            foreach (StageInfo s in Stages)
            {
                foreach (SubstageInfo sub in s.Substages)
                {
                    if (sub.StageId == substageId)
                    {
                        return (s, sub);
                    }
                }
            }
            return (null, null);
        }
    }

    /// <summary>The fields of one monster class that the server's rules read.</summary>
    public sealed class MonsterClassInfo
    {
        public readonly int ClassId, Ep, ExpFactor, MaxRank, MaterialExp, Price, Cost, SkillClassId, RebornClassId;
        public readonly int MinHp, MaxHp, MinDp, MaxDp;
        public readonly string Name;
        public readonly List<int> RebornMaterials = new List<int>();
        /// <summary>Super composite recipes: material class ids and the class they turn this one into.</summary>
        public readonly List<(List<int> Materials, int Target)> EnhanceTargets = new List<(List<int>, int)>();

        public MonsterClassInfo(Dictionary<string, string> f)
        {
            ClassId = int.Parse(f["class_id"]);
            Name = f["class_name"];
            Ep = int.Parse(f["ep"]);
            ExpFactor = int.Parse(f["exp_factor"]);
            MaxRank = int.Parse(f["max_rank"]);
            MaterialExp = int.Parse(f["material_exp"]);
            MinHp = int.Parse(f["min_hp"]);
            MaxHp = int.Parse(f["max_hp"]);
            MinDp = int.Parse(f["min_dp"]);
            MaxDp = int.Parse(f["max_dp"]);
            Price = int.Parse(f["price"]);
            Cost = int.Parse(f["cost"]);
            SkillClassId = int.Parse(f["skill_class_id"]);
            RebornClassId = int.Parse(f["reborn_class_id"]);
            foreach (string id in f["reborn_materials"].Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                if (id != "0")
                {
                    RebornMaterials.Add(int.Parse(id));
                }
            }
            // "id:id,target;id:id,target"
            foreach (string recipe in f["enhance_targets"].Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = recipe.Split(',');
                EnhanceTargets.Add((parts[0].Split(':').Select(int.Parse).ToList(), int.Parse(parts[1])));
            }
        }

        /// <summary>The low byte of the element; two classes share an element when these overlap.</summary>
        public int MainEp
        {
            get { return Ep & 0xFF; }
        }

        /// <summary>Total exp at a rank, worked out as the client's Monster.ExpForRank does.</summary>
        public int ExpForRank(int rank)
        {
            if (rank <= 0)
            {
                return 0;
            }
            rank = Math.Min(rank, MaxRank);
            double expD = (ExpFactor / 10.0f) * Math.Pow((rank - 1) * 50f / 49f, 2.5);
            return (int)(expD + 0.5);
        }

        /// <summary>The rank that a total exp reaches (reaching a threshold exactly does not rank up).</summary>
        public int RankForExp(int totalExp)
        {
            int rank = 1;
            while (rank < MaxRank && totalExp > ExpForRank(rank + 1))
            {
                rank++;
            }
            return rank;
        }

        /// <summary>Hp, Dp at a rank: linear from min at rank 1 to max at the top rank, as the client.</summary>
        public int Hp(int rank)
        {
            return MaxRank <= 1 ? MinHp : MinHp + (rank - 1) * (MaxHp - MinHp) / (MaxRank - 1);
        }

        public int Dp(int rank)
        {
            return MaxRank <= 1 ? MinDp : MinDp + (rank - 1) * (MaxDp - MinDp) / (MaxRank - 1);
        }
    }

    public sealed class StageInfo
    {
        public int StageId { get; set; }
        public string ClassName { get; set; }
        public int Type { get; set; }
        public int RewardType { get; set; }
        public int BallType { get; set; }
        public int TimeDiff { get; set; }
        public int Bg { get; set; }
        public string RewardTitle { get; set; }
        public List<SubstageInfo> Substages { get; set; }
    }

    public sealed class SubstageInfo
    {
        public int StageId { get; set; }
        public string ClassName { get; set; }
        public int TotalTurn { get; set; }
        public int StaminaCost { get; set; }
        public int Bg { get; set; }
        public List<int> Enemies { get; set; }
        public int EnemyRank { get; set; }
        /// <summary>The skill classes (owner type enemy) every enemy of the substage may use.</summary>
        public List<int> EnemySkills { get; set; }
        public int Exp { get; set; }
        public int Coin { get; set; }
    }

    /// <summary>Another player of the stand-in world: a friend, an aid or a search result.</summary>
    public sealed class PlayerInfo
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int Ep { get; set; }
        public int Rank { get; set; }
        public int Gender { get; set; }
        public int Vip { get; set; }
        public int LeaderClassId { get; set; }
        public int LeaderRank { get; set; }
        public int TimeDiff { get; set; }
        /// <summary>1: a friend of every new account.</summary>
        public int Friend { get; set; }
        /// <summary>1: sends every new account a friend request.</summary>
        public int RequestsFriend { get; set; }

        public int LeaderMonsterId
        {
            get { return UserId * 100 + 1; }
        }
    }

    public sealed class ProductInfo
    {
        public int PNo { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public double ProductPrice { get; set; }
        public int Gold { get; set; }
        public string CallbackUrl { get; set; }
    }

    public sealed class PayChannelInfo
    {
        public int PayChannelId { get; set; }
        public string PayChannelName { get; set; }
    }

    public sealed class MailInfo
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public int AttachType { get; set; }
        public int AttachNum { get; set; }
    }
}
