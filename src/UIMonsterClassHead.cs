/*
 * Shows one monster class as a head icon. Assigning CurMonsterClass picks the head image, an
 * owned-count label read from the logged-in user's bag, and a background chosen by the class's
 * have status. Update sets the background alpha each frame from the shared menu flare. Every
 * non-null branch of that setter resets the head alpha to 1, so Have must be set after
 * CurMonsterClass for its dimming to last.
 */
using UnityEngine;

public class UIMonsterClassHead : MonoBehaviour {
	
	private MonsterClass curMonsterClass;
	
	public UISprite headSprite;
	public UISprite headBackground;
	public UILabel haveCount;
	public bool showHaveCount = true;
	private bool have = true;
	
	public bool Have{
		get { return have;}
		set {
			have = value;
			
			if ( !have )
			{
				// Halves the current alpha instead of setting a fixed value, so assigning false
				// twice leaves the head at a quarter.
				headSprite.alpha = headSprite.alpha/2;
			}
		}
	}
	
	public MonsterClass CurMonsterClass {
		get { return curMonsterClass; }
		set {
			curMonsterClass = value;
			
			// A null class hides the count label and shows the empty head at full alpha; the bag
			// is never read on this path.
			if ( null == curMonsterClass )
			{
				haveCount.alpha = 0f;
				headSprite.SetHeadEmpty();
				headSprite.alpha = 1;
				return;
			}
			
			
			LoginUser user = LoginUser.Instance;
			Bag bag = user.Bag;
			
			if ( null != curMonsterClass )
			{
				headSprite.SetHead_MonsterClass( curMonsterClass );
			}
			
			if ( showHaveCount )
			{
				int count = bag.NumOfMonsterClass( curMonsterClass.ClassId );
				haveCount.text = "持有数：" + count;
				haveCount.alpha = 1f;
			}
			else
			{
				haveCount.text = string.Empty;
				haveCount.alpha = 1f;
			}
			
			// Owned classes get a background named by rarity number, e.g. Rare 3 gives head_bg_3.
			// Never-seen classes show the unknown head on the plain background. Other statuses
			// keep the existing background name.
			switch ( curMonsterClass.HaveStatus )
			{
			case MonsterClassHaveStatus.Have:
				headSprite.alpha = 1;
				
				headBackground.spriteName = "head_bg_" + ( int )curMonsterClass.Rare;
				headBackground.MakePixelPerfect();
				break;
			case MonsterClassHaveStatus.NeverSeen:
				headSprite.SetHead_Unknown();
				
				headBackground.spriteName = "head_bg";
				headBackground.MakePixelPerfect();
				headSprite.alpha = 1;
				break;
			default:
				headSprite.alpha = 1;
				headBackground.MakePixelPerfect();
				break;
			}
		}
	}
	
	void OnLongPress()
	{
		if ( null != curMonsterClass && curMonsterClass.HaveStatus != MonsterClassHaveStatus.NeverSeen )
		{
			///播放点击音效
			HWButtton.PlayClickSound();
			///长显模型
			CharacterDetailsTool.ShowMonster( curMonsterClass );
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( null != curMonsterClass )
		{
			float flare = MainMenu.HeadBgFlareAlpha;
			// Seen-but-not-owned classes flare at half strength.
			if ( curMonsterClass.HaveStatus == MonsterClassHaveStatus.Seen )
				flare *= 0.5f;
			
			headBackground.alpha = flare;
		}
		else
			headBackground.alpha = 0f;
	}
	
}
