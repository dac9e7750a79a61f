/*
 * Manages five enhancement-material slots: each slot keeps a monster id (0 means empty), a head
 * sprite and a rarity background, and each monster placed in a slot keeps a 1-based ClickedIndex
 * pointing back to its slot. Every change goes through SetMaterialAtIndex, which writes the id,
 * redraws both sprites and calls CheckMaterial to refresh the EXP and coin labels. Tapping a slot
 * opens the bag in single-pick mode for that slot, while the add button opens it in multi-pick
 * mode. The composite button checks for materials and enough coins before handing off to
 * compositePanel.Composite().
 */
using UnityEngine;

public class UICompositeMaterialPanel : MonoBehaviour {

    /// <summary>
    /// Ten sprites: indices 0-4 are the slot heads (they also carry the HWButtton that Awake wires
    /// up), and index + 5 is the rarity background for the same slot.
    /// </summary>
    public UISprite[] m_MaterialSprites = new UISprite[10];

    public UIComposite m_Composite;
	public HWButtton m_CompositeButton;
	public HWButtton m_AddMaterialButton;
	
	public UILabel m_EXPLabel;
	public UILabel m_CoinLabel;
	
	public UISprite m_CompositeButtonSprite;
	
	/// <summary>
	/// Zero-based slot that the next SetSingleMaterial call fills; MaterialEvents sets it when a
	/// slot is tapped.
	/// </summary>
	private int singleIndex;
	
    //Temp Monster id.
    private int[] m_MaterialMonsterIds = new int[5];

    /// <summary>
    /// Coins the current target monster would spend to enhance with the five materials, or 0 while
    /// no target is selected.
    /// </summary>
    public int SpendCoin {
        get {
            if(m_Composite.CurMonster == null) {
                return 0;
            }
            return m_Composite.CurMonster.GetEnhanceSpendCoin(MaterialMonsters);
        }
    }
	
	public int Exp{
		get {
			if(m_Composite.CurMonster == null){
				return 0;
			}
			Monster[] materials = MaterialMonsters;
			return m_Composite.CurMonster.GetEnhanceEarnedExp(materials);
		}
	}
	
	/// <summary>
	/// True as soon as any filled slot holds a monster whose MonsterClass.Rare is 3 or higher.
	/// </summary>
	public bool HasThreeRareMaterial{
		get{
			
			Monster[] materials = MaterialMonsters;
			
			for(int i = 0; i < 5; i ++){
				if(materials[i] != null && (int)materials[i].MonsterClass.Rare >= 3){
					return true;
				}
			}
			
			return false;
			
		}
	}
	
	
	public bool IsEmpty {
		get {
			for(int i = 0; i < 5; i ++) {
				if(m_MaterialMonsterIds[i] != 0) {
					return false;
				}
			}
			return true;
		}
	}
	
    /// <summary>
    /// True only when all five ids are non-zero.
    /// </summary>
    public bool IsFull {
        get {
            return m_MaterialMonsterIds[0] != 0 && m_MaterialMonsterIds[1] != 0 && m_MaterialMonsterIds[2] != 0
                && m_MaterialMonsterIds[3] != 0 && m_MaterialMonsterIds[4] != 0;
        }
    }

    /// <summary>
    /// A getter with side effects: it scans from slot 4 down, clears the last filled slot, resets
    /// that monster's ClickedIndex to 0 and returns true, or returns false when every slot is
    /// empty.
    /// </summary>
    public bool RemoveMaterial {
        get {
            for(int i = 4; i >= 0; i --) {
                if(m_MaterialMonsterIds[i] != 0) {
                   LoginUser.Instance.Bag.GetMonster(m_MaterialMonsterIds[i]).ClickedIndex = 0;
				   SetMaterialAtIndex(null, i);					
					return true;
                }
            }
            return false;
        }
    }
	
	/// <summary>
	/// Removes a monster and closes the gap. ClickedIndex is 1-based, so the slot after the removed
	/// one in 0-based terms is oldIndex. Each later slot moves down one place and takes its new
	/// 1-based position as its ClickedIndex. For example, removing ClickedIndex 2 (slot 1) moves
	/// slots 2, 3 and 4 into 1, 2 and 3, with ClickedIndex 2, 3 and 4, and then clears slot 4.
	/// </summary>
	public void RemoveMaterialWithMonster(Monster monster){
		int oldIndex = monster.ClickedIndex;
		monster.ClickedIndex = 0;
		Bag bag = LoginUser.Instance.Bag;
		for(int i=oldIndex ; i < 5 ; i++){
			Monster tmpMonster = null;
			if(m_MaterialMonsterIds[i] == 0){
				tmpMonster = null;
			}else{
				tmpMonster = bag.GetMonster(m_MaterialMonsterIds[i]);
				tmpMonster.ClickedIndex = i;
			}
			SetMaterialAtIndex(tmpMonster,i - 1);
			
		}
		// Once everything has moved down, the last slot is always emptied.
		SetMaterialAtIndex(null,4);
		
	}
	
