/*
 * Renders one monster slot in the bag grid in one of four modes: remove button, empty slot, blank
 * slot or monster. Each Set method stops running alpha loops and resets the overlays. SetMonster
 * then picks the bottom text by the bag's sort order and dims or fades the head according to the
 * bag's current BagType. Clicks report the monster, or null for the remove slot, to the bag's
 * SelectMonster, and a long press opens details. While a monster is shown, Update ties the
 * background alpha to a shared flare value.
 */
using UnityEngine;

public class UISingleHead : HWTableItem {

	public UISprite m_BackGroud;
	public UISprite m_BackGroudStatic;
	public UILabel m_BottomString;
	public UILabel m_ClickIndex;
	public UISprite m_ClickIndexCircle;
	public UISprite m_Fav;
	public UISprite m_Head;
	public UISprite m_Using;

	private Monster m_Monster;
	/// <summary>
	/// Starts true, so a slot clicked before any Set call acts as the remove button.
	/// </summary>
	private bool isRemove = true;

	void OnSafeClick() {		
		if (isRemove) {
			//删除
            MainMenu.Shared.uiBag.SelectMonster(null, true);
		} else if (m_Monster!=null) {
            MainMenu.Shared.uiBag.SelectMonster(m_Monster, false);
		}
	}

	/// <summary>
	/// Runs for any slot. m_Monster is null unless SetMonster was the last Set call.
	/// </summary>
	void OnLongPress(){
        HWButtton.PlayClickSound();
        MainMenu.Shared.uiBag.SetMonsterNewerFalse(m_Monster);
        MainMenu.Shared.ShowDetail(m_Monster);
	}
	#region SetMethods
	/// <summary>
	/// SetRemove and SetEmpty differ only in isRemove and the head sprite. SetNothing hides the
	/// head instead of setting a sprite.
	/// </summary>
	public void SetRemove(){
        isRemove = true;
        m_Monster = null;
		m_Head.alpha = 1f;
        HWExtendMethos.SetHead_Remove(m_Head);
		HWAnimationTools.EndAlphaLoop(m_BackGroud.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Using.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Fav.gameObject);
		// Stops any alpha loops that SetMonster started on these overlays before hiding them.
		HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);

