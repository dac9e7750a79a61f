/*
 * Drives the beginner guide's on-screen prompts: a full-screen shelter with a rectangular hollow
 * over the control the player should tap, plus an arrow pointing at it. All state is static, so
 * only one shelter and one arrow are tracked at a time, and each new one replaces the last.
 * ShowShelterWithStep records the step in _step, hides the arrow and usually shows a notice dialog
 * whose callback is _ShowShelterAndArrow. That callback reads _step when it runs, so it uses
 * whichever step was recorded last. It then picks the hollow and arrow geometry for that step from
 * fixed coordinates, main-menu widgets or the ball board in userData.
 */
using UnityEngine;

public class UIShelterTools : MonoBehaviour
{	
	/// <summary>
	/// Shelter instance currently shown; ShowShelterWithHollow replaces it and hideShelter clears
	/// it.
	/// </summary>
	private static GameObject shelterGo;
	
	/// <summary>
	/// Arrow instance currently shown; ShowArrow replaces it and hideArrow clears it.
	/// </summary>
	private static GameObject arrowGo;
	
	
	/// <summary>
	/// Must hold a GameObject with an HWColorBallBoard component before any ball-board or skill
	/// step runs, because those cases read it directly.
	/// </summary>
	public  static GameObject userData;
	
	
    /// <summary>
    /// Step recorded by ShowShelterWithStep and read later by _ShowShelterAndArrow and
    /// _RestartGuide, after a dialog has been answered.
    /// </summary>
    private static GuideStep _step;
	
	
	/// <summary>
	/// Instantiates the arrow prefab at a world position, rotated about z by rotation degrees, with
	/// its sprite stretched to width along x. The new arrow is created before the old one is
	/// destroyed, and then becomes the tracked arrow.
	/// </summary>
	public static void ShowArrow(Vector3 position, float width, float rotation)
	{
		string arrowPath = "Prefabs/Shelter/UIArrow Prefab";
		GameObject arrow = (GameObject)Resources.Load(arrowPath);
		GameObject goArrowGo=Instantiate(arrow) as GameObject;
	
     	// The root and its direct children take the UI main camera's layer. A foreach over a
     	// Transform visits only direct children, so deeper descendants keep the prefab's layer.
     	int uiLayer=SelriRexCamera.GetUIMainCamera().gameObject.layer;
		
		goArrowGo.layer=uiLayer;		
		
		Transform arrowTransform = goArrowGo.transform;
		foreach(Transform child in arrowTransform)
		{
			child.gameObject.layer=uiLayer;
		}
		
		UIArrow uiArrow = goArrowGo.GetComponent<UIArrow>();
		
		uiArrow.transform.localRotation = Quaternion.Euler(0, 0, rotation);
		
		
		// Only the sprite child is scaled, so width sets its x scale while the y scale stays fixed
		// at 42 and the arrow root keeps its own scale.
		uiArrow.sprite.transform.localScale = new Vector3(width, 42, 1);
		
		
		uiArrow.transform.position = position;
		
		// Destroy takes effect at the end of the frame, so the old and new arrow can both exist
		// until then; only the new one stays tracked.
		if (null != arrowGo)
		{
			GameObject.Destroy(arrowGo);
		}
		arrowGo = goArrowGo;
	}
	
	/// <summary>
	/// Does nothing when no arrow is tracked. Clearing the field lets a later ShowArrow skip the
	/// destroy.
	/// </summary>
	public static void hideArrow()
	{
		if (null != arrowGo)
		{
			GameObject.Destroy(arrowGo);
			arrowGo = null;
		}
	}
	
	
	/// <summary>
	/// Shows the shelter prefab with the given hollow. Every caller builds the hollow as (top y,
	/// left x, bottom y, right x). For example, a centre of (-264, -425) with half size 53 gives
	/// (-372, -317, -478, -211).
	/// </summary>
	public static void ShowShelterWithHollow(Vector4 hollow)
	{
		string shelterPath = "Prefabs/Shelter/UIShelter Prefab";
		GameObject shelter = (GameObject)Resources.Load(shelterPath);
		
	
		
		GameObject goShelterGo=Instantiate(shelter) as GameObject;
		
		int uiLayer=SelriRexCamera.GetUIMainCamera().gameObject.layer;
		
		goShelterGo.layer=uiLayer;
		
		UIShelter uiShelter = goShelterGo.GetComponent<UIShelter>();
		uiShelter.Hollow = hollow;
		
		
		Transform shelterTransfrom = goShelterGo.transform;
		foreach(Transform child in shelterTransfrom)
		{
			child.gameObject.layer=uiLayer;
		}
		
		// The shelter is reset to unit scale and placed at local z -210; every arrow in this class
		// is placed at z -211.
		shelterTransfrom.localScale = Vector3.one;
		shelterTransfrom.localPosition = new Vector3(0, 0, -210);
		
		
		// Same replace-then-track pattern as ShowArrow, keeping one tracked shelter.
		if (null != shelterGo)
		{
			GameObject.Destroy(shelterGo);
		}
		shelterGo = goShelterGo;
	}
	
