/*
 * Fills one prefight page for a team index: the five member slots and the aid slot, the leader's
 * skill name and description, and either the aid leader's skill or an adventurer label. Skill
 * labels show 无 with an empty description when there is no skill.
 */
using UnityEngine;

public class TeamPrefightParameter : HWHorizontalTableItem {

	public UILabel leaderSkillLabel;
	public UILabel leaderSkillDescLabel;
    public UILabel aidLeaderLabel;
	public UILabel aidLeaderSkillLabel;
	public UILabel aidLeaderSkillDescLabel;
    public UILabel adventurerLabel;

    public UIMonsterHead[] monsterHeads;
    public TeamPrefightMember m_aid_head;

    public TeamPrefightMember[] m_team_members = new TeamPrefightMember[5];

    public void SetTeamPrefightParameter (int teamIndex) {
		LoginUser user = LoginUser.Instance;
		Team team = user.Team;
        // set team members
        for (int i = 0; i < 5; i++) {
            // m_team_members must hold five slots; a null monster renders as an empty slot.
            Monster monster = team.MonsterInTeam(teamIndex, i);
            m_team_members[i].SetMember(monster);
        }

        // set aid
        m_aid_head.SetMember(team.AidMonster);

		// set leaderSkill
		Monster leaderMonster = team.LeaderMonsterAtTeam(teamIndex);
		if (leaderMonster != null && leaderMonster.LeaderSkill != null) {
			leaderSkillLabel.text = leaderMonster.LeaderSkill.SkillClass.ClassName;
            leaderSkillDescLabel.text = leaderMonster.LeaderSkill.SkillClass.Description;
		} else {
			leaderSkillLabel.text = "无";
            leaderSkillDescLabel.text = string.Empty;
		}

		// set aidLeaderSkill
		bool aidIsFriend = MainMenu.Shared.prefightPanel.aidIsFriend;
		// Set by UIAidItem when the player picks an aid; a friend's aid shows its leader skill, a
		// non-friend shows only the adventurer label.
		if (aidIsFriend == true) {
			aidLeaderLabel.alpha = 1;
			aidLeaderSkillLabel.alpha = 1;
			aidLeaderSkillDescLabel.alpha = 1;
			adventurerLabel.alpha = 0;
            if (team.AidMonster != null && team.AidMonster.LeaderSkill != null) {
				aidLeaderSkillLabel.text = team.AidMonster.LeaderSkill.SkillClass.ClassName;
                aidLeaderSkillDescLabel.text = team.AidMonster.LeaderSkill.SkillClass.Description;
			} else {
				aidLeaderSkillLabel.text = "无";
                aidLeaderSkillDescLabel.text = string.Empty;
			}
		} else {
            adventurerLabel.alpha = 1;
            aidLeaderLabel.alpha = 0;
			aidLeaderSkillLabel.alpha = 0;
			aidLeaderSkillDescLabel.alpha = 0;
		}
	}
}
