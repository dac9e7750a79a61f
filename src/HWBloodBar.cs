/*
 * Drives a health bar with a floating "+power" number. scrollByBallAmount first counts the number
 * up each frame while the label tweens up, then down, ending in _didScrollFinish, which fires the
 * caller's callback through _board.runMethodAtOnce. refresh then turns the stored power into a
 * per-frame fill, positive to heal and negative to damage. Update steps _currentBlood until a stop
 * condition holds, then snaps it to the battle team's current HP and fires the callback again. The
 * scroll, fill and callback steps all share _currentPower, _callbackGameObject and
 * _callbackMethod.
 */
using UnityEngine;
using System.Collections;

public class HWBloodBar : MonoBehaviour
{
	public UILabel bloodLabel;
	public UILabel bloodRateLabel;
	public UISprite bloodFrame;
	public UISlider progressBar;
	public GameObject particleBlood;
	int _currentPower = 0;
	int _currentStep = 0;
	bool _isPromotion = false;
	bool _filling = false;
	int _baseRecoverPower = 0;
	
	/// <summary>
	/// Number of frames a fill from empty to full is meant to span.
	/// </summary>
	int _frameRate = HWConstant.fps / 2;
	ArrayList _bloodList = new ArrayList ();
	int _destPower;
	int _pps;	//per_frame power scroll
	
	bool _scrolling = false;
	int _currentBlood;
	int _maxBlood;
	GameObject _callbackGameObject;
	string _callbackMethod;
	
	HWColorBallBoard _board;
	
	AudioClip _sfxJumpDigit;
	AudioClip _sfxProBlood;

	BattleDirector _battleDirector;
	
	void OnEnable ()
	{	
		_sfxJumpDigit = Resources.Load ("Sounds/跳数字") as AudioClip;
		_sfxProBlood = Resources.Load ("Sounds/充血条声") as AudioClip;
	}
	
	public void setup ()
	{
		// The x works out to bloodFrame's x scale / 2 - 15, so a frame scale of 400 puts the rate
		// label at x 185. _maxBlood must be set before this call, because it divides the slider
		// value.
		bloodRateLabel.transform.localPosition = new Vector3 (HWConstant.screenWidth / 2f - (HWConstant.screenWidth - bloodFrame.transform.localScale.x) / 2 - 15 , -2.0f - 1f, -3);
		bloodRateLabel.text = _currentBlood + "/" + _maxBlood;
		
		progressBar.sliderValue = ((float)_currentBlood) / _maxBlood;
	}

	public HWColorBallBoard board {
		get { return _board; }
		set { _board = value; }
	}

	public int currentPower {
		get { return _currentPower; }
		set { _currentPower = value; }
	}

	public BattleDirector battleDirector {
		get { return _battleDirector; }
		set { _battleDirector = value; }
	}

	public int currentBlood {
		get { return _currentBlood; }
		set { _currentBlood = value; }
	}

	public int baseRecoverPower {
		get { return _baseRecoverPower; }
		set { _baseRecoverPower = value; }
	}

	public int maxBlood {
		get { return _maxBlood; }
		set { _maxBlood = value; }
	}
	
	public void addBlood (int count)
	{
		_bloodList.Add(count);
	}
	

	
	/// <summary>
	/// The caller gets the same list object, so any changes it makes show up here.
	/// </summary>
	public ArrayList getBloods ()
	{
		return _bloodList;
	}
	
	public void clearBloods ()
	{
		_bloodList.Clear ();
		_currentPower = 0;
		_baseRecoverPower = 0;
		_destPower = 0;
		bloodLabel.text = string.Empty;
		bloodLabel.transform.localPosition = new Vector3(0, 0, bloodLabel.transform.localPosition.z);
	}
	
