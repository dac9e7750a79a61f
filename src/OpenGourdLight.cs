/*
 * Each frame, fades both sprites as the tracked transform's x scale grows.
 */
using UnityEngine;

public class OpenGourdLight : MonoBehaviour 
{
	public Transform trans;
	public UISprite sprite;
	public UISprite gourd;

	void Update ()
	{
		float alpha = 1f - trans.localScale.x;
		sprite.alpha = alpha;
		gourd.alpha = alpha;
	}
}
