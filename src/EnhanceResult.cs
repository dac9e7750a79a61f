/*
 * Turns the result dictionary of an enhance or reborn-enhance reply into a typed object: success
 * type, stat and coin deltas, consumed material ids, per-rank entries and the monster before and
 * after. Both enhance response classes build it only after a Success return code, then use
 * NewMonster and MaterialsId to update the logged-in user's bag.
 */
using System;
using System.Collections;

public class EnhanceResult
{
    private Monster oldMonster;
    private Monster newMonster;
    private EnhanceSuccessType successType;
    private int deltaExp;
    private int deltaHpPlus;
    private int deltaDpPlus;
    private int deltaRpPlus;
    private int deltaCoin;
    private int deltaRank;
    private int deltaSkillRank;
    private int coinBalance;
    private int[] materialsId;

    private EnhanceRank[] enhanceRanks;

    public EnhanceResult(IDictionary resultDic)
    {
        // The number is cast straight to the enum, so an unknown code yields an undeclared enum
        // value rather than an error.
        int successTypeInt = (int)(long)resultDic["success_type"];
        successType = (EnhanceSuccessType)successTypeInt;

        deltaExp = (int)(long)resultDic["delta_exp"];
        deltaHpPlus = (int)(long)resultDic["delta_hp_plus"];
        deltaDpPlus = (int)(long)resultDic["delta_dp_plus"];
        deltaRpPlus = (int)(long)resultDic["delta_rp_plus"];
        deltaCoin = (int)(long)resultDic["delta_coin"];
        deltaRank = (int)(long)resultDic["delta_rank"];
        deltaSkillRank = (int)(long)resultDic["delta_skill_rank"];
        coinBalance = (int)(long)resultDic["coin_balance"];

        // materials_str is a comma-separated id list, so "12,40" gives {12, 40}. An empty string
        // splits into one empty piece that Convert.ToInt32 rejects with a FormatException, and a
        // null value throws at Split.
        string materialsIdStr=(string)resultDic["materials_str"];
        string[] materialsIdStrArray=materialsIdStr.Split(',');
        materialsId=new int[materialsIdStrArray.Length];
        for (int i = 0, count = materialsId.Length; i < count; i++)
        {
            materialsId[i]=Convert.ToInt32(materialsIdStrArray[i]);
        }

        // enhance_data must exist, because indexing a null dictionary throws. A missing or empty
        // enhance_ranks list leaves EnhanceRanks null rather than an empty array, so readers have
        // to check for null.
        IDictionary enhanceData =(IDictionary) resultDic["enhance_data"];
        IList enhanceRankList = (IList) enhanceData["enhance_ranks"];
        if (enhanceRankList != null && enhanceRankList.Count > 0)
        {
            int enhanceRanksCount = enhanceRankList.Count;
            enhanceRanks =new EnhanceRank[enhanceRanksCount];
            for (int i = 0; i < enhanceRanksCount; ++i)
            {
                IDictionary rankDic = (IDictionary) enhanceRankList[i];
                enhanceRanks[i] = new EnhanceRank(rankDic);
            }
        }

        oldMonster = new Monster((IDictionary) resultDic["old_monster"]);
        newMonster = new Monster((IDictionary) resultDic["new_monster"]);
    }

    public Monster OldMonster
    {
        get { return oldMonster; }
    }

    public Monster NewMonster
    {
        get { return newMonster; }
    }

    public EnhanceSuccessType SuccessType
    {
        get { return successType; }
    }

    public int CoinBalance
    {
        get { return coinBalance; }
    }

    public int DeltaExp
    {
        get { return deltaExp; }
    }

    public int DeltaHpPlus
    {
        get { return deltaHpPlus; }
    }

    public int DeltaDpPlus
    {
        get { return deltaDpPlus; }
    }

    public int DeltaRpPlus
    {
        get { return deltaRpPlus; }
    }

    public int DeltaCoin
    {
        get { return deltaCoin; }
    }

    public int DeltaRank
    {
        get { return deltaRank; }
    }

    public int DeltaSkillRank
    {
        get { return deltaSkillRank; }
    }

    public EnhanceRank[] EnhanceRanks
    {
        get { return enhanceRanks; }
    }

    public int[] MaterialsId
    {
        get { return materialsId; }
    }
}
