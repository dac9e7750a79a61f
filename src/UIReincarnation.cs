/*
 * Drives the rebirth screen for one monster. Setting TargetMonster fills the before and after
 * panels, marks each material head as owned or missing, and colours the coin cost.
 * StartReincarnation checks rank, coins and materials; a coroutine then collects material ids from
 * the bag and sends MonsterRebornRequest. On success, RequestDidFinish updates the bag, stores the
 * old and new monsters and runs ReincarnationAnimate. Its chained callbacks grow and shrink the
 * head, flash lights and spin the material heads inward, and finally hide the screen, open the
 * gourd with the new monster and restore the layout.
 */
using UnityEngine;
using System.Collections;

public class UIReincarnation : RequestBehaviour {
	
	//外部需要指定
	public Monster targetMonster;
	
	public UIPanel additionPanel;
	
	public UIReincarnationBeforPanel beforePanel;
	
	public UIReincarnationAfterPanel afterPanel;
	
	public UISelectButton startButton;
	
	public UIMonsterClassHead[] monsterClassHeads;
	
	public UILabel coinneedLabel;
	
	public GameObject monsterHeadPrefab;
	
	private UIMonsterHead targetMonsterHead;
	
	/// <summary>
	/// Set when the animation moves the panels off screen. CallWhenPop restores the panel positions
	/// and destroys the head only while this flag is true.
	/// </summary>
	private bool needReset;
	
	/// <summary>
	/// Material heads spawned for the spin; the first head's finish callback destroys them all.
	/// </summary>
	private GameObject[] animationGameObjects;
	
	private GameObject whiteLight;
	
	private GameObject scaleWhiteLight1;
	
	private GameObject scaleWhiteLight2;
	
	private Monster newMonster;
	
	private Monster oldMonster;
	
	public Monster OldMonster
	{
		get
		{
			return oldMonster;
		}
		set
		{
			oldMonster = value;
		}
	}
	
	public Monster NewMonster{
		get {
			return newMonster;
		}
		set {
			newMonster = value;
		}
	}
	
	/// <summary>
	/// The setter also refreshes every panel through LoadMonsterInfo. Assigning the public
	/// targetMonster field directly does not.
	/// </summary>
	public Monster TargetMonster{
		get {
			return targetMonster;
		}
		set {
			targetMonster = value;
			LoadMonsterInfo(targetMonster);
		}
	}
	
	/// <summary>
	/// Counts how many of the first count material heads, those already filled for this target,
	/// are of this class.
	/// </summary>
	int NumOfMonsterClass(int classId, int count)
	{
		int temp = 0;
		for (int i = 0; i < count; i++) {	
			    if(null==monsterClassHeads[i]) {
			    	continue;
			    }
				if(monsterClassHeads[i].CurMonsterClass==null) {
					continue;
				}
				if (monsterClassHeads[i].CurMonsterClass.ClassId == classId) {
					temp++;
				}
		}
		return temp;
	}
	
	/// <summary>
	/// LoadMonsterInfo clears this when any shown material slot lacks a spare monster in the bag,
	/// and StartReincarnation refuses to go on while it is false. It starts as true, so the check
	/// passes before any target is loaded.
	/// </summary>
	bool haveAllMaterial = true;
	
