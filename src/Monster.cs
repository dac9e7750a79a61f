/*
 * Models one owned monster: its class, rank, experience, skills and plus values, with stats and
 * costs derived from the class's numbers. A monster is built from a server dictionary or from a
 * pipe-separated string, and the String property writes that string back in the same field order.
 * Enhancement methods clone the monster, apply exp from material monsters through AddExp, which
 * walks ranks along the ExpForRank curve, and add the materials' plus values with a cap. Reborn
 * methods check the bag for the needed material classes and build a rank 1 monster of the reborn
 * class. Most derived values read MonsterClass, so it must be set before they are used.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster which user owns.
/// </summary>
public class Monster : Item, ICloneable {
    private MonsterClass monsterClass;
    private int monsterId;
    private int totalExp;
    private int currentRankExp;
    private int currentRankUpExp;
    private int rank;
    private Skill skill;
    private Skill leaderSkill;
    private int hpPlus;
    private int dpPlus;
    private int rpPlus;
    private bool fav;
    private int userId;
    private int clickedIndex;
    /// <summary>
    /// Written only through RebornStatus; GetRebornStatus computes a value without storing it here.
    /// </summary>
    private MonsterRebornStatus rebornStatus;
    /// <summary>
    /// baseHp and baseDp override the rank-derived stats when above zero; zero means the stat is
    /// computed from the class.
    /// </summary>
    private int baseHp;
    private int baseDp;

    public Monster() {

    }

    /// <summary>
    /// Fields are read by position: 0 id, 1 class id, 2 rank, 3 skill rank, 4 to 6 hp, dp and rp
    /// plus, 7 favorite, 8 newer, 9 current rank-up exp, 10 current rank exp. Index 3 is parsed
    /// only when the class has a skill, but its slot must still be present because later positions
    /// are fixed. Flags count as set for any value above zero.
    /// </summary>
    public Monster(string monsterStr) {
        if (monsterStr == null)
            return;

        string[] monData = monsterStr.Split('|');
        monsterId = int.Parse(monData[0]);
        int classId = int.Parse(monData[1]);
        monsterClass = MonsterClass.GetMonsterClass(classId);
        if (monsterClass == null) {
            Debug.LogError("monster class id\"" + classId + "\" not exists.");
        }
        rank = int.Parse(monData[2]);
        if (monsterClass.SkillClass != null && monsterClass.SkillClass.ClassId > 0) {
            int skillRank = int.Parse(monData[3]);
            skill = new Skill(monsterClass.SkillClass.ClassId, skillRank);
        }
        hpPlus = int.Parse(monData[4]);
        dpPlus = int.Parse(monData[5]);
        rpPlus = int.Parse(monData[6]);
        int favRev = int.Parse(monData[7]);
        fav = favRev > 0;
        int newerRev = int.Parse(monData[8]);
        newer = newerRev > 0;
        currentRankUpExp = int.Parse(monData[9]);
        currentRankExp = int.Parse(monData[10]);
        if (monsterClass.LeaderSkillClass != null && monsterClass.LeaderSkillClass.ClassId > 0) {
            leaderSkill = new Skill(monsterClass.LeaderSkillClass.ClassId, 1);
        }
    }

    /// <summary>
    /// user_id is optional. skill_rank is read only when the class has a skill with a positive id,
    /// and the leader skill always starts at rank 1.
    /// </summary>
    public Monster(IDictionary monsterDic) {
        if (monsterDic == null)
            return;

        monsterId = (int)(long)monsterDic["monster_id"];
        if (monsterDic.Contains("user_id")) {
            userId = (int)(long)monsterDic["user_id"];
        }
        int classId = (int)(long)monsterDic["class_id"];
        monsterClass = MonsterClass.GetMonsterClass(classId);
        if (monsterClass == null) {
            Debug.LogError("monster class id\"" + classId + "\" not exists.");
        }
        int favRev = (int)(long)monsterDic["fav"];
        fav = favRev > 0;
        int newerRev = (int)(long)monsterDic["newer"];
        newer = newerRev > 0;
        totalExp = (int)(long)monsterDic["total_exp"];
        rank = (int)(long)monsterDic["rank"];
        hpPlus = (int)(long)monsterDic["hp_plus"];
        dpPlus = (int)(long)monsterDic["dp_plus"];
        rpPlus = (int)(long)monsterDic["rp_plus"];

        currentRankExp = (int)(long)monsterDic["current_rank_exp"];
        currentRankUpExp = (int)(long)monsterDic["current_rank_up_exp"];
        if (monsterClass.SkillClass != null && monsterClass.SkillClass.ClassId > 0) {
            int skillRank = (int)(long)monsterDic["skill_rank"];
            skill = new Skill(monsterClass.SkillClass.ClassId, skillRank);
        }
        if (monsterClass.LeaderSkillClass != null && monsterClass.LeaderSkillClass.ClassId > 0) {
            leaderSkill = new Skill(monsterClass.LeaderSkillClass.ClassId, 1);
        }
    }

    public MonsterRebornStatus RebornStatus {
        get {
            return rebornStatus;
        }
        set {
            rebornStatus = value;
        }
    }

    /**
     * The index in the list before sorting.<br>
     * This index is used in returning to the last list page.
     */

    public int ClickedIndex {
        get {
            return clickedIndex;
        }

        set {
            clickedIndex = value;
        }
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares the same MonsterClass and Skill objects.
    /// Assigning a new field value on the copy leaves the original alone, but a change made inside
    /// a shared Skill is seen by both.
    /// </summary>
    public object Clone() {
        return MemberwiseClone();
    }

    /// <summary>
    /// Writes the same eleven fields in the order the string constructor reads them, and writes 1
    /// in the skill-rank slot when there is no skill. Example: id 7, class 12, rank 3, no skill,
    /// plus 1, 0 and 2, favorite, not new, exps 40 and 15 gives 7|12|3|1|1|0|2|1|0|40|15.
    /// </summary>
    public string String {
        get {
            StringBuilder str = new StringBuilder();
            str.Append(monsterId);
            str.Append('|');
            str.Append(monsterClass.ClassId);
            str.Append('|');
            str.Append(rank);
            str.Append('|');
            if (skill == null) {
                str.Append(1);
            } else {
                str.Append(skill.Rank);
            }
            str.Append('|');
            str.Append(hpPlus);
            str.Append('|');
            str.Append(dpPlus);
            str.Append('|');
            str.Append(rpPlus);
            str.Append('|');
            str.Append(fav ? 1 : 0);
            str.Append('|');
            str.Append(newer ? 1 : 0);
            str.Append('|');
            str.Append(currentRankUpExp);
            str.Append('|');
            str.Append(currentRankExp);

            return str.ToString();
        }
    }

    /// <summary>
    /// Returns Unable when the class has no reborn target or no material list. Returns
    /// AbleButNotEnough as soon as any material class has fewer copies in the bag than required,
    /// and Able otherwise. The bag must be non-null once the material loop runs.
    /// </summary>
    public MonsterRebornStatus GetRebornStatus(Bag bag) {
        MonsterClass rebornClass = monsterClass.RebornMonsterClass;
        if (rebornClass == null || rebornClass.ClassId == 0) {
            return MonsterRebornStatus.Unable;
        }
        MonsterClass[] materialClasses = monsterClass.RebornMaterialMonsterClasses;
        if (materialClasses == null || materialClasses.Length == 0) {
            return MonsterRebornStatus.Unable;
        }

        for (int i = 0, len = materialClasses.Length; i < len; i++) {
            MonsterClass materialClass = materialClasses[i];
            int needNum = monsterClass.NumOfRebornMaterialMonsterClass(materialClass.ClassId);
            int actualNum = bag.NumOfMonsterClass(materialClass.ClassId);
            if (needNum > actualNum) {
                return MonsterRebornStatus.AbleButNotEnough;
            }
        }

        return MonsterRebornStatus.Able;
    }

    public int GetRebornSpendCoin() {
        // Example: rank 4 costs 2000 coins.
        return 500 * rank;
    }

    /// <summary>
    /// Each non-null material costs 100 times this monster's own rank, plus 1000 per plus point on
    /// that material. Example: rank 5 with materials of TotalPlus 0 and 2 costs 500 + 500 + 2000 =
    /// 3000.
    /// </summary>
    public int GetEnhanceSpendCoin(Monster[] materials) {
        if (materials == null)
            return 0;

        int coin = 0;
        for (int i = 0, len = materials.Length; i < len; i++) {
            Monster monster = materials[i];
            if (monster != null) {
                coin += 100 * rank;
                coin += 1000 * monster.TotalPlus;
            }
        }

        return coin;
    }

    /// <summary>
    /// Each material gives its class MaterialExp times its own rank, raised by half when its main
    /// element shares a bit with this monster's main element. Example: MaterialExp 100 at rank 3
    /// gives 300, or 450 with a shared element. Integer math truncates, so 25 at rank 1 with the
    /// bonus gives 37.
    /// </summary>
    public int GetEnhanceEarnedExp(Monster[] materials) {
        if (materials == null)
            return 0;

        int ep = 0;
        for (int i = 0, len = materials.Length; i < len; i++) {
            Monster material = materials[i];
            // Materials whose class element is Unknow give no exp.
            if (material == null || material.monsterClass.Ep == ElementProperty.Unknow)
                continue;

            Debug.Log(monsterClass.MainEp + "," + material.monsterClass.MainEp);
            int materialEp = material.monsterClass.MaterialExp * material.rank;

            //两种情况，卡同属性或忍同属性
            if (((int)monsterClass.MainEp & (int)material.monsterClass.MainEp) > 0) {
                materialEp = materialEp * 150 / 100;
            }
            ep += materialEp;
        }

        return ep;
    }

    public override string ToString() {
        return "monster_id=" + monsterId + ", monster_name=" + ((monsterClass == null) ? null : monsterClass.ClassName);
    }

    /// <summary>
    /// Gets or sets the class.
    /// </summary>
    /// <value>The class.</value>
    public MonsterClass MonsterClass {
        get {
            return monsterClass;
        }

        set {
            monsterClass = value;
        }
    }

    /// <summary>
    /// Gets or sets the monster id.
    /// </summary>
    /// <value>The monster id.</value>
    public int MonsterId {
        get {
            return monsterId;
        }

        set {
            monsterId = value;
        }
    }

    public int TotalExp {
        get {
            return totalExp;
        }

        set {
            totalExp = value;
        }
    }

    public int CurrentRankExp {
        get {
            return currentRankExp;
        }

        set {
            currentRankExp = value;
        }
    }

    public int CurrentRankUpExp {
        get {
            return currentRankUpExp;
        }

        set {
            currentRankUpExp = value;
        }
    }

    public int Rank {
        get {
            return rank;
        }

        set {
            rank = value;
        }
    }

    public bool IsMaxRank {
        get {
            // True at or above the class maximum; AddExp clamps rank to that maximum.
            return (rank >= monsterClass.MaxRank) ? true : false;
        }
    }

    public bool IsBeyondCost(int cost) {
        // True when the class cost is strictly greater than the given budget; a cost equal to the
        // budget fits.
        return (this.MonsterClass.Cost > cost) ? true : false;
    }

    /// <summary>
    /// A positive baseHp set through the setter wins. Otherwise HP is interpolated linearly from
    /// MinHp at rank 1 to MaxHp at MaxRank, multiplying before dividing so integer truncation
    /// happens once. Example: MinHp 100, MaxHp 1000, MaxRank 10 and rank 4 give 100 + 3 * 900 / 9 =
    /// 400. A MaxRank of 1 or less returns MinHp, which also avoids dividing by zero.
    /// </summary>
    public int BaseHp {
        get {
            if (baseHp > 0)
                return baseHp;

            if (this.MonsterClass.MaxRank <= 1) {
                return this.MonsterClass.MinHp;
            }
            int hp = this.MonsterClass.MinHp
                + (rank - 1) * (this.MonsterClass.MaxHp - this.MonsterClass.MinHp) / (this.MonsterClass.MaxRank - 1);
            return hp;
        }

        set {
            baseHp = value;
        }
    }

    public int TotalHp {
        get {
            return BaseHp + GetHpPlusPoint(hpPlus);
        }
    }

    public int UserId {
        get {
            return userId;
        }
    }

    /// <summary>
    /// Same linear interpolation as BaseHp over MinRp and MaxRp, but with no stored override.
    /// </summary>
    public int BaseRp {
        get {
            if (this.MonsterClass.MaxRank <= 1) {
                return this.MonsterClass.MinRp;
            }
            int hp = this.MonsterClass.MinRp
                + (rank - 1) * (this.MonsterClass.MaxRp - this.MonsterClass.MinRp) / (this.MonsterClass.MaxRank - 1);
            return hp;
        }
    }

    public int TotalRp {
        get {
            return BaseRp + GetRpPlusPoint(rpPlus);
        }
    }

    /// <summary>
    /// Same rule as BaseHp, with baseDp as the override and MinDp to MaxDp as the range.
    /// </summary>
    public int BaseDp {
        get {
            if (baseDp > 0)
                return baseDp;

            if (this.MonsterClass.MaxRank <= 1) {
                return this.MonsterClass.MinDp;
            }
            int hp = this.MonsterClass.MinDp
                + (rank - 1) * (this.MonsterClass.MaxDp - this.MonsterClass.MinDp) / (this.MonsterClass.MaxRank - 1);
            return hp;
        }

        set {
            baseDp = value;
        }
    }

    public int TotalDp {
        get {
            return BaseDp + GetDpPlusPoint(dpPlus);
        }
    }

    /// <summary>
    /// Sum of the three plus counts; it feeds the sort order, the enhancement coin cost and Price.
    /// </summary>
    public int TotalPlus {
        get {
            return hpPlus + dpPlus + rpPlus;
        }
    }

    public bool Fav {
        get {
            return fav;
        }

        set {
            fav = value;
        }
    }

    public Skill LeaderSkill {
        get {
            return leaderSkill;
        }

        set {
            leaderSkill = value;
        }
    }

    public Skill Skill {
        get {
            return skill;
        }

        set {
            skill = value;
        }
    }

    public int HpPlus {
        get {
            return hpPlus;
        }

        set {
            hpPlus = value;
        }
    }

    public int DpPlus {
        get {
            return dpPlus;
        }

        set {
            dpPlus = value;
        }
    }

    public int RpPlus {
        get {
            return rpPlus;
        }

        set {
            rpPlus = value;
        }
    }

    public int HpPlusPoint {
        get {
            return GetHpPlusPoint(hpPlus);
        }
    }

    public int DpPlusPoint {
        get {
            return GetDpPlusPoint(dpPlus);
        }
    }

    public int RpPlusPoint {
        get {
            return GetRpPlusPoint(rpPlus);
        }
    }

    /// <summary>
    /// Each plus point is worth 10 HP, 5 DP or 3 RP; for example, hpPlus 4 adds 40 to TotalHp.
    /// </summary>
    public static int GetHpPlusPoint(int hpPlus) {
        return hpPlus * 10;
    }

    public static int GetDpPlusPoint(int dpPlus) {
        return dpPlus * 5;
    }

    public static int GetRpPlusPoint(int rpPlus) {
        return rpPlus * 3;
    }

    public int Price {
        get {
            // Example: rank 3 with class price 200 and TotalPlus 2 gives 600 + 20000 = 20600. A
            // missing class gives 0.
            return (monsterClass == null) ? 0 : rank * monsterClass.Price + (TotalPlus * 10000);
        }
    }

    /// <summary>
    /// Builds a new rank 1 monster of the reborn class with zero exp and the same plus values. The
    /// skill rank carries over only when both this monster and the reborn class have a skill;
    /// otherwise a reborn skill starts at rank 1. Id, user id, favorite and newer stay at their
    /// defaults.
    /// </summary>
    public Monster GetRebornMonster() {
        if(monsterClass.RebornMonsterClass == null) {
            return null;
        }
        Monster rebornMonster = new Monster();
        rebornMonster.monsterClass = monsterClass.RebornMonsterClass;
        rebornMonster.hpPlus = hpPlus;
        rebornMonster.dpPlus = dpPlus;
        rebornMonster.rpPlus = rpPlus;
        rebornMonster.rank = 1;
        rebornMonster.totalExp = 0;
        if (skill != null && skill.SkillClass != null && rebornMonster.MonsterClass.SkillClass != null) {
            rebornMonster.skill = new Skill(rebornMonster.MonsterClass.SkillClass.ClassId, skill.Rank);
        } else if (rebornMonster.MonsterClass.SkillClass != null){
            rebornMonster.skill = new Skill(rebornMonster.MonsterClass.SkillClass.ClassId, 1);
        }
        if (rebornMonster.MonsterClass.LeaderSkillClass != null) {
            rebornMonster.leaderSkill = new Skill(rebornMonster.MonsterClass.LeaderSkillClass.ClassId, 1);
        }
        return rebornMonster;
    }

    private MonsterClass GetEnhanceToAdvancedMonsterClass(Monster[] monsters) {
        if (monsters == null || monsters.Length == 0) {
            return null;
        }
        return this.MonsterClass.GetEnhanceToMonsterClass(monsters);
    }

    public bool CanEnhanceToAdvancedMonster(Monster[] monsters) {
        return GetEnhanceToAdvancedMonsterClass(monsters) != null;
    }

    /// <summary>
    /// The exp is computed from this monster's class and element, not the advanced one. The
    /// advanced class is applied to the clone before AddExp, so its ExpFactor and MaxRank govern
    /// the new rank.
    /// </summary>
    public Monster GetEnhanceToAdvancedMonster(Monster[] monsters) {
        Monster enhancedMonster = this.Clone() as Monster;
        MonsterClass monsterClass = GetEnhanceToAdvancedMonsterClass(monsters);
        if (monsterClass == null) {
            return null;
        }
        enhancedMonster.monsterClass = monsterClass;

        int earnedExp = GetEnhanceEarnedExp(monsters);
        enhancedMonster.AddExp(earnedExp);

        enhancedMonster.AddPlus(monsters);

        return enhancedMonster;
    }

    /// <summary>
    /// Works on a clone, so this monster is unchanged. Plus values are added before exp, and the
    /// order does not matter because AddExp only touches rank.
    /// </summary>
    public Monster GetEnhanceToMonster(Monster[] monsters) {
        Monster enhancedMonster = this.Clone() as Monster;

        int earnedExp = GetEnhanceEarnedExp(monsters);

        enhancedMonster.AddPlus(monsters);

        enhancedMonster.AddExp(earnedExp);

        return enhancedMonster;
    }

    public int TotalRestExp {
        get {
            // Exp still needed to reach MaxRank: the curve value at MaxRank, minus the curve value
            // at the current rank, minus the exp already gained within this rank.
            return ExpForRank(this.MonsterClass.MaxRank) - ExpForRank(rank) - currentRankExp;
        }
    }

    public int TotalRestRankExp {
        get {
            // Exp on the curve between the next rank and MaxRank, ignoring progress in the current
            // rank. It is zero once the next rank is MaxRank or beyond, because ExpForRank clamps
            // to MaxRank.
            return ExpForRank(this.MonsterClass.MaxRank) - ExpForRank(rank + 1);
        }
    }

    /// <summary>
    /// Recomputes rank from totalExp plus the delta through RankWithDeltaExp, then clamps it to the
    /// class MaxRank. Only rank is updated here.
    /// </summary>
    public void AddExp(int deltaExp) {
        int ef = this.MonsterClass.ExpFactor;
        rank = RankWithDeltaExp(rank, ef, totalExp, deltaExp);

        if (rank > this.MonsterClass.MaxRank) {
            rank = this.MonsterClass.MaxRank;
        }
    }

    /// <summary>
    /// Callers must pass a non-null array. Null materials and materials whose class element is
    /// Unknow are skipped. Each plus count is capped at 99 after every material, so 98 plus 5 stops
    /// at 99.
    /// </summary>
    public void AddPlus(Monster[] monsters) {
        for (int i = 0; i < monsters.Length; i++) {
            Monster monster = monsters[i];
            if (monster == null || monster.monsterClass.Ep == ElementProperty.Unknow)
                continue;
            hpPlus += monster.hpPlus;
            if (hpPlus > 99)
                hpPlus = 99;
            dpPlus += monster.dpPlus;
            if (dpPlus > 99)
                dpPlus = 99;
            rpPlus += monster.rpPlus;
            if (rpPlus > 99)
                rpPlus = 99;
        }
    }

    private int ExpForRank(int rank) {
        return ExpForRank(rank, this.MonsterClass.ExpFactor);
    }

    /// <summary>
    /// Gives the cumulative exp at a rank: factor/10 times ((rank-1)*50/49)^2.5, rounded half up by
    /// adding 0.5 before truncating. Ranks at or below 0 give 0, and ranks past MaxRank are
    /// clamped. Example: factor 10 gives 0 at rank 1, 1 at rank 2, 6 at rank 3 and 17678 at rank 50
    /// if MaxRank allows it.
    /// </summary>
    private int ExpForRank(int rank, int factor) {
        if (rank <= 0) {
            return 0;
        }
        rank = Mathf.Min(rank, monsterClass.MaxRank);
        double expD = (factor / 10.0f) * Math.Pow((rank - 1) * 50f / 49f, 2.5);
        int exp = (int)(expD + 0.5);
        return exp;
    }

    /// <summary>
    /// Climbs one rank at a time while the curve value for the next rank is strictly below exp0 +
    /// deltaExp, and stops at MaxRank. The recursive call passes values that still sum to the same
    /// total. Example: factor 10, rank 1, exp0 0 and delta 5: rank 2 needs 1, so it climbs; rank 3
    /// needs 6, which is not below 5, so it returns 2.
    /// </summary>
    private int RankWithDeltaExp(int rank0, int factor, int exp0, int deltaExp) {
        if (rank0 >= monsterClass.MaxRank) {
            return rank0;
        }
        int totalExp = exp0 + deltaExp;
        int nextRankTotalExp = ExpForRank(rank0 + 1, factor);// 到下一级需要的经验数
        if (nextRankTotalExp >= totalExp) {
            return rank0;
        }
        return RankWithDeltaExp(rank0 + 1, factor, nextRankTotalExp, totalExp - nextRankTotalExp);
    }

    /// <summary>
    /// Maps Fire to Wood, Water to Fire and Wood to Water in a cycle, and maps Lighting and
    /// Darkness to each other. Any other value logs an error and returns Fire.
    /// </summary>
    public static ElementProperty RestrictionEp(ElementProperty ep) {
        switch (ep) {
        case ElementProperty.Fire:
            return ElementProperty.Wood;
        case ElementProperty.Water:
            return ElementProperty.Fire;
        case ElementProperty.Wood:
            return ElementProperty.Water;
        case ElementProperty.Lighting:
            return ElementProperty.Darkness;
        case ElementProperty.Darkness:
            return ElementProperty.Lighting;
        }
        Debug.LogError("ElementProperty " + ep + " has no restriction ElementProperty");
        return ElementProperty.Fire;
    }
}
