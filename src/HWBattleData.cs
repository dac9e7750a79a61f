/// <summary>
/// Supplies battle figures for the logged-in user's team: HP and RP including the aid monster, and
/// base DP for the aid monster or for a monster looked up in the bag by id. A missing aid monster
/// or bag entry gives 0.
/// </summary>
public class HWBattleData
{

	public HWBattleData()
	{
	}
	public int getMaxBlood()
	{
		return LoginUser.Instance.Team.HpWithAid;

	}

	public int getRecoverPoint()
	{
		return LoginUser.Instance.Team.RpWithAid;
	}
	
	public int getAidMonsterBaseAttackPoint()
	{
		if (LoginUser.Instance.Team.AidMonster == null)
		{
			return 0;
		}
		return LoginUser.Instance.Team.AidMonster.BaseDp;
	}
	
	public int getMonsterBaseAttackPoint(int monsterId)
	{
		Monster monster = LoginUser.Instance.Bag.GetMonster(monsterId);
		if (monster == null)
		{
			return 0;
		}
		return monster.BaseDp;
	}

	/// <summary>
	/// A leader skill gets 1.5, and every other case, id -1 included, gets 0.25.
	/// </summary>
	public float getPromotionRatio(int monsterId, bool isLeaderSkill)
	{
		Monster monster = LoginUser.Instance.Bag.GetMonster(monsterId);
		if (isLeaderSkill)
		{
			return 1.5f;
		}
		if (monsterId == -1)
		{
			return 0.25f;
		}
		return 0.25f;
	}
	public int getActualAttackPoint(int monsterId, int attackPoint)
	{
		return 0;
	}


}
