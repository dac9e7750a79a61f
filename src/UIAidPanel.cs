/*
 * Runs the aid selection list: on enable it binds a table view to the user's AidTable items, adds
 * a sort button and advances the beginner guide from a stage-select step; on disable it undoes
 * these. Update drives the blink alphas that each UIAidItem reads for its badge, and
 * ChangeSortType cycles the sort order and reloads the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAidPanel : MonoBehaviour {
	public GameObject aidItemPrefab;
    public GameObject sortBtnPrefab;

    private UISelectButton sortBtn;

    public UIMenuNav menuNav;

    public HWTableView m_TableView;
    IList<Item> m_AidItems;

    float m_FiveAidPointAlpha = 0;
	float m_TenAidPointAlpha = 0;

   public float FiveAidPointAlpha
    {
        get
        {
            return m_FiveAidPointAlpha;
        }
    }

    public float TenAidPointAlpha
    {
        get
        {
            return m_TenAidPointAlpha;
        }
    }

    void Update()
    {
		// A sawtooth from 0 to 3 at 2 per second, so one cycle lasts 1.5 s.
		m_TenAidPointAlpha += Time.deltaTime * 2;
		if (m_TenAidPointAlpha >= 3.0f) {
			m_TenAidPointAlpha = 0;
		}
		// The five-point blink trails the ten-point one by 1: e.g. ten 2 gives five 1, and ten 0.5
		// gives -0.5, which is replaced by 3.
		m_FiveAidPointAlpha = m_TenAidPointAlpha - 1;
		if (m_FiveAidPointAlpha < 0) {
			m_FiveAidPointAlpha = 3.0f;
		}
    }

    public void RePostion()
    {
        Vector3 pos = transform.localPosition;
        // Moves the panel to y 238, the same value as the table view's KickBackTopH.
        transform.localPosition = new Vector3(pos.x, 238, pos.z);
    }

    HWTableItem TableViewLoadItemAtIndex(HWTableView tableView, int index)
	{

        // Reuses a pooled item with this identifier when the table view has one, otherwise
        // instantiates the prefab and tags it.
        HWTableItem item = tableView.FindItemWithIdentifier("aidItem");
        if (item == null)
        {
            GameObject g = GameObject.Instantiate(aidItemPrefab) as GameObject;
            item = g.GetComponent<HWTableItem>();
            item.m_TableView = m_TableView;
            item.Identifier = "aidItem";
        }

        UIAidItem aidItem = item.GetComponent<UIAidItem>();
        aidItem.monsterHead.monsterOrder = LoginUser.Instance.AidTable.MonsterOrder;
		// Entries that are not AidItem become null here.
		aidItem.CurUserItem = m_AidItems[index] as AidItem;
  
        return item;
    }

    void OnEnable()
    {
        m_AidItems = LoginUser.Instance.AidTable.Items;
        // All table settings and the delegate are set before Reload, which builds rows from them.
        m_TableView.ItemCount = m_AidItems.Count;
        m_TableView.ItemHeight = 112;
        m_TableView.KickBackTopH = 238;
        m_TableView.KickBackBottomH = -320;
        m_TableView.VisibleTopH = 320;
        m_TableView.VisibleBottomH = -320;
        m_TableView.Delegate = TableViewLoadItemAtIndex;
        m_TableView.Reload();

        menuNav.sortTypePanel.Enable = true;
		menuNav.sortTypePanel.SortType = LoginUser.Instance.AidTable.MonsterOrder;
        AddSortBtn();

        if (!HWBeginnerGuide.IsGuideEnd())
        {
            UIShelterTools.hideShelter();
            // If the guide is at any of the five select-stage steps, it moves on and the shelter
            // is shown for the new step.
            if (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnFight_SelectStage ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeamt_SelectStage ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnKill_SelectStage ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposit_SelectStage ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnSkill_SelectStage)
            {
                HWBeginnerGuide.Next();
                UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
            }
        }
    }

    void OnDisable()
    {
        menuNav.sortTypePanel.Enable = false;
        RemoveSortBtn();
        m_TableView.Reset();
    }

    void AddSortBtn()
    {
        // Keeps repeated enables from adding a second button.
        if (null == sortBtn)
        {
            GameObject sbtn = NGUITools.AddChild(this.gameObject.transform.parent.gameObject, this.sortBtnPrefab);
            sortBtn = sbtn.GetComponent<UISelectButton>();
            sortBtn.transform.localPosition = new Vector3(258, 280, -20);
            sortBtn.eventReceiver = gameObject;
        }
    }

    void RemoveSortBtn()
    {
        if (null != sortBtn)
        {
            Destroy(sortBtn.gameObject);
            sortBtn = null;
        }
    }

    public void ChangeSortType()
    {
		AidTable aidTable = LoginUser.Instance.AidTable;
		MonsterOrder orderType = aidTable.MonsterOrder;
		// Cycle: Favorite, Friend, ElementProperty, DamagePoint, HealthPoint, RecoverPoint, then
		// back to Favorite; every other order restarts at Favorite.
		MonsterOrder sortType = MonsterOrder.None;
        
		switch(orderType)
            {
            case MonsterOrder.Favorite:
                sortType = MonsterOrder.Friend;
                break;
            case MonsterOrder.Friend:
                sortType = MonsterOrder.ElementProperty;
                break;
            case MonsterOrder.ElementProperty:
                sortType = MonsterOrder.DamagePoint;
                break;
            case MonsterOrder.DamagePoint:
                sortType = MonsterOrder.HealthPoint;
                break;
            case MonsterOrder.HealthPoint:
                sortType = MonsterOrder.RecoverPoint;
                break;
            case MonsterOrder.None:
            case MonsterOrder.RecoverPoint:
            case MonsterOrder.PlusCount:
            case MonsterOrder.Login:
            case MonsterOrder.Newer:
                sortType = MonsterOrder.Favorite;
                break;
            default:
                sortType = MonsterOrder.Favorite;
                break;
            }

		aidTable.Sort(sortType);
		// Reads back aidTable.MonsterOrder so the panel shows the order Sort actually left.
		menuNav.sortTypePanel.SortType = aidTable.MonsterOrder;
      
        m_TableView.Reload();
    }
}
