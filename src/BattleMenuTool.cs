/*
 * Builds and animates the in-battle pause menu, kept as a single instance in a static field.
 * LoadMenu creates it once, SetValue fills the labels and wires the three buttons, and staggered
 * slide tweens bring the navigation bar, text and buttons in. Choosing setting or retreat slides a
 * titled copy of the bar in while the buttons leave, and the last button's tween runs the stored
 * callback. Closing settings or declining retreat plays this in reverse. Dismissing slides
 * everything out, and the final tween destroys the menu and clears the static slot.
 */
using UnityEngine;

public class BattleMenuTool : MonoBehaviour {
	
	/// <summary>
	/// While this is non-null, LoadMenu creates nothing; ClearSelf resets it.
	/// </summary>
	static GameObject		static_menu;
	
	public UILabel			m_BattleStringLabel;
	
	public UILabel			m_Stage;
	public UILabel			m_Fb;
	
	public GameObject		m_Nav;
	public GameObject		m_Txt;
	public GameObject		m_Setting;
	public GameObject		m_CheTui;
	public GameObject		m_GoOn;
	
	/// <summary>
	/// Exists only while a setting or retreat flow is on screen. The two flow handlers ignore taps
	/// while it is set, and it is cleared once the copy has slid back out.
	/// </summary>
	GameObject				m_CloneNav;
	
	/// <summary>
	/// The settings panel opened by GoToSetting, destroyed when that panel is closed.
	/// </summary>
	GameObject				m_SettingGameObject;
	
	/// <summary>
	/// Set by the tapped handler just before the exit animation; it runs once m_GoOn has slid out.
	/// </summary>
	VoidFuncPointer			m_CallMethod;
	
	/// <summary>
	/// Calls made while a menu already exists are ignored, so battleString is not applied in that
	/// case.
	/// </summary>
	public static void LoadMenu( string battleString )
	{
		if( static_menu == null )
		{
			GameObject pre = ( GameObject )Resources.Load( "Prefabs/BattleMenu/BattleMenu" );
			
			GameObject temp = ( GameObject )Instantiate( pre );
			Transform tempT = temp.transform;
			tempT.localPosition = new Vector3( 0, -120, -298 );
			tempT.localScale = Vector3.one;
			
			BattleMenuTool bscript = temp.GetComponent<BattleMenuTool>();
			
			bscript.SetValue( battleString );
			
			static_menu = temp;
		}
	}
	
	void SetValue( string battleString )
	{
		MainMenuGlobleValues mainmenuValue = MainMenuGlobleValues.SharedInstance;
		
		m_BattleStringLabel.text = battleString;
		
		m_Stage.text = ( string )HWPassValue.GetValueWithKey( "battle_stage_name" ,true );
		m_Fb.text    = ( string )HWPassValue.GetValueWithKey( "battle_substage_name"  ,true );
		
		m_Setting.GetComponent<BattleMenuEvent>().m_Event = Event_Setting;
		m_CheTui.GetComponent<BattleMenuEvent>().m_Event = Event_CheTui;
		m_GoOn.GetComponent<BattleMenuEvent>().m_Event = Event_DisMiss;
		
		StartAnimation();
	}
	