	void Update ()
	{	
		if (_scrolling && _pps > 0) {
			_currentPower += _pps;
			// The count is capped at _destPower, so the last step never overshoots the target.
			if (_currentPower > _destPower) {
				_currentPower = _destPower;
			}
			if (_scrolling) {
				bloodLabel.text = "+" + _currentPower;
			}
		}

		if (_filling) {
			_currentBlood += _currentStep;
			_currentPower -= _currentStep;
			
			// A heal stops when its power is used up or blood reaches the team HP. Damage moves
			// _currentPower up towards 0 and stops at 0 or when blood falls to the HP. Reaching 0
			// or _maxBlood also stops either kind.
			if ((_isPromotion && _currentPower <= 0) 
			|| (!_isPromotion && _currentPower >= 0) 
			|| _currentBlood <= 0 
			|| _currentBlood >= _maxBlood
			|| (_isPromotion && _currentBlood >= _battleDirector.BattleTeam.CurrentHp)
			|| (!_isPromotion && _currentBlood <= _battleDirector.BattleTeam.CurrentHp)
			) {
				// The step only drives the animation; the final value always comes from
				// BattleTeam.CurrentHp, clamped to 0 through the team's MaxHp.
				_currentBlood = _battleDirector.BattleTeam.CurrentHp;
				if (_currentBlood < 0) {
					_currentBlood = 0;
				} else if (_currentBlood > battleDirector.BattleTeam.MaxHp) {
					_currentBlood = battleDirector.BattleTeam.MaxHp;
				}
				_currentPower = 0;
				_filling = false;
				if (_callbackGameObject != null && _callbackMethod != null) {
					Debug.Log("callback before stop filling");
					_board.runMethodAtOnce (_callbackGameObject, _callbackMethod, null);
				}
			}
			progressBar.sliderValue = (float)_currentBlood / _maxBlood;
			bloodRateLabel.text = _currentBlood + "/" + _maxBlood;
			Debug.Log ("Loop for currentStep: " + _currentStep);
		}
	}
	
	void _didScrollFinish ()
	{
		_scrolling = false;
		_pps = 0;
		
		// The count jumps to its target here, which also covers a negative _pps that Update never
		// applies.
		_currentPower = _destPower;

		bloodLabel.text = "+" + _destPower;
		
		if (_callbackGameObject != null && _callbackMethod != null) {
			_board.runMethodAtOnce (_callbackGameObject, _callbackMethod, null);
		}
		
		Vector3 _tp = bloodLabel.transform.localPosition;
		_tp.z = 9;
		bloodLabel.transform.localPosition = _tp;
	}

	void _scrollReverse ()
	{
		HWTransform.transformPosition (bloodLabel.gameObject, HWConstant.powerScrollDuration, bloodLabel.transform.localPosition + new Vector3 (0, -40, -9), UITweener.Style.Once, UITweener.Method.EaseIn, "_didScrollFinish", this.gameObject);
		
		HWTransform.transformScale (bloodLabel.gameObject, HWConstant.powerScrollDuration, _ptSize, UITweener.Style.Once, UITweener.Method.Linear, null, null);
	}
	Vector3 _ptSize =  new Vector3(30f, 30f, 1f);
	public void scrollByBallAmount (int ballAmount, int powerValue, GameObject cbgo = null, string cbm = null)
	{
		_callbackGameObject = cbgo;
		_callbackMethod = cbm;
		_destPower = powerValue;
		// The scroll spans two tweens of powerScrollDuration each, hence the factor of 2. With
		// duration 0.5 and fps 60, going from 0 to 300 gives 300 / 60 = 5 per frame. A gap smaller
		// than the divisor gives 0, which is raised to 1.
		_pps = (_destPower - _currentPower) / (int)(HWConstant.powerScrollDuration * 2 * HWConstant.fps);
		if (_pps == 0) {
			_pps = 1;
		}
		
		// The label restarts at scale 30 and at the origin on every scroll. The up tween grows it
		// to 1.7 times that size, and _scrollReverse shrinks it back to _ptSize while returning
		// the 40 units in y.
		bloodLabel.transform.localScale = _ptSize;
		Vector3 _tp = bloodLabel.transform.localPosition;
		_tp.z = -15;
		bloodLabel.transform.localPosition = _tp;
		bloodLabel.transform.localPosition = new Vector3 (0, 0, bloodLabel.transform.localPosition.z);
		HWTransform.transformPosition (bloodLabel.gameObject, HWConstant.powerScrollDuration, bloodLabel.transform.localPosition + new Vector3 (0, 40, -15), UITweener.Style.Once, UITweener.Method.EaseOut, "_scrollReverse", this.gameObject);
		
		HWTransform.transformScale (bloodLabel.gameObject, HWConstant.powerScrollDuration, new Vector3 (bloodLabel.transform.localScale.x * 1.7f, bloodLabel.transform.localScale.y * 1.7f, 1), UITweener.Style.Once, UITweener.Method.Linear, null, null);
		
		_scrolling = true;
		
		HWTools.PlaySound (_sfxJumpDigit, false);
	}
	
