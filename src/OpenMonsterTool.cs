/*
 * Plays the reveal sequence for a newly obtained monster. SetMonster stores the monster, loads its
 * detail atlas and starts a callback chain through HWAnimationTools: the gourd bursts and is
 * destroyed, then the monster rises into place and grows in while the background light spins. The
 * last step instantiates the ShowMonster prefab under the main panel, hands it the monster and
 * destroys this object. Each step starts the next as its completion callback, so the callbacks fix
 * the order.
 */
using UnityEngine;

public class OpenMonsterTool : MonoBehaviour
{
	public GameObject m_BgLight;
	public GameObject m_Monster;
	public GameObject m_Gourd;
	public GameObject m_GourdAnimation;
	
	public UISprite	m_MonterSprite;
	
	private Monster m_Monster_M;
	
	public void SetMonster (Monster monster)
	{
		m_Monster_M = monster;
		
		int classID = monster.MonsterClass.ClassId;
		
		Debug.Log ("Monster Class ID>>" + classID);
		
		m_MonterSprite.atlas = Resources.Load ("Images/Detail/Detail_" + classID +" Atlas", typeof (UIAtlas)) as UIAtlas;
		// The gourd is reset to the origin so the burst scale starts from the center.
		m_Gourd.transform.localPosition = Vector3.zero;
		StartAniamtion_Gourd_Exploder ();
	}
	
	
	//震动的动画
	void StartAnimation_Gourd_Shake ()
	{           
		
		HWAnimationTools.ShakeDice (m_Gourd, 20, 8, 2f, StartAniamtion_Gourd_Exploder);
		
	}
	
	//静态爆炸的动画
	void StartAniamtion_Gourd_Exploder ()
	{
		HWAnimationTools.ScaleSpeedUp (m_Gourd, new Vector3 (10000, 10000, 1), 0.1f, StartAnimation_Gourd_Open);
	}
	
	void StartAnimation_Gourd_Open ()
	{
		Destroy (m_Gourd);
		// The monster starts small and 180 units below center, then moves up to center in 0.5 s.
		m_Monster.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		m_Monster.transform.localPosition = new Vector3 (0, -180, 0);
		HWAnimationTools.MoveSpeedUp (m_Monster, Vector3.zero, 0.5f, StartAnamtion_Monster_Scale);
	}
	
	void StartAnamtion_Monster_Scale ()
	{
		// Scale is zeroed so the monster grows from nothing to full size over 2 s while the light
		// rotates.
		m_Monster.transform.localScale = Vector3.zero;
		HWAnimationTools.ScaleSpeedUp (m_Monster, Vector3.one, 2, StartAnimation_Monster_Show);
		HWAnimationTools.YellowLightScaleLagerRotate (m_BgLight, 80, new Vector3 (3000, 3000, 1), 2, null);
	}
	
	void StartAnimation_Monster_Show ()
	{
		GameObject go = Resources.Load("Prefabs/BattleResult/ShowMonster") as GameObject;
		
		GameObject outPut = Instantiate(go) as GameObject;
		GameObject mainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");
		outPut.transform.parent = mainMenu.transform;
		outPut.layer = mainMenu.layer;
		outPut.transform.localPosition = Vector3.zero;
		outPut.transform.localScale = Vector3.one;
		outPut.GetComponent<ShowMonsterTool>().SetMonster(m_Monster_M);
		// The result screen now holds the monster, so unreferenced assets are released and this
		// reveal object is removed.
		Resources.UnloadUnusedAssets();
		Destroy(gameObject);

	}

}
