/*
 * Shows one owned monster as a head icon with a rank label and a badge for favorite or new.
 * Assigning CurMonster draws the head and rarity background, then fills the label through
 * ShowHeadBySortType using the public monsterOrder field. It blanks everything for a null monster
 * or one whose class main element is Unknow. When the monster has plus points and the order shows
 * rank, a TweenColor fades the label and calls ChangeRankLabel when it finishes. That callback
 * swaps between rank and plus text and starts the next fade, so the label cycles until the tween
 * is disabled or destroyed.
 */
using UnityEngine;


public class UIMonsterHead : MonoBehaviour {
	
	private Monster curMonster;
	
	public UISprite headSprite;
	public UISprite headBackground;
	public UILabel rankLabel;
	public UISprite favoriteSprite;
	
	bool showRankLabel;
	
	bool isFavorite;
	bool isNew;
	
	bool showPlus = false;
	
	TwinklingForever favoriteSpriteTF;
	
	MainMenu mainMenu;
	
	
	public bool IsNew{
		get{ return isNew;}
		set{
			isNew = value;
			
			// IsNew and IsFavorite share one badge sprite and one TwinklingForever component, so
			// whichever setter runs last decides the sprite name. The component is added on first
			// use and reused after that.
			if( isNew )
			{
				favoriteSprite.spriteName = "blue_new";
				favoriteSprite.MakePixelPerfect();
				
				if( null == favoriteSpriteTF )
				{
					favoriteSpriteTF = favoriteSprite.gameObject.AddComponent<TwinklingForever>();
					favoriteSprite.alpha = 1f;
				}
				else
				{
					if( null != favoriteSpriteTF.tc )
					{
						favoriteSpriteTF.tc.enabled = true;
					}
					
					favoriteSprite.alpha = 1f;
				}
			}
			else
			{
				if( null != favoriteSpriteTF )
				{
					// Both the twinkle component and its tc are turned off so the badge stops
					// blinking before it is hidden.
					favoriteSpriteTF.enabled = false;
					
					if( null != favoriteSpriteTF.tc )
					{
						favoriteSpriteTF.tc.enabled = false;
					}
				}
				
				favoriteSprite.alpha = 0f;
			}
		}
	}
	
	public bool IsFavorite{
		get{ return isFavorite;}
		set{
			isFavorite = value;
			
			if( isFavorite )
			{
				favoriteSprite.spriteName = "favorite_star";
				favoriteSprite.MakePixelPerfect();
				
				if( null == favoriteSpriteTF )
				{
					favoriteSpriteTF = favoriteSprite.gameObject.AddComponent<TwinklingForever>();
					favoriteSprite.alpha = 1f;
				}
				else
				{
					favoriteSpriteTF.tc.enabled = true;
					favoriteSprite.alpha = 1f;
				}
			}
			else
			{
				if( null != favoriteSpriteTF )
				{
					favoriteSpriteTF.enabled = false;
					favoriteSpriteTF.tc.enabled = false;
				}
				
				favoriteSprite.alpha = 0f;
			}
		}
	}
	
	public bool ShowRankLabel{
		get{ return showRankLabel;}
		set{ 
			showRankLabel = value;
			// Only clears the label text. Nothing is redrawn until CurMonster or
			// ShowHeadBySortType runs again.
			rankLabel.text = string.Empty;
		}
	}
	
	public void SetSystemMail()
	{
		// Clears the field without running the CurMonster setter, so the head, label and badge
		// keep what they showed.
		curMonster = null;
	}
	
	public Monster CurMonster{
		get{ return curMonster;}
		set{ 
			curMonster = value;
			
			///系统邮件
			if( null == curMonster )
			{
				// Destroying the label's tween ends the rank/plus fade cycle for the empty head.
				Destroy( rankLabel.GetComponent<TweenColor>() );
				headSprite.alpha = 1f;
				headSprite.SetHeadEmpty();
				
				rankLabel.alpha = 0f;
				headBackground.alpha = 0f;
				favoriteSprite.alpha = 0f;
				return;
			}
			
			///怪物空卡
			if( null == curMonster.MonsterClass )
			{
				// A monster with no class returns here and leaves the previous display unchanged.
				return;
			}
			
			///怪物空卡
			if( ElementProperty.Unknow == curMonster.MonsterClass.MainEp )
			{
				Destroy( rankLabel.GetComponent<TweenColor>() );
				headSprite.alpha = 1f;
				headSprite.SetHeadEmpty();
				
				rankLabel.alpha = 0f;
				headBackground.alpha = 0f;
				favoriteSprite.alpha = 0f;
				return;
			}
			
			if( null != curMonster.MonsterClass )
			{
				headSprite.SetHead_Monster( curMonster );
			}
			
			// Passes the monsterOrder field, so a changed sort order shows only after CurMonster
			// is assigned again or ShowHeadBySortType is called directly.
			ShowHeadBySortType( monsterOrder );
			
			// Clearing the favorite hides the shared badge, so IsNew or IsFavorite must be set
			// after CurMonster for the badge to show.
			IsFavorite = false;
			headBackground.spriteName = "head_bg_" + ( int )curMonster.MonsterClass.Rare;
			headBackground.MakePixelPerfect();
		}
	}
	
	public MonsterOrder monsterOrder;
	
