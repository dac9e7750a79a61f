/*
 * A press, drag and release on the lid with over 30 units of upward drag locks touch and calls
 * UILottery.action once.
 */
using UnityEngine;

public class UIStoveTop : MonoBehaviour {
	public UIPanel panel;
	
	private float _pressedY;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private bool _canTouch = true;
	
	public bool canTouch{
		get{
			return _canTouch;
		}
		set{
			_canTouch = value;
		}
	}
	
	void OnPress(bool isPressed){
		if(_canTouch == false)
			return;

		if(isPressed){
			Debug.Log("Pressed!");
			_pressedY = 0;
		}else{
			Debug.Log("drag Y: " + _pressedY);
			if(_pressedY > 30){
				_canTouch = false;
				UILottery lotteryScript = panel.GetComponent<UILottery>();
				lotteryScript.action();
			}
		}
	}
	
	void OnDrag (Vector2 delta){
		if(_canTouch == false)
			return;

		// Scales the drag to a 960-high reference, so on a 480-high screen 10 pixels counts as 20.
		delta *= 960f / Screen.height;
		
		_pressedY += delta.y;
	}
	
}