		m_BackGroudStatic.alpha = 0;
		m_BackGroud.alpha = 0;
		m_BottomString.alpha = 0;
		m_ClickIndex.alpha = 0;
		m_ClickIndexCircle.alpha = 0;
		m_Fav.alpha = 0;
		m_Using.alpha = 0;
	}

	public void SetEmpty(){
        isRemove = false;
        m_Monster = null;
		m_Head.alpha = 1f;
        HWExtendMethos.SetHeadEmpty(m_Head);
		HWAnimationTools.EndAlphaLoop(m_BackGroud.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Using.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Fav.gameObject);
		HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);

		m_BackGroudStatic.alpha = 0;
		m_BackGroud.alpha = 0;
		m_BottomString.alpha = 0;
		m_ClickIndex.alpha = 0;
		m_ClickIndexCircle.alpha = 0;
		m_Fav.alpha = 0;
		m_Using.alpha = 0;
	}
    /// <summary>
    /// Used by UIHeadTableItem for slots at or past BagSize; the head is hidden by alpha rather
    /// than given a sprite.
    /// </summary>
    public void SetNothing()
    {
        isRemove = false;
        m_Monster = null;
        m_Head.alpha=0;

        HWAnimationTools.EndAlphaLoop(m_BackGroud.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Using.gameObject);
		HWAnimationTools.EndAlphaLoop(m_Fav.gameObject);
		HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);

		m_BackGroudStatic.alpha = 0;
		m_BackGroud.alpha = 0;
		m_BottomString.alpha = 0;
		m_ClickIndex.alpha = 0;
		m_ClickIndexCircle.alpha = 0;
		m_Fav.alpha = 0;
		m_Using.alpha = 0;
    }

	public void SetMonster(Monster monster)
	{
        isRemove = false;
		m_Monster = monster;
		// Favorite wins over new, so a monster with both shows the star. Both marks use the same
		// alpha loop.
		if (monster.Fav) {
			m_Fav.spriteName = "favorite_star";
			m_Fav.MakePixelPerfect ();
			HWAnimationTools.AlphaLoop (m_Fav.gameObject, .1f, 1.3f, .5f);

		} else if (monster.Newer) {
			m_Fav.spriteName = "blue_new";
			m_Fav.MakePixelPerfect ();
			HWAnimationTools.AlphaLoop (m_Fav.gameObject, .1f, 1.3f, .5f);
		} else {
			HWAnimationTools.EndAlphaLoop (m_Fav.gameObject);
			m_Fav.alpha = 0;
		}

        Bag bag = LoginUser.Instance.Bag;
        // For DP, HP or RP ordering, the label shows that total in green without alternating. Any
        // other order shows the level.
        if (bag.MonsterOrder == MonsterOrder.DamagePoint)
		{
			HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);
			m_BottomString.text = monster.TotalDp.ToString ();
			m_BottomString.color = Color.green;
        }
        else if (bag.MonsterOrder == MonsterOrder.HealthPoint)
		{
			HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);
			m_BottomString.text = monster.TotalHp.ToString ();
			m_BottomString.color = Color.green;
        }
        else if (bag.MonsterOrder == MonsterOrder.RecoverPoint)
		{
			HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);
			m_BottomString.text = monster.TotalRp.ToString ();
			m_BottomString.color = Color.green;
		}
		else
		{			
			string level;
			if(monster.IsMaxRank){
				level = "[FFFF00]Lv.最大[-]";
			}else{
				level =	"Lv." + monster.Rank;
			}
			int plus = monster.TotalPlus;
			// When plus is above zero, the label alternates between the level text in white and
			// "+plus" in yellow, e.g. "Lv.12" and "+3".
			if (plus <= 0) {
				m_BottomString.color = Color.white;
				m_BottomString.text = level;
				HWAnimationTools.UILabelEndAlphaLoopAndSwichString (m_BottomString.gameObject);
			} else {
				m_BottomString.color = Color.white;
				HWAnimationTools.UILabelAlphaLoopAndSwichString (m_BottomString.gameObject, .2f, 1.2f, .5f, level, "+" + plus, 
				                                                new Color(1,1,1,1),new Color(1,1,0,1));		
			}

		}
		m_BottomString.alpha = 1;

		#region 卡牌显示逻辑
		Team team = LoginUser.Instance.Team;
        BagType type = MainMenu.Shared.uiBag.BagType;
        bool allBlack = MainMenu.Shared.uiBag.AllBlack;
		bool isUsing = false;
		bool isClickable = false;
        float useAlpha = 0.66f;

		// A 0.5 grey tint marks a monster as unavailable in the current mode. In formation mode,
		// that means it is in the current team or costs more than the remaining SurplusCost. Other
		// modes use team.IsUing instead of IsCurrentTeamUsing.
		if (type == BagType.Formation)
		{
			isUsing = team.IsCurrentTeamUsing(monster.MonsterId);
			if (isUsing||monster.MonsterClass.Cost>MainMenu.Shared.uiBag.SurplusCost)
			{
				m_Head.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}else{
				m_Head.color = Color.white;
			}
        }
		else if (type == BagType.Composite)
		{
			isUsing = team.IsUing(monster.MonsterId);
            // In composite mode, a monster whose class MaxRank is 1 is greyed.
            if (monster.MonsterClass.MaxRank == 1)
            {
                m_Head.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
            else
            {
                m_Head.color = Color.white;
            }
		}
		else if (type == BagType.CompositeClickSingle)
		{
			isUsing = team.IsUing(monster.MonsterId);
			isClickable = true;
			//被编队和合成材料的怪物视为在编队中
			if (isUsing || monster.ClickedIndex > 0 || monster.Fav || MainMenu.Shared.compositePanel.IsCompositeMonster(monster))
			{
				m_Head.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				m_Head.color = Color.white;
			}
		}
		else if (type == BagType.CompositeClickMulti)
		{
			isUsing = team.IsUing(monster.MonsterId);
			isClickable = true;
			// Same as single-select, except that AllBlack greys every monster.
			if (allBlack||isUsing || monster.ClickedIndex > 0 || monster.Fav || MainMenu.Shared.compositePanel.IsCompositeMonster(monster))
			{
				m_Head.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				m_Head.color = Color.white;
			}
		}
        else if (type == BagType.Reincarnation)
        {
            isUsing = team.IsUing(monster.MonsterId);          
            MonsterRebornStatus status = monster.RebornStatus;
            // Reincarnation fades by alpha instead of greying: Able is full, AbleButNotEnough is
            // 0.6 and Unable is 0.25.
            switch (status)
            {
                case MonsterRebornStatus.Able:
                    m_Head.color = Color.white;
                    break;
                case MonsterRebornStatus.AbleButNotEnough:
                    m_Head.color = new Color(1,1,1,0.60f);
                    useAlpha = 0.44f;
                    break;
                case MonsterRebornStatus.Unable:
                    m_Head.color = new Color(1, 1, 1, 0.25f);
                    useAlpha = 0.22f;
                    break;
            }
        }
		else if (type == BagType.Sell)
		{
			isUsing = team.IsUing(monster.MonsterId);
			isClickable = true;
			// Sell mode greys favorites, team members and already-clicked monsters, and AllBlack
			// greys all of them.
			if (allBlack||isUsing || monster.Fav || monster.ClickedIndex > 0)
			{
				m_Head.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				m_Head.color = Color.white;
			}
		}
		else
		{
			isUsing = team.IsUing(monster.MonsterId);
			m_Head.color = Color.white;
		}
		#endregion

		m_Head.SetHead_Monster (monster);
		// The sprite name is built from the rarity's number, e.g. Rare 3 gives "head_bg_3".
		m_BackGroud.spriteName = "head_bg_" + (int)monster.MonsterClass.Rare;
		m_BackGroud.MakePixelPerfect ();
		//编队逻辑
		if (isUsing) {
			HWAnimationTools.AlphaLoop (m_Using.gameObject, .1f, 1f, 1f);
		} else {
			HWAnimationTools.EndAlphaLoop (m_Using.gameObject);
			m_Using.alpha = 0;
		}
		//点击逻辑
		int clickIndex = monster.ClickedIndex;
		// Order badges appear only in the clickable modes (single and multi composite, and sell)
		// and only for ClickedIndex above zero.
		if (isClickable && clickIndex > 0) {
			m_ClickIndex.alpha = 1;
			m_ClickIndexCircle.alpha = 1;
			m_ClickIndex.text = clickIndex.ToString ();
		} else{
			m_ClickIndex.alpha = 0;
			m_ClickIndexCircle.alpha = 0;
		}
	}

	#endregion SetMethods

	void Update () {
        if (m_Monster != null)
        {
            // Every monster slot reads the same HeadBgFlareAlpha each frame, so backgrounds flare
            // together. Reincarnation halves it, e.g. 0.8 becomes 0.4. Slots without a monster
            // keep the zero alpha their Set method gave them.
            float t = MainMenu.HeadBgFlareAlpha;
            if (MainMenu.Shared.uiBag.BagType==BagType.Reincarnation) {
                t *= 0.5f;
            }
            m_BackGroud.alpha = t;
        }
	}
}
