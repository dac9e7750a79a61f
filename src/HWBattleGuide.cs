/*
 * Runs the in-battle beginner tutorial on a ball board. performGuide shows the notice for the
 * current guide step. For the intro steps it advances the step and passes itself as the notice
 * callback, so the notices chain. For the move steps it hands off to _doPerformGuide, which shows
 * a shelter and an arrow over the ball to drag. getGuideBall supplies fixed 5×6 starting layouts.
 * After a move, checkMoveForGuide compares the board with the expected result and, on a mismatch,
 * restores the pre-move layout and warns the player. The board must be assigned before any method
 * that reads it.
 */
using UnityEngine;

public class HWBattleGuide{
	/// <summary>
	/// Board whose ball sprites, coin and gourd labels and heroes the checking, reset and arrow
	/// code reads; it is null until the board property is set.
	/// </summary>
	private HWColorBallBoard _board;


	public HWBattleGuide()
	{
	}

	/// <summary>
	/// Must be assigned before checkMoveForGuide, performGuide or _doPerformGuide reach the board,
	/// since they call into it without a null check.
	/// </summary>
	public HWColorBallBoard board
	{
		set{ _board = value; }
		get{ return _board; }
	}

	public bool isGuideFinish()
	{
		return HWBeginnerGuide.IsGuideEnd();
	}

	/// <summary>
	/// Every step test in this class reads the step through HWBeginnerGuide, so advancing it with
	/// nextBattleStep changes what the next performGuide or checkMoveForGuide call does.
	/// </summary>
	public GuideStep currentBattleStep()
	{
		return HWBeginnerGuide.GetCurrentStep();
	}

	public void hideShelter()
	{
		UIShelterTools.hideShelter();
	}

	public void hideArrow()
	{
		UIShelterTools.hideArrow();
	}

	/// <summary>
	/// performGuide calls this right after queuing each intro notice, so the notice's callback sees
	/// the following step.
	/// </summary>
	public void nextBattleStep()
	{
		HWBeginnerGuide.Next();
	}