	/// <summary>
	/// Puts the monster in the first empty slot and records that slot + 1 as its ClickedIndex; when
	/// all five are full, nothing changes.
	/// </summary>
	public void SetMaterialWithMonster(Monster monster){
		for(int i = 0; i < 5 ; i++){
			if(m_MaterialMonsterIds[i] == 0 ){
				monster.ClickedIndex = (i+1);
				SetMaterialAtIndex(monster,i);
				break;
			}
		}
	}

    public int[] MaterialMonsterIds {
        get {
            return m_MaterialMonsterIds;
        }
    }
    /// <summary>
    /// Looks up each slot id in the user's bag and returns five entries in slot order; callers
    /// null-check the entries for empty slots.
    /// </summary>
    public Monster[] MaterialMonsters {
        get {
            int[] ids = MaterialMonsterIds;
            Monster[] result = new Monster[5];
            Bag bag = LoginUser.Instance.Bag;
            for(int i = 0; i < 5; i ++) {
                result[i] = bag.GetMonster(ids[i]);
            }
            return result;
        }
    }
	
	/// <summary>
	/// Classes of the monsters present in the slots, in slot order, with gaps dropped; returns null
	/// rather than an empty array when no slot yields a monster.
	/// </summary>
	public MonsterClass[] MaterialMonsterClasses{
		get{
			Monster[] monster = MaterialMonsters;
			System.Collections.Generic.List<MonsterClass> materials = new System.Collections.Generic.List<MonsterClass>();
			for(int i = 0; i < 5; i ++)
            {
                if (monster[i] != null)
                {
                    materials.Add(monster[i].MonsterClass);
                }
            }
			int count = materials.Count;
			if(count == 0){
				return null;	
			}
			MonsterClass[] result = new MonsterClass[count];
			for(int i = 0; i < count; i ++){
				result[i] = materials[i];
			}
			return result;
        }
    }

	public int CurSingleIndex{
		get{
			return singleIndex;
		}
		set{
			singleIndex = value;
		}
	}

	
	/// <summary>
	/// Fills the tapped slot (singleIndex). Whatever monster was there before gets its ClickedIndex
	/// reset to 0. If the chosen monster already sits in another slot, that slot is cleared first,
	/// so the monster moves instead of appearing twice. Passing null just empties the slot.
	/// </summary>
	public void SetSingleMaterial(Monster monster){
		
		if(m_MaterialMonsterIds[singleIndex] != 0){//选过了
			LoginUser.Instance.Bag.GetMonster(m_MaterialMonsterIds[singleIndex]).ClickedIndex = 0;
		}
		
        if (monster != null)
        {
            if (monster.ClickedIndex > 0)
            {
                SetMaterialAtIndex(null, monster.ClickedIndex - 1);
            }

            monster.ClickedIndex = singleIndex + 1;
        }
		
		
		SetMaterialAtIndex(monster,singleIndex);
	}
	
	
	
	//选择后单独放置
	public void SetMaterialAtIndex(Monster monster,int index){
		// Changes only the id and the sprites; keeping ClickedIndex in step is the caller's job.
		// An empty slot hides its background by setting alpha to 0, and a filled slot picks the
		// background sprite by rarity number.
		if(monster == null){
			m_MaterialMonsterIds[index] = 0;
            
            HWExtendMethos.SetHeadEmpty(m_MaterialSprites[index]);
            m_MaterialSprites[index + 5].alpha = 0;
		}else{
            m_MaterialMonsterIds[index] = monster.MonsterId;

            HWExtendMethos.SetHead_Monster(m_MaterialSprites[index], monster);
            m_MaterialSprites[index + 5].spriteName = "head_bg_" + ((int)monster.MonsterClass.Rare);
		}
		// Runs after every slot change, so the EXP and coin totals always match the current slots.
		CheckMaterial();
	}

    /// <summary>
    /// Recomputes the coin cost and earned EXP. If the user can afford the cost, the coin label
    /// shows it in steady green; if not, it turns red and its alpha pulses between 0.1 and 1 until
    /// it becomes affordable again.
    /// </summary>
    public void CheckMaterial()
    {
        int spend = SpendCoin;
		m_EXPLabel.text = Exp.ToString();
        if(LoginUser.Instance.Coin >= spend)
        {
            m_CoinLabel.text = spend.ToString();
            HWAnimationTools.EndAlphaLoop(m_CoinLabel.gameObject);
            m_CoinLabel.color = new Color(0f, 0.7f, 0f, 1f);
        }else
        {
            m_CoinLabel.text = spend.ToString();
            m_CoinLabel.color = Color.red;
            HWAnimationTools.AlphaLoop(m_CoinLabel.gameObject, 0.1f, 1f, 0.5f);
        }
		
    }

    public void ClearAllMaterials()
    {
        Monster[] monsters = MaterialMonsters;
        for(int i = 0; i < 5; i ++)
        {
            SetMaterialAtIndex(null, i);
            if (monsters[i] != null)
            {
                monsters[i].ClickedIndex = 0;
            }
        }
    }

