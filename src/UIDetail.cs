/*
 * Shows the full detail view for one monster. Setting CurMonster loads the monster's class artwork
 * from its own atlas, fills the stat, skill, rank and EXP labels, and stores the number, name and
 * rarity under fixed keys before scheduling two delayed CharacterDetailsTool calls. For each stat
 * with a bonus, a self-repeating TweenColor cycle switches the label between the base value and
 * the bonus. Update hides the EXP widgets while the monster has no next-rank EXP. Enabling adds a
 * screen-sized collider and disabling removes it and posts a notice.
 */
using UnityEngine;

public class UIDetail : MonoBehaviour
{
    public Monster curMonster;

    public UILabel hpLabel;
    public UILabel attackLabel;
    public UILabel recoverLabel;
    
    public UILabel hpPlusLabel;
    public UILabel attackPlusLabel;
    public UILabel recoverPlusLabel;

    public UILabel rankLabel;
    public UILabel maxRankLabel;

    public UILabel leaderSkillLabel;
    public UILabel leaderSkillDescLabel;

    public UILabel skillLabel;
    public UILabel skillDescLabel;

    public UILabel castLabel;

    public UILabel expTitleLabel;
    public UILabel expLabel;
    public UISlider expSlider;

    public UILabel descLabel;

    public UIStarts starsPanel;

    /// <summary>
    /// Each LoadMonsterInfo call replaces both fields, and the old portrait sprite is destroyed
    /// first so only one is ever shown.
    /// </summary>
    private UIAtlas detailAtlas;
    private UISprite monsterDetail;
    
    public UISprite headSprite;
    public UISprite headBgSprite;

    public UILabel skillLevelLabel;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {

		
		// The 0.1 alpha thresholds make each branch run only when the state changes, not every
		// frame: the EXP widgets hide when CurrentRankUpExp drops to 0 or below and come back when
		// it is positive again.
		if(curMonster.CurrentRankUpExp <= 0 && expLabel.alpha > 0.1f){
			expLabel.alpha = 0f;
			expTitleLabel.alpha = 0f;
			NGUITools.SetActive(expSlider.gameObject,false);
		}else if(curMonster.CurrentRankUpExp > 0 && expLabel.alpha < 0.1f){
			expLabel.alpha = 1f;
			expTitleLabel.alpha = 1f;
			NGUITools.SetActive(expSlider.gameObject,true);
		}
    }

   
    /// <summary>
    /// A new 640 × 1000 BoxCollider is added on every enable and removed in OnDisable, so the two
    /// must stay paired or colliders pile up.
    /// </summary>
    void OnEnable()
    {
        gameObject.AddComponent<BoxCollider>().size = new Vector3(640, 1000, 1);
    }

    /// <summary>
    /// Posts "CharactersRare_notice" with "destroy" for any listeners on HWNoticeCenter.
    /// </summary>
    void OnDisable()
    {
        Destroy(GetComponent<BoxCollider>());
        HWNoticeCenter.SharedInstance.PostNotice("CharactersRare_notice", "destroy");
    }

	void OnSafeClick(){
		HWTools.PlaySound((AudioClip)Resources.Load("Sounds/click_back"));
		MainMenu.Shared.Pop();
	}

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


