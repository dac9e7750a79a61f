/*
 * Fills one team's summary labels from the logged-in user's Team: leadership cost against the
 * user's cost limit, total HP and recovery, the DP for each element, and the leader's skill name
 * and description. A value that breaks its limit is drawn in red and any other value in one fixed
 * color. Every label is recolored on both branches, so a reused panel never keeps the red from a
 * team shown earlier.
 */
using UnityEngine;

public class TeamParameter : MonoBehaviour 
{
	public UILabel	leaderShipLabel;
	public UILabel	teamHPLabel;
	public UILabel	teamRecoverLabel;
	public UILabel	teamWaterDpLabel;
	public UILabel	teamFireDpLabel;
	public UILabel	teamWoodDpLabel;
	public UILabel	teamLightingDpLabel;
	public UILabel	teamDarknessDpLabel;
	public UILabel	leaderSkillNameLabel;
	public UILabel	leaderSkillDescLabel;
	
	public void	SetParameter( int teamIndex)
	{
		Team	team		=	LoginUser.Instance.Team;
		int		totalCost	=	LoginUser.Instance.Cost;
		
		int		cost		=	team.CostAtTeam(teamIndex);
		leaderShipLabel.text	= "" + cost + "/" + totalCost;
		// A team costing more than the user's limit is flagged red. An equal cost, e.g. 30/30,
		// keeps the normal color.
		if ( cost > totalCost )
		{
			leaderShipLabel.color	=	Color.red;		
		}
		else
		{
			leaderShipLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}
		teamHPLabel.text			=	team.HpAtTeam(teamIndex) + "";
		teamRecoverLabel.text		=   team.RpAtTeam(teamIndex) + "";
		
		int		dp;
		dp							=	team.DpWithEpAtTeam(	ElementProperty.Water , teamIndex );
		teamWaterDpLabel.text		=	dp + "";
		// Zero or negative DP for an element is flagged red. The same test is repeated for each of
		// the five elements below.
		if ( dp <= 0 )
		{
			teamWaterDpLabel.color	=	Color.red;
		}
		else
		{
			teamWaterDpLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}
		
		dp							=	team.DpWithEpAtTeam(	ElementProperty.Fire , teamIndex	);
		teamFireDpLabel.text		=	dp + "";
		if ( dp <= 0 )
		{
			teamFireDpLabel.color	=	Color.red;
		}
		else
		{
			teamFireDpLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}
		
		dp							=	team.DpWithEpAtTeam(	ElementProperty.Wood , teamIndex	);
		teamWoodDpLabel.text		=	dp + "";
		if ( dp <= 0 )
		{
			teamWoodDpLabel.color	=	Color.red;
		}
		else
		{
			teamWoodDpLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}		
		
		dp							=	team.DpWithEpAtTeam(	ElementProperty.Lighting , teamIndex	);
		teamLightingDpLabel.text	=	dp + "";
		if ( dp <= 0 )
		{
			teamLightingDpLabel.color	=	Color.red;
		}
		else
		{
			teamLightingDpLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}			
		dp							=	team.DpWithEpAtTeam(	ElementProperty.Darkness , teamIndex	);
		teamDarknessDpLabel.text	=	dp + "";
		if ( dp <= 0 )
		{
			teamDarknessDpLabel.color	=	Color.red;
		}
		else
		{
			teamDarknessDpLabel.color	=	new	Color(	0.0f , 0.07450981f , 0.14901961f , 1.0f );
		}
		
		Monster	leaderMonster		=	team.LeaderMonsterAtTeam(teamIndex);
		// An empty leader slot, or a leader without a leader skill, gets a fixed placeholder name
		// and a cleared description, so text from the last team shown does not remain.
		if( leaderMonster == null || leaderMonster.LeaderSkill == null )
		{
			leaderSkillNameLabel.text		=	"无";
			leaderSkillDescLabel.text		=	string.Empty;
		}
		else
		{
			leaderSkillNameLabel.text		=	"" + leaderMonster.LeaderSkill.SkillClass.ClassName;
			leaderSkillDescLabel.text		=	"" + leaderMonster.LeaderSkill.SkillClass.Description;
		}
	}
}
