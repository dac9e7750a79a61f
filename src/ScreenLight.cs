/*
 * Flashes a large light sprite over the battle or main-menu panel. It instantiates a prefab under
 * a registered parent, loops its alpha, and destroys it when the flash ends. An optional callback
 * is scheduled on the UI camera. A separate component fades a sprite as its transform's x scale
 * grows.
 */
using UnityEngine;

public class GourdLightInZhuanshengScript : MonoBehaviour {
	public UISprite m_Sprite;

	void Update()
	{
		// Alpha falls linearly with x scale. At scale 0 it is 1, at 500 it is 0.5 and at 1000 it
		// is 0; larger scales give a negative value.
		m_Sprite.alpha=(1000-transform.localScale.x)/1000;
	}
}

public static class ScreenLight
{
	public static void BattleRedAlert (VoidFuncPointer method = null)
	{
		GameObject parent = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName ("Battle_Panel");

		GameObject light = AddChild (parent);
		light.transform.localPosition = new Vector3 (0, 300, 0.2f);
		light.transform.localScale = new Vector3 (1300, 800, 1);
		
		// Six loops of 1/3 s each last 2 s in total, which matches the Destroy delay. The callback
		// runs after 0.4 s, well before the flash ends.
		HWAnimationTools.AlphaLoopWithTimes (light, 0, 0.3f, 2f / 6, 6);
		GameObject.Destroy (light, 2f);

		if (method != null) {
			HWAnimationTools.DelayTimeToCall (SelriRexCamera.GetUIMainCamera ().gameObject, 0.4f, method);
		}
	}

	public static void MainMenuScreenLight (Color color, float startAlpha, float endAlpha, float onceTime, int times = 1, VoidFuncPointer method = null)
	{
		GameObject parent = GameObjectRegisterManagerCenter.SharedInstance
			.GetGameObjectWithRegisterName ("MainMenu_MainPanel");

		GameObject light = AddChild (parent);
		light.transform.localScale = new Vector3 (2000, 2000, 1);
		light.transform.localPosition = new Vector3 (0, 0, -50f);
		light.GetComponent<UISprite> ().color = color;
		HWAnimationTools.AlphaLoopWithTimes (light, startAlpha, endAlpha, onceTime, times);
		// Lifetime is one loop times the count, e.g. 0.5 s × 3 = 1.5 s, and the callback fires at
		// that same moment.
		GameObject.Destroy (light, onceTime * times);

		if (method != null) {
			HWAnimationTools.DelayTimeToCall (SelriRexCamera.GetUIMainCamera ().gameObject, onceTime * times, method);
		}
	}

	static GameObject AddChild (GameObject parent)
	{
		GameObject prefab = Resources.Load ("Prefabs/ScreenLight/ScreenLightPrefab") as GameObject;
		GameObject go = Object.Instantiate (prefab) as GameObject;
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		return go;
	}
}