    /// <summary>
    /// A null monster is logged and skipped, which leaves the previous content on screen.
    /// </summary>
    void LoadMonsterInfo(Monster monster)
    {
        if (monster == null)
        {
            Debug.LogError("monster is null");
            return;
        }

        string imageAtlasPath = "Images/Detail/Detail_" + monster.MonsterClass.ClassId + " Atlas";
        string imageSpriteName = "detail_" + monster.MonsterClass.ClassId;

        // The portrait sprite is named "detail_" plus the ClassId and loaded from that class's own
        // atlas under Images/Detail.
        if (null != monsterDetail)
        {
            Destroy(monsterDetail.gameObject);
        }

        detailAtlas = Resources.Load(imageAtlasPath, typeof(UIAtlas)) as UIAtlas;
        monsterDetail = NGUITools.AddSprite(gameObject, detailAtlas, imageSpriteName);
        monsterDetail.pivot = UIWidget.Pivot.Bottom;
        monsterDetail.transform.localPosition = new Vector3(0, -100, 0);
        monsterDetail.MakePixelPerfect();
        

        TweenColor tweenColor = null;

        hpLabel.text = string.Empty + monster.BaseHp;
        hpLabel.alpha = 1f;
        hpLabel.color = Color.white;
        // A positive bonus starts the alternating display: showHpPlus is reset to false so the
        // first swap shows the bonus. With no bonus, any tween left running from an earlier
        // monster is disabled so the plain base value stays.
        if (monster.HpPlus > 0)
        {
            showHpPlus = false;
            ChangeHpLabel();
        }
        else
        {
            tweenColor = hpLabel.GetComponent<TweenColor>();
            if (null != tweenColor)
            {
                tweenColor.enabled = false;
            }
        }

        if (monster.HpPlus > 0)
        {
            hpPlusLabel.text = "+" + monster.HpPlus;
        }
        else
        {
            hpPlusLabel.text = string.Empty;
        }


        attackLabel.text = string.Empty + monster.BaseDp;
        attackLabel.alpha = 1f;
        attackLabel.color = Color.white;
        if (monster.DpPlus > 0)
        {
            showAttackPlus = false;
            ChangeAttackLabel();
        }
        else
        {
            tweenColor = attackLabel.GetComponent<TweenColor>();
            if (null != tweenColor)
            {
                tweenColor.enabled = false;
            }
        }

        if (monster.DpPlus > 0)
        {
            attackPlusLabel.text = "+" + monster.DpPlus;
        }
        else
        {
            attackPlusLabel.text = string.Empty;
        }

        recoverLabel.text = string.Empty + monster.BaseRp;
        recoverLabel.alpha = 1f;
        recoverLabel.color = Color.white;
        if (monster.RpPlus > 0)
        {
            showRecoverPlus = false;
            ChangeRecoverLabel();
        }
        else
        {
            tweenColor = recoverLabel.GetComponent<TweenColor>();
            if (null != tweenColor)
            {
                tweenColor.enabled = false;
            }
        }

        if (monster.RpPlus > 0)
        {
            recoverPlusLabel.text = "+" + monster.RpPlus;
        }
        else
        {
            recoverPlusLabel.text = string.Empty;
        }    

        rankLabel.text = string.Empty + monster.Rank;
        maxRankLabel.text = string.Empty + monster.MonsterClass.MaxRank;

        Skill leaderSkill = monster.LeaderSkill;
        if (leaderSkill == null)
        {
            leaderSkillLabel.text = "队长技：无"; 
            leaderSkillDescLabel.text = string.Empty;
        }
        else
        {
            leaderSkillLabel.text = "队长技：[1CDCF9]" + leaderSkill.SkillClass.ClassName + "[-]"; 
            leaderSkillDescLabel.text = string.IsNullOrEmpty(leaderSkill.SkillClass.Description) ? 
                string.Empty : leaderSkill.SkillClass.Description;
        }

        Skill skill = monster.Skill;
        if (skill == null)
        {
           skillLabel.text = "技能：无"; 
            skillDescLabel.text = string.Empty;
            skillLevelLabel.text = string.Empty;
        }
        else
        {
			skillLabel.text = "技能：[AFE13C]" + skill.SkillClass.ClassName + "[-]"; 
            skillDescLabel.text = string.IsNullOrEmpty(skill.SkillClass.Description) ? 
                string.Empty : skill.SkillClass.Description;

            if (skill.IsMaxRank)
            {
                skillLevelLabel.text = "Lv.最大 回合数：" + skill.Cd; 
            }
            else
            {
                skillLevelLabel.text = "Lv." + skill.Rank + " 回合数：" + skill.Cd; 
            }
        }

        castLabel.text = "耗统御：" + monster.MonsterClass.Cost;
		// The EXP label shows what is still needed to rank up and the slider shows progress. For
		// example, 300 EXP out of a 1200 threshold shows 900 and puts the slider at 0.25.
		int restExp = monster.CurrentRankUpExp - monster.CurrentRankExp;
		expLabel.text = string.Empty + restExp;
        expLabel.alpha = 1f;
        expTitleLabel.alpha = 1f;
		Debug.Log("monster.CurrentRankUpExp = "+monster.CurrentRankUpExp);
        expSlider.sliderValue = (float)monster.CurrentRankExp / (float)monster.CurrentRankUpExp;

		descLabel.text = string.IsNullOrEmpty(monster.MonsterClass.TypeName) ? 
			string.Empty : monster.MonsterClass.TypeName;



        // Stored under fixed keys on HWPassValue for other code to read.
        HWPassValue.SetKeyAndValue("detail_no", "No." + monster.MonsterClass.ClassId);
        HWPassValue.SetKeyAndValue("detail_name", monster.MonsterClass.ClassName);
        HWPassValue.SetKeyAndInt("detail_rare", (int)monster.MonsterClass.Rare);

            // Both calls run 0.2 s after loading.
            HWAnimationTools.DelayTimeToCall(gameObject, 0.2f, CharacterDetailsTool.AddLabel);

            HWAnimationTools.DelayTimeToCall(gameObject, 0.2f, CharacterDetailsTool.AddRare);
        

        HWExtendMethos.SetHead_Monster(headSprite, monster);
        headBgSprite.spriteName = "head_bg_" + (int)monster.MonsterClass.Rare;
        headBgSprite.MakePixelPerfect();
        // The rarity background keeps pulsing its alpha between 0.2 and 0.66 on a 2 s loop while
        // the view is shown.
        HWAnimationTools.AlphaLoop(headBgSprite.gameObject, 0.2f, 0.66f, 2f);
    }