	/// <summary>
	/// Does nothing when no shelter is tracked. ShowShelterWithStep does not call it, so the
	/// previous shelter stays up under the dialog until _ShowShelterAndArrow replaces it.
	/// </summary>
	public static void hideShelter()
	{
		if (null != shelterGo)
		{		
			GameObject.Destroy(shelterGo);
			shelterGo = null;
		}
	}
	
	
	/// <summary>
	/// Entry point for each guide step. The step is saved first because the dialog callbacks run
	/// later and read _step, not a parameter. Steps with a message show a notice and pass
	/// _ShowShelterAndArrow as the confirm callback; steps without a case go straight to
	/// _ShowShelterAndArrow.
	/// </summary>
	public static void ShowShelterWithStep(GuideStep step)
	{        
		_step = step;
		// Removes the previous step's arrow so it is gone while the dialog is open.
		hideArrow();

		switch (step)
		{
        // The only two-button prompt here: the first button leads to _showFirstInfo and the second
        // to the skip confirmation.
        case GuideStep.GuideBegin:
			{
				HWNoticeWindowTool.ShowNoticeTwoButton("新手指引", "Hi，欢迎来到开心西游这个你熟悉又陌生的世界！在你即将踏上取经之路前，先来了解一下基本操作吧！", "开始", "跳过", new VoidFuncPointer(_showFirstInfo), new VoidFuncPointer(_SkipGuideTip));
			}
			break;
		case GuideStep.LearnFight_SelectSubStage:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－战斗", "开始战斗前，你可以邀请其他玩家的神仙队长相助，和你一起降妖除魔！",
					"知道了", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
        case GuideStep.LearnKill_Begin:
			{
				HWNoticeWindowTool.ShowNotice("新手指引", "做的不错，再教你几招。路上遇到的妖怪或神仙，有些是可以收伏到自己队伍里来的哟，咱们现在就去收一个玩玩！",
					"好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnTeam_Begin:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－编队", "你成功收伏了一个神仙，现在把它加入到战斗队伍里来吧！请根据箭头指示进入神仙界面。",
					"好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnTeam_EditTeam:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－编队", "请点击队伍中的空位来添加神仙。",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnTeam_SelectEmptySlot:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－编队", "请从所拥有的神仙中进行选择，把它加入你的战斗队伍。",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnTeam_ConfirmMonster:
			{
				HWNoticeWindowTool.ShowNotice("新手指引", "新队员添加成功！再教你一招，消除5个以上同色宝珠，可以发动全体攻击哟，现在咱就去战场爽一把！", 
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnComposite_Begin:
			{
				HWNoticeWindowTool.ShowNotice("新手指引", "你很有天赋嘛！接下来为了把队伍变得更强，我们用刚得到的神仙来对队员进行强化。",
					"好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnComposite_OpenBag:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－强化", "首先选择想要强化的神仙，这次就选队长吧！",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnComposite_SelectTarget:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－强化", "点击素材槽来添加当作素材的神仙！",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnComposite_SelectEmptySlot:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－强化", "选择刚收伏的神仙来对你的队长进行强化！",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnComposit_Zhanchang:
			{
				HWNoticeWindowTool.ShowNotice("新手指引－回复血量", "OK，神仙强化后基本属性都得到了提升。我们再去看看怎么在战斗中给自己加血吧。",
				                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnSkill_Begin:
			{
                HWNoticeWindowTool.ShowNotice("新手指引－使用技能", "你学的很快嘛，最后再告诉你一个绝招吧。队伍里的神仙或妖怪，有的可以发动技能来帮助你更强的战斗，我们再去战场试试看。", 
		                              "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		case GuideStep.LearnLottery_Begin:
			{
                HWNoticeWindowTool.ShowNotice("新手指引－求仙", "太棒了，现在你有足够的仙石进行求仙了，快去试试运气吧。", "好的", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
        case GuideStep.GuideEnd:
			{
                HWNoticeWindowTool.ShowNotice("新手指引", "恭喜！你已经掌握了全部的基本行动技能，现在就踏上属于自己的取经之路吧，祝你好运！", "哦也！", new VoidFuncPointer(_ShowShelterAndArrow));
			}
			break;
		// Steps with no message, such as the stage and ball-moving steps, show their shelter and
		// arrow at once.
		default:			
			{
				_ShowShelterAndArrow();
			}
			break;
		}
	}
	
	/// <summary>
	/// Shows an instruction notice with no callback, then immediately shows the shelter and arrow
	/// for _step without waiting for the notice to close.
	/// </summary>
	static void _showFirstInfo()
	{
        HWNoticeWindowTool.ShowNotice("新手指引", "请按照箭头指示进行操作，它将引导你逐步掌握这里的一切!", "好的", null);
        _ShowShelterAndArrow();
	}
	
	/// <summary>
	/// Asks for confirmation: the first button goes to _SkipGuide and the second to _RestartGuide.
	/// </summary>
	static void _SkipGuideTip()
	{
        HWNoticeWindowTool.ShowNoticeTwoButton("系统提示", "新手指引跳过后，将不再显示，是否确认要跳过？", "是", "否", new VoidFuncPointer(_SkipGuide), new VoidFuncPointer(_RestartGuide));
	}
	
	/// <summary>
	/// Replays the saved step; when that step is GuideBegin, the start/skip dialog comes back.
	/// </summary>
	static void _RestartGuide()
	{
		ShowShelterWithStep(_step);
	}
	
	/// <summary>
	/// Marks the guide finished by jumping to GuideEnd. It then calls SelectZhanchang only if both
	/// the registered menu object and its MainMenu component exist.
	/// </summary>
	static void _SkipGuide()
	{
        HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
        
        GameObject objMainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        MainMenu mainMenu = null;
        if (objMainMenu != null)
        {
            mainMenu = objMainMenu.GetComponent<MainMenu>();
        }
        if (mainMenu != null)
        {
            mainMenu.SelectZhanchang();
        }
	}
	
	/// <summary>
	/// Builds the hollow and arrow for _step. Positions come from fixed coordinates, from widgets
	/// on the MainMenu found through the registry, or from ball and hero positions on the board in
	/// userData. Cases wrapped in a mainMenu null check show nothing when the menu is not
	/// registered.
	/// </summary>
	public static void _ShowShelterAndArrow()
	{
        GuideStep step = _step;
		
		GameObject objMainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
		MainMenu mainMenu = null;
		if (objMainMenu != null)
		{
			mainMenu = objMainMenu.GetComponent<MainMenu>();
		}
		
		switch (step)
		{
	    // Toolbar button centred at (-264, -425), 53 to each side. The arrow sits 80 right of and
	    // 80 above the centre at (-184, -345), rotated -135 degrees.
	    case GuideStep.GuideBegin:
        case GuideStep.LearnTeam_ConfirmMonster:       
		case GuideStep.LearnComposit_Zhanchang:
		{
			if (mainMenu != null)
			{
				//遮罩
				Vector3 toolbarPosition = new Vector3(-264, -425, 0);
				Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 53, toolbarPosition.x - 53,
				                                   toolbarPosition.y - 53, toolbarPosition.x + 53);
				ShowShelterWithHollow(toolbarHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(toolbarPosition.x + 80, toolbarPosition.y + 80, -211), 60, -135);
			}
		}
		break;
		// Band spanning x -320 to 320 around y 180.5, with top 245.5 and bottom 131.5. The arrow
		// is 100 right of the centre at (100, 180.5), rotated 180.
		case GuideStep.LearnFight_Zhanchang:
		case GuideStep.LearnTeam_Zhanchang:
		case GuideStep.LearnComposit_Zhanchang2:
		case GuideStep.LearnTeam_Shenxian:
		{
			//遮罩
			Vector3 toolbarPosition = new Vector3(0, 180+0.5f, 0);
			Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 65, toolbarPosition.x - 320, 
			                                   	toolbarPosition.y - 49 , toolbarPosition.x + 320);
			ShowShelterWithHollow(toolbarHollow);
			//箭头
			hideArrow();
			ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
		}
		break;
        // Same band and arrow as the group above.
        case GuideStep.LearnKill_Begin:
        case GuideStep.LearnSkill_Begin:
        {
            Vector3 toolbarPosition = new Vector3(0, 180 + 0.5f, 0);
            Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 65, toolbarPosition.x - 320,
                                                toolbarPosition.y - 49, toolbarPosition.x + 320);
            ShowShelterWithHollow(toolbarHollow);
            //箭头
            hideArrow();
            ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
        }
        break;
		// Same band and arrow again, for each stage-selection step.
		case GuideStep.LearnFight_SelectStage:
        case GuideStep.LearnKill_SelectStage:
        case GuideStep.LearnTeamt_SelectStage:
		case GuideStep.LearnComposit_SelectStage:
        case GuideStep.LearnSkill_SelectStage:
		{
			Vector3 toolbarPosition = new Vector3(0, 180 + 0.5f, 0);
			Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 65, toolbarPosition.x - 320,
			                                   	toolbarPosition.y - 49, toolbarPosition.x + 320);
			ShowShelterWithHollow(toolbarHollow);
			//箭头
			hideArrow();
			ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
		}
		break;
		// Same width, but the band is 52.5 above and below y 180.5, giving top 233 and bottom 128.
		case GuideStep.LearnFight_SelectSubStage:
        case GuideStep.LearnKill_SelectSubStage:
        case GuideStep.LearnTeam_SelectSubStage:
        case GuideStep.LearnComposit_SelectSubStage:
        case GuideStep.LearnSkill_SelectSubStage:
		{
			Vector3 toolbarPosition = new Vector3(0, 180+0.5f, 0);
			Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 52+0.5f, toolbarPosition.x - 320, 
			                                   	toolbarPosition.y - 52.5f , toolbarPosition.x + 320);
			ShowShelterWithHollow(toolbarHollow);
			//箭头
			hideArrow();
			ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
		}
		break;
        // Centres on the brief panel's select button. Its world x is shifted left by 640 before
        // use, then the hollow extends 140 to each side and 32.5 (33 minus 0.5) above and below.
        case GuideStep.LearnFight_SelectAidItem:
        case GuideStep.LearnKill_SelectAidItem:
        case GuideStep.LearnTeam_SelectAidItem:
        case GuideStep.LearnComposite_SelectFood:
        case GuideStep.LearnComposit_SelectAidItem:
        case GuideStep.LearnSkill_SelectAidItem:
		{
			if (mainMenu != null)
			{
				GameObject selectBtn = mainMenu.briefPanel.selectButton.gameObject;
				Vector3 selectBtnPosition = selectBtn.transform.position;
				selectBtnPosition = new Vector3(selectBtnPosition.x - 640, selectBtnPosition.y, selectBtnPosition.z);
				Vector4 selectBtnHollow = new Vector4(selectBtnPosition.y + 33-0.5f, selectBtnPosition.x -140, 
				                                   	selectBtnPosition.y - 33+0.5f, selectBtnPosition.x + 140);
				ShowShelterWithHollow(selectBtnHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(selectBtnPosition.x + 100, selectBtnPosition.y, -211), 60, 180);
			}
		}
		break;
        // Same method applied to the prefight start button, 100 to each side and 35 above and
        // below.
        case GuideStep.LearnFight_Prefight:
        case GuideStep.LearnKill_Prefight:
        case GuideStep.LearnTeam_Prefight:
        case GuideStep.LearnComposit_Prefight:
        case GuideStep.LearnSkill_Prefight:
		{
			if (mainMenu != null)
			{
                GameObject selectBtn = mainMenu.prefightPanel.startBtn.gameObject;
				Vector3 selectBtnPosition = selectBtn.transform.position;
				selectBtnPosition = new Vector3(selectBtnPosition.x - 640, selectBtnPosition.y, selectBtnPosition.z);
				Vector4 selectBtnHollow = new Vector4(selectBtnPosition.y + 35, selectBtnPosition.x -100, 
				                                   	selectBtnPosition.y - 35 , selectBtnPosition.x + 100);
				ShowShelterWithHollow(selectBtnHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(selectBtnPosition.x + 100, selectBtnPosition.y, -211), 60, 180);
			}
		}
		break;
		// Hollow covers the ball row at index row-1 from column 0 to column col-1, reaching half a
		// ball edge beyond the two end balls' centres. No arrow is drawn for the ball steps.
		case GuideStep.LearnFight_MoveBall_BasicAttack_1:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row-1][0].transform.position.y + HWConstant.ballEdgeLen/2,
                balls[HWConstant.row-1][0].transform.position.x - HWConstant.ballEdgeLen/2,
                balls[HWConstant.row-1][HWConstant.col-1].transform.position.y - HWConstant.ballEdgeLen/2,
                balls[HWConstant.row-1][HWConstant.col-1].transform.position.x + HWConstant.ballEdgeLen/2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
		// Whole row at index row-3, same half-edge margin.
		case GuideStep.LearnFight_MoveBall_BasicAttack_2:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row - 3][0].transform.position.y + HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][0].transform.position.x - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][HWConstant.col - 1].transform.position.y - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][HWConstant.col - 1].transform.position.x + HWConstant.ballEdgeLen / 2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
		// Only columns 3 and 4 of row row-3.
		case GuideStep.LearnKill_MoveBall_GetGourd:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row - 3][3].transform.position.y + HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][3].transform.position.x - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][4].transform.position.y - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][4].transform.position.x + HWConstant.ballEdgeLen / 2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
		// Columns 1 to 3 of row row-3.
		case GuideStep.LearnTeam_MoveBall_AllAttack:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row - 3][1].transform.position.y + HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][1].transform.position.x - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][3].transform.position.y - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][3].transform.position.x + HWConstant.ballEdgeLen / 2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
		// Columns 4 and 5 of row row-1.
		case GuideStep.LearnComposit_MoveBall_ProBlood_1:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row - 1][4].transform.position.y + HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 1][4].transform.position.x - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 1][5].transform.position.y - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 1][5].transform.position.x + HWConstant.ballEdgeLen / 2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
		// Columns 2 and 3 of row row-3.
		case GuideStep.LearnComposit_MoveBall_ProBlood_2:
		{
			HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
			UISprite[][] balls = board.getBalls();
			
			Vector4 hollow = new Vector4(
                balls[HWConstant.row - 3][2].transform.position.y + HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][2].transform.position.x - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][3].transform.position.y - HWConstant.ballEdgeLen / 2,
                balls[HWConstant.row - 3][3].transform.position.x + HWConstant.ballEdgeLen / 2);
			
			ShowShelterWithHollow(hollow);
		}
		break;
        // Frames the first hero on the board, using its head's local scale as the width and height
        // around the hero's world position.
        case GuideStep.LearnSkill_MoveBall_UseSkill:
        {
            HWColorBallBoard board = userData.GetComponent<HWColorBallBoard>();
            HWHero hero = board.heros[0].GetComponent<HWHero>();

            Vector4 hollow = new Vector4(
                board.heros[0].transform.position.y + hero.head.transform.localScale.y / 2,
                board.heros[0].transform.position.x - hero.head.transform.localScale.x / 2,
                board.heros[0].transform.position.y - hero.head.transform.localScale.y / 2,
                board.heros[0].transform.position.x + hero.head.transform.localScale.x / 2);

            ShowShelterWithHollow(hollow);
        }
        break;
		// Same layout as the GuideBegin group, but the toolbar centre is at x -159.
		case GuideStep.LearnTeam_Begin:
		case GuideStep.LearnComposite_Begin:
		{
			if (mainMenu != null)
			{
	            //遮罩
	            Vector3 toolbarPosition = new Vector3(-159, -425, 0);
	            Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 53, toolbarPosition.x - 53,
	                                               toolbarPosition.y - 53, toolbarPosition.x + 53);
	            ShowShelterWithHollow(toolbarHollow);
	            //箭头
	            hideArrow();
	            ShowArrow(new Vector3(toolbarPosition.x + 80, toolbarPosition.y + 80, -211), 60, -135);
			}
		}
		break;
		// Band like the LearnFight_Zhanchang group but centred at y 65.5, giving top 130.5 and
		// bottom 16.5.
		case GuideStep.LearnComposite_Shenxian:
		{
			//遮罩
			Vector3 toolbarPosition = new Vector3(0, 65.5f, 0);
			Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 65, toolbarPosition.x - 320, 
			                                   	toolbarPosition.y - 49 , toolbarPosition.x + 320);
			ShowShelterWithHollow(toolbarHollow);
			//箭头
			hideArrow();
			ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
		}
		break;
		// Fixed slot centred at (132, 138), 51 to each side, 52 above and 51 below. The arrow is
		// at (212, 218).
		case GuideStep.LearnTeam_EditTeam:
		{
			if (mainMenu != null)
			{
				Vector3 layoutPosition = new Vector3(132, 138, 0);
				Vector4 layoutHollow = new Vector4(layoutPosition.y + 52, layoutPosition.x - 51, 
				                                   layoutPosition.y - 51, layoutPosition.x + 51);
				ShowShelterWithHollow(layoutHollow);
				hideArrow();
				ShowArrow(new Vector3(layoutPosition.x + 80, layoutPosition.y + 80, -211), 60, -135);
			}
		}
		break;
		// Slot at (248, 176). The arrow x is fixed at 178 and it is rotated -45, unlike the +80
		// offset and -135 used by neighbouring steps.
		case GuideStep.LearnTeam_SelectEmptySlot:
		{
			Vector3 panelPosition = new Vector3(248, 176, 0);
			Vector4 panelHollow = new Vector4(panelPosition.y + 52, panelPosition.x - 51, 
			                                   panelPosition.y - 51, panelPosition.x + 51);
			ShowShelterWithHollow(panelHollow);
			hideArrow();
			ShowArrow(new Vector3(178, panelPosition.y + 80, -211), 60, -45);
		}
		break;
		// Same hollow as the aid-item steps, but the arrow sits up and to the right at -135
		// instead of to the right at 180.
		case GuideStep.LearnTeam_SelectMonster:
		{
			if (mainMenu != null)
			{
				GameObject selectBtn = mainMenu.briefPanel.selectButton.gameObject;
				Vector3 selectBtnPosition = selectBtn.transform.position;
				selectBtnPosition = new Vector3(selectBtnPosition.x - 640, selectBtnPosition.y, selectBtnPosition.z);
				Vector4 selectBtnHollow = new Vector4(selectBtnPosition.y + 33-0.5f, selectBtnPosition.x -140, 
				                                   	selectBtnPosition.y - 33+0.5f, selectBtnPosition.x + 140);
				ShowShelterWithHollow(selectBtnHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(selectBtnPosition.x + 80, selectBtnPosition.y + 80, -211), 60, -135);
			}
		}
		break;
		// Mirror of the LearnTeam_SelectEmptySlot slot, at x -248.
		case GuideStep.LearnComposite_OpenBag:
		{
			Vector3 panelPosition = new Vector3(-248, 176, 0);
			Vector4 panelHollow = new Vector4(panelPosition.y + 52, panelPosition.x - 51, 
			                                   panelPosition.y - 51, panelPosition.x + 51);
			ShowShelterWithHollow(panelHollow);
			hideArrow();
			ShowArrow(new Vector3(panelPosition.x + 80, panelPosition.y + 80, -211), 60, -135);
		}
		break;
		// Reads mainMenu directly, so the menu must be registered. The returned point is shifted
		// 51 right and 52 down, so after the hollow offsets it becomes the hollow's top-left
		// corner: a point (0, 0) gives the hollow (0, 0, -103, 102).
		case GuideStep.LearnComposite_SelectTarget:
		{
			Vector3 panelPosition = mainMenu.compositePanel.materialPanel.MaterialPositionAtIndex(1);
			panelPosition = new Vector3(panelPosition.x + 51, panelPosition.y - 52, panelPosition.z);
			Vector4 panelHollow = new Vector4(panelPosition.y + 52, panelPosition.x - 51, 
			                                   panelPosition.y - 51, panelPosition.x + 51);
			ShowShelterWithHollow(panelHollow);
			hideArrow();
			ShowArrow(new Vector3(panelPosition.x + 80, panelPosition.y + 80, -211), 60, -135);
		}
		break;
		// Slot at (-248, 52) gives the hollow (104, -299, 1, -197). The arrow uses the fixed
		// position (-170, 135).
		case GuideStep.LearnComposite_SelectEmptySlot:
		{
			Vector3 panelPosition = new Vector3(-248, 52, 0);
			Vector4 panelHollow = new Vector4(panelPosition.y + 52, panelPosition.x - 51, 
			                                   panelPosition.y - 51, panelPosition.x + 51);
			ShowShelterWithHollow(panelHollow);
			hideArrow();
			ShowArrow(new Vector3(-170, 52+83, -211), 60, -135);
		}
		break;
		// Composite button, with x shifted left by 640, 100 to each side and 33 above and below.
		case GuideStep.LearnComposite_ConfirmMonster:
		{
			if (mainMenu != null)
			{
				GameObject compositeButtonGo = mainMenu.compositePanel.materialPanel.m_CompositeButton.gameObject;
				Vector3 compositeButtonPosition = compositeButtonGo.transform.position;
				compositeButtonPosition = new Vector3(compositeButtonPosition.x - 640, compositeButtonPosition.y, compositeButtonPosition.z);
				Vector4 compositeButtonHollow = new Vector4(compositeButtonPosition.y + 33, compositeButtonPosition.x -100, 
				                                   	compositeButtonPosition.y - 33, compositeButtonPosition.x + 100);
				ShowShelterWithHollow(compositeButtonHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(compositeButtonPosition.x + 100, compositeButtonPosition.y, -211), 60, 180);
			}
		}
		break;
		// Same toolbar layout as the GuideBegin group, centred at x -53.
		case GuideStep.LearnLottery_Begin:
		{
            //遮罩
			if (mainMenu != null)
			{
				Vector3 toolbarPosition = new Vector3(-53, -425, 0);
				Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 53, toolbarPosition.x - 53, 
				                                   toolbarPosition.y - 53, toolbarPosition.x + 53);
				ShowShelterWithHollow(toolbarHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(toolbarPosition.x + 80, toolbarPosition.y + 80, -211), 60, -135);
			}
		}
		break;
		// Same band as LearnComposite_Shenxian.
		case GuideStep.LearnLottery_QiuXian:
		{
			//遮罩
			Vector3 toolbarPosition = new Vector3(0, 65.5f, 0);
			Vector4 toolbarHollow = new Vector4(toolbarPosition.y + 65, toolbarPosition.x - 320, 
			                                   	toolbarPosition.y - 49 , toolbarPosition.x + 320);
			ShowShelterWithHollow(toolbarHollow);
			//箭头
			hideArrow();
			ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
		}
		break;
		// Target depends on LoginUser.Instance.Gold: 9 or less keeps y -180, and 10 or more moves
		// it to -260. The hollow extends 80 to each side and 30 above and below.
		case GuideStep.LearnLottery_XianShi:
		{
			if (mainMenu != null)
			{
				Vector3 toolbarPosition = new Vector3(-180, -180, 0);
				if(LoginUser.Instance.Gold > 9)
				{
					toolbarPosition = new Vector3(-180, -260, 0);
				}
				
				Vector4 toolbarHollow = new Vector4(toolbarPosition.y+30, toolbarPosition.x -80, 
				                                    toolbarPosition.y-30, toolbarPosition.x + 80);
				ShowShelterWithHollow(toolbarHollow);
				//箭头
				hideArrow();
				ShowArrow(new Vector3(toolbarPosition.x + 100, toolbarPosition.y, -211), 60, 180);
			}
		}
		break;
		// Only switches the main menu with SelectZhanchang; the shelter and arrow are left as they
		// are.
		case GuideStep.GuideEnd:
		{
			
			if (mainMenu != null)
			{
				mainMenu.SelectZhanchang();
			}
		}
		break;
		// Unlisted steps change nothing, so the current shelter stays.
		default:
		break;
		}

	}
}
