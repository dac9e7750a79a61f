/*
 * Shows one team slot: SetMember either clears the head, background and bottom label or draws the
 * monster's head, a rarity background and its level. A monster with plus points gets a label
 * alternating between its level and the yellow plus count; a long press opens its detail, and
 * Update keeps the background's alpha on MainMenu's shared flare value.
 */
using UnityEngine;

public class TeamPrefightMember : HWHorizontalTableItem
{
    public Monster monster;
    public UISprite m_head;
    public UISprite m_head_bg;
    public UILabel m_bottom;

    public void SetMember(Monster member) {
        monster = member;
        if (member == null) {
            SetEmpty();
        } else {
            SetMonster();
        }
    }

    public Monster Monster {
        get {
            return monster;
        }
    }

    void SetEmpty() {
        // Stops any alternation left from a monster shown earlier in this reused slot.
        HWAnimationTools.UILabelEndAlphaLoopAndSwichString(m_bottom.gameObject);
        HWExtendMethos.SetHeadEmpty(m_head);
        m_head_bg.alpha = 0;
        m_bottom.alpha = 0;
    }

    void SetMonster() {
        HWExtendMethos.SetHead_Monster(m_head, monster);

        // set headbg
        m_head_bg.spriteName = "head_bg_" + ((int)monster.MonsterClass.Rare);
        m_head_bg.MakePixelPerfect();

        // set bottom
        string level = null;
        if (monster.IsMaxRank) {
            level = "[FFFF00]Lv.最大[-]";
        } else{
            level = "Lv." + monster.Rank + "";
        }
        if (monster.TotalPlus > 0) {
            HWAnimationTools.UILabelAlphaLoopAndSwichString(m_bottom.gameObject, 0.2f, 1.2f, 0.5f,
                                                            level, "+" + monster.TotalPlus,
                                                            new Color(1, 1, 1, 1), new Color(1, 1, 0, 1));
        } else {
            HWAnimationTools.UILabelEndAlphaLoopAndSwichString(m_bottom.gameObject);
            m_bottom.color = Color.white;
            m_bottom.text = level;
        }
    }

    void OnLongPress() {
        if (monster != null){
            HWButtton.PlayClickSound();
            MainMenu.Shared.ShowDetail(monster);
        }
    }

    void Update() {
        if (monster != null) {
            m_head_bg.alpha = MainMenu.HeadBgFlareAlpha;
        }
    }
}