	void LoadMonsterInfo (Monster monster) {
		if (monster == null) {
			Debug.LogError("monster is null");
			return;
		}
		haveAllMaterial = true;
		LoginUser    loginUser      = LoginUser.Instance;
		Bag    bag      = loginUser.Bag;
		
		beforePanel.beforeMonster.CurMonster = monster;
		afterPanel.afterMonster.CurMonster = monster.GetRebornMonster();
		
		MonsterClass[] monsterClasses = monster.MonsterClass.RebornMaterialMonsterClasses;
		// Heads beyond the material list are emptied. For example, with 5 heads and 3 materials,
		// heads 3 and 4 get no class.
		for (int i = 0; i < monsterClassHeads.Length; i++) {
			if (i >= monsterClasses.Length) {
				monsterClassHeads[i].CurMonsterClass = null;
			} else {	
				// numOfRequired is only logged; availability is judged from the bag count minus
				// the heads before this one already showing this class.
				int numOfRequired = monster.MonsterClass.NumOfRebornMaterialMonsterClass(monsterClasses[i].ClassId);
				int numOfBag      = bag.NumOfMonsterClass(monsterClasses[i].ClassId);
				int numOfHas      = NumOfMonsterClass(monsterClasses[i].ClassId, i);
				
				Debug.Log(    "numOfRequired = " + numOfRequired
				           + " ,numOfHas = "      + numOfHas
				           + ", numOfBag = "      + numOfBag);
				
				monsterClassHeads[i].CurMonsterClass = monsterClasses[i];
				// Example: if the bag holds 2 of a class and two earlier heads already show that
				// class, 2 - 2 = 0, so this third head is marked missing.
				if (numOfBag - numOfHas  > 0) {
					monsterClassHeads[i].Have = true;
				}
				else {
					monsterClassHeads[i].Have = false;
					haveAllMaterial           = false;
					Debug.Log("haveAllMaterial = " + haveAllMaterial);
				}
			}
		}
		
		coinneedLabel.text = "" + monster.GetRebornSpendCoin();
		// The cost is red when it exceeds the user's Coin, and white otherwise, including when the
		// two are equal.
		if (monster.GetRebornSpendCoin() > loginUser.Coin) {
			coinneedLabel.color = Color.red;
		} else {
			coinneedLabel.color = Color.white;
		}
	}
			
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void StartReincarnation()
	{
		LoginUser    loginUser      = LoginUser.Instance;
		
		string message = null;
		// The checks run in the order rank, coins, materials, and only the first failing one is
		// reported.
		if (!targetMonster.IsMaxRank)
		{
			message = "对不起，您的神仙等级不够，请升到最高级再进行转生。";
		} else if (loginUser.Coin < targetMonster.GetRebornSpendCoin())
		{
			message = "对不起，您的金币不足。";
		} else if (!haveAllMaterial)
		{
			message = "对不起，您没有足够的素材进行转生。";
		}
		
		if (message != null)
		{
			HWNoticeWindowTool.ShowNotice("错误", message, "确定", null);
			return ;
		}
		StartCoroutine("ReincarnationRequest");
	}
	
	
	IEnumerator ReincarnationRequest()
	{
		SelrirexClient client      = SelrirexClient.Instance;
		LoginUser    loginUser      = LoginUser.Instance;
		Bag          bag            = loginUser.Bag;
		
		if (loginUser != null && bag != null) {
			int[]    materials      = null;
			bool     notEnough      = false;
			bool     alreadyCollect = false;
			
			// GetMonsterRebornMaterials fills materials and both flags through ref arguments. This
			// bag check at send time is separate from the haveAllMaterial flag shown on screen.
			bag.GetMonsterRebornMaterials(
			                               targetMonster,
			                               ref materials,
			                               ref notEnough,
			                               ref alreadyCollect);
			if (notEnough) {
				HWNoticeWindowTool.ShowNotice("提示", "您的转身材料不够，无法转身。", "好", null);
				return null;
			}
			
			
			if (alreadyCollect) {
				HWNoticeWindowTool.ShowNotice("提示", "转身所需的材料已被您收藏，无法转身，您可以将所需材料取消收藏后再次进行转身。", "好", null);
				return null;
			}
			
			MonsterRebornRequest request = MonsterRebornRequest.Request(loginUser, targetMonster.MonsterId, materials);
			return client.SendRequest(request, this);
		}
		return null;
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{	
		base.RequestDidFinish(client, request, response);
		
		LoginUser    loginUser      = LoginUser.Instance;
		
		if (response is Response) {
			
			if (response.RetCode == RetCode.Success)
			{
				Debug.Log("MonsterRebornResponse RetCode = " + response.RetCode);
				
				// The cast assumes that any successful response reaching this receiver is a
				// MonsterRebornResponse.
				MonsterRebornResponse successResponse = (MonsterRebornResponse) response;
				
				newMonster = successResponse.NewMonster;
				oldMonster = successResponse.OldMonster;
				
				Bag bag = loginUser.Bag;
				// 去掉材料
				bag.RemoveMonsters(successResponse.MaterialsId);
				// 替换新的转生后的怪物
				bag.UpdateMonster(successResponse.NewMonster);
				
				if (mainMenu == null) mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
				mainMenu.menuNav.gameObject.SetActiveRecursively(false);
				
				// The shared QiuXianType is set to Zhuanshen before the animation that ends in
				// OpenGourd.
				MainMenuGlobleValues.SharedInstance.QiuXianType = QiuXianTpye.Zhuanshen;
				
				ReincarnationAnimate();
				
			}
			else
			{
				Debug.LogError("MonsterRebornResponse RetCode = " + response.RetCode);
			}
		}
	}
	
	/// <summary>
	/// Public entry that replays the animation with the current OldMonster and NewMonster, without
	/// sending a request.
	/// </summary>
	public void StartReincarnationAnimation()
	{
		ReincarnationAnimate();
	}
	
	
	public void SuperCompositeAnimation(Monster oldMonster, Monster[] monsters)
	{
		
	}
	
	void ReincarnationAnimate()
	{
	    HWTools.PlaySound((AudioClip)Resources.Load("Sounds/合成声"));
				
		needReset = true;
		
		// All four panels move to x = 1500 for the animation, and CallWhenPop puts them back at
		// fixed positions while needReset is set.
		additionPanel.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
		afterPanel.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
		beforePanel.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
		startButton.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
		
		GameObject targetMonsterHeadGameObject = null;
		// The head is created once and then reused; on reuse, its sprite alpha is reset to 1.
		if (null == targetMonsterHead) {
			targetMonsterHeadGameObject = NGUITools.AddChild(gameObject, monsterHeadPrefab);
			targetMonsterHead = targetMonsterHeadGameObject.GetComponent<UIMonsterHead>();
		} else {
			targetMonsterHead.headSprite.alpha = 1.0f;
			targetMonsterHeadGameObject = targetMonsterHead.gameObject;
		}
		
		targetMonsterHead.CurMonster = OldMonster;
		if (null == targetMonsterHead) {
			Debug.LogError("targetMonsterHead is null");
			return;
		}
		
		//first, 变大
		float firstCycle = 1.0f;
		// Callback chain: the 1 s grow to scale 2 calls HeadAnimation_02, which shrinks the head
		// to 1.5 over 0.8 s and then calls Animation_End. The screen therefore closes about 1.8 s
		// after the start.
		targetMonsterHeadGameObject.transform.localScale = Vector3.one;
		HWAnimationTools.ScaleSpeedDown(targetMonsterHeadGameObject, new Vector3(2.0f, 2.0f, 2.0f), firstCycle, new VoidFuncPointer(HeadAnimation_02));
		
		//add whiteLight
		GameObject whiteLightPrefab = (GameObject)Resources.Load("Prefabs/LightEffects/WhiteLightSphere");
		whiteLight = GameObject.Instantiate(whiteLightPrefab) as GameObject;
		whiteLight.layer = targetMonsterHeadGameObject.layer;
		whiteLight.transform.parent = targetMonsterHeadGameObject.transform.parent;
		whiteLight.transform.localPosition = Vector3.zero;
		whiteLight.transform.localScale = new Vector3(512.0f, 512.0f, 1.0f);
		// The sphere light shrinks from 512 to 0 over 1 s. WhiteLightAnimation_02 then regrows it
		// from 100 to 400 and afterwards destroys all three lights through ClearWhiteLight.
		HWAnimationTools.ScaleSpeedUp(whiteLight, Vector3.zero, 1.0f, new VoidFuncPointer(WhiteLightAnimation_02));
		
		//实现白光闪烁
		GameObject screenWhiteLightPrefab = (GameObject)Resources.Load("Prefabs/ScreenLight/GourdLightInZhuansheng");
		scaleWhiteLight1 = GameObject.Instantiate(screenWhiteLightPrefab) as GameObject;
		scaleWhiteLight1.transform.parent = transform;
		scaleWhiteLight1.transform.localPosition = Vector3.zero;
		scaleWhiteLight1.transform.localScale = new Vector3(1000.0f, 1000.0f, 1.0f);
		// The second flash is cloned from the first and shrinks over 1.4 s, against 0.7 s for the
		// first, so the two flashes end at different times.
		scaleWhiteLight2 = GameObject.Instantiate(scaleWhiteLight1) as GameObject;
		scaleWhiteLight2.transform.parent = transform;
		scaleWhiteLight2.transform.localPosition = Vector3.zero;
		scaleWhiteLight2.transform.localScale = new Vector3(1000.0f, 1000.0f, 1.0f);
		HWAnimationTools.ScaleSpeedUp(scaleWhiteLight1, Vector3.zero, 0.7f, null);
		HWAnimationTools.ScaleSpeedUp(scaleWhiteLight2, Vector3.zero, 1.4f, null);
		
		GameObject bagSingleHead = (GameObject)Resources.Load("Prefabs/UIBag/UIBagSingleHead");
		// Material classes passed under the key materialMonsterClasses take precedence; otherwise
		// OldMonster's own reborn material list is used.
		MonsterClass[]   materialMonsterClasses = (MonsterClass[])HWPassValue.GetValueWithKey("materialMonsterClasses");
		MonsterClass[]   monsterClasses = materialMonsterClasses == null ? OldMonster.MonsterClass.RebornMaterialMonsterClasses :  materialMonsterClasses;
		
		if (monsterClasses != null) {
			Transform centerPointTransform = targetMonsterHeadGameObject.transform;
			int monsterClassNum = monsterClasses.Length;
			GameObject[] singleHeads = new GameObject[monsterClassNum];
			bool first = true;
			// Only the first material head gets ClearTmpGameObjects as its end callback. endFunc
			// is nulled after that head, so the cleanup runs once, when the first spin ends.
			VoidFuncPointer endFunc = ClearTmpGameObjects;
			
			// The first two animation arguments of each head fall with its index: head 0 gets 400
			// and 0, and head 2 gets 300 and 144. All heads share 720, the centre head's position
			// and a 1 s duration.
			for (int i = 0; i < monsterClassNum; i++) {
				singleHeads[i] = GameObject.Instantiate(bagSingleHead) as GameObject;
				singleHeads[i].layer = targetMonsterHeadGameObject.layer;
				Transform singleHeadTransform = singleHeads[i].transform; 
				singleHeadTransform.parent = centerPointTransform.parent;
				singleHeadTransform.localScale = Vector3.one;
				singleHeads[i].GetComponent<UIBagSingleHead>().SetMonsterClass(monsterClasses[i]);
				
				//second, 材料小怪旋转停住
				HWAnimationTools.RotateScaleReduceToPositionSpeedUp(
				singleHeads[i], 
				400.0f - 50.0f * i, 
				72.0f * i, 
				720.0f,
				centerPointTransform.localPosition, 
				1.0f,
				endFunc);
				
				if (first) {
					first = false;
					endFunc = null;
				}
			}

			animationGameObjects = singleHeads;
		} 
		
	}
	
	
	void HeadAnimation_02()
	{
		targetMonsterHead.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		HWAnimationTools.ScaleSpeedDown(targetMonsterHead.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.8f, new VoidFuncPointer(Animation_End));
	}
	
	void WhiteLightAnimation_02()
	{
		whiteLight.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
		HWAnimationTools.ScaleSpeedDown(whiteLight, new Vector3(400.0f, 400.0f, 1.0f), 1.0f, new VoidFuncPointer(ClearWhiteLight));
	}
	
	void ClearTmpGameObjects()
	{
		// Each entry and then the array are nulled, so a second call, as from both the spin end
		// and CallWhenPop, does nothing.
		if (animationGameObjects != null) {
			int animationGameObjectsCount = animationGameObjects.Length;
			for (int i = 0; i < animationGameObjectsCount; i++) {
				if (animationGameObjects[i] != null) {
					Destroy(animationGameObjects[i]);
					animationGameObjects[i] = null;
				}
			}
			animationGameObjects = null;
		}
	}
	
	void ClearWhiteLight()
	{
		if (whiteLight != null) {
			Destroy(whiteLight);
			whiteLight = null;
		}
		if (scaleWhiteLight1 != null) {
			Destroy(scaleWhiteLight1);
			scaleWhiteLight1 = null;
		}
		if (scaleWhiteLight2 != null) {
			Destroy(scaleWhiteLight2);
			scaleWhiteLight2 = null;
		}
	}
	
	/// <summary>
	/// Hides this screen before opening the gourd with newMonster. CallWhenPop then restores the
	/// moved layout and empties the material heads.
	/// </summary>
	void Animation_End()
	{
		ClearWhiteLight();
		
		Debug.Log("转生结束, 显示新宠物");
		gameObject.SetActiveRecursively(false);
		
		OpenGourd.OpenGourdWithMonster(newMonster);
		
		CallWhenPop();
	}
	
	void CallWhenPop()
	{
		ClearWhiteLight();
		ClearTmpGameObjects();
		if (needReset) {
			additionPanel.transform.localPosition = new Vector3(0.0f, -56.0f, 0.0f);
			afterPanel.transform.localPosition = new Vector3(-142.0f, -228.0f, 0.0f);
			beforePanel.transform.localPosition = new Vector3(-142.0f, 138.0f, 0.0f);
			startButton.transform.localPosition = new Vector3(190.0f, -270.0f, 0.0f);
			
			if (null != targetMonsterHead) {
				Destroy(targetMonsterHead.gameObject);
			}
			
			needReset = false;
		}
		
		// Every material head is cleared, whether or not an animation ran.
		for (int i = 0; i < monsterClassHeads.Length; i++) {
			monsterClassHeads[i].CurMonsterClass = null;
		}
	}
}
