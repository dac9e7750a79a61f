/*
 * Adds a pulsing overlay to a gourd object. AddPlugin creates the prefab as a child of the gourd
 * with the gourd's layer and a fixed scale. In Start, its sprite and label each begin an alpha
 * loop.
 */
using UnityEngine;

public class GourdPlugin : MonoBehaviour {

	public GameObject m_Label;
	
	public GameObject m_Sprite;
	
	public static GameObject AddPlugin(GameObject gourd)
	{
		Debug.Log("GourdPlugin>> AddPlugin");
		GameObject prefab = Resources.Load("Prefabs/GourdPlugin/GourdPluginPrefab") as GameObject;
		
		GameObject gourdPlugin = Instantiate(prefab) as GameObject;
		
		gourdPlugin.layer = gourd.layer;
		
		Transform tran = gourdPlugin.transform;
		Transform parent = gourd.transform;
		
		tran.parent = parent;
		tran.localPosition = Vector3.zero;
		tran.localScale = new Vector3(0.022727273f,0.013333334f,1);
		
		return gourdPlugin;
	}
	
	// Use this for initialization
	void Start () {
		StartAnimation();
	}
	
	void StartAnimation()
	{
		// Both children get the same loop arguments, so they pulse together.
		HWAnimationTools.AlphaLoop(m_Sprite, 0.2f, 0.7f, 0.5f);
		HWAnimationTools.AlphaLoop(m_Label, 0.2f, 0.7f, 0.5f);
	}
}
