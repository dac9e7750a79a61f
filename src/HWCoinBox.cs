/*
 * Opens a coin box. A yellow "+amount" label rises 30 units above the box and names
 * _removeGameObjectByComponent on go as its callback. The box itself bumps up 5 units with the
 * caller's callbackMethod, and its sprite switches to the open image.
 */
using UnityEngine;

public class HWCoinBox : MonoBehaviour
{
	public UISprite coinBox;
	public UILabel coinBoxLabel;
	
	int _coinAmount;
	HWColorBallBoard _board;
	
	UISprite _shadow;
	bool _isShow = true;
	public UISprite Shadow {
		get { return _shadow; }
		set { _shadow = value; }
	}
	
	public void RemoveShadow ()
	{
		if (_shadow != null)
			GameObject.Destroy (_shadow.gameObject);
	}

	public bool isShow {
		get { return _isShow; }
		set { _isShow = value; }
	}
	
	public int coinAmount {
		get { return _coinAmount; }
		set { _coinAmount = value; }
	}
	
	public HWColorBallBoard board {
		get { return _board; }
		set { _board = value; }
	}
	
	public void showCoinInBox (GameObject go, string callbackMethod)
	{
		UILabel _newCoinBoxLabel = (UILabel)(Object.Instantiate (coinBoxLabel));
		// Parenting to the box's parent makes the label a sibling, so the box's own tween does not
		// carry it.
		_newCoinBoxLabel.transform.parent = this.transform.parent;		
		_newCoinBoxLabel.transform.localScale = new Vector3 (28, 28, -1);
		_newCoinBoxLabel.color = Color.yellow;
		_newCoinBoxLabel.text = "+" + _coinAmount;
		_newCoinBoxLabel.pivot = UIWidget.Pivot.Bottom;
		// With the Bottom pivot, the label's bottom rests on the box's top edge. A box at y 100
		// with y scale 60 puts the label at y 130, which then rises to 160.
		_newCoinBoxLabel.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + this.transform.localScale.y / 2, this.transform.localPosition.z);

		HWTransform.transformPosition (_newCoinBoxLabel.gameObject, 0.5f, _newCoinBoxLabel.transform.localPosition + new Vector3 (0, 30, 0), UITweener.Style.Once, UITweener.Method.Linear, "_removeGameObjectByComponent", go);

		HWTransform.transformPosition (this.gameObject, 0.5f, this.transform.localPosition + new Vector3 (0, 5, 0), UITweener.Style.Once, UITweener.Method.Linear, callbackMethod, go);
				
		coinBox.spriteName = "icon_box1_open";
		// Resizes the sprite to match the new image.
		coinBox.MakePixelPerfect ();
	}
}
