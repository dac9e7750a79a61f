/*
 * Shows the user's teams in a horizontal paged table with one team per page. The page the user
 * lands on is written back as the current team index. OnEnable adds the reset button and page
 * indicator, configures the table and jumps to the current team. OnDisable resets the table and
 * destroys both extras, so each enable builds them again. The reset button resets the current team
 * and reloads the table, which redraws every page from the Team data.
 */
using UnityEngine;

public class UIFormation : MonoBehaviour 
{
	public	GameObject				m_parent_gameobject;
	public	HWHorizontalTableView	m_TableView;
	public	GameObject				m_prefab;
	
	PointBanner pointbannar;
	GameObject	m_reset_button;
		
	/// <summary>
	/// Reuses a pooled item found by its identifier and otherwise instantiates the prefab. Setting
	/// TeamIndex last refreshes the item's content for the requested page in both cases.
	/// </summary>
	private HWHorizontalTableItem LoadItemAtIndex( HWHorizontalTableView tableView , int index)
	{        
		UIFormationItem	item	=	(UIFormationItem)(tableView.FindItemWithIdentifier("UIFormationItem"));
        
		if( item == null )
		{
			GameObject gameObject = Instantiate(m_prefab) as GameObject;
            item            	= 	gameObject.GetComponent<UIFormationItem>();
			item.Identifier		= 	"UIFormationItem";
			item.m_TableView	=	m_TableView;
		}
		
		item.TeamIndex	=	index;
		
        return item;
	}
	
	private void	TableViewDidChangeToPage( int pageIndex )
	{
		LoginUser.Instance.Team.CurTeamIndex	=	pageIndex;
		pointbannar.SetCurPointIndex(pageIndex);
	}
	
	void OnEnable()
	{
		AddRestButton();
		
		if( pointbannar == null )
		{
			// The indicator is created only when absent. OnDisable nulls it, so it is rebuilt with
			// the current team count on each enable.
			pointbannar	=	PointBanner.AddPointBanner(m_parent_gameobject, new Vector3(0 , -306 , -100) , LoginUser.Instance.Team.TeamCount);
			pointbannar.SetCurPointIndex(LoginUser.Instance.Team.CurTeamIndex);
		}
		
		m_TableView.Delegate			=	LoadItemAtIndex;
		
		m_TableView.ItemCount			=	LoginUser.Instance.Team.TeamCount;
		
		// Pages are 640 wide and the visible and kick-back bounds sit at -320 and 320, half a page
		// on each side, so one team fills the view.
		m_TableView.ItemWidth			=	640;
		
		m_TableView.KickBackLeftW		=	-320;
		m_TableView.KickBackRightW		=	320;

		m_TableView.VisableLeftW		=	-320;
		m_TableView.VisableRightW		=	320;

		m_TableView.EnablePageMode		=	true;
		m_TableView.DidChangeToPageDelegate		=	TableViewDidChangeToPage;
		
		m_TableView.MoveToPageAtOnce( LoginUser.Instance.Team.CurTeamIndex );
		// While the beginner guide is running, arriving here on either team-learning step advances
		// the guide by one step and shows the shelter for the new step.
		if( ! HWBeginnerGuide.IsGuideEnd() )
		{
			UIShelterTools.hideShelter();
			if(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_Shenxian)
			{
				HWBeginnerGuide.Next();
				UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
			}
			else if(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_SelectMonster)
			{
				HWBeginnerGuide.Next();
				UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
			}
		}
		
	}
	
	void OnDisable()
	{
		m_TableView.Reset();
		
		if( pointbannar != null )
		{
			Destroy(pointbannar.gameObject);
			pointbannar	=	null;
		}
		
		RemoveResetButton();
	}
	
	void	AddRestButton()
	{
		m_reset_button			=	Instantiate( (GameObject)Resources.Load("Prefabs/UIFormation/ResetButton")) as GameObject;
		m_reset_button.transform.parent	=	MainMenu.Shared.transform;
		m_reset_button.transform.localPosition	=	new Vector3(240 , 280 , -100 );
		m_reset_button.GetComponent<HWButtton>().Event	=	ResetButtonEvent;
	}
	
	void	ResetButtonEvent()
	{
		LoginUser.Instance.Team.ResetCurrentTeam();
		m_TableView.Reload();
	}
	
	void	RemoveResetButton()
	{
		if( m_reset_button != null )
		{
			Destroy(m_reset_button);
			m_reset_button	=	null;
		}
	}
}