	/// <summary>
	/// Expects the tween's callback argument to be a Component on the cloned label; the whole label
	/// object is destroyed.
	/// </summary>
	void _removeBloodLabel (Object obj)
	{
		GameObject.Destroy (((Component)(obj)).gameObject);
	}
	
	public void refresh (bool needEffect, Vector3 _attackMonsterPosition, GameObject cbgo = null, string cbm = null)
	{
		_callbackGameObject = cbgo;
		_callbackMethod = cbm;

		bloodLabel.text = string.Empty;
		
		// There is nothing to fill, or a heal arrives when the bar is already full. Either way the
		// callback runs at once and no fill starts.
		if (_currentPower == 0) {
			if (_callbackGameObject != null && _callbackMethod != null) {
				_board.runMethodAtOnce (_callbackGameObject, _callbackMethod, null);
			}
			return;			
		}
		
		if (_currentPower > 0 && _currentBlood == _maxBlood) {
			if (_callbackGameObject != null && _callbackMethod != null) {
				_board.runMethodAtOnce (_callbackGameObject, _callbackMethod, null);
			}
			return;			
		}
		
		
		_isPromotion = _currentPower > 0 ? true : false;
		// The step is the ceiling of _maxBlood / _frameRate, signed by direction. For example,
		// _maxBlood 1000 with _frameRate 30 gives 34 per frame.
		_currentStep = (_isPromotion ? 1 : -1) * (_maxBlood % _frameRate == 0 ? _maxBlood / _frameRate : _maxBlood / _frameRate + 1);
		_filling = true;
		
		if (!_isPromotion) {
			UILabel _bloodLabel = (UILabel)(Object.Instantiate (bloodLabel));
			_bloodLabel.transform.parent = this.transform;
			_bloodLabel.transform.localPosition = new Vector3 (0, this.transform.localPosition.y - 40, -99);
			_bloodLabel.transform.localScale = new Vector3 (28, 28, 1);
			_bloodLabel.color = Color.red;
			// The power is negative here, so the text carries its own minus sign.
			_bloodLabel.text = _currentPower + string.Empty;

			// Without an attacker position the number floats up 40 units over one second.
			// Otherwise it drifts over 1.2 s by half the summed x positions and 0.3 of the summed
			// y positions.
			if (_attackMonsterPosition == Vector3.zero) {
				HWTransform.transformPosition (_bloodLabel.gameObject, 1.0f, new Vector3 (_bloodLabel.transform.localPosition.x, _bloodLabel.transform.localPosition.y + 40, _bloodLabel.transform.localPosition.z), UITweener.Style.Once, UITweener.Method.Linear, "_removeBloodLabel", this.gameObject);
			} else {
				float x_add = (_bloodLabel.transform.localPosition.x + _attackMonsterPosition.x) * 0.5f;
				float y_add = (_bloodLabel.transform.localPosition.y + _attackMonsterPosition.y) * 0.3f;
				
				HWTransform.transformPosition (_bloodLabel.gameObject, 1.2f, new Vector3 (_bloodLabel.transform.localPosition.x + x_add, _bloodLabel.transform.localPosition.y + y_add, _bloodLabel.transform.localPosition.z), UITweener.Style.Once, UITweener.Method.Linear, "_removeBloodLabel", this.gameObject);				
			}
			
			
		} else {
			HWTools.PlaySound (_sfxProBlood, false);
			
			GameObject _particleBlood = ((GameObject)(Object.Instantiate (particleBlood)));
			_particleBlood.transform.parent = this.transform;
			_particleBlood.transform.localPosition = new Vector3 (0, -10, -9);
			// The clone takes the bar's layer, so it is drawn with the bar.
			_particleBlood.layer = this.transform.gameObject.layer;
			
			ParticleSystem _particleSystem = _particleBlood.GetComponent<ParticleSystem>();
			_particleSystem.Play ();
			
			// The board's list keeps a reference to the spawned particle object.
			_board._particleBox.Add (_particleBlood);
		}
	}
}
