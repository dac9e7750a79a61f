/*
 * Lists the sub-stages of one StageCatalog in an HWTableView and wires each row to
 * mainMenu.SelectSubStage. Rows are reused by the "ZhanchangItem" identifier. Each call to
 * ShowSubStageList resets and reconfigures the table, and it can advance the beginner guide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UISubStage : MonoBehaviour
{
	public GameObject m_Prefab;
	public MainMenu mainMenu;
	
	private HWTableView m_TableView;
	private IList<Substage> m_SubStages;
	void Awake () 
	{
		m_TableView  = GetComponent<HWTableView>();
		
	}
	public void ShowSubStageList(StageCatalog stage)
	{
		// Repeats the lookup so this method also works if it is called before Awake.
		if (m_TableView == null) {
			
			m_TableView  = GetComponent<HWTableView>();
		}
		m_SubStages = stage.Substages;
		LoginUser user = LoginUser.Instance;
		if (m_TableView != null) {
			// Clears the previous catalog's rows before the new delegate and count are applied.
			m_TableView.Reset ();
			//设置总委托
			m_TableView.Delegate = LoadTableViewItemAtIndex;
			m_TableView.ItemCount = m_SubStages.Count;
			m_TableView.ItemHeight = 115;
			m_TableView.KickBackTopH = 238;
			m_TableView.KickBackBottomH = -320;
			m_TableView.VisibleTopH = 320;
			m_TableView.VisibleBottomH = -320;
			// The scroll offset always starts at 238 here; no saved value is restored.
			m_TableView.TableHeight = 238;
		}
		//创新手引导
		if (!HWBeginnerGuide.IsGuideEnd ()) {
			UIShelterTools.hideShelter ();
			// Any of these steps advances the guide once and shows the shelter for the step that
			// follows.
			if (HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnFight_Zhanchang ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnTeam_Zhanchang ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnKill_Begin ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnComposit_Zhanchang2 ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnSkill_Begin
				) {
				HWBeginnerGuide.Next ();
				UIShelterTools.ShowShelterWithStep (HWBeginnerGuide.GetCurrentStep ());
			}
		}
	}
	private HWTableItem LoadTableViewItemAtIndex (HWTableView tableView, int index)
	{
		UIMenuTableItem item = (UIMenuTableItem)tableView.FindItemWithIdentifier ("ZhanchangItem");
		if (item == null) {
			GameObject go = Instantiate (m_Prefab) as GameObject;
			item = go.GetComponent<UIMenuTableItem> ();
			item.Identifier = "ZhanchangItem";
			item.m_TableView = m_TableView;
			item.Event = mainMenu.SelectSubStage;
		}
		// The index must be below m_SubStages.Count; a reused row keeps the Event it was given
		// when it was created.
		item.Stage = m_SubStages [index];
		return item;
	}
}