    /// <summary>
    /// The first five handlers in the array are the tap handlers and the next five are the
    /// long-press handlers, so slot i gets eventers[i] and eventers[i + 5].
    /// </summary>
    void Awake()
    {
        VoidFuncPointer[] eventers = new VoidFuncPointer[] { Material_Event_1, Material_Event_2, Material_Event_3, Material_Event_4, Material_Event_5,
            Material_LongPressEvent_1, Material_LongPressEvent_2, Material_LongPressEvent_3, Material_LongPressEvent_4, Material_LongPressEvent_5 };
        for(int i = 0; i < 5; i ++)
        {
            HWButtton button = m_MaterialSprites[i].GetComponent<HWButtton>();
            button.Event = eventers[i];
            button.LongPressEvent = eventers[i + 5];
        }

		m_AddMaterialButton.Event = AddMaterial;

        m_CompositeButton.Event = StartComposite;
		// The automatic click sound is turned off because StartComposite plays either an alert or
		// a click sound itself, depending on the checks.
		m_CompositeButton.IsOrNOPlayClickSound = false;
	}
	
	
	/// <summary>
	/// Opens the bag in multi-pick mode, which fills slots in order rather than one chosen slot.
	/// </summary>
	void AddMaterial(){
		MainMenu mm = NGUITools.FindInParents<MainMenu>(gameObject);
		mm.uiBag.BagType = BagType.CompositeClickMulti;
		mm.ShowUIBag();
	}
	
    /// <summary>
    /// Stops with an alert notice if no material is selected or the user has fewer coins than
    /// SpendCoin; only when both checks pass does the enhancement start.
    /// </summary>
    void StartComposite()
    {
		
		if(IsEmpty){
			HWButtton.PlayClickAlert();
			
			HWNoticeWindowTool.ShowNotice("提示", "您还没有选择任何材料。",
                 "好", null);
			return;
		}
		
		if(LoginUser.Instance.Coin < SpendCoin){
			HWButtton.PlayClickAlert();
			
			HWNoticeWindowTool.ShowNotice("提示", "您没有足够的金币进行强化。",
                 "好", null);
			
			return;
		}

        HWButtton.PlayClickSound();
        MainMenu.Shared.compositePanel.Composite();

    }

    /// <summary>
    /// Remembers which slot was tapped, then opens the bag in single-pick mode so the pick lands in
    /// that slot through SetSingleMaterial.
    /// </summary>
    void MaterialEvents(int index)
    {
        singleIndex = index;
		
		
		MainMenu mm = NGUITools.FindInParents<MainMenu>(gameObject);
		mm.uiBag.BagType = BagType.CompositeClickSingle;
		mm.ShowUIBag();
    }

    void Material_Event_1()
    {
        MaterialEvents(0);
    }
    void Material_Event_2()
    {
        MaterialEvents(1);
    }
    void Material_Event_3()
    {
        MaterialEvents(2);
    }
    void Material_Event_4()
    {
        MaterialEvents(3);
    }
    void Material_Event_5()
    {
        MaterialEvents(4);
    }

    /// <summary>
    /// A long press on an empty slot, or on an id the bag no longer finds, does nothing.
    /// </summary>
    void ShowMaterialDetailAtIndex(int index)
    {
        if (m_MaterialMonsterIds[index] > 0)
        {
            Monster monster = LoginUser.Instance.Bag.GetMonster(m_MaterialMonsterIds[index]);
            if (monster != null)
            {
                MainMenu mm = NGUITools.FindInParents<MainMenu>(gameObject);
                mm.ShowDetail(monster);
            }
        }
    }

    void Material_LongPressEvent_1()
    {
        ShowMaterialDetailAtIndex(0);
    }
    void Material_LongPressEvent_2()
    {
        ShowMaterialDetailAtIndex(1);
    }
    void Material_LongPressEvent_3()
    {
        ShowMaterialDetailAtIndex(2);
    }
    void Material_LongPressEvent_4()
    {
        ShowMaterialDetailAtIndex(3);
    }
    void Material_LongPressEvent_5()
    {
        ShowMaterialDetailAtIndex(4);
    }

    /// <summary>
    /// Takes a 1-based index, the same numbering as ClickedIndex, so index 1 returns the first
    /// slot's position.
    /// </summary>
    public Vector3 MaterialPositionAtIndex(int index)
    {
        return m_MaterialSprites[index - 1].transform.position;
    }

    /// <summary>
    /// Each frame, every filled slot's rarity background takes the shared flare alpha from
    /// MainMenu, so all occupied slots pulse together.
    /// </summary>
    void Update()
    {
        for(int i = 0; i < 5; i ++)
        {
            if(m_MaterialMonsterIds[i] != 0)
            {
                m_MaterialSprites[i + 5].alpha = MainMenu.HeadBgFlareAlpha;
            }
        }
    }
}
