/*
 * Shows one monster on the battle result screen in two phases. SetValue shows a gourd sprite
 * picked by rarity while the head, background and plus label stay hidden. ShowMonsterHead destroys
 * the gourd, element and white light, reveals the head, and loops the plus label's alpha when
 * there is a plus. After that, Update keeps the background alpha tied to the shared flare value
 * each frame.
 */
using UnityEngine;

public class BattleResultImmortalTool : MonoBehaviour {
	
	public UISprite 	m_Gourd;
	public UISprite		m_Head;
	public UISprite		m_Element;
	public UILabel		m_PlusLabel;
	
	public UISprite		m_WhiteLight;
	public UISprite		m_Bg;
	
	bool 	m_ShowBg;
	bool 	m_ShowPlus;
	
	public void SetValue( Monster monster )
	{
		// Rarity is clamped to 0..5 for the gourd sprite name; for example, rarity 7 gives
		// "gourd0005". The background name below uses the unclamped value.
		int rare = ( int )monster.MonsterClass.Rare;

		if( rare > 5 )
			rare = 5;
		if( rare < 0 )
			rare = 0;

		m_Gourd.spriteName = "gourd000" + rare;
		
		if( monster.TotalPlus > 0 )
			GourdPlugin.AddPlugin( m_Gourd.gameObject );
		
		m_Head.SetHead_Monster( monster );

		m_Bg.spriteName = "head_bg_" + ( int )monster.MonsterClass.Rare;

		m_Bg.alpha = 0;
		m_Head.alpha = 0;
		m_Gourd.gameObject.SetActiveRecursively( true );
		
		if( monster.TotalPlus > 0 )
		{
			m_ShowPlus = true;
			m_PlusLabel.text = "+" + monster.TotalPlus;
		}
		m_PlusLabel.alpha = 0;
	}
	
	public void HideHead()
	{
		
	}
	
	public void ShowMonsterHead()
	{
		Destroy( m_Gourd.gameObject );
		Destroy( m_Element.gameObject );
		Destroy( m_WhiteLight.gameObject );
		
		m_WhiteLight = null;
		m_Element = null;
		m_Gourd = null;
		
		m_Head.alpha = 1;
		
		if( m_ShowPlus == true )
		{
			HWAnimationTools.AlphaLoop( m_PlusLabel.gameObject, 0, 1, 1 );
		}
		
		m_ShowBg = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_ShowBg == true )
			m_Bg.alpha = MainMenu.HeadBgFlareAlpha;
	}
}
