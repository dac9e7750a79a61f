/*
 * Runs the lottery reveal on this panel: a swipe on the stove lid calls action, which opens the
 * lid, flies out one gem per draw, closes the lid, flickers and shakes the stove, blows the lid
 * away and lays out one gourd per drawn monster. Each stage starts the next from a tween finish
 * callback named by string on this object, or from a timed delayed call, so the steps run strictly
 * in sequence. The fields monsterIndex, gemClearIndex and _stoveActionCount are shared cursors
 * that each stage resets before use. Once every gourd has grown, the collider is enabled;
 * OnSafeClick then clears the gourds and hands each monster in retMonster to OpenGourd in turn,
 * with NextMonster advancing until all are shown and the menu is restored.
 */
using UnityEngine;

public class UILottery : MonoBehaviour {
	public enum LotteryType{
		Normal,
		Advance,
	}
	
	private LotteryType _type;
	
	public LotteryType type { 
		get { return _type; }
		set { _type = value; }
	}
	
	public  UIPanel panel;
	
	public UISprite gem;
	public UISprite gemLight;
	public UISprite gourd_0;
	public UISprite gourd_1;
	public UISprite gourd_2;
	public UISprite gourd_3;
	public UISprite gourd_4;
	public UISprite gourdLight;
	public UISprite gourdShadow;
	public UISprite openLight;
	public UISprite pedestal;
	public UISprite pedestalLight;
	public UISprite slideBar;
	public UISprite stoveFoot;
	public UISprite stoveLight;
	public UISprite stoveTop;
	public UISprite stoveOpenLight;
	public Monster monster;
	
	/// <summary>
	/// Step counter shared by the flicker, shake and bounce stages; each stage resets it to 0 when
	/// it finishes, so the next stage starts from 0.
	/// </summary>
	private int _stoveActionCount;
	/// <summary>
	/// Stove foot scale captured in action before any squash, so the bounce can restore the exact
	/// original size.
	/// </summary>
	private Vector3 _stoveActionVector;
	
	private GameObject _gourdPlugin;
	
	/// <summary>
	/// Each activation hides the main menu navigation and returns every sprite to its start pose.
	/// The fade component is destroyed and the panel alpha forced to 1, so the panel is shown fully
	/// opaque even if a fade component was attached.
	/// </summary>
	void OnEnable () {
		MainMenu mainMenuScript = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenuScript.menuNav.gameObject.SetActiveRecursively(false);
		
		_reset();
		
		DestroyImmediate(GetComponent<HWAnimationUIPanelAlphaChange>());
		UIPanel ourPanel = GetComponent<UIPanel>();
		if(ourPanel != null) ourPanel.Alpha = 1;
		
	}
	
	/// <summary>
	/// Mirrors OnEnable by showing the navigation again whenever the panel is hidden, including the
	/// deactivations in OpenGourdWithMonster and NextMonster.
	/// </summary>
	void OnDisable () {
		MainMenu mainMenuScript = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenuScript.menuNav.gameObject.SetActiveRecursively(true);
		
	}
	
