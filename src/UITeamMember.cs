/*
 * One member slot on a team page. SetMemberAtIndex stores the monster, the team index and the slot
 * index, then draws either an empty head or the monster's level, cost, plus value and rarity
 * background. A tap passes the slot to MainMenu.SelectMember even when the slot is empty, while a
 * long press opens the detail view only for a monster.
 */
using UnityEngine;

public class UITeamMember : HWHorizontalTableItem
{
	public	Monster	monster;
	public	int		m_teamIndex;
	
	public UILabel	rankLabel;
	public UILabel	leadShipLabel;
	public	UISprite headSprite;
	public	UISprite	headBgSprite;
	public	UILabel leadShipBgSprite;
	public	UILabel plusLabel;
	
	public	int		index	=	-1;
	
	void Awake()
	{
		// Depths 0, 1 and 2 stack the background, the head and the level label in that order.
		int tempDepth = 0;
		headBgSprite.depth = tempDepth++;
		headSprite.depth = tempDepth++;
		rankLabel.depth = tempDepth++;
	}
	
	public void	SetMemberAtIndex( Monster member , int teamIndex , int i )
	{
		monster	=	member;
		m_teamIndex	=	teamIndex;
		index		=	i;
		if( member == null )
		{
			SetEmpty();
		}
		else
		{
			SetMonster();
		}
	}
	
	public Monster	Monster
	{
		get
		{
			return	monster;
		}
	}
	
	void	SetEmpty()
	{
		headSprite.alpha	=	1.0f;
		HWExtendMethos.SetHeadEmpty(headSprite);
		
		leadShipBgSprite.alpha	=	0.0f;
		leadShipLabel.alpha		=	0.0f;
		rankLabel.alpha		=	0.0f;
		headBgSprite.alpha		=	0.0f;
		plusLabel.alpha		=	0.0f;
		HWAnimationTools.EndAlphaLoop(plusLabel.gameObject);
	}
	
	void	SetMonster()
	{
		rankLabel.alpha					=	1.0f;
		if (monster.IsMaxRank) 
		{
			rankLabel.text = "[FFFF00]Lv.最大[-]";
		}
		else
		{
			rankLabel.text					=	"Lv." + monster.Rank;
		}
		
		leadShipBgSprite.alpha			=	1.0f;
		headSprite.alpha				=	1.0f;
		HWExtendMethos.SetHead_Monster(headSprite, monster);
	
		leadShipLabel.alpha	=	1.0f;
		leadShipLabel.text	=	"" + monster.MonsterClass.Cost;
		
		// A positive plus total, e.g. 3, shows "+3" with a pulsing alpha. Zero hides the label and
		// stops any loop left by the previous monster in this reused slot.
		if( monster.TotalPlus > 0 )
		{
			plusLabel.text	=	"+" + monster.TotalPlus; 
			HWAnimationTools.AlphaLoop(plusLabel.gameObject, 0.1f, 0.99f , 1.0f);
		}
		else
		{
			plusLabel.alpha	=	0.0f;
			HWAnimationTools.EndAlphaLoop(plusLabel.gameObject);
		}
		
		headBgSprite.spriteName			=		"head_bg_" + (int)monster.MonsterClass.Rare;
		headBgSprite.MakePixelPerfect();
	}
	
	void	OnSafeClick()
	{
		MainMenu.Shared.SelectMember(monster , m_teamIndex , index );
	}

	void OnLongPress()
	{
		if(monster != null)
		{
			HWButtton.PlayClickSound();
			MainMenu.Shared.ShowDetail(monster);
		}
	}
	
	void	Update()
	{
		if( monster != null )
		{
			// Only filled slots follow the shared flare alpha each frame, so empty slots keep the
			// background hidden.
			headBgSprite.alpha	=	MainMenu.HeadBgFlareAlpha;
		}
	}
}
