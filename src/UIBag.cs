/*
 * Drives the monster bag screen: it shows the player's monsters as a grid of five per row and
 * interprets each tap according to the current BagType (formation, composite target, composite
 * materials, reincarnation, selling or plain browsing). A caller sets the slot context with
 * SetSelectIndexAndMonsterInFormation and then BagType, and enabling the object builds the sort
 * button plus either a multi-select control or a count panel. OnDisable destroys those again. Sell
 * picks and composite material picks are tracked through each monster's ClickedIndex, and every
 * change ends in LoadHead, which rebuilds the table from the user's bag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBag : MonoBehaviour 
{
	public MainMenu mainMenu;
	/// <summary>
	/// Becomes true when a selection hits its limit (ten sell picks or a full material panel) and
	/// false again on any removal or reset; it is exposed through AllBlack.
	/// </summary>
	private bool allBlack;
	public bool AllBlack{
		get{return allBlack;}
		set{allBlack = value;}
	}
	public HWTableView m_TableView;
		
	/// <summary>
	/// The bag's item list, captured in OnEnable and handed to every table row.
	/// </summary>
	private IList<Item> m_Monsters;
	public GameObject m_Prefab;
	/// <summary>
	/// Only the BagType setter writes this, so it reflects the slot index that was set at that
	/// moment.
	/// </summary>
	private bool m_HasRemove;
	bool HasRemove{
		get{return m_HasRemove;}
	}
	
	/// <summary>
	/// Cost still available for the slot being edited, computed in
	/// SetSelectIndexAndMonsterInFormation and checked in the Formation branch of SelectMonster.
	/// </summary>
	private int surplusCost;
	public int SurplusCost{
		set{surplusCost = value;}
		get{return surplusCost;}
	}
	private int m_teamIndex;
	public int TeamIndex{
		get{return m_teamIndex;}
	}
	/// <summary>
	/// Sell picks in the order they were made; position i holds the monster whose ClickedIndex is
	/// i+1. Null until the first pick and again after a reset.
	/// </summary>
	List<Monster> sellMonsters = null;
	int sellGold = 0;
	UIMultiControl multiControl;
	GameObject monsterCountPanel;
	GameObject sortButton;
	/// <summary>
	/// Stays -1 until a formation slot is chosen; slot 0 is the one slot without a remove cell.
	/// </summary>
	int m_team_memberIndex = -1;
	/// <summary>
	/// Call this before setting BagType, because the BagType setter reads the slot index to decide
	/// on the remove cell. The monster already in the slot is added back because it would be
	/// replaced: with user cost 50, team cost 40 and a slot monster of cost 8, surplusCost is 50 -
	/// 40 + 8 = 18.
	/// </summary>
	public void SetSelectIndexAndMonsterInFormation(Monster monster,int teamIndex,int index){
		m_teamIndex = teamIndex;
		m_team_memberIndex = index;
		LoginUser user = LoginUser.Instance;
		surplusCost = user.Cost - user.Team.CostAtTeam(teamIndex);
		if(null != monster)
			surplusCost += monster.MonsterClass.Cost;
	}
	BagType bagType = BagType.Reincarnation;
	public BagType BagType{
		get{return bagType;}
		set{
			bagType = value;
			// && binds tighter than ||, so both composite click modes always get a remove cell,
			// while Formation gets one only when the slot index is not 0.
			m_HasRemove = BagType == BagType.CompositeClickMulti || BagType == BagType.CompositeClickSingle || BagType == BagType.Formation && m_team_memberIndex != 0;
		}
	}
	
	/// <summary>
	/// Treats the grid as 124-unit cells, five per row, measured right and down from this object's
	/// position; a touch offset of (260, 130) gives x=2, y=1, index 7.
	/// </summary>
	int GetClickedIndex(){
		Vector3 p0 = transform.position;
		Vector3 p = SelriRexCamera.GetUITouchPosition();
		
		int x = (int)((p.x - p0.x) / 124f);
		int y = (int)((p0.y - p.y) / 124f);
		
		return y * 5 + x;
	}
	
	public void SelectMonster(Monster monster,bool isRemove){
		HWTools.PlaySound((AudioClip)Resources.Load("Sounds/click"));
		
		// The Newer flag is cleared before any mode check, so it is cleared even when the tap is
		// later rejected.
		SetMonsterNewerFalse(monster);
		switch(bagType){
		case BagType.Formation:
			Team team = LoginUser.Instance.Team;
			if(isRemove){
				// Member id 0 empties the slot.
				team.SetMemberInTeam(m_teamIndex,m_team_memberIndex,0);
				mainMenu.Pop();
			}else{
				// A monster already used in the current team, or one costing more than
				// surplusCost, opens the detail view instead of the selection brief.
				if(team.IsCurrentTeamUsing(monster.MonsterId) || monster.MonsterClass.Cost > surplusCost){
					mainMenu.ShowDetail(monster);
					return;
				}
				mainMenu.ShowBrief(monster,m_team_memberIndex,UIBrief.BriefType.Formation);
			}	
			break;
		case BagType.Composite:
			// A monster whose MaxRank is 1 can only be viewed, not chosen as a composite target.
			if(monster.MonsterClass.MaxRank == 1){
				mainMenu.ShowDetail(monster);
				return;
			}
			// If the new target currently sits in the material panel, its slot (ClickedIndex - 1)
			// is cleared first so it cannot be both target and material.
			if(monster.ClickedIndex != 0){
				mainMenu.compositePanel.materialPanel.SetMaterialAtIndex(null,monster.ClickedIndex - 1);
				monster.ClickedIndex = 0;
			}
			mainMenu.SelectCompositeTarget(monster);
			break;
		case BagType.CompositeClickSingle:
			// A null monster is allowed here and clears the single material; favourites, monsters
			// in a team and the current composite target are ignored.
			if(null != monster && (monster.Fav || LoginUser.Instance.Team.IsUing(monster.MonsterId) || mainMenu.compositePanel.IsCompositeMonster(monster)))
				return;
			mainMenu.compositePanel.materialPanel.SetSingleMaterial(monster);
			if(null != monster){
				mainMenu.ShowBrief(monster,0,UIBrief.BriefType.Composite);
			}else{
				mainMenu.Pop();
			}
			break;
		case BagType.CompositeClickMulti:
			CompositeMultiSelectMonster(monster,isRemove);
			break;
		case BagType.Reincarnation:
			MonsterRebornStatus status = monster.RebornStatus;
			// Any status other than the three listed does nothing.
			switch(status)
			{
			case	MonsterRebornStatus.Unable:
				mainMenu.ShowDetail(monster);
				break;
			case	MonsterRebornStatus.AbleButNotEnough:
			case	MonsterRebornStatus.Able:
				mainMenu.ShowBrief(monster,0,UIBrief.BriefType.Reincarnation);
				break;
			}
			break;
		case BagType.Sell:
			if(monster.Fav || LoginUser.Instance.Team.IsUing(monster.MonsterId))
				return;
			SellSetMonster(monster);		
			break;
		case BagType.Bag:
			mainMenu.ShowBrief(monster,0,UIBrief.BriefType.Bag);
			break;
		}
	}
	
	/// <summary>
	/// Does nothing when no multi-control exists. The confirm and reset buttons are enabled only
	/// while the material panel holds something.
	/// </summary>
	private void CompositeMultiSelectSetMessage(){
		if(multiControl == null)
			return; 
		UICompositeMaterialPanel materialPanel = mainMenu.compositePanel.materialPanel;
		LoginUser user = LoginUser.Instance;
		multiControl.SetFirstAndSencondValue(materialPanel.SpendCoin.ToString(),materialPanel.Exp.ToString());
		multiControl.SetTpyeString("需要金币","获得经验",user.Bag.Count + "/" + user.BagSize);
		multiControl.SetEventState(!materialPanel.IsEmpty);
		allBlack = materialPanel.IsFull;	
	}
	private void CompositeMultiSelectMonster(Monster monster,bool isRemove){
		UICompositeMaterialPanel materialPanel = mainMenu.compositePanel.materialPanel	;
		if(isRemove){
			allBlack = false;
			// RemoveMaterial is a property read; the grid reloads only when it returns true.
			if(materialPanel.RemoveMaterial)
				LoadHead();
		}else{
			int index = monster.ClickedIndex;
			// A positive ClickedIndex means the monster is already a material, so tapping it again
			// removes it.
			if(index > 0){
				allBlack = false;
				materialPanel.RemoveMaterialWithMonster(monster);
				LoadHead();
			}else{
				if(monster.Fav || LoginUser.Instance.Team.IsUing(monster.MonsterId) || mainMenu.compositePanel.IsCompositeMonster(monster))
					return;
				if(materialPanel.IsFull){
					Debug.Log("materialPanel.IsFull");
					return;
				}				
				materialPanel.SetMaterialWithMonster(monster);
				allBlack = materialPanel.IsFull;
				LoadHead();
			}
		}	
		CompositeMultiSelectSetMessage();
	}
	/// <summary>
	/// Toggles a sell pick. ClickedIndex is the 1-based pick order and 0 means not picked; sellGold
	/// tracks the sum of the picked prices.
	/// </summary>
	private void SellSetMonster(Monster monster){
		if(monster == null)
			return;
		if(sellMonsters == null)
			sellMonsters = new List<Monster>();
		int index = monster.ClickedIndex;
		if(index > 0){
			allBlack = false;
			monster.ClickedIndex = 0;
			sellGold -= monster.Price;
			sellMonsters.Remove(monster);
			// Closes the gap in the numbering: with A=1, B=2 and C=3, removing B leaves A=1 and
			// C=2.
			foreach(Monster m in sellMonsters){
				if(m.ClickedIndex > index)
					m.ClickedIndex--;
			}
		}else{
			// At most ten monsters can be picked at once.
			if(sellMonsters.Count == 10)
				return;
			sellMonsters.Add(monster);
			int count = sellMonsters.Count;
			monster.ClickedIndex = count;
			sellGold += monster.Price;
			allBlack = count == 10?true:false;
		}
		//multiControl
		if(multiControl != null){
			// Refreshes the gold total and the "count/10" text, and enables the buttons only while
			// at least one monster is picked.
			int count = (sellMonsters == null?0:sellMonsters.Count);
			multiControl.SetFirstAndSencondValue(sellGold.ToString(),count + "/10");
			multiControl.SetEventState(count > 0);
		}
		LoadHead();
	}
	
	/// <summary>
	/// A request is sent only for monsters still flagged Newer, so repeated taps send it once.
	/// </summary>
	public void SetMonsterNewerFalse(Monster monster){
		if(monster == null || !monster.Newer)
			return;
		StartCoroutine(SetMonsterNewerFalseStartRequest(monster));
	}
	IEnumerator SetMonsterNewerFalseStartRequest(Monster monster){
		// The local flag is cleared at once, before the request runs.
		monster.Newer = false;
		return SelrirexClient.Instance.SendRequest(
				MonsterNewerRequest.Request(LoginUser.Instance,monster.MonsterId,false)
				,null);		
	}	
	
	/// <summary>
	/// Returns null rather than an empty array when nothing is picked; otherwise it returns the ids
	/// in pick order.
	/// </summary>
	public int[] SellMonsterIds{
		get{
			if(sellMonsters == null)
				return null;
			int sellMonstersCount = sellMonsters.Count;
			if(sellMonstersCount == 0)
				return null;
			int[] monsterIds = new int[sellMonstersCount];
			for(int i = 0;i < sellMonstersCount;i ++){
				monsterIds[i] = sellMonsters[i].MonsterId;
			}
			return monsterIds;
		}
	}
	
	/// <summary>
	/// Wired as the reset button only in CompositeClickMulti mode, where OnEnable has created
	/// multiControl.
	/// </summary>
	public void ResetCompositeClickMulti(){
		mainMenu.compositePanel.materialPanel.ClearAllMaterials();
		multiControl.SetFirstAndSencondValue("0","0");
		multiControl.SetEventState(false);
		allBlack = false;
		LoadHead();
	}
	
	/// <summary>
	/// Unlike ResetSell, this leaves sellGold, allBlack and the control's text unchanged.
	/// </summary>
	public void ClearSellSelectIndex(){
		if(sellMonsters != null){
			foreach(Monster y in sellMonsters){
				y.ClickedIndex = 0;
			}
			sellMonsters = null;
		}
	}
	
	public void ResetSellAndLoadHead(){
		ResetSell();
		LoadHead();
	}
	
	/// <summary>
	/// Every picked monster's ClickedIndex goes back to 0 before the list is dropped, so no head
	/// keeps showing a stale pick number.
	/// </summary>
	public void ResetSell(){
		if(multiControl != null){
			multiControl.SetFirstAndSencondValue("0","0/10");
			multiControl.SetEventState(false);
			LoginUser user = LoginUser.Instance;
			multiControl.SetTpyeString("金币","选择数",user.Bag.Count + "/" + user.BagSize);
		}
		if(sellMonsters != null){
			foreach(Monster y in sellMonsters){
				y.ClickedIndex = 0;
			}
			sellMonsters = null;
		}
		sellGold = 0;
		allBlack = false;
	}
	
	/// <summary>
	/// Confirming a multi-material pick just closes the bag; the choices already live in the
	/// material panel.
	/// </summary>
	void CompositeMultiClickEvent(){
		mainMenu.Pop();
	}
	
	void OnEnable(){		
		if(!HWBeginnerGuide.IsGuideEnd())
		{
			UIShelterTools.hideShelter();
			// Entering the bag during one of these guide steps advances the beginner guide and
			// moves the shelter to the new step.
			if( (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_EditTeam) ||
			    (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_Shenxian)||
				(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_SelectTarget) )
			{
				// goto next guide
				HWBeginnerGuide.Next();
				UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
				
			}
		}
				
		UISortType typePanel = mainMenu.menuNav.sortTypePanel;
		typePanel.Enable = true;
		typePanel.SortType = LoginUser.Instance.Bag.MonsterOrder;
		// A new sort button is created on every enable, and OnDisable destroys it, so each object
		// exists only once per enable.
		GameObject sort = (GameObject)Resources.Load("Prefabs/UIBag/SortButton");
		GameObject go = Instantiate(sort) as GameObject;
		go.GetComponent<HWButtton>().Event = ChangeSortType;
		go.transform.parent = mainMenu.transform;
		sortButton = go;
		// Sell and CompositeClickMulti get the multi-control; every other mode gets the count
		// panel, so multiControl stays null there.
		if(bagType == BagType.Sell){
			GameObject multiobj = (GameObject)Resources.Load("Prefabs/UIBag/MultiControl");
			GameObject mulGo = Instantiate(multiobj) as GameObject;
			mulGo.transform.parent = mainMenu.transform;
			multiControl = mulGo.GetComponent<UIMultiControl>();
			multiControl.ConfirmEvent = mainMenu.StartSell;
			multiControl.ResetEvent = ResetSellAndLoadHead;
			LoginUser user = LoginUser.Instance;
			multiControl.SetTpyeString("金币","选择数",user.Bag.Count + "/" + user.BagSize);
			// Disabling the bag does not clear sellMonsters, so picks made before a disable are
			// shown again here.
			int count = (sellMonsters == null?0:sellMonsters.Count);
			multiControl.SetFirstAndSencondValue(sellGold.ToString(),count + "/10" );
			multiControl.SetEventState(count > 0);
						
		}else if(bagType == BagType.CompositeClickMulti){
			GameObject multiobj = (GameObject)Resources.Load("Prefabs/UIBag/MultiControl");
			GameObject mulGo = Instantiate(multiobj) as GameObject;
			mulGo.transform.parent = mainMenu.transform;
			multiControl = mulGo.GetComponent<UIMultiControl>();
			multiControl.ConfirmEvent = CompositeMultiClickEvent;
			multiControl.ResetEvent = ResetCompositeClickMulti;
			CompositeMultiSelectSetMessage();
		}else{
			GameObject monsterCount = (GameObject)Resources.Load("Prefabs/UIBag/MonsterCount");
			GameObject monsterCountGo = Instantiate(monsterCount) as GameObject;
			monsterCountGo.transform.parent = mainMenu.transform;
			LoginUser user = LoginUser.Instance;
			monsterCountGo.GetComponent<UIMonsterCount>().SetTitleAndValue("持有数:",user.Bag.Count + "/" + user.BagSize);
			
			monsterCountPanel = monsterCountGo;
		} 
		
		// Reborn status is refreshed before the grid loads, so the Reincarnation branch of
		// SelectMonster reads current values.
		LoginUser.Instance.Bag.UpdateRebornStatus();
		Debug.Log("OnEnable");
		m_Monsters = LoginUser.Instance.Bag.Items;
		LoadHead();
	}
	/// <summary>
	/// Undoes OnEnable: it hides the sort label and destroys whichever of the three created objects
	/// exist.
	/// </summary>
	void OnDisable(){
		mainMenu.menuNav.sortTypePanel.Enable = false;
		
		if(sortButton != null){
			Destroy(sortButton);
			sortButton = null;
		}
		if(monsterCountPanel != null){
			GameObject.Destroy(monsterCountPanel);
			monsterCountPanel = null;
		}
		if(multiControl != null){
			Destroy(multiControl.gameObject);
			multiControl = null;
		}
		
		m_TableView.Reset();
	}
	
	/// <summary>
	/// Reuses a recycled row with the matching identifier when the table has one, and otherwise
	/// instantiates m_Prefab. index is a row, and the row fills its own five heads from m_Monsters.
	/// </summary>
	private HWTableItem LoadTableItemAtIndex(HWTableView tableView,int index){
		UIHeadTableItem headItem = (UIHeadTableItem)tableView.FindItemWithIdentifier("UIHeadTableItem");
		if(headItem == null){
			GameObject go = Instantiate(m_Prefab) as GameObject;
			headItem = go.GetComponent<UIHeadTableItem>();
			headItem.Identifier = "UIHeadTableItem";
			headItem.m_TableView = m_TableView;
		}
		headItem.SetMonstersAtTableIndex(m_Monsters,index,HasRemove);
		return headItem;
	}
	
	public void LoadHead(){
		if(null != m_TableView)
		{
			m_TableView.Delegate = LoadTableItemAtIndex;
			Bag bag = LoginUser.Instance.Bag;
			
			// Uses the larger of capacity and count, so the grid covers the full bag size even
			// when it holds fewer monsters.
			int max = Mathf.Max(bag.Size,bag.Count);
			// The remove mode reserves one extra cell: with 25 cells the normal grid needs
			// (25-1)/5+1 = 5 rows, while the remove mode needs 25/5+1 = 6.
			m_TableView.ItemCount =  HasRemove?(max / 5 + 1):((max - 1) / 5 + 1);
			m_TableView.ItemHeight = 124f;
			
			
			
			m_TableView.KickBackTopH = 238f;
			
			// The two modes that create a multi-control use -237 for the bottom limit; all others
			// use -320.
			if(bagType == BagType.CompositeClickMulti || bagType == BagType.Sell)
				m_TableView.KickBackBottomH = -237;
			else
				m_TableView.KickBackBottomH = -320f;
			
			m_TableView.VisibleTopH = 320f;
			m_TableView.VisibleBottomH = -320f;
			
			m_TableView.Reload();
		}
	}	
	
	/// <summary>
	/// Advances the order through ElementProperty, DamagePoint, HealthPoint, RecoverPoint,
	/// PlusCount, Favorite and Newer, then back to ElementProperty; None, Friend, Login and any
	/// unknown value restart at ElementProperty.
	/// </summary>
	public void ChangeSortType(){
		LoginUser user = LoginUser.Instance;
		Bag bag = user.Bag;
		MonsterOrder sortType = bag.MonsterOrder;
		MonsterOrder downType = MonsterOrder.None;
		switch(sortType){
		case MonsterOrder.ElementProperty:
			downType = MonsterOrder.DamagePoint;
			break;
		case MonsterOrder.DamagePoint:
			downType = MonsterOrder.HealthPoint;
			break;
		case MonsterOrder.HealthPoint:
			downType = MonsterOrder.RecoverPoint;
			break;
		case MonsterOrder.RecoverPoint:
			downType = MonsterOrder.PlusCount;
			break;
		case MonsterOrder.PlusCount:
			downType = MonsterOrder.Favorite;
			break;
		case MonsterOrder.Favorite:
			downType = MonsterOrder.Newer;
			break;
		case MonsterOrder.None:
		case MonsterOrder.Friend:
		case MonsterOrder.Login:
		case MonsterOrder.Newer:
			downType = MonsterOrder.ElementProperty;
			break;
		default:
			downType = MonsterOrder.ElementProperty;
			break;
		}
		bag.Sort(downType);
		UISortType typePanel = mainMenu.menuNav.sortTypePanel;
		// The label reads the order back from the bag after sorting, not the local downType.
		typePanel.SortType = bag.MonsterOrder;
		LoadHead();
	}
}
