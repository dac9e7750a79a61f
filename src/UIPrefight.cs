/*
 * Runs the prefight screen: a paged horizontal table with one TeamPrefightParameter page per team,
 * a point banner marking the current team, and the start button. Paging sets the current team;
 * StartFight sends a battle-prepare request with the aid choice stored in MainMenu, and a
 * successful response stores the battle field, fades the music and loads the battle scene. A
 * failed response re-enables the start button.
 */
using UnityEngine;
using System.Collections;

public class UIPrefight : RequestBehaviour {

	PointBanner pointbannar;
	
	public UILabel stageNameLabel;
	public UILabel subStageNameLabel;

	public TeamPrefightParameter teamPreFightParamater;

	public UIMonsterHead aidMonster;
	public bool aidIsFriend;

	public UISelectButton startBtn;

	public GameObject m_parent_gameobject;
    public HWHorizontalTableView m_TableView;

    public GameObject m_prefab;

    HWHorizontalTableItem LoadItemAtIndex(HWHorizontalTableView tableView ,int index)
	{

        TeamPrefightParameter item = (TeamPrefightParameter)tableView.FindItemWithIdentifier("TeamPrefightParameter");
        if (item == null)
        {
            GameObject g = GameObject.Instantiate(m_prefab) as GameObject;
            item = g.GetComponent<TeamPrefightParameter>();
            item.Identifier = "TeamPrefightParameter";
            item.m_TableView = m_TableView;
        }
        // The index is the team index, since ItemCount is the team count.
        item.SetTeamPrefightParameter(index);
        return item;
    }

    void TableViewDidChangeToPage(int index) {
		// Swiping to a page makes that team current for the fight.
		LoginUser.Instance.Team.CurTeamIndex = index;
		pointbannar.SetCurPointIndex(index);
    }

	void OnDisable() {
        m_TableView.Reset();
        if (pointbannar != null) {
            Destroy(pointbannar.gameObject);
            pointbannar = null;
        }
	}

	void OnEnable() {
        if (pointbannar == null) {
            // Created once per enable with one point per team; OnDisable destroys it, so the next
            // enable builds a fresh one.
            pointbannar = PointBanner.AddPointBanner(m_parent_gameobject, new Vector3(0, -185, 0), LoginUser.Instance.Team.TeamCount);
            pointbannar.SetCurPointIndex(LoginUser.Instance.Team.CurTeamIndex);
        }
        m_TableView.Delegate = LoadItemAtIndex;
        m_TableView.ItemCount = LoginUser.Instance.Team.TeamCount;
        // Each page is 640 wide with visible and kick-back bounds at plus and minus 320, so one
        // team fills the view per page.
        m_TableView.ItemWidth = 640;
        m_TableView.KickBackLeftW = -320;
        m_TableView.KickBackRightW =  320;
        m_TableView.VisableLeftW = -320;
        m_TableView.VisableRightW = 320;
        m_TableView.EnablePageMode = true;
        m_TableView.DidChangeToPageDelegate = TableViewDidChangeToPage;
        // Opens directly on the current team's page without scrolling.
        m_TableView.MoveToPageAtOnce( LoginUser.Instance.Team.CurTeamIndex);
        startBtn.Enable = true;

        if (!HWBeginnerGuide.IsGuideEnd())
        {
            UIShelterTools.hideShelter();
            if (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnFight_SelectAidItem ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_SelectAidItem ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnKill_SelectAidItem ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposit_SelectAidItem ||
                HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnSkill_SelectAidItem)
            {
                HWBeginnerGuide.Next();
                UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
                // The shelter stays on the start button while the guide moves past the Prefight
                // step, which nothing else advances.
                HWBeginnerGuide.Next();
            }
        }
	}

    public void StartFight()
    {
        MainMenu.Shared.UIPrefightTeamUpdate();
        // Disabled so repeated taps send no second request; RequestDidFinish enables it again on
        // failure.
        startBtn.Enable = false;
        StartCoroutine("RequestPreFight");
    }

	IEnumerator RequestPreFight()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser user = LoginUser.Instance;

		int stageId = MainMenu.stageId;
		int substageId = MainMenu.substageId;

		int aidUserId = MainMenu.aidUserId;
        int aidMonsterId = MainMenu.aidMonsterId;

        Debug.Log("stageId = " + stageId + ", substageId = " + substageId + ", aidUserId = " + aidUserId + ", aidMonsterId = " + aidMonsterId);

		// Without a chosen aid item the request carries 0 aid points.
		int aidPoint = 0;
		if (MainMenu.aidItem != null) {
			aidPoint = MainMenu.aidItem.AidPoint;
		}
        Debug.Log("aidPoint = " + aidPoint);

        BattlePrepareRequest request = BattlePrepareRequest.Request(user, stageId, substageId, aidUserId, aidMonsterId, aidIsFriend, aidPoint);
		// Returns the client's enumerator so the coroutine runs the request; the reply arrives in
		// RequestDidFinish.
		return client.SendRequest(request, this);
	}
	
	
	// Response		
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish (client, request, response);
		if (response is BattlePrepareResponse)
		{
			if (response.RetCode == RetCode.Success)
			{

				BattlePrepareResponse bpr = response as BattlePrepareResponse;
				
				BattleField battleField = bpr.BattleField;
				// Stored in a static field of HWColorBallBoard before the scene switch.
				HWColorBallBoard._battleField = battleField;

		          // 球盘记录
                BattleDataSave.SaveLocalBattleFiledBaseText(response.BaseText);

                LoginUser.Instance.Team.AidMonster.MonsterClass.See();

                System.GC.Collect();

                // EnterBattle is passed as the callback, so the scene switch follows the music
                // fade-down.
                BackgroundMusicController.VolumeDownOut(0.1f, EnterBattle);

                UIShelterTools.hideArrow();
			}
            else {
                startBtn.Enable = true;
                Debug.LogError("BattlePrepareResponse RetCode = " + response.RetCode);
            }
        }
	}

    void EnterBattle() {
        // Fades the whole main menu from 1 to 0 over 0.1 s while BattlePlay loads in the
        // background.
        HWAnimationTools.UIPanelAlphaChange(MainMenu.Shared.gameObject, 1, 0, 0.1f, null);
        Application.LoadLevelAsync("BattlePlay");
    }
}