	/// <summary>
	/// Returns, as an int, the ball type that cell (i, j) should start with at the given step. Each
	/// layout is 5×6, so i must be 0–4 and j 0–5 or the array index throws. Only five steps have a
	/// layout; any other step yields 0. Example: (3, 4) at LearnFight_MoveBall_Welcome reads row 3,
	/// column 4 and returns (int)ElementProperty.Peach.
	/// </summary>
	public int getGuideBall(int i, int j, GuideStep step)
	{
		// Returned unchanged for any step not matched below.
		int type = 0;
		// checkMoveForGuide restores this same layout when the first basic-attack move does not
		// match.
		if (step == GuideStep.LearnFight_MoveBall_Welcome) {
			ElementProperty[,] balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
			};
			type = (int)balls[i, j];
		} else if (step == GuideStep.LearnKill_MoveBall_GetGourd) {
			ElementProperty[,] balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
			};
			type = (int)balls[i, j];
		} else if (step == GuideStep.LearnTeam_MoveBall_AllAttack) {
			ElementProperty[,] balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Lighting, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Lighting, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Wood }
			};
			type = (int)balls[i, j];
		} else if (step == GuideStep.LearnComposit_MoveBall_ProBlood_1) {
			ElementProperty[,] balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
			};
			type = (int)balls[i, j];
		} else if (step == GuideStep.LearnSkill_MoveBall_UseSkill) {
			ElementProperty[,] balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
			};
			type = (int)balls[i, j];
		}
		return type;
	}

	/// <summary>
	/// Validates the player's move at the guided move steps. Each branch builds the layout the
	/// board must show after the correct move and compares it cell by cell. On a mismatch it
	/// rewrites the board to the layout from before the move, plays the fault sound and shows a
	/// notice, then returns false. Steps without a branch, and matching boards, return true.
	/// </summary>
	public bool checkMoveForGuide()
	{
		// Stays true for any step not listed below, so those steps accept every move.
		bool bRet = true;
		ElementProperty[,] balls;
		// Loaded on every call, even when no branch applies or the move is correct; it is only
		// played on a mismatch.
		AudioClip mp3 = Resources.Load("Sounds/guide_fault") as AudioClip;
		// Expected result: the welcome layout with row 4 rotated one place left, from Fire, Water,
		// Fire, Water, Peach, Wood to Water, Fire, Water, Peach, Wood, Fire.
		if (currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_1) {
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood, ElementProperty.Fire }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				// Rebuilds the welcome layout so the player retries from the same start.
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－发动攻击 ", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		} else if (currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_2) {
			// Expected result: row 2 rotated one place right, from Water, Wood, Peach, Fire,
			// Water, Fire to Fire, Water, Wood, Peach, Fire, Water. Row 4 stays as the first basic
			// attack left it.
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood, ElementProperty.Fire }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				// This reset layout equals the expected result of BasicAttack_1, so a wrong move
				// here returns the board to its state after the first attack move.
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood, ElementProperty.Fire }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－发动攻击", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		} else if (currentBattleStep() == GuideStep.LearnKill_MoveBall_GetGourd) {
			// Expected result: in row 2, the Fire and Water at columns 3 and 4 swapped, a one-cell
			// move.
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－收伏神仙", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		} else if (currentBattleStep() == GuideStep.LearnTeam_MoveBall_AllAttack) {
			// Expected result: in row 2, the Lighting moves from column 1 to column 3 and the
			// Peach and Fire shift one place left, leaving column 3 all Lighting.
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Lighting, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Lighting, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Wood }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Lighting, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Lighting, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Lighting, ElementProperty.Fire, ElementProperty.Wood }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－全体攻击", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		} else if (currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_1) {
			// Expected result: the Peach and Wood at columns 4 and 5 of row 4 swapped.
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－回复血量", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		} else if (currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_2) {
			// Expected result: the Peach and Fire at columns 2 and 3 of row 2 swapped, with row 4
			// as the ProBlood_1 move left it. The reset layout below keeps that row 4 too.
			balls = new ElementProperty[,]
			{
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
				{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Fire, ElementProperty.Peach, ElementProperty.Water, ElementProperty.Fire },
				{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
				{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach }
			};
			bRet = _doCheckMove(balls);
			if (!bRet) {
				balls = new ElementProperty[,]
				{
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water },
					{ ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire },
					{ ElementProperty.Wood, ElementProperty.Peach, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Peach, ElementProperty.Wood },
					{ ElementProperty.Fire, ElementProperty.Water, ElementProperty.Fire, ElementProperty.Water, ElementProperty.Wood, ElementProperty.Peach }
				};
				_resetBalls(balls);
				HWTools.PlaySound(mp3, false);
				HWNoticeWindowTool.ShowNotice("新手指引－回复血量", "请按照箭头指引进行操作和学习，别开玩笑嘛！", "好吧", null);
			}
		}
		return bRet;
	}

    /// <summary>
    /// Walks the board row by row and returns false at the first cell whose ball type differs from
    /// bs, true only when every cell matches. The board grid is indexed [row][column] and bs [row,
    /// column]. bs needs at least HWConstant.row rows and HWConstant.col columns, or the index
    /// throws.
    /// </summary>
    private bool _doCheckMove(ElementProperty[,] bs)
    {
		// Each sprite is expected to carry an HWColorBall component that holds its current type.
		UISprite[][] b = _board.getBalls();
		for (int i = 0; i < HWConstant.row; i++) {		
            for (int j = 0; j < HWConstant.col; j++) {
				HWColorBall ball = b[i][j].GetComponent<HWColorBall>();

				if(ball.getBallType() != bs[i, j])
				{
					return false;
				}
			}
		}
        return true;
    }

    /// <summary>
    /// Overwrites every cell with the layout's type, then updates the sprite image so the displayed
    /// ball matches the stored type.
    /// </summary>
    private void _resetBalls(ElementProperty[,] bs)
    {
		UISprite[][] b = _board.getBalls();
		for (int i = 0; i < HWConstant.row; i++) {		
            for (int j = 0; j < HWConstant.col; j++) {
				HWColorBall ball = b[i][j].GetComponent<HWColorBall>();

				ball.setBallType(bs[i,j]);
				// Sprite names are "ball_" plus the type's integer value, e.g. a type whose value
				// is 3 uses "ball_3". The name is read back from the ball after setting it, so
				// image and stored type agree.
				b[i][j].spriteName = "ball_" + (int)ball.getBallType();
				// Resizes the sprite to its new image's native size.
				b[i][j].MakePixelPerfect();
			}
		}
    }
	
	//开始引导的动画执行
	public void performGuide()
    {
		// Shows the notice for the current step. Steps not listed do nothing.
		switch (HWBeginnerGuide.GetCurrentStep()){
			// Shows the notice with performGuide as its callback, then advances the step, so the
			// callback runs the next case and the intro notices follow one another.
			case GuideStep.LearnFight_MoveBall_Welcome:{
					HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "欢迎来到战场，在开始第一场战斗前，先来了解一下战场的基本情况。", "好的", performGuide);
					nextBattleStep();
				}
				break;
			case GuideStep.LearnFight_MoveBall_Money:{
						HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "这里显示的是你在战斗中获得的金币数！", "我知道了", performGuide);
					// The arrow sits at a fixed pixel offset from the coin label (+65 x, −50 y),
					// sized at half a ball edge.
					UIShelterTools.ShowArrow(new Vector3(_board.coinLabel.transform.position.x + 65f, _board.coinLabel.transform.position.y - 50f, _board.coinLabel.transform.position.z), HWConstant.ballEdgeLen * 0.5f, 135f);
					nextBattleStep();
				}
				break;
			case GuideStep.LearnFight_MoveBall_Gourd:{
						// Each later intro step hides the previous step's arrow before showing its
						// own.
						UIShelterTools.hideArrow();
						HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "这个箱子里装的是你在战场上收伏的神仙或妖怪！", "我知道了", performGuide);
					UIShelterTools.ShowArrow(new Vector3(_board.gourdLabel.transform.position.x - 100f, _board.gourdLabel.transform.position.y - 50f, _board.gourdLabel.transform.position.z), HWConstant.ballEdgeLen * 0.5f, 45);
					nextBattleStep();
				}
				break;
			case GuideStep.LearnFight_MoveBall_Each:{
						UIShelterTools.hideArrow();
						HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "这是战斗时遵循的克制指示图，红色的火系克绿色的木系，木系克蓝色的水系，水系克火系，黄色的光系和紫色的暗系互克。克制时攻击力会增加，被克时掉血会增多。", "我知道了", performGuide);
					UIShelterTools.ShowArrow(new Vector3(_board.gourdLabel.transform.position.x - 20f, _board.gourdLabel.transform.position.y - 70f, _board.gourdLabel.transform.position.z), HWConstant.ballEdgeLen * 0.5f, 0);
						nextBattleStep();
				}
				break;
			case GuideStep.LearnFight_MoveBall_Round:{
						UIShelterTools.hideArrow();
						HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "这是敌人的攻击剩余回合数，当回合数减到0时，敌人会发动攻击！", "我知道了", performGuide);
					// Takes x from the coin label (+150) but y and z from the gourd label (−100
					// y).
					UIShelterTools.ShowArrow(new Vector3(_board.coinLabel.transform.position.x + 150f, _board.gourdLabel.transform.position.y - 100f, _board.gourdLabel.transform.position.z), HWConstant.ballEdgeLen * 0.5f, 0);
						nextBattleStep();
				}
				break;
			// From here each step shows its notice with _doPerformGuide as the callback and does
			// not advance the step, so checkMoveForGuide and _doPerformGuide still see this step.
			case GuideStep.LearnFight_MoveBall_BasicAttack_1:
					UIShelterTools.hideArrow();
						HWNoticeWindowTool.ShowNotice("新手指引－战场介绍", "好了，接下来请按指示拨动屏幕上的宝珠，这将是你战斗的主要方式！", "好的", _doPerformGuide);
				break;
			case GuideStep.LearnFight_MoveBall_BasicAttack_2:
					HWNoticeWindowTool.ShowNotice("新手指引－发动攻击", "哎呀！战场上的敌人正在攻击你，试试拨动宝珠形成3个以上同色来攻击它！", "好的", _doPerformGuide);
				break;
			case GuideStep.LearnKill_MoveBall_GetGourd:
					HWNoticeWindowTool.ShowNotice("新手指引－收伏神仙", "欢迎再次来到战场，打倒前面的小妖，就可将它收入队中听候调遣！", "好的", _doPerformGuide);
				break;
			case GuideStep.LearnTeam_MoveBall_AllAttack:
					HWNoticeWindowTool.ShowNotice("新手指引－全体攻击", "按提示拨动宝珠，看看全体攻击的威力！", "好的", _doPerformGuide);
				break;
			case GuideStep.LearnComposit_MoveBall_ProBlood_1:
					HWNoticeWindowTool.ShowNotice("新手指引－回复血量", "人在江湖飘，哪能不挨刀，有时候挨打是难免的。。。", "啊哦~", _doPerformGuide);
				break;
			case GuideStep.LearnComposit_MoveBall_ProBlood_2:
					HWNoticeWindowTool.ShowNotice("新手指引－回复血量", "消除桃心可以回复部分血量，当你的血量被打到0你就战败了，快补血吧～", "好的", _doPerformGuide);
				break;
				case GuideStep.LearnSkill_MoveBall_UseSkill:
						HWNoticeWindowTool.ShowNotice("新手指引－使用技能", "请点击队员头像，体验技能的神奇之力！", "好的", _doPerformGuide);
				break;
		}
	}

	/// <summary>
	/// Notice callback for the move steps. It re-reads the step, shows that step's shelter, then
	/// places an arrow on a board ball or the first hero. Steps not listed do nothing.
	/// </summary>
	private void _doPerformGuide()
	{
		// Grid indexed [row][column]; the cases below count rows back from the last one with
		// HWConstant.row − 1 and − 3.
		UISprite[][] b = _board.getBalls();

		switch (HWBeginnerGuide.GetCurrentStep())
		{
			case GuideStep.LearnFight_MoveBall_BasicAttack_1:{
				UIShelterTools.ShowShelterWithStep(GuideStep.LearnFight_MoveBall_BasicAttack_1);
				// The arrow starts at the column-2 ball of the last row, shifted right by half a
				// ball edge, and is sized at five ball edges.
				UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 1][2].transform.position.x + HWConstant.ballEdgeLen / 2f, b[HWConstant.row - 1][2].transform.position.y, b[HWConstant.row - 1][2].transform.position.z), HWConstant.ballEdgeLen * 5f, 0);
			}
			break;
			case GuideStep.LearnFight_MoveBall_BasicAttack_2:{
					UIShelterTools.ShowShelterWithStep(GuideStep.LearnFight_MoveBall_BasicAttack_2);
					// Same anchor and size as the first attack but on row HWConstant.row − 3, with
					// 180 instead of 0 as the last argument.
					UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 3][2].transform.position.x + HWConstant.ballEdgeLen / 2f, b[HWConstant.row - 3][2].transform.position.y, b[HWConstant.row - 3][2].transform.position.z), HWConstant.ballEdgeLen * 5f, 180f);
				break;
			}
			case GuideStep.LearnKill_MoveBall_GetGourd:{
					UIShelterTools.ShowShelterWithStep(GuideStep.LearnKill_MoveBall_GetGourd);
					// Anchored half an edge right of the column-3 ball, sized at one ball edge.
					UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 3][3].transform.position.x + HWConstant.ballEdgeLen / 2f, b[HWConstant.row - 3][3].transform.position.y, b[HWConstant.row - 3][3].transform.position.z), HWConstant.ballEdgeLen * 1f, 0);
				break;
			}
			case GuideStep.LearnTeam_MoveBall_AllAttack:{
				UIShelterTools.ShowShelterWithStep(GuideStep.LearnTeam_MoveBall_AllAttack);
				// Unlike the other board arrows, this one uses the ball's own x without the
				// half-edge shift, and is sized at two ball edges.
				UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 3][2].transform.position.x, b[HWConstant.row - 3][2].transform.position.y, b[HWConstant.row - 3][2].transform.position.z), HWConstant.ballEdgeLen * 2f, 0);
				break;
			}
			case GuideStep.LearnComposit_MoveBall_ProBlood_1:{
					UIShelterTools.ShowShelterWithStep(GuideStep.LearnComposit_MoveBall_ProBlood_1);
					// Anchored half an edge right of the column-4 ball of the last row, sized at
					// one ball edge.
					UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 1][4].transform.position.x + HWConstant.ballEdgeLen / 2f, b[HWConstant.row - 1][4].transform.position.y, b[HWConstant.row - 1][4].transform.position.z), HWConstant.ballEdgeLen * 1f, 0);
				break;
			}
			case GuideStep.LearnComposit_MoveBall_ProBlood_2:{
					UIShelterTools.ShowShelterWithStep(GuideStep.LearnComposit_MoveBall_ProBlood_2);
					UIShelterTools.ShowArrow(new Vector3(b[HWConstant.row - 3][2].transform.position.x + HWConstant.ballEdgeLen / 2f, b[HWConstant.row - 3][2].transform.position.y, b[HWConstant.row - 3][2].transform.position.z), HWConstant.ballEdgeLen * 1f, 0);
				break;
			}
				case GuideStep.LearnSkill_MoveBall_UseSkill:{
						UIShelterTools.ShowShelterWithStep(GuideStep.LearnSkill_MoveBall_UseSkill);
						// Needs at least one entry in _board.heros with an HWHero component. The
						// arrow's x is offset by half the head's local x scale plus a quarter ball
						// edge, its y by a quarter of the head's y scale plus half a ball edge
						// plus 10.
						HWHero m_selfHero = _board.heros[0].GetComponent<HWHero>();
						UIShelterTools.ShowArrow(new Vector3(_board.heros[0].transform.position.x + m_selfHero.head.transform.localScale.x / 2 + HWConstant.ballEdgeLen / 4, _board.heros[0].transform.position.y + m_selfHero.head.transform.localScale.y / 4 + HWConstant.ballEdgeLen / 2 + 10, _board.heros[0].transform.position.z), HWConstant.ballEdgeLen * 0.5f, 225);
				break;
			}
		}
	}
}
