using UnityEngine;

/// <summary>
/// A monster's figures on a card: rank, skill rank, hp, attack and recover. Setting CurMonster
/// fills the labels; null clears them.
/// </summary>
public class UIMonsterBrief : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel skillRankLabel;
    public UILabel hpLabel;
    public UILabel attackLabel;
    public UILabel recoverLabel;

    private Monster curMonster;

    public Monster CurMonster
    {
        get
        {
            return curMonster;
        }
        set
        {
            curMonster = value;
            LoadMonsterInfo(curMonster);
        }
    }

    private void LoadMonsterInfo(Monster monster)
    {
        if (monster == null)
        {
            SetText(rankLabel, string.Empty);
            SetText(skillRankLabel, string.Empty);
            SetText(hpLabel, string.Empty);
            SetText(attackLabel, string.Empty);
            SetText(recoverLabel, string.Empty);
            return;
        }
        // At the class's top rank the rank shows "最大", as the composite panel shows it.
        SetText(rankLabel, monster.IsMaxRank ? "最大" : monster.Rank.ToString());
        SetText(skillRankLabel, monster.Skill == null ? string.Empty : monster.Skill.Rank.ToString());
        SetText(hpLabel, monster.TotalHp.ToString());
        SetText(attackLabel, monster.TotalDp.ToString());
        SetText(recoverLabel, monster.TotalRp.ToString());
    }

    private static void SetText(UILabel label, string text)
    {
        if (null != label)
        {
            label.text = text;
        }
    }
}
