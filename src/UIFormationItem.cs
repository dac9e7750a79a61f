/*
 * One page of the formation table. Assigning TeamIndex loads all five member slots and the
 * parameter summary for that team, so a reused item needs nothing more than a new index.
 */
using UnityEngine;

public class UIFormationItem : HWHorizontalTableItem 
{
	public	UITeamMember[]	m_teamMembers;
	public	TeamParameter	m_teamParameter;
	
	int		m_team_index;
	public	int		TeamIndex
	{
		get
		{
			return	m_team_index;
		}
		set
		{
			m_team_index	=	value;
			Team	team	=	LoginUser.Instance.Team;
			for( int i = 0 ; i < 5 ; i++ )
			{
				m_teamMembers[i].SetMemberAtIndex(team.MonsterInTeam(m_team_index , i) , m_team_index , i); 
			}
			m_teamParameter.SetParameter( m_team_index );
		}
	}
}
