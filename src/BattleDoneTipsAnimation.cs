/*
 * Pops the tip in from zero scale, then wobbles it around full size until it settles. Dismiss
 * turns the same growth loop into an accelerating shrink, which destroys the tip and loads the
 * main menu scene. If Dismiss arrives during the pop-in, the pop-in finishes first and then goes
 * straight into the shrink with no wobble.
 */
using UnityEngine;

public class BattleDoneTipsAnimation : MonoBehaviour {
	
	bool isRun = true;
	bool del;
	
	float transformScale;
	float deltaScale = 0.01f;
	
	bool isArrived;
	float arrivedScale = 0.08f;
	float arrivedDeltaScale = 2.5f;
	float arrvieScaleRange = 0.08f;
	
	public void StartShow()
	{
		
	}
	
	public void Dismiss()
	{
		isRun = true;
		del = true;
		
		Debug.Log( "clear self" );
	}
	
	void Update()
	{
		if( isRun )
		{
			transformScale += deltaScale * Time.deltaTime;
			// The rate grows by a factor of (1 + 10·deltaTime) each frame, so both the pop-in and
			// the shrink speed up as they go. At 60 fps that is about 17% per frame.
			deltaScale += deltaScale * 10 * Time.deltaTime;
			gameObject.transform.localScale = Vector3.one * transformScale;
			if( transformScale > 1.1 )
			{
				isRun = del;
				transformScale = 1;
				// The negative rate is used once Dismiss has been called, driving the scale
				// toward zero.
				deltaScale = -0.2f;
				gameObject.transform.localScale = Vector3.one;
				isArrived = !del;
			}
			if( del && transformScale < 0.01 )
			{
				Destroy( gameObject );
				MainMenuGlobleValues mainmenuValue = MainMenuGlobleValues.SharedInstance;
				mainmenuValue.EnterMainMenuType = EnterSceneType.ExitFromBattle;
				
				Application.LoadLevel( "MainMenu" );
			}
		}
		if( isArrived )
		{
			gameObject.transform.localScale = new Vector3( 1 + arrivedScale, 1 + arrivedScale, 1 );
			arrivedScale -= arrivedDeltaScale * Time.deltaTime;
			// When the offset passes the current bound, the last step is undone, the direction
			// flips and the bound narrows by 0.01. Starting from 0.08, the wobble stops after
			// eight reversals.
			if( arrivedScale < -arrvieScaleRange || arrivedScale > arrvieScaleRange )
			{
				arrivedScale += arrivedDeltaScale * Time.deltaTime;
				arrivedDeltaScale = -arrivedDeltaScale;
				arrvieScaleRange -= 0.01f;
				if( arrvieScaleRange < 0.005 )
				{
					isArrived = false;
					gameObject.transform.localScale = Vector3.one;
				}
			}
		}
	}
}
