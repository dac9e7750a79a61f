/*
 * Pairs a skill class with a rank and a running cooldown counter, and derives the effective
 * cooldown from the class's MaxCd and MinCd bounds.
 */
using UnityEngine;
using System;

public class Skill {
    private SkillClass skillClass;
    private int rank;
    private int currentCd;

    /// <summary>
    /// CurrentCd starts at 0 here; the three-argument form restores a saved counter.
    /// </summary>
    public Skill(int classId, int rank) {
        SkillClass sc = SkillClass.GetSkillClass(classId);
        this.skillClass = sc;
        this.rank = rank;
    }

    public Skill(int classId, int rank, int curCd) {
        SkillClass sc = SkillClass.GetSkillClass(classId);
        this.skillClass = sc;
        this.rank = rank;
        this.currentCd = curCd;
    }

    public int CurrentCd {
        get {
            return currentCd;
        }
        set {
            this.currentCd = value;
        }
    }

    public int Rank {
        get {return rank;}
    }

    public SkillClass SkillClass {
        get {
            return skillClass;
        } 
    }

    /// <summary>
    /// Max rank is reached once Cd stops falling. For example, MaxCd 5 and MinCd 2 give Cd 2 at
    /// rank 4, and 4 &gt; 3 is true.
    /// </summary>
    public bool IsMaxRank {
        get {return rank > skillClass.MaxCd - skillClass.MinCd;}
    }

    /// <summary>
    /// Each rank takes one off MaxCd, clamped at MinCd: MaxCd 5 and MinCd 2 give 5 at rank 1 and
    /// stay at 2 from rank 4 on. A zero result is possible only when MinCd is 0 or less, and it is
    /// logged.
    /// </summary>
    public int Cd {
        get {
            int cd = skillClass.MaxCd - rank + 1;
            if(cd < skillClass.MinCd)
            {
                cd = skillClass.MinCd;
            }
            if(cd == 0){
                Debug.LogError(String.Format("rank={0}, max cd={1}, min cd={2} ", rank , skillClass.MaxCd, skillClass.MinCd));
            }
            Config config = Config.GlobalConfig;
            if(config.Debug){
            }
            return cd;
        }
    }

    public override string ToString() {
        return string.Format("[Skill: CurrentCd={0}, Rank={1}, SkillClass={2}, Cd={3}]", CurrentCd, Rank, SkillClass, Cd);
    }

    /// <summary>
    /// Prefixes "rank:currentCd:" to the skill class encoding.
    /// </summary>
    public String Decode()
    {
        string str = rank+":"+currentCd+":";
        str += SkillClass.Decode();
        return str;
    }
}