	public void ShowHeadBySortType( MonsterOrder monsterOrder )
	{
			TweenColor tweenColor = null; 
			switch ( monsterOrder )
			{
			case MonsterOrder.None:
			case MonsterOrder.ElementProperty:
			case MonsterOrder.Favorite:
			case MonsterOrder.PlusCount:
			case MonsterOrder.Friend:
			case MonsterOrder.Login:
			case MonsterOrder.Newer:
				rankLabel.alpha = 1;
				
				// A monster at its class MaxRank shows the max text in pale yellow instead of a
				// rank number.
				if( curMonster.Rank == curMonster.MonsterClass.MaxRank )
				{
					rankLabel.text = "Lv.最大";
					rankLabel.color = new Color(1f,1f,0.52f);
				}
				else
				{
					rankLabel.text = "Lv."+ curMonster.Rank;
					rankLabel.color = Color.white;
				}
				
				if( curMonster.TotalPlus > 0 )
				{
					tweenColor = rankLabel.GetComponent<TweenColor>();
					if( null == tweenColor )
					{
						// The target keeps the label's RGB and inverts its alpha. A fully visible
						// label (a=1) waits 2 s, then fades to 0 over 0.5 s, and the finish
						// callback swaps the text.
						tweenColor = TweenColor.Begin(rankLabel.gameObject, 0.5f, 
						new Color(rankLabel.color.r,rankLabel.color.g,rankLabel.color.b, 1f - rankLabel.color.a )) ;
						tweenColor.method = UITweener.Method.Linear;
						tweenColor.style = UITweener.Style.Once ;
						tweenColor.eventReceiver = gameObject ;
						tweenColor.delay = 2f;
						tweenColor.callWhenFinished = "ChangeRankLabel" ;
					}
					else
					{
						// Re-enables the existing tween rather than creating a second one.
						tweenColor.enabled = true;
					}
				}
				else
				{
					tweenColor = rankLabel.GetComponent<TweenColor>();
					if( null != tweenColor )
					{
						tweenColor.enabled = false;
					}
				}
				break;
			// Stat orders stop the rank/plus tween and show the base stat in green (64/255, 1,
			// 64/255).
			case MonsterOrder.DamagePoint:
				tweenColor = rankLabel.GetComponent<TweenColor>();
				if( null != tweenColor )
				{
					tweenColor.enabled = false;
				}
				rankLabel.color = new Color(64f/255f,1f,64f/255f,1f);
				rankLabel.text = string.Empty+ curMonster.BaseDp;
				break;
			case MonsterOrder.HealthPoint:
				tweenColor = rankLabel.GetComponent<TweenColor>();
				if( null != tweenColor )
				{
					tweenColor.enabled = false;
				}
				rankLabel.color = new Color(64f/255f,1f,64f/255f,1f);
				rankLabel.text = string.Empty + curMonster.BaseHp;
				break;
			case MonsterOrder.RecoverPoint:
				tweenColor = rankLabel.GetComponent<TweenColor>();
				if( null != tweenColor )
				{
					tweenColor.enabled = false;
				}
				rankLabel.color = new Color(64f/255f,1f,64f/255f,1f);
				rankLabel.text = string.Empty + curMonster.BaseRp;
				break;
			}
	}
	
	// Use this for initialization
	void Start () {
		mainMenu = MainMenu.Shared;
	}
	
	void OnLongPress()
	{
		if ( CurMonster != null ) 
			MainMenu.Shared.ShowDetail( CurMonster );
	}
	
	void ChangeRankLabel()
	{
		///系统邮件
		if( null == curMonster )
		{
			return;
		}
		
		///检测淡入淡出
		float alpha = rankLabel.alpha;
		TweenColor tweenColorRank = rankLabel.GetComponent<TweenColor>();
		if( null != tweenColorRank )
		{
			tweenColorRank.enabled = false;
		}
		
		//替换Label
		if( alpha < 0.1f )
		{
			showPlus = !showPlus;
			
			if ( showPlus )
			{
				rankLabel.text = "+" + curMonster.TotalPlus;
				rankLabel.color = new Color(1, 1, 0.52f);
			}
			else
			{
				if( curMonster.Rank == curMonster.MonsterClass.MaxRank )
				{
					rankLabel.text = "Lv.最大";
					rankLabel.color = new Color(1f,1f,0.52f);
				}
				else
				{
					rankLabel.text = "Lv."+ curMonster.Rank;
					rankLabel.color = Color.white;
				}
					
			}
		}
		
		// The new target inverts the label's current alpha, so successive calls alternate between
		// fading out and fading in.
		TweenColor tweenColor = TweenColor.Begin(rankLabel.gameObject, 0.5f, 
				new Color(rankLabel.color.r,rankLabel.color.g,rankLabel.color.b, 1f - rankLabel.color.a )) ;
		tweenColor.method = UITweener.Method.Linear;
		tweenColor.style = UITweener.Style.Once ;
		tweenColor.eventReceiver = gameObject ;
		tweenColor.delay = 2f;
		tweenColor.callWhenFinished = "ChangeRankLabel" ;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Empty heads (Unknow main element) keep their background hidden. A monster with no class
		// still gets the flare.
		if ( null != CurMonster && ( null == CurMonster.MonsterClass || ElementProperty.Unknow != CurMonster.MonsterClass.MainEp ) )
			headBackground.alpha = MainMenu.HeadBgFlareAlpha;
	}
	
}