	/// <summary>
	/// Each element starts off screen and slides to rest in 0.3 s; the buttons start after delays
	/// of 0.05, 0.09 and 0.12 s so they arrive in a cascade. These resting positions (bar at
	/// -320,523; buttons at y 180, 66 and -48) are where every later animation starts or ends.
	/// </summary>
	void StartAnimation()
	{
		m_Nav.transform.localPosition = new Vector3( -688, 523, -100 );
		HWAnimationTools.MoveSpeedDown( m_Nav, 
			new Vector3( -320, 523, -100 ), 0.3f, null );
	
		m_Txt.transform.localPosition = new Vector3( 600, 0, 0 );
		HWAnimationTools.MoveSpeedDown( m_Txt, Vector3.zero, 0.3f, null );
		
		HWAnimationTools.DelayTimeToCall( gameObject, 0.05f, Animation_Start_Setting );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.09f, Animation_Start_Chetui );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.12f, Animation_Start_GoOn );
	}
	
	void Animation_Start_Setting()
	{
		m_Setting.transform.localPosition = new Vector3( 600, 180, -100 );
		HWAnimationTools.MoveSpeedDown( m_Setting, 
			new Vector3( 0, 180, -100 ), 0.3f, null ); 
	}
	
	void Animation_Start_Chetui()
	{
		m_CheTui.transform.localPosition = new Vector3( 600, 66, -100 );
		HWAnimationTools.MoveSpeedDown( m_CheTui, 
			new Vector3( 0, 66, -100 ), 0.3f, null ); 
	}
	
	void Animation_Start_GoOn()
	{
		m_GoOn.transform.localPosition = new Vector3( 600, -48, -100 );
		HWAnimationTools.MoveSpeedDown( m_GoOn, 
			new Vector3( 0, -48, -100 ), 0.3f, null ); 
	}
	
	/// <summary>
	/// The copy carries the new title and takes the original bar's place, while the original rises
	/// to y 680 and the text leaves to the left. Delays and durations are paired so all the buttons
	/// finish together: 0.05 + 0.25, 0.1 + 0.2 and 0.15 + 0.15 each make 0.3 s. The last button
	/// then hands off m_CallMethod.
	/// </summary>
	void Animation_Operator_Go_Nav( string txt )
	{	
		m_CloneNav = ( GameObject )Instantiate( m_Nav );
		Transform tempT = m_CloneNav.transform;
		tempT.parent = transform;
		tempT.localScale = m_Nav.transform.localScale;
		m_CloneNav.GetComponent<BattleMenuNavTool>().SetTxt( txt );

		
		m_CloneNav.transform.localPosition = new Vector3( -688, 523, -100 );
		HWAnimationTools.MoveSpeedDown( m_CloneNav, 
			new Vector3( -320, 523, -100 ), 0.3f, null );
		
		m_Nav.transform.localPosition = new Vector3( -320, 523, -100 );
		HWAnimationTools.MoveSpeedDown( m_Nav, 
			new Vector3( -320, 680, -100 ), 0.3f, null ); 
	
		m_Txt.transform.localPosition = Vector3.zero;
		HWAnimationTools.MoveSpeedDown( m_Txt, new Vector3( -600, 0, 0 ), 0.3f, null );
		
		HWAnimationTools.DelayTimeToCall( gameObject, 0.05f, Animation_Operator_Go_Setting );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.1f, Animation_Operator_Go_CheTui );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.15f, Animation_Operator_Go_GoOn );
	}
	
	void Animation_Operator_Go_Txt()
	{
		
	}
	
	void Animation_Operator_Go_Setting()
	{
		m_Setting.transform.localPosition = new Vector3( 0, 180, -100 );
		HWAnimationTools.MoveSpeedDown( m_Setting, 
			new Vector3( -600, 180, -100 ), 0.25f, null ); 
	}
	
	void Animation_Operator_Go_CheTui()
	{
		m_CheTui.transform.localPosition = new Vector3( 0, 66, -100 );
		HWAnimationTools.MoveSpeedDown( m_CheTui, 
			new Vector3( -600, 66, -100 ), 0.2f, null ); 
	}
	
	void Animation_Operator_Go_GoOn()
	{
		m_GoOn.transform.localPosition = new Vector3( 0, -48, -100 );
		HWAnimationTools.MoveSpeedDown( m_GoOn, 
			new Vector3( -600, -48, -100 ), 0.15f, m_CallMethod ); 
	}
	
	void ClearCloneGameObject()
	{
		Destroy( m_CloneNav );
		m_CloneNav = null;
	}
	
	/// <summary>
	/// Reverses the go step. The copy slides off to the left and is destroyed on arrival, which
	/// clears m_CloneNav and lets the setting and retreat buttons respond again.
	/// </summary>
	void Animation_Operator_Back_Nav()
	{
		m_CloneNav.transform.localPosition = new Vector3( -320, 523, -100 );
		HWAnimationTools.MoveSpeedDown( m_CloneNav, 
			new Vector3( -688, 523, -100 ), 0.3f, ClearCloneGameObject);
		
		m_Nav.transform.localPosition = new Vector3( -320, 680, -100 );
		HWAnimationTools.MoveSpeedDown( m_Nav, 
			new Vector3( -320, 523, -100 ), 0.3f, null ); 
	}
	
	void Animation_Operator_Back_Txt()
	{
		m_Txt.transform.localPosition = new Vector3( -600, 0, 0 );
		HWAnimationTools.MoveSpeedDown( m_Txt, Vector3.zero, 0.3f, null );
	}
	
	void Animation_Operator_Back_Setting()
	{
		m_Setting.transform.localPosition = new Vector3( -600, 180, -100 );
		HWAnimationTools.MoveSpeedDown( m_Setting, 
			new Vector3( 0, 180, -100 ), 0.3f, null ); 
	}
	
	void Animation_Operator_Back_CheTui()
	{
		m_CheTui.transform.localPosition = new Vector3( -600, 66, -100 );
		HWAnimationTools.MoveSpeedDown( m_CheTui, 
			new Vector3( 0, 66, -100 ), 0.3f, null ); 
	}
	
	/// <summary>
	/// Shared return path after closing settings or declining retreat. m_GoOn comes back first,
	/// then the other buttons, the text and the bar, mirroring StartAnimation but entering from the
	/// left.
	/// </summary>
	void Animation_Operator_Back_GoOn()
	{
		m_GoOn.transform.localPosition = new Vector3( -600, -48, -100 );
		HWAnimationTools.MoveSpeedDown( m_GoOn, 
			new Vector3( 0, -48, -100 ), 0.3f, null ); 
		
		HWAnimationTools.DelayTimeToCall( gameObject, 0.05f, Animation_Operator_Back_CheTui );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.09f, Animation_Operator_Back_Setting );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.12f, Animation_Operator_Back_Txt );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.12f, Animation_Operator_Back_Nav );
	}
	
	void Event_Setting()
	{
		// A copy bar means a flow is already running, so the tap is dropped.
		if( m_CloneNav != null )
			return;
		HWTools.PlaySound( ( AudioClip )Resources.Load( "Sounds/click" ) ); 
		m_CallMethod = GoToSetting;
		Animation_Operator_Go_Nav( "设置" );
	}
	
	void Event_CheTui()
	{
		if( m_CloneNav != null )
			return;
		HWTools.PlaySound( ( AudioClip )Resources.Load( "Sounds/click" ) );
		m_CallMethod = GoToCheTui;
		Animation_Operator_Go_Nav( "撤退" );
	}
	
	/// <summary>
	/// Slides every element out to the right in the reverse order of StartAnimation; the bar's
	/// tween, started last, ends in ClearSelf.
	/// </summary>
	void Event_DisMiss()
	{
		HWTools.PlaySound( ( AudioClip )Resources.Load( "Sounds/click_back") );
		m_GoOn.transform.localPosition = new Vector3( 0, -48, -100 );
		HWAnimationTools.MoveSpeedDown( m_GoOn, 
			new Vector3( 600, -48, -100 ), 0.3f, null ); 
	
		HWAnimationTools.DelayTimeToCall( gameObject, 0.05f, Animation_End_CheTui );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.09f, Animation_End_Setting );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.12f, Animation_End_Txt );
		HWAnimationTools.DelayTimeToCall( gameObject, 0.12f, Animation_End_Nav );
	}
	
	void Animation_End_CheTui()
	{
		m_CheTui.transform.localPosition = new Vector3( 0, 66, -100 );
		HWAnimationTools.MoveSpeedDown( m_CheTui, 
			new Vector3( 600, 66, -100 ), 0.3f, null ); 
	}
	
	void Animation_End_Setting()
	{
		m_Setting.transform.localPosition = new Vector3( 0, 180, -100 );
		HWAnimationTools.MoveSpeedDown( m_Setting, 
			new Vector3( 600, 180, -100 ), 0.3f, null ); 
	}
	
	void Animation_End_Txt()
	{
		m_Txt.transform.localPosition = Vector3.zero;
		HWAnimationTools.MoveSpeedDown( m_Txt, new Vector3( 600, 0, 0 ), 0.3f, null );
	}
	
	void Animation_End_Nav()
	{
		m_Nav.transform.localPosition = new Vector3( -320, 523, -100 );
		HWAnimationTools.MoveSpeedDown( m_Nav, 
			new Vector3( -688, 523, -100 ), 0.3f, ClearSelf); 
	}
	
	/// <summary>
	/// Only the first call, while static_menu is set, destroys the menu and unloads unused assets.
	/// Clearing the slot lets LoadMenu build a new menu.
	/// </summary>
	void ClearSelf()
	{
		if( static_menu != null )
		{
			static_menu = null;
			Destroy( gameObject );
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// The settings prefab loses its own UIPanel and is parented here, with its direct children
	/// taking this menu's layer, so it renders as part of this menu. Its back button, found by
	/// registered name, is pointed at ClearSettingGameObjectAnimation, and the panel pops in from
	/// 0.1 scale.
	/// </summary>
	void GoToSetting()
	{
		GameObject pre = ( GameObject )Resources.Load( "Prefabs/GameSetting/GameSetting" );
		GameObject newGameObject = ( GameObject )Instantiate( pre );
		Destroy( newGameObject.GetComponent<UIPanel>() ); 
		
		Transform tempT = newGameObject.transform;
		tempT.parent = transform;
		
		foreach( Transform child in tempT )
		{
			child.gameObject.layer = transform.gameObject.layer;
			
			Debug.Log( child.name );
		}
		
		tempT.localPosition = new Vector3( 0, 150, -100 );
		tempT.localScale = Vector3.one;
		
		HWNoticeCenter.SharedInstance.PostNotice( "GameSettingInBattle", "in" );
		
		GameObject tempbtn = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName( "GameSetting_BackButton" );
		
		GameSettingUITool settingTool = tempbtn.GetComponent<GameSettingUITool>();
		
		settingTool.method = ClearSettingGameObjectAnimation;
		
		m_SettingGameObject = newGameObject;
		
		newGameObject.transform.localScale = new Vector3( 0.1f, 0.1f, 1 );
		HWAnimationTools.ScaleSpeedDown( newGameObject, Vector3.one, 0.3f, null );
	}
	
	/// <summary>
	/// Shrinks the panel to zero, then destroys it and runs the return animation through
	/// ClearSettingGameObject.
	/// </summary>
	void ClearSettingGameObjectAnimation()
	{
		m_SettingGameObject.transform.localScale = Vector3.one;
		HWAnimationTools.ScaleSpeedDown( m_SettingGameObject, 
			Vector3.zero, 0.3f, ClearSettingGameObject );
	}
	
	void ClearSettingGameObject()
	{
		Destroy( m_SettingGameObject );
		m_SettingGameObject = null;
		
		Animation_Operator_Back_GoOn();
	}
	
	/// <summary>
	/// The first choice ends the battle as a loss; the second replays the return animation.
	/// </summary>
	void GoToCheTui()
	{
		HWNoticeWindowTool.ShowNoticeTwoButton( "是进是退", "     遇到强敌，走为上？\n     遇强则强，不畏困难?\n", "走为上策", "继续前进", FailBackToMainMenu, Animation_Operator_Back_GoOn );
	}
	
	/// <summary>
	/// Stores the failed result and the exit-from-battle entry type in the shared values before the
	/// scene change is handed to HWColorBallBoard.
	/// </summary>
	void FailBackToMainMenu()
	{
		MainMenuGlobleValues mainmenuValue = MainMenuGlobleValues.SharedInstance;
		mainmenuValue.BattleResult = FinishResult.Fail;
		
		mainmenuValue.EnterMainMenuType = EnterSceneType.ExitFromBattle;
		
		transform.Translate( 0, 10000, 0 ); // 移除
		
		HWColorBallBoard.EnterMainMenu();
	}
}
