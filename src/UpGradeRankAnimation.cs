/*
 * Staggers a pop-up animation across seven text objects when the object starts. A coroutine calls
 * UpOnceAndScale on each one in field order, 0.05 s apart, so the last begins 0.3 s after the
 * first. The order of the calls sets the display order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpGradeRankAnimation : MonoBehaviour
{
	public GameObject gong;
	public GameObject xi;

	public GameObject tan;
	public GameObject deng;

	public GameObject ji;
	public GameObject ti;
	public GameObject sheng;
			
	private int animationIndex;
	// Use this for initialization
	void Start ()
	{
		// Started by name, so StopCoroutine("StartAnimation") can halt it.
		StartCoroutine ("StartAnimation");
	}
	
	IEnumerator StartAnimation ()
	{
		HWAnimationTools.UpOnceAndScale (gong, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (xi, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (tan, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (deng, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (ji, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (ti, 50, 0.4f, null);
		yield return new WaitForSeconds (0.05f);
		HWAnimationTools.UpOnceAndScale (sheng, 50, 0.4f, null);
	}
}
