/*
 * Shows a frame rate on this object's UILabel, averaged over each half second of scaled time.
 */
using UnityEngine;

public class FPSLabel : MonoBehaviour
{
		private UILabel fpsLabel;
		
		private float updateInterval = 0.5f;
		
		private int frames = 0;
		
		private string fps;
		
		private float accum = 0.0f;
		
		private float timeLeft;
	
	// Use this for initialization
	void Start ()
	{
		this.timeLeft = updateInterval;
		fpsLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.timeLeft -= Time.deltaTime;
		// Each sample is timeScale/deltaTime; at timeScale 1 and deltaTime 0.02 it adds 50.
		this.accum += Time.timeScale/Time.deltaTime;
		++frames;
		if (this.timeLeft <= 0.0) {
			fps = (accum / frames).ToString ("f2");
			timeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		// Before the first interval ends, fps is still null, so the label shows only the prefix.
		fpsLabel.text = "FPS : " + fps;
	}
}
