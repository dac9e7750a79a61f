/*
 * Builds a row of page-indicator dots under a parent and highlights one of them. AddPointBanner
 * instantiates an empty holder, adds this component to it, and lays out pointCount dot sprites 32
 * units apart, centred on the holder. SetCurPointIndex then sets the chosen dot's alpha to 0.8 and
 * every other dot's alpha to 0.2.
 */
using UnityEngine;

public class PointBanner : MonoBehaviour
{
	private UISprite[] m_Sprites;
	
	private int m_Count;
	
	//坐标是锚点, parent需要初始化
	public static PointBanner AddPointBanner(GameObject parent, Vector3 position, int pointCount)
	{
		float x = 0.0f, width = 32.0f;
		// Centring example: 4 dots give center 2 and x = -64 + 16 = -48, so the dots sit at -48,
		// -16, 16 and 48. 3 dots give x = -32, so they sit at -32, 0 and 32.
		int center = pointCount / 2;
		if (pointCount % 2 == 0) {
			x = -center * width + width * 0.5f;
		} else {
			x = -center * width;
		}
		
		GameObject pointWhite = (GameObject)Resources.Load("Prefabs/PointBannar/PointWhite");
	    GameObject emptyPrefab = (GameObject)Resources.Load("Prefabs/Empty/Empty");
		
		GameObject go = GameObject.Instantiate(emptyPrefab) as GameObject;
		PointBanner banner = go.AddComponent<PointBanner>();
	    Transform goTransform = go.transform;
	    goTransform.parent = parent.transform;
	    goTransform.localPosition = position;
	    goTransform.localScale = Vector3.one;
		//位置
		
		banner.m_Sprites = new UISprite[pointCount];
		
		GameObject spriteGo = null;
		Transform spriteTransform = null;
		for (int i = 0; i < pointCount; i++) {
			spriteGo = GameObject.Instantiate(pointWhite) as GameObject;
			banner.m_Sprites[i] = spriteGo.GetComponent<UISprite>();
			spriteTransform = spriteGo.transform;
			spriteTransform.parent = goTransform;
			spriteTransform.localPosition = new Vector3(x + width * i, 0.0f, 0.0f);
		}	
		
		banner.m_Count = pointCount;
		
		return banner;
	}
	
	public void SetCurPointIndex(int index)
	{
		// An out-of-range index leaves every alpha as it was.
		if (index < 0 || index >= m_Count) {
			return;
		}
		
		for (int i = 0; i < m_Count; i++) {
			if (i == index) {
				m_Sprites[i].alpha = 0.8f;
			} else {
				m_Sprites[i].alpha = 0.2f;
			}
		}
	}
}
