/*
 * Holds one entry of an enhancement result's enhance_ranks list, read once from a parsed JSON
 * dictionary into private fields that are exposed only through read-only properties. EnhanceResult
 * builds one instance per list entry.
 */
using System.Collections;

public class EnhanceRank
{
    private int rank0;
    private int rank1;

    private int rankUpExp;
    private int rankExp0;
    private int rankExp1;

    private int totalExp0;
    private int totalExp1;

    private int deltaExp;
    private int deltaHp;
    private int deltaDp;
    private int deltaRp;

    private int deltaRank;
    private int deltaSkillRank;

    /// <summary>
    /// Every key must be present and boxed as a long. A missing key yields null and the unboxing
    /// cast throws, and a boxed int or double fails the cast as well. The later narrowing to int
    /// drops the high bits of out-of-range values without throwing in the default unchecked
    /// context.
    /// </summary>
    public EnhanceRank(IDictionary rankDic)
    {
        rank0 = (int) (long) rankDic["rank_0"];
        rank1 = (int) (long) rankDic["rank_1"];

        rankUpExp = (int) (long) rankDic["rank_up_exp"];
        rankExp0 = (int) (long) rankDic["rank_exp_0"];
        rankExp1 = (int) (long) rankDic["rank_exp_1"];

        deltaExp = (int) (long) rankDic["delta_exp"];
        deltaHp = (int) (long) rankDic["delta_hp"];
        deltaDp = (int) (long) rankDic["delta_dp"];
        deltaRp = (int) (long) rankDic["delta_rp"];

        deltaRank = (int) (long) rankDic["delta_rank"];
        deltaSkillRank = (int) (long) rankDic["delta_skill_rank"];

        totalExp0 = (int) (long) rankDic["total_exp_0"];
        totalExp1 = (int) (long) rankDic["total_exp_1"];
    }

    public int RankUpExp
    {
        get
        {
            return rankUpExp;
        }
    }

    public int RankExp0
    {
        get { return rankExp0; }
    }

    public int RankExp1
    {
        get { return rankExp1; }
    }

    public int Rank0
    {
        get { return rank0; }
    }

    public int Rank1
    {
        get { return rank1; }
    }

    public int TotalExp0
    {
        get { return totalExp0; }
    }

    public int TotalExp1
    {
        get { return totalExp1; }
    }

    public int DeltaExp
    {
        get { return deltaExp; }
    }

    public int DeltaHp
    {
        get { return deltaHp; }
    }

    public int DeltaDp
    {
        get { return deltaDp; }
    }

    public int DeltaRp
    {
        get { return deltaRp; }
    }

    public int DeltaRank
    {
        get { return deltaRank; }
    }

    public int DeltaSkillRank
    {
        get { return deltaSkillRank; }
    }
}