    /// <summary>
    /// Moves the shared bottom panel down to y = -157 and keeps its z of -100; ShowBottomPanel puts
    /// it back at y = 0.
    /// </summary>
    public void HideBottomPanel()
    {
        MainMenu.Shared.bottomPanel.gameObject.transform.localPosition = new Vector3(0, -157f, -100f);
    }

    public void ShowBottomPanel()
    {
        MainMenu.Shared.bottomPanel.gameObject.transform.localPosition = new Vector3(0, 0f, -100f);
    }

    bool showHpPlus = false;
    /// <summary>
    /// Runs once from LoadMonsterInfo and then again each time its own tween ends, through
    /// callWhenFinished. Any earlier tween is disabled first. The text is swapped only when the
    /// label is fully faded (alpha 0).
    /// </summary>
    void ChangeHpLabel()
    {
        float alpha = hpLabel.alpha;

        TweenColor tweenColor = hpLabel.GetComponent<TweenColor>();
        if (null != tweenColor)
        {
            tweenColor.enabled = false;
        }

        // When the fade ends, showHpPlus flips and the label switches between the green
        // "+HpPlusPoint" and the white base value. Both colours have alpha 1, so after the swap
        // the label is visible again at once.
        if (alpha == 0f)
        {
            showHpPlus = !showHpPlus;
            if (showHpPlus)
            {
                hpLabel.text = "+" + curMonster.HpPlusPoint;
                hpLabel.color = new Color(0f, 1f, 0f);
            }
            else
            {
                hpLabel.text = string.Empty + curMonster.BaseHp;
                hpLabel.color = Color.white;
            }
        }

        // Targets the opposite of the current alpha: 0.5 s linear, after a 2 s delay. Starting
        // from alpha 1, the label waits 2 s, fades out over 0.5 s, swaps and reappears, and the
        // cycle repeats.
        TweenColor task = TweenColor.Begin(hpLabel.gameObject, 0.5f, new Color(hpLabel.color.r, hpLabel.color.g, hpLabel.color.b, 1f - hpLabel.color.a));
        task.method = UITweener.Method.Linear;
        task.style = UITweener.Style.Once;
        task.eventReceiver = gameObject;
        task.delay = 2.0f;
        task.callWhenFinished = "ChangeHpLabel";
    }

    bool showAttackPlus = false;
    /// <summary>
    /// Same cycle as ChangeHpLabel, for the attack label, switching between BaseDp and the green
    /// DpPlusPoint.
    /// </summary>
    void ChangeAttackLabel()
    {
        float alpha = attackLabel.alpha;

        TweenColor tweenColor = attackLabel.GetComponent<TweenColor>();
        if (null != tweenColor)
        {
            tweenColor.enabled = false;
        }
            

        if (alpha == 0f)
        {
            showAttackPlus = !showAttackPlus;
            if (showAttackPlus)
            {
                attackLabel.text = "+" + curMonster.DpPlusPoint;
                attackLabel.color = new Color(0f, 1f, 0f);
            }
            else
            {
                attackLabel.text = string.Empty + curMonster.BaseDp;
                attackLabel.color = Color.white;
            }
        }

        TweenColor task = TweenColor.Begin(attackLabel.gameObject, 0.5f, new Color(attackLabel.color.r, attackLabel.color.g, attackLabel.color.b, 1f - attackLabel.color.a));
        task.method = UITweener.Method.Linear;
        task.style = UITweener.Style.Once;
        task.eventReceiver = gameObject;
        task.delay = 2.0f;
        task.callWhenFinished = "ChangeAttackLabel";
    }

    bool showRecoverPlus = false;
    /// <summary>
    /// Same cycle as ChangeHpLabel, for the recover label, switching between BaseRp and the green
    /// RpPlusPoint.
    /// </summary>
    void ChangeRecoverLabel()
    {
        float alpha = recoverLabel.alpha;

        TweenColor tweenColor = recoverLabel.GetComponent<TweenColor>();
        if (null != tweenColor)
        {
            tweenColor.enabled = false;
        }

        if (alpha == 0f)
        {
            showRecoverPlus = !showRecoverPlus;
            if (showRecoverPlus)
            {
                recoverLabel.text = "+" + curMonster.RpPlusPoint;
                recoverLabel.color = new Color(0f, 1f, 0f);
            }
            else
            {
                recoverLabel.text = string.Empty + curMonster.BaseRp;
                recoverLabel.color = Color.white;
            }
        }

        TweenColor task = TweenColor.Begin(recoverLabel.gameObject, 0.5f, new Color(recoverLabel.color.r, recoverLabel.color.g, recoverLabel.color.b, 1f - recoverLabel.color.a));
        task.method = UITweener.Method.Linear;
        task.style = UITweener.Style.Once;
        task.eventReceiver = gameObject;
        task.delay = 2.0f;
        task.callWhenFinished = "ChangeRecoverLabel";
    }


}