	// Use this for initialization
	void Start () {
		// Starts the looping slide bar tween once. OnEnable has already run _reset, so the bar is
		// at (0,60,0) and its loop target is (0,140,0).
		_slideBar2Top();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Puts the scene back to its pre-draw state: collider off so clicks are ignored until
	/// CanClick, gems parked at x -400, gourds and lights hidden, stove and slide bar shown. These
	/// positions and scales are the baselines that the later relative tweens add to.
	/// </summary>
	private void _reset(){
		GetComponent<BoxCollider>().enabled = false;
		
		gem.transform.localPosition = new Vector3(-400,0,0);
		NGUITools.SetActive(gem.gameObject,false);
		gemLight.transform.localPosition = new Vector3(-400,0,0);
		NGUITools.SetActive(gemLight.gameObject,false);
		
		gourd_0.transform.localPosition = new Vector3(0,150,0);
		gourd_0.transform.localScale = new Vector3(85,135,1);
		NGUITools.SetActive(gourd_0.gameObject,false);
		
		gourd_1.transform.localPosition = new Vector3(0,150,0);
		gourd_1.transform.localScale = new Vector3(88,149,1);
		NGUITools.SetActive(gourd_1.gameObject,false);
		
		gourd_2.transform.localPosition = new Vector3(0,150,0);
		gourd_2.transform.localScale = new Vector3(88,149,1);
		NGUITools.SetActive(gourd_2.gameObject,false);
		
		gourd_3.transform.localPosition = new Vector3(0,150,0);
		gourd_3.transform.localScale = new Vector3(88,149,1);
		NGUITools.SetActive(gourd_3.gameObject,false);
		
		gourd_4.transform.localPosition = new Vector3(0,150,0);
		gourd_4.transform.localScale = new Vector3(88,149,1);
		NGUITools.SetActive(gourd_4.gameObject,false);

		gourdLight.transform.localPosition = new Vector3(0,110,0);
		gourdLight.transform.localScale = new Vector3(370,370,1);
		gourdLight.transform.localRotation = Quaternion.Euler(0,0,0);
		NGUITools.SetActive(gourdLight.gameObject,false);
		
		gourdShadow.transform.localPosition = new Vector3(0,150,0);
		gourdShadow.transform.localScale = new Vector3(88,149,1);
		NGUITools.SetActive(gourdShadow.gameObject,false);
		
		openLight.transform.localPosition = new Vector3(0,0,0);
		NGUITools.SetActive(openLight.gameObject,false);
		
		NGUITools.SetActive(pedestal.gameObject,true);
		NGUITools.SetActive(pedestalLight.gameObject,false);
		
		slideBar.transform.localPosition = new Vector3(0,60,0);
		slideBar.color = new Color(1,1,1,1);
		NGUITools.SetActive(slideBar.gameObject,true);

		stoveFoot.transform.localPosition = new Vector3(0,-105.5f,0);
		stoveFoot.transform.localScale = new Vector3(450,277,1);
		NGUITools.SetActive(stoveFoot.gameObject,true);

		stoveOpenLight.transform.localPosition = new Vector3(0,165,0);
		stoveOpenLight.transform.localScale = new Vector3(746,398,1);
		NGUITools.SetActive(stoveOpenLight.gameObject,false);
		
		stoveLight.transform.localPosition = new Vector3(0,-195,0);
		NGUITools.SetActive(stoveLight.gameObject,false);
		
		stoveTop.transform.localPosition = new Vector3(0,114,0);
		// Lets the lid accept a new swipe; UIStoveTop clears this flag after the swipe that
		// triggers action.
		UIStoveTop stoveScript = stoveTop.GetComponent<UIStoveTop>();
		stoveScript.canTouch = true;
		NGUITools.SetActive(stoveTop.gameObject,true);
	}
	
	/// <summary>
	/// Loops the slide bar up 80 units while fading it to 30% alpha over 1.5 s. It is started only
	/// from Start, so later enables do not start a second loop.
	/// </summary>
	private void _slideBar2Top(){
		HWTransform.transformPosition(slideBar.gameObject,1.5f,
		                              slideBar.transform.localPosition + new Vector3(0,80,0),
		                              UITweener.Style.Loop,UITweener.Method.Linear,null,null);
		HWTransform.transformColor(slideBar.gameObject,1.5f,
		                           new Color(1,1,1,.3f),UITweener.Style.Loop,UITweener.Method.Linear,
		                           null,null);
	}
	
	/// <summary>
	/// Called by UIStoveTop after a long enough drag. The foot scale is saved first because
	/// _bonuceStoveTop squashes the foot relative to it and then restores it.
	/// </summary>
	public void action(){
		_stoveActionVector = stoveFoot.transform.localScale;
		
		_openTop();
		
	}
	
	/// <summary>
	/// Shows the gem, hides the slide bar, then over 0.5 s slides the lid 150 right and 100 up
	/// while tilting it to -60 degrees. Only the position tween names a finish callback,
	/// _moveStone, so the gems fly once the lid has moved.
	/// </summary>
	private void _openTop(){
		NGUITools.SetActive(gem.gameObject,true);
		NGUITools.SetActive(gemLight.gameObject,true);
		NGUITools.SetActive(slideBar.gameObject,false);
		
		HWTransform.transformPosition(stoveTop.gameObject,.5f,
		                              stoveTop.transform.localPosition + new Vector3(150,100,0),
		                              UITweener.Style.Once,UITweener.Method.Linear,"_moveStone",gameObject);
		HWTransform.transformRotation(stoveTop.gameObject,.5f,
		                              Quaternion.Euler(0,0,-60),
		                              UITweener.Style.Once,UITweener.Method.Linear,null,null);										  
		
	}
	
	/// <summary>
	/// Number of draws, copied from MainMenu.LotteryTempNum in _moveStone; it sizes the gem and
	/// gourd arrays and ends each per-item sequence.
	/// </summary>
	private int monsterCount;
	/// <summary>
	/// Shared cursor used by EveryStone, then EveryGourd, then the monster reveal; each sequence
	/// resets it to 0 before starting.
	/// </summary>
	private int monsterIndex;
	/// <summary>
	/// Counts finished gem flights so EveryStoneClear knows when the last one has landed.
	/// </summary>
	private int gemClearIndex;
	/// <summary>
	/// Holds the gem objects first, then is reallocated for the gourds in _showGourd.
	/// </summary>
	private GameObject[] gemGourdGameObject;
	private Monster[] retMonster;

	/// <summary>
	/// Drawn monsters, one per draw. It must hold at least monsterCount entries before _showGourd
	/// runs, since the gourds and the reveal index it by monsterIndex; it is set to null after the
	/// last reveal.
	/// </summary>
	public Monster[] RetMonster
	{
		get {
			return retMonster;
		}
		set {
			retMonster = value;
		}
	}

	
	/// <summary>
	/// Spawns one gem per draw at x -400 with scale 82x99, then schedules EveryStone 0.2 s apart,
	/// so with 3 draws the flights start at 0, 0.2 and 0.4 s.
	/// </summary>
	private void _moveStone(){
		MainMenu mainMenuScript = NGUITools.FindInParents<MainMenu>(gameObject);
	
		monsterCount = mainMenuScript.LotteryTempNum;
		
		monsterIndex = 0;
		gemClearIndex = 0;
		
		GameObject gourdGameObject = Resources.Load("Prefabs/Lottery/gemGameObject") as GameObject;
		gemGourdGameObject = new GameObject[monsterCount];
		
		Transform thisTrans;
		Transform parentTrans = transform;

		Vector3 localPos = new Vector3(-400f,0f,0f);
		Vector3 localScale = new Vector3(82f,99f,1f);

		for(int i=0;i<monsterCount;i++){
			gemGourdGameObject[i] = Instantiate(gourdGameObject) as GameObject;
			thisTrans = gemGourdGameObject[i].transform;
			thisTrans.parent = parentTrans;
			
			thisTrans.localPosition = localPos;
			thisTrans.localScale = localScale;

			// The delayed call carries no index; EveryStone takes the next gem through
			// monsterIndex, relying on the calls firing in schedule order.
			HWAnimationTools.DelayTimeToCall(gameObject,0.2f*i,
			                                 new VoidFuncPointer(EveryStone));
		}

	}
	
	/// <summary>
	/// Sends the next gem along a 0.7 s Bezier; its control points sit two thirds and one third of
	/// the screen width to the left, so with a width of 960 they are at x -640 and -320. Every
	/// flight lasts the same time and starts in order, so they also end in order, which
	/// EveryStoneClear relies on.
	/// </summary>
	private void EveryStone(){
		
		HWTransform.transformBezier(gemGourdGameObject[monsterIndex],.7f,
		                            new Vector3(0,30,0),
		                            new Vector3(HWConstant.screenWidth*-2f/3f,180,0),
		                            new Vector3(HWConstant.screenWidth*-1f/3f,180,0),
		                            
		                            UITweener.Style.Once,UITweener.Method.Linear,"EveryStoneClear",gameObject);
		monsterIndex ++;
	
	}

	/// <summary>
	/// Runs as each gem flight finishes: destroys the gems in launch order and, when gemClearIndex
	/// reaches monsterCount, drops the array and closes the lid.
	/// </summary>
	private void EveryStoneClear(){
		if(gemGourdGameObject[gemClearIndex] != null){
			Destroy(gemGourdGameObject[gemClearIndex]);
			gemGourdGameObject[gemClearIndex] = null;
		}
		
		gemClearIndex ++;
		if(gemClearIndex == monsterCount){
			gemGourdGameObject = null;
			
			_closeTop();
		}
	}

	/// <summary>
	/// Hides the gem and undoes _openTop by moving the lid back by (150,100) and rotating it to 0
	/// over 0.5 s; the rotation tween's finish starts the fire.
	/// </summary>
	private void _closeTop(){
		NGUITools.SetActive(gem.gameObject,false);
		NGUITools.SetActive(gemLight.gameObject,false);
		
		HWTransform.transformPosition(stoveTop.gameObject,.5f,
		                              stoveTop.transform.localPosition - new Vector3(150,100,0),
		                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
		
		HWTransform.transformRotation(stoveTop.gameObject,.5f,
		                              Quaternion.Euler(0,0,0),
		                              UITweener.Style.Once,UITweener.Method.Linear,"_prelightStoveFire",gameObject);
	}
	
	/// <summary>
	/// Shows the stove and pedestal glows before the flicker loop takes over.
	/// </summary>
	private void _prelightStoveFire(){
		NGUITools.SetActive(stoveLight.gameObject,true);
		NGUITools.SetActive(pedestalLight.gameObject,true);
		
		_lightStoveFire();
	}
	
	/// <summary>
	/// Flicker loop re-entered from its own tween callback: even counts fade the glow to 20% alpha,
	/// odd counts back to full, each over 0.2 s. Counts 0 to 5 give six tweens, three dim-bright
	/// pairs ending at full alpha; at 6 the counter resets and the shake begins with the open glow
	/// shown.
	/// </summary>
	private void _lightStoveFire(){
		if(_stoveActionCount == 6){
			_stoveActionCount = 0;
			NGUITools.SetActive(openLight.gameObject,true);
			
			_shakeStove();
		}else{
			if(_stoveActionCount % 2 == 0){
				HWTransform.transformColor(stoveLight.gameObject,.2f,
				                           new Color(1,1,1,.2f),UITweener.Style.Once,UITweener.Method.Linear,
				                           "_lightStoveFire",gameObject);
			}else{
				HWTransform.transformColor(stoveLight.gameObject,.2f,
				                           new Color(1,1,1,1),UITweener.Style.Once,UITweener.Method.Linear,
				                           "_lightStoveFire",gameObject);
			}
			
			_stoveActionCount ++;
		}
	}
	
	/// <summary>
	/// Shake loop in the same pattern: even counts move lid, foot, stove glow and open glow up 50,
	/// odd counts down 50, each over 0.12 s. Six moves make three up-down pairs, so everything ends
	/// where it started. Only the open glow's tween carries the callback, since all four share one
	/// duration.
	/// </summary>
	private void _shakeStove(){
		if(_stoveActionCount == 6){
			_stoveActionCount = 0;
			_bonuceStoveTop();
		}else{
			if(_stoveActionCount % 2 == 0){
				HWTransform.transformPosition(stoveTop.gameObject,.12f,
			                              stoveTop.transform.localPosition + new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(stoveFoot.gameObject,.12f,
			                              stoveFoot.transform.localPosition + new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(stoveLight.gameObject,.12f,
			                              stoveLight.transform.localPosition + new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(openLight.gameObject,.12f,
			                              openLight.transform.localPosition + new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,"_shakeStove",
			                              gameObject);
			}else{
				HWTransform.transformPosition(stoveTop.gameObject,.12f,
			                              stoveTop.transform.localPosition - new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(stoveFoot.gameObject,.12f,
			                              stoveFoot.transform.localPosition - new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(stoveLight.gameObject,.12f,
			                              stoveLight.transform.localPosition - new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
				HWTransform.transformPosition(openLight.gameObject,.12f,
			                              openLight.transform.localPosition - new Vector3(0,50,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,"_shakeStove",
			                              gameObject);
			}
			
			_stoveActionCount ++;
		}
	}
	
	/// <summary>
	/// Four-step bounce driven by _stoveActionCount, each step's callback riding on the foot scale
	/// tween. Step 2 hides the open glow, shoots the lid up a full screen height, restores the
	/// saved foot scale and shows the opened glow; step 3 resets the counter and shows the gourds.
	/// </summary>
	private void _bonuceStoveTop(){
		
		if(_stoveActionCount == 0){
			// Squashes the foot to 1.2x width and 0.9x height; from the reset scale of 450x277
			// this is 540x249.3, and step 1 then stretches it to 405x360.1.
			HWTransform.transformScale(stoveFoot.gameObject,.2f,
			                           new Vector3(_stoveActionVector.x*1.2f,_stoveActionVector.y*0.9f,_stoveActionVector.z),
			                           UITweener.Style.Once,UITweener.Method.Linear,"_bonuceStoveTop",gameObject);
			HWTransform.transformPosition(stoveTop.gameObject,.2f,
			                              stoveTop.transform.localPosition - new Vector3(0,15,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
			HWTransform.transformPosition(openLight.gameObject,.2f,
			                              openLight.transform.localPosition - new Vector3(0,15,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
			
			_stoveActionCount ++;
		}else if(_stoveActionCount == 1){
			HWTransform.transformScale(stoveFoot.gameObject,.1f,
			                           new Vector3(_stoveActionVector.x*.9f,_stoveActionVector.y*1.3f,_stoveActionVector.z),
			                           UITweener.Style.Once,UITweener.Method.Linear,"_bonuceStoveTop",gameObject);
			
			_stoveActionCount ++;
		}else if(_stoveActionCount == 2){
			NGUITools.SetActive(openLight.gameObject,false);
			
			HWTransform.transformPosition(stoveTop.gameObject,.1f,
			                              stoveTop.transform.localPosition + new Vector3(0,HWConstant.screenHeight,0),
			                              UITweener.Style.Once,UITweener.Method.Linear,null,null);
			HWTransform.transformScale(stoveFoot.gameObject,.1f,
			                           _stoveActionVector,
			                           UITweener.Style.Once,UITweener.Method.Linear,"_bonuceStoveTop",gameObject);
		
			NGUITools.SetActive(stoveOpenLight.gameObject,true);
			
			_stoveActionCount ++;
			
		}else{
			_stoveActionCount = 0;
			
			_showGourd();
		}
		
	}
	
	
	
	
	private GameObject gourdPrefab;
	/// <summary>
	/// Loads the gourd prefab, reuses the cursor and array for the gourds, and schedules EveryGourd
	/// 0.2 s apart, as with the gems.
	/// </summary>
	private void _showGourd(){
		monsterIndex = 0;
		
		gourdPrefab = Resources.Load("Prefabs/Lottery/gourd") as GameObject;
		gemGourdGameObject = new GameObject[monsterCount];
		for(int i=0;i<monsterCount;i++){
			HWAnimationTools.DelayTimeToCall(gameObject,0.2f*i,new VoidFuncPointer(EveryGourd));
		}
	}
	

	/// <summary>
	/// Spawns the next gourd small (44x68) at (0,40), picks its sprite from the monster's rarity,
	/// then flies it on a 0.7 s Bezier to its slot while growing it to 88x135 over 1 s.
	/// </summary>
	private void EveryGourd(){
		gemGourdGameObject[monsterIndex] = Instantiate(gourdPrefab) as GameObject;
		Transform gourdTrans = gemGourdGameObject[monsterIndex].transform;
		gourdTrans.parent = transform;
		
		gourdTrans.localPosition = new Vector3(0,40,0);
		gourdTrans.localScale = new Vector3(44,68,1);
		
		// Rarity is clamped to 0..5 so the sprite suffix is a single digit; a rarity of 7 yields
		// LargerGourd0005.
		int rareLevel = (int)retMonster[monsterIndex].MonsterClass.Rare;
		if(rareLevel > 5){
			rareLevel = 5;
		}
		
		if(rareLevel < 0){
			rareLevel = 0;
		}
		
		gemGourdGameObject[monsterIndex].GetComponent<UISprite>().spriteName = "LargerGourd000" + rareLevel;
		
      
		// Gourds of monsters with a positive TotalPlus get the plugin attachment.
		if(retMonster[monsterIndex].TotalPlus > 0){
			GourdPlugin.AddPlugin(gemGourdGameObject[monsterIndex]);
		}
		
		// GetPosition takes a 1-based index, hence monsterIndex+1.
		HWTransform.transformBezier(gemGourdGameObject[monsterIndex],.7f,
		                            GetPosition(monsterCount,monsterIndex+1),
		                            new Vector3(0,200,0),
		                            new Vector3(0,300,0),
		                            UITweener.Style.Once,UITweener.Method.Linear,null,null);
		                            
		// Only the last gourd's grow tween calls CanClick; it starts last with the same 1 s
		// length, so clicking is enabled once all gourds have finished growing.
		if(monsterIndex+1 == monsterCount){
			HWTransform.transformScale(gemGourdGameObject[monsterIndex],1,
			                           new Vector3(88,135,1),
			                           UITweener.Style.Once,UITweener.Method.Linear,"CanClick",gameObject);
		}else{
			HWTransform.transformScale(gemGourdGameObject[monsterIndex],1,
			                           new Vector3(88,135,1),
			                           UITweener.Style.Once,UITweener.Method.Linear,null,null);
		}
		
		monsterIndex ++;
	}
	
	

	/// <summary>
	/// Slot table for up to 12 gourds, indexed from 1. Up to 6 sit in one centred row at y 150, 100
	/// apart, so a total of 4 gives x -150, -50, 50 and 150. From 7 to 12 the top row at y 255
	/// takes total/2 (integer division) gourds and the bottom row at y 100 the rest, so 7 puts 3 on
	/// top and 4 below. A total of 1 ignores the index; any other unlisted pair falls through to
	/// Vector3.zero.
	/// </summary>
	private Vector3 GetPosition(int total,int index){
			switch(total){
			case 1:
				return new Vector3(0,150,0);
			case 2:
				switch(index){
				case 1:
					return new Vector3(-50,150,0);
					break;
				case 2:
					return new Vector3(50,150,0);
					break;
				}
				break;
			case 3:
				switch(index){
				case 1:
					return new Vector3(-100,150,0);
					break;
				case 2:
					return new Vector3(0,150,0);
					break;
				case 3:
					return new Vector3(100,150,0);
					break;
				}
				break;
			case 4:
				switch(index){
				case 1:
					return new Vector3(-150,150,0);
					break;
				case 2:
					return new Vector3(-50,150,0);
					break;
				case 3:
					return new Vector3(50,150,0);
					break;
				case 4:
					return new Vector3(150,150,0);
					break;
				}
				break;
			case 5:
				switch(index){
				case 1:
					return new Vector3(-200,150,0);
					break;
				case 2:
					return new Vector3(-100,150,0);
					break;
				case 3:
					return new Vector3(0,150,0);
					break;
				case 4:
					return new Vector3(100,150,0);
					break;
				case 5:
					return new Vector3(200,150,0);
					break;
				}
				break;
			case 6:
				switch(index){
				case 1:
					return new Vector3(-250,150,0);
					break;
				case 2:
					return new Vector3(-150,150,0);
					break;
				case 3:
					return new Vector3(-50,150,0);
					break;
				case 4:
					return new Vector3(50,150,0);
					break;
				case 5:
					return new Vector3(150,150,0);
					break;
				case 6:
					return new Vector3(250,150,0);
					break;
				}
				break;
			case 7:
				switch(index){
				case 1:
					return new Vector3(-100,255,0);
					break;
				case 2:
					return new Vector3(0,255,0);
					break;
				case 3:
					return new Vector3(100,255,0);
					break;
				case 4:
					return new Vector3(-150,100,0);
					break;
				case 5:
					return new Vector3(-50,100,0);
					break;
				case 6:
					return new Vector3(50,100,0);
					break;
				case 7:
					return new Vector3(150,100,0);
					break;
				}
				break;
			case 8:
				switch(index){
				case 1:
					return new Vector3(-150,255,0);
					break;
				case 2:
					return new Vector3(-50,255,0);
					break;
				case 3:
					return new Vector3(50,255,0);
					break;
				case 4:
					return new Vector3(150,255,0);
					break;
				case 5:
					return new Vector3(-150,100,0);
					break;
				case 6:
					return new Vector3(-50,100,0);
					break;
				case 7:
					return new Vector3(50,100,0);
					break;
				case 8:
					return new Vector3(150,100,0);
					break;
				}
				break;
			case 9:
				switch(index){
				case 1:
					return new Vector3(-150,255,0);
					break;
				case 2:
					return new Vector3(-50,255,0);
					break;
				case 3:
					return new Vector3(50,255,0);
					break;
				case 4:
					return new Vector3(150,255,0);
					break;
				case 5:
					return new Vector3(-200,100,0);
					break;
				case 6:
					return new Vector3(-100,100,0);
					break;
				case 7:
					return new Vector3(0,100,0);
					break;
				case 8:
					return new Vector3(100,100,0);
					break;
				case 9:
					return new Vector3(200,100,0);
					break;
				}
				break;
			case 10:
				switch(index){
				case 1:
					return new Vector3(-200,255,0);
					break;
				case 2:
					return new Vector3(-100,255,0);
					break;
				case 3:
					return new Vector3(0,255,0);
					break;
				case 4:
					return new Vector3(100,255,0);
					break;
				case 5:
					return new Vector3(200,255,0);
					break;
				case 6:
					return new Vector3(-200,100,0);
					break;
				case 7:
					return new Vector3(-100,100,0);
					break;
				case 8:
					return new Vector3(0,100,0);
					break;
				case 9:
					return new Vector3(100,100,0);
					break;
				case 10:
					return new Vector3(200,100,0);
					break;
				}
				break;
			case 11:
				switch(index){
				case 1:
					return new Vector3(-200,255,0);
					break;
				case 2:
					return new Vector3(-100,255,0);
					break;
				case 3:
					return new Vector3(0,255,0);
					break;
				case 4:
					return new Vector3(100,255,0);
					break;
				case 5:
					return new Vector3(200,255,0);
					break;
				case 6:
					return new Vector3(-250,100,0);
					break;
				case 7:
					return new Vector3(-150,100,0);
					break;
				case 8:
					return new Vector3(-50,100,0);
					break;
				case 9:
					return new Vector3(50,100,0);
					break;
				case 10:
					return new Vector3(150,100,0);
					break;
				case 11:
					return new Vector3(250,100,0);
					break;
				}
				break;
			case 12:
				switch(index){
				case 1:
					return new Vector3(-250,255,0);
					break;
				case 2:
					return new Vector3(-150,255,0);
					break;
				case 3:
					return new Vector3(-50,255,0);
					break;
				case 4:
					return new Vector3(50,255,0);
					break;
				case 5:
					return new Vector3(150,255,0);
					break;
				case 6:
					return new Vector3(250,255,0);
					break;
				case 7:
					return new Vector3(-250,100,0);
					break;
				case 8:
					return new Vector3(-150,100,0);
					break;
				case 9:
					return new Vector3(-50,100,0);
					break;
				case 10:
					return new Vector3(50,100,0);
					break;
				case 11:
					return new Vector3(150,100,0);
					break;
				case 12:
					return new Vector3(250,100,0);
					break;
				}
				break;
			}
		return Vector3.zero;
	}

	
	/// <summary>
	/// Re-enables the collider that _reset turned off, so the panel takes a click once every gourd
	/// is in place.
	/// </summary>
	private void CanClick(){
		GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Starts the reveal: hides the bottom panel, destroys the object in _gourdPlugin if one is
	/// held, then opens the first gourd.
	/// </summary>
	private void _showMonster(){
		Debug.Log("okok");
		
		MainMenu mainMenuScript = MainMenu.Shared;
		mainMenuScript.bottomPanel.gameObject.SetActiveRecursively(false);
		
		if(_gourdPlugin != null){
			Destroy(_gourdPlugin);
			_gourdPlugin = null;
		}
		
		OpenGourdWithMonster();
	}
	
	
	/// <summary>
	/// Resets the cursor for the reveal and hides this panel, which runs OnDisable and shows the
	/// navigation, before OpenGourd shows the first monster.
	/// </summary>
	private void OpenGourdWithMonster(){
		monsterIndex = 0;
		
		gameObject.SetActiveRecursively(false);
		
		OpenGourd.OpenGourdWithMonster(retMonster[monsterIndex]);
	}

	
	/// <summary>
	/// Called for each further monster. When the cursor reaches monsterCount the panel is restored
	/// and left: reactivating it runs OnEnable, which resets the sprites and hides the navigation,
	/// so the navigation is shown again afterwards; the bottom panel slides from y -500 to 0, two
	/// stack entries are popped and the panel is hidden before SelectQiuxian.
	/// </summary>
	public void NextMonster(){
		monsterIndex ++;
		
		if(monsterIndex == monsterCount){
			Debug.Log("所有神仙播放完毕");
		                                     
			gameObject.SetActiveRecursively(true);

			retMonster = null;
			
			MainMenu mainMenuScript = this.GetComponentInParents<MainMenu>();
			mainMenuScript.menuNav.gameObject.SetActiveRecursively(true);
			
			mainMenuScript.bottomPanel.transform.localPosition = new Vector3(0,-500,-100);
			
			HWAnimationTools.MoveSpeedDown(mainMenuScript.bottomPanel.gameObject,new Vector3(0,0,-100),.5f,null);

			mainMenuScript.RemoveFromStackAtTopWithCount(2);
			
			gameObject.SetActiveRecursively(false);
			
			mainMenuScript.SelectQiuxian();
		}else{
			OpenGourd.OpenGourdWithMonster(retMonster[monsterIndex]);
		}
	}
	
	private void CallWhenPop(){
		MainMenu manMenuScript = NGUITools.FindInParents<MainMenu>(gameObject);
		manMenuScript.bottomPanel.disableItems(false);
	}
	
	/// <summary>
	/// Handles the click that CanClick allows: destroys each gourd whose monster entry is non-null,
	/// clears the array and prefab reference, then begins the reveal.
	/// </summary>
	private void OnSafeClick(){
		
		Debug.Log("clicked");
		
		for(int i=0;i<monsterCount;i++){
			if(retMonster[i] != null){
				Destroy(gemGourdGameObject[i]);
				gemGourdGameObject[i] = null;
			}
		}
		
		gemGourdGameObject = null;
		
		gourdPrefab = null;
		
		_showMonster();
	}
	
}
