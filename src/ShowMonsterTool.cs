/*
 * Shows a summoned monster with nine twinkling stars and a rarity badge, then opens its detail
 * panel on click. SetMonster, called at the end of OpenMonsterTool's sequence, loads the detail
 * atlas, starts the stars and sets the badge by rarity. Each star re-rolls its position, tint and
 * size, and restarts itself when its sparkle ends; the stars start 0.1 s apart. OnSafeClick does
 * nothing but play a sound until the stars have started. After that it destroys this object and
 * opens ShowMonsterDetail with the same monster.
 */
using UnityEngine;

/// <summary>
/// Show monster tool.
/// 用于召唤怪物动画效果中的星星闪烁的动画父类，之所以单独出来一个类，是为留一个接口，以备以后扩充也效果
/// </summary>
public class ShowMonsterTool : MonoBehaviour
{
	public UISprite m_Star_01;
	public UISprite m_Star_02;
	public UISprite m_Star_03;
	public UISprite m_Star_04;
	public UISprite m_Star_05;
	public UISprite m_Star_06;
	public UISprite m_Star_07;
	public UISprite m_Star_08;
	public UISprite m_Star_09;
	
	public UISprite m_Monster;
	
	private Monster m_Monster_M;
	public UISprite m_RareSprite;
	/// <summary>
	/// Set when the star loop starts; until then OnSafeClick only plays the click sound.
	/// </summary>
	private bool	m_Done;
	public void SetMonster (Monster monster)
	{
		m_Monster_M = monster;
		
		int classID = m_Monster_M.MonsterClass.ClassId;
		// Same atlas path scheme as the detail panel: ClassId 12 loads "Images/Detail/Detail_12
		// Atlas".
		m_Monster.atlas = Resources.Load ("Images/Detail/Detail_" + classID +" Atlas", typeof (UIAtlas)) as UIAtlas;    
		
		m_Monster.MakePixelPerfect ();   
		StartStarsAnimation ();    
		
		// Rarity as an int picks the badge: below 3 removes it, above 4 uses super_rare, and 3 or
		// 4 use rare at position (28, 293).
		int rare = (int)monster.MonsterClass.Rare;
		if (rare < 3) {
			Destroy (m_RareSprite.gameObject); 
		}
		else if (rare >4) {
			m_RareSprite.spriteName= "rare/super_rare";
			PlayRare();
		}
		else
		{
			m_RareSprite.spriteName= "rare/rare";
			m_RareSprite.transform.localPosition=new Vector3(28,293,0);
			PlayRare();
		}
	}
	
	private void PlayRare()
	{
		HWTools.PlaySound(Resources.Load("Sounds/bonus") as AudioClip);  
		// The badge drops into its current position with a bonus sound, then RareAlphaLoop starts
		// pulsing it.
		HWAnimationTools.MoveDrop(m_RareSprite.gameObject,m_RareSprite.transform.localPosition,0.2f,2,RareAlphaLoop);	
	}
	
	void RareAlphaLoop()
	{
		// The badge size is fixed here before the endless alpha pulse begins.
		m_RareSprite.transform.localScale=new Vector3(119,41,1);
		HWAnimationTools.AlphaLoop(m_RareSprite.gameObject,1.0f,0.2f, 0.5f);	
	}
	void ReOnce()
	{
		// Drops the monster from y 400 to y -100, then restarts the stars.
		m_Monster.transform.localPosition =new Vector3(0, 400, -1);
		HWAnimationTools.MoveDrop (m_Monster.gameObject, new Vector3 (0, -100, -1), 0.05f, 0.95f, StartStarsAnimation);
	}
	
	void StartStarsAnimation ()
	{
		// Star 1 starts at once and stars 2 to 9 follow in 0.1 s steps up to 0.8 s; each then
		// loops on its own.
		m_Done = true; 
		Start_01 ();
		HWAnimationTools.DelayTimeToCall (gameObject, 0.1f, Start_02);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.2f, Start_03);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.3f, Start_04);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.4f, Start_05);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.5f, Start_06);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.6f, Start_07);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.7f, Start_08);
		HWAnimationTools.DelayTimeToCall (gameObject, 0.8f, Start_09);
	}
	
	void Start_01 ()
	{
		// Each pass rolls a position within ±180 x and ±240 y, a tint with channels between 0.3
		// and 0.9 at full opacity, and a size from 20 to 40. The sparkle grows from zero scale to
		// that size and then calls this method again.
		m_Star_01.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_01.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_01.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_01);
	}
	
	/// <summary>
	/// Stars 2 to 9 repeat Start_01 on their own sprites, each rescheduling itself.
	/// </summary>
	void Start_02 ()
	{
		m_Star_02.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_02.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_02.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_02);
	}
	
	void Start_03 ()
	{
		m_Star_03.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_03.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_03.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_03);
	}
	
	void Start_04 ()
	{
		m_Star_04.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_04.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_04.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_04);
	}
	
	void Start_05 ()
	{
		m_Star_05.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_05.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_05.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_05);
	}

	void Start_06 ()
	{
		m_Star_06.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_06.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_06.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_06);
	}
	
	void Start_07 ()
	{
		m_Star_07.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_07.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_07.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_07);
	}
	
	void Start_08 ()
	{
		m_Star_08.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_08.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_08.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_08);
	}
	
	/// <summary>
	/// The last star, started 0.8 s after the first.
	/// </summary>
	void Start_09 ()
	{
		m_Star_09.gameObject.transform.localPosition = new Vector3 (Random.Range (-180f, 180f), Random.Range (-240f, 240f), 0);
		m_Star_09.color = new Color (Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), Random.Range (0.3f, 0.9f), 1);
		float value = Random.Range (20f, 40f);
		HWAnimationTools.StartSparkle (m_Star_09.gameObject, Vector3.zero, new Vector3 (value, value, 1), 1, Start_09);
	}
	
	void ShowInBag ()
	{
		// The detail panel goes under the main panel with the same layer, origin position and unit
		// scale. Its SetMonster fills the fields and takes over the menu's pop action.
		GameObject go = Resources.Load("Prefabs/BattleResult/ShowMonsterDetail") as GameObject;
					
		GameObject outPut = Instantiate(go) as GameObject;
		
		GameObject parent = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		outPut.layer = parent.layer;
		outPut.transform.parent = parent.transform;
		outPut.transform.localPosition = Vector3.zero;
		outPut.transform.localScale = Vector3.one;
		outPut.GetComponent<ShowMonsterDetailTool> ().SetMonster(m_Monster_M);
	}
	
	void OnSafeClick ()
	{
		HWTools.PlaySound ((AudioClip)Resources.Load ("Sounds/click"));
		// Destroy takes effect at the end of the frame, so ShowInBag still runs afterwards with
		// m_Monster_M.
		if(m_Done)
		{
			Destroy (gameObject);
			ShowInBag ();
		
		}
	}
}
