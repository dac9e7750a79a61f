/// <summary>
/// The steps run in numeric order; code may compare steps with &lt; or &gt;, so new steps shift
/// every later value.
/// </summary>
public enum GuideStep
{
	/***************
	 * 开始
	 */
	
	GuideBegin = 0, //新手引导开始
	
	/**
	 * 学习战斗
	 */
	
	LearnFight_Zhanchang = 1, //战场
	
	LearnFight_SelectStage = 2, //选择章
	
	LearnFight_SelectSubStage = 3, //选择节

	LearnFight_SelectAidItem = 4, //选择助战道具
	
	LearnFight_Prefight = 5,
	
	LearnFight_MoveBall_Welcome = 6, //学习战斗：开始移动

	LearnFight_MoveBall_Money = 7, //学习战斗：开始移动
	
	LearnFight_MoveBall_Gourd = 8, //学习战斗：移动金币

	LearnFight_MoveBall_Each = 9, //学习战斗：移动组
	
	LearnFight_MoveBall_Round = 10, //学习战斗：移动组

	LearnFight_MoveBall_BasicAttack_1 = 11, //战斗引导，前两组为绿色球，下面一组为其他颜色球。本组主要是因为玩家按超过两组的步数移动时，本组开始前移动无效了。
	
	LearnFight_MoveBall_BasicAttack_2 = 12, //学习战斗：执行普通攻击

	/***************
	 * 学习杀瓢
	 */
	
	LearnKill_Begin = 13, //学习杀瓢
	
	LearnKill_SelectStage = 14, //学习杀瓢：选择章
	
	LearnKill_SelectSubStage = 15, //学习杀瓢：选择节
	
	LearnKill_SelectAidItem = 16, //学习杀瓢：选择助战道具
	
	LearnKill_Prefight = 17,
	
	LearnKill_MoveBall_GetGourd = 18, //学习杀瓢：要求玩家送金币到葫芦
	
	/**
	 * 学习编队
	 */ 
	
	LearnTeam_Begin = 19, //学习编队
	
	LearnTeam_Shenxian = 20, //学习编队：回复助战
	
	LearnTeam_EditTeam = 21, //学习编队：回复编辑队伍按钮
	
	LearnTeam_SelectEmptySlot = 22, //学习编队：选择位置
	
	LearnTeam_SelectMonster = 23, //学习编队：选择怪物
	
	LearnTeam_ConfirmMonster = 24, //学习编队：确认怪物
	
	LearnTeam_Zhanchang = 25, //学习编队：返回战场
	
	LearnTeamt_SelectStage = 26, //学习编队：选择章
	
	LearnTeam_SelectSubStage = 27, //学习编队：选择节
	
	LearnTeam_SelectAidItem = 28, //学习编队：助战道具
	
	LearnTeam_Prefight = 29,
	
	LearnTeam_MoveBall_AllAttack = 30, //学习编队：所有人攻击
	
	/******************
	 * 学习作出
	 */

	LearnComposite_Begin = 31, //学习合成
	
	LearnComposite_Shenxian = 32, //学习合成：回复助战
	
	LearnComposite_OpenBag = 33, //学习合成：打开背包
	
	LearnComposite_SelectTarget = 34, //学习合成：选择合成怪物
	
	LearnComposite_SelectEmptySlot = 35, //学习合成：选择空位
	
	LearnComposite_SelectFood = 36, //学习合成：选择素材
	
	LearnComposite_ConfirmMonster = 37, //学习合成：确认素材
	
	LearnComposite_StartComposite = 38, //学习合成：开始合成
	
	/******************
	 * 学习状态攻击
	 */

	
	LearnComposit_Zhanchang = 39, //学习合成：回复助战

	LearnComposit_Zhanchang2 = 40, //学习合成：回复助战第二次
	
	LearnComposit_SelectStage = 41, //学习合成：选择章
	
	LearnComposit_SelectSubStage = 42, //学习合成：选择节
	
	LearnComposit_SelectAidItem = 43, //学习合成：选择助战道具
	
	LearnComposit_Prefight = 44,
	
	LearnComposit_MoveBall_ProBlood_1 = 45, //学习合成：移动属性球
	
	LearnComposit_MoveBall_ProBlood_2 = 46, //学习合成：执行状态攻击

	/**********
	 * 
	 * 学习技能
	 */
	
	LearnSkill_Begin = 47, //学习技能
	
	LearnSkill_SelectStage = 48, //学习技能：选择章
	
	LearnSkill_SelectSubStage = 49, //学习技能：选择节
	
	LearnSkill_SelectAidItem = 50, //学习技能：选择助战道具
	
	LearnSkill_Prefight = 51,
	
	LearnSkill_MoveBall_UseSkill = 52, //学习技能：使用技能
	
	/**********
	 * 
	 * 学习抽奖
	 */
	
	LearnLottery_Begin = 53, //学习抽奖
	
	LearnLottery_QiuXian = 54, //学习抽奖：元夕的求签
	
	LearnLottery_XianShi = 55, //学习抽奖：元夕的显示

	/**********
	 * 新手引导结束 
	 */
	
	GuideEnd = 56 //新手引导结束
}
