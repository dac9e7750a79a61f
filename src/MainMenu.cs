/*
 * Runs the main menu scene as a singleton MonoBehaviour that keeps a stack of panel GameObjects in
 * mStack, where the last entry is the panel on screen. Push and Pop slide panels between x=640 and
 * x=0 while fading them; PushOnBlackShadow and PopOnBlackShadow instead swap panels while a black
 * sprite covers the screen. Start picks an entry path from MainMenuGlobleValues: it either runs a
 * chain of notice windows, each passing the next step as its dismiss callback, or goes straight to
 * battle results or the stage menu. Menu actions fill a panel's fields and push it, or start
 * coroutines that send requests whose replies RequestDidFinish applies before pushing the result
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Deriving from RequestBehaviour lets this object be passed as the delegate to
/// SelrirexClient.SendRequest and receive replies through the RequestDidFinish override below.
/// </summary>
public class MainMenu : RequestBehaviour
{

    #region --------static var--------
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Shared, DarknessDuration, LightnessDuration and
    /// HeadBgFlareAlpha all read through this reference.
    /// </summary>
    private static MainMenu static_MainMenu;

    public static MainMenu Shared
    {
		get { return static_MainMenu; }
	}

    private void Awake()
    {
        static_MainMenu = this;
    }

    private void OnDestroy()
    {
        // After this runs, Shared returns null, so other scripts stop reaching a destroyed menu
        // through it.
        static_MainMenu = null;
    }

    /// <summary>
    /// Seconds for the panel that comes in (slide and fade in). The next field sets the seconds for
    /// the panel that leaves. When the stack already holds a panel, a Push chains the two: 0.15 s
    /// out, then 0.25 s in through the completion callback.
    /// </summary>
    private static float static_animation_push_in_duration = 0.25f;
    private static float static_animation_pop_out_duration = 0.15f;

	public static float AnimationPushInDuration {
		get { return static_animation_push_in_duration; }
	}

	public static float AnimationPopOutDuration {
		get { return static_animation_pop_out_duration; }
	}
    #endregion


    #region --------private var--------

    public UIRootMenu rootMenu;
    public UISubStage subStage;
    public UIBag uiBag;
    public UISuperComposite superComposite;
    public GameObject headInBagPrefab;
    public GameObject menuItemPrefab;

    /// <summary>
    /// Navigation stack: Push and PushOnBlackShadow append to it; PopAniamtion,
    /// PopAnimationOnBlackShadow and RemoveFromStackAtTopWithCount remove from the end;
    /// UIRootMenuAnimation clears it and re-seeds it with rootMenu. Code indexes the last and
    /// second-to-last entries directly, so the pop paths expect at least two entries.
    /// </summary>
    public IList<GameObject> mStack = new List<GameObject>();

    public UIFormation formationPanel;
    public UIPanel detailPanel;
    public UIBrief briefPanel;
    public UIComposite compositePanel;
    public UITopMenu topPanel;
    public UIBottomPanel bottomPanel;
    public UIAidPanel aidPanel;
    public UIPrefight prefightPanel;
    public UILottery lotteryPanel;

    public UIReincarnation reincarnationPanel;

    public UISearchPanel searchPanel;
    public UIMessagePanel messagePanel;
    public UIFriendsPanel friendsPanel;
    public UIMsgPanel msgPanel;
    public UIReplyPanel replyPanel;
    public UIFriendBrief friendBriefPanel;

    public CharacterBookMarkTool characterBookMark;

    /// <summary>
    /// One host object for several features. LoadAffiche, RecoverStamina, ShowBagExpandConfirm,
    /// FriendsExpand, TeamExpand and SendGift each add their own component to it before pushing it.
    /// The object pushed is therefore always this one, carrying whatever scripts have been added.
    /// </summary>
    public GameObject TempPushGameObject;

    /// <summary>
    /// UIRootMenuAnimation moves this object back under the menu's own transform and hides it each
    /// time a root menu is shown.
    /// </summary>
    public GameObject LotteryTextGameObject;

    public UILabel LotteryTextLabel;

    /// <summary>
    /// Title and type are cached by ShowRootMenuWithMenuType, because UIRootMenuAnimation may run
    /// later as a parameterless animation callback and still needs them.
    /// </summary>
    private string m_RootMenuTitle;
    private UIRootMenu.UIMenuTpye m_RootMenuType;

    /// <summary>
    /// A full-screen overlay used by the black-shadow push and pop. Its BoxCollider is turned on
    /// while the overlay fades to dark and turned off once the new panel is in place, so the
    /// overlay catches taps only during the switch.
    /// </summary>
    public UISprite m_BlackSprite;
    /// <summary>
    /// A static accessor that reads the instance field through the singleton. The overlay fades to
    /// opaque over 0.13 s here and back over 0.10 s through LightnessDuration.
    /// </summary>
    public static float DarknessDuration {
        get {
            return static_MainMenu.m_darkness_duration;
        }
    }
    private float m_darkness_duration = 0.13f;
    public float LightnessDuration {
        get {
            return static_MainMenu.m_lightness_duration;
        }
    }
    private float m_lightness_duration = 0.10f;

    public UIMenuNav menuNav;

    #region  背景色发光效果
    /// <summary>
    /// The flare alpha that Update moves back and forth between 0.1 and 0.66. Other scripts read it
    /// through HeadBgFlareAlpha.
    /// </summary>
    private float m_bg_flare_alpha = 0f;
    public static float HeadBgFlareAlpha
    {
        get {
            return static_MainMenu.m_bg_flare_alpha;
        }
    }
    /// <summary>
    /// Direction of the flare change: +1 while rising and -1 while falling. Update flips it at each
    /// bound.
    /// </summary>
    private float m_bg_flare_alpha_delta = 1f;
    #endregion

    #endregion

    #region --------static var--------
    /// <summary>
    /// A one-shot override for Pop. When it is set, Pop calls it instead of popping the stack and
    /// then sets it back to null. PushAnimationOnBlackShadow sets it to PopOnBlackShadow, so going
    /// back from a black-shadow panel uses the same dark fade.
    /// </summary>
    private VoidFuncPointer newPopMethod = null;
    /// <summary>
    /// Static fields, readable without a MainMenu reference. SelectStage writes stageId and
    /// SelectSubStage writes substageId.
    /// </summary>
    public static int stageId = 0;
    public static int substageId = 0;
    public static int aidUserId = 0;
    public static int aidMonsterId = 0;
    public static AidItem aidItem = null;

    /// <summary>
    /// Number of draws for the next lottery request. LotteryNormal and LotteryAdvance set it to the
    /// available count capped at 10; for example, 37 available gives 10 and 3 gives 3. The
    /// single-draw handlers force it to 1. RequestDidFinish then replaces it with the server's
    /// returned monster count, or with 1 for a received gift.
    /// </summary>
    private int lotteryTempNum = 0;
    public int LotteryTempNum {
        get { return lotteryTempNum; }
        set { lotteryTempNum = value; }
    }
    #endregion

    #region --------MonoBehaviour--------


    /// <summary>
    /// Entry point for the scene. It fades the whole menu in over 0.2 s, loads shop prices,
    /// attaches the Android back-button handler, caps the frame rate at 60 and hides the act
    /// button. It then branches on how the scene was entered.
    /// </summary>
    void Start()
    {
        HWAnimationTools.UIPanelAlphaChange(this.gameObject, 0.0f, 1.0f, 0.2f);

        ShangCheng.GetPrice();

        // 添加安卓手机返回键处理脚本
        menuNav.backBtn.gameObject.AddComponent<AndriodReturnToBack>();

        // 强制垃圾回收
        System.GC.Collect();

        Debug.Log("MainMenu Start");

        // 设置帧率
        Application.targetFrameRate = 60;

        //隐藏按钮
        menuNav.ShowAct(false);
        // 设置强化，转生，背包等中仙石数目
        LotteryTextLabel.text = LoginUser.Instance.LotteryText;

        // Default, and any value without its own case, offers to resume a saved battle. NewPlayer
        // only logs. ExitFromBattle shows the results screen for a cleared battle and otherwise
        // goes straight to the stage menu.
        switch (MainMenuGlobleValues.SharedInstance.EnterMainMenuType) {
        case EnterSceneType.Default:
        default:
            menuNav.Title = "开心西游";
            // Resume calls RecoveryBattle. Giving up goes to the same EnterMainMenuDefault that
            // runs when nothing is saved, and that method deletes the local battle data.
            if (BattleDataSave.HasUnfinishedBattle) {
                //是否继续未完成的战斗
                HWNoticeWindowTool.ShowNoticeTwoButton("战场",
                                                         "您还有未完成的战斗，是否继续？",
                                                          "继续",
                                                          "放弃",
                                                          BattleDataSave.RecoveryBattle,
                                                          EnterMainMenuDefault);
            } else {
                EnterMainMenuDefault();
            }

            break;
        case EnterSceneType.NewPlayer:
            Debug.Log("NewPlayer!!!!!!!!!!!!!!!!!!!!!!");
            break;
        case EnterSceneType.ExitFromBattle:
            // The result is overwritten before ShowBattleResult runs, so anything that step reads
            // from the shared values already sees Fail.
            if (MainMenuGlobleValues.SharedInstance.BattleResult == FinishResult.Clear) {
                // 由于玩家退出战斗时，重置了玩家的相关数据，此时把战斗结果改为失败，并把战斗结果传进josn中发送给服务器
                MainMenuGlobleValues.SharedInstance.BattleResult = FinishResult.Fail;
                ShowBattleResult();
            } else {
                SelectZhanchang();
            }
            break;
        }
    }

    //进入主界面默认情况处理
    private void EnterMainMenuDefault() {

        // 公告以及服务器发放奖励等
        BattleDataSave.DelLocalBattleData();

        // Starts the notice chain Affiche_News → Affiche_Award → Affiche_AidRecord →
        // Affiche_ReceiveGift → Affiche_CheckMessage → SelectZhanchang. Each step shows its window
        // only when it has content, passing the next step as the button callback; otherwise it
        // calls the next step directly.
        Affiche_News();

        // Affiche_News returns early while the guide is unfinished, so in that case this shelter
        // for the current step is all that opens here.
        if (!HWBeginnerGuide.IsGuideEnd()) {
            GuideStep currentStep = HWBeginnerGuide.GetCurrentStep();
            UIShelterTools.ShowShelterWithStep(currentStep);
        }
    }

    /// <summary>
    /// Called at the start of every Select* root-menu method. During the guide it only sets the day
    /// flag. Otherwise it shows the new-day notice when IsSwitchDay reports false, and the notice's
    /// button reloads the ConnectServer scene. Unlike Affiche_News, it does not set the flag when
    /// it shows the notice.
    /// </summary>
    private void NewDay() {
        //新手指导1,3之间屏蔽自动提示
        LoginUser loginUser = LoginUser.Instance;
        if (!HWBeginnerGuide.IsGuideEnd() || loginUser.IsUserGuideNeed) {
            loginUser.SetSwitchDay("LoadAffiche", true);
            return;
        }
        
        if (!loginUser.IsSwitchDay("LoadAffiche")) {
            HWNoticeWindowTool.ShowNotice("新的一天",
                                          "新的一天，新的世界。\n" +
                                          "                                            --- [fff000]开心西游",
                                          "好",
                                          NewDayToReConnect);
        }
    }

    /// <summary>
    /// Resetting the entry type to Default makes Start take the normal path after the reconnect.
    /// The cached shop products are cleared before the scene is left.
    /// </summary>
    private void NewDayToReConnect() {
        MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.Default;
            
        //清空商店产品数据
        ShangCheng.ClearProducts(); 
        Application.LoadLevel("ConnectServer");
    }

    private void Affiche_News() {
        //新手指导1,3之间屏蔽自动提示
        LoginUser loginUser = LoginUser.Instance;
        // An unfinished guide or IsUserGuideNeed suppresses the announcement and also ends the
        // chain here, so none of the later notices or the stage menu open from this call.
        if (!HWBeginnerGuide.IsGuideEnd() || loginUser.IsUserGuideNeed) {
            loginUser.SetSwitchDay("LoadAffiche", true);
            return;
        }
        
        // The flag is set before the window opens, so the announcement shows at most once while
        // IsSwitchDay keeps reporting true. Both branches continue the chain with Affiche_Award.
        if (!loginUser.IsSwitchDay("LoadAffiche")) {
            loginUser.SetSwitchDay("LoadAffiche", true);
            HWNoticeWindowTool.LoadAffiche("公告", 
                                           loginUser.News, 
                                           "确定", 
                                           Affiche_Award);
        } else {
            Affiche_Award();
        }
    }

    private void Affiche_Award() {
        LoginUser loginUser = LoginUser.Instance;
        // A null BonusText means there is no login reward to show, and the chain moves straight on
        // to the aid record.
        if (loginUser.BonusText != null) {
            HWNoticeWindowTool.ShowNotice("连续登陆奖励",
                                           loginUser.BonusText,
                                          "确定",
                                           Affiche_AidRecord);
        } else {
            Affiche_AidRecord();
        }
    }
    
    private void Affiche_AidRecord() {
        LoginUser loginUser = LoginUser.Instance;
        // Same rule as the step before: a null AidText skips the window.
        if (loginUser.AidText != null) {
            HWNoticeWindowTool.ShowNotice("援助记录",
                                           loginUser.AidText,
                                          "确定",
                                           Affiche_ReceiveGift);
        } else {
            Affiche_ReceiveGift();
        }
    }

    /// <summary>
    /// Also called by RequestDidFinish when receiving a gift fails, which shows the gift notice
    /// again if GiftItem is still set. When a gift exists, its button starts the receive request
    /// and the chain does not go on to messages or the stage menu from here.
    /// </summary>
    public void Affiche_ReceiveGift() {
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser.GiftItem != null) {
            HWNoticeWindowTool.ShowNotice("好礼相送",
                                           loginUser.GiftItem.Content,
                                          "确定",
                                           StartReceiveGift);
        } else {
            // 防止快速多次点击而Push不会执行Pop等操作
            bottomPanel.disableItems(false);

            Affiche_CheckMessage();
        }
    }

    private void Affiche_CheckMessage() {
        // 检查邮箱公告
        LoginUser loginUser = LoginUser.Instance;

        // Unread messages send the player to the request list, whose reply pushes messagePanel.
        // With no unread messages the chain ends on the stage menu.
        if (loginUser.MessageNum > 0) {
            HWNoticeWindowTool.ShowNotice("请求信息",
                                           "你的邮箱中有" + loginUser.MessageNum + "条未阅读的消息，请查看。",
                                          "确定",
                                           ListFriendRequest);
        } else {
            // 选择战场
            SelectZhanchang();
        }
    }

    /// <summary>
    /// The bottom bar stays disabled while the gift request is in flight. The else branch of
    /// Affiche_ReceiveGift is what turns it back on.
    /// </summary>
    private void StartReceiveGift() {
        // 防止快速多次点击而Push不会执行Pop等操作
        bottomPanel.disableItems(true);

        StartCoroutine("ReceiveGift");
    }

    /// <summary>
    /// Started by name from StartReceiveGift, so renaming this method breaks that call without a
    /// compile error. There is no yield, so the body runs as soon as the coroutine starts and Unity
    /// then steps the enumerator that SendRequest returns.
    /// </summary>
    private IEnumerator ReceiveGift() {
        // 收礼请求
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser != null) {
            GiftRecvRequest request = GiftRecvRequest.Request(loginUser, loginUser.GiftItem.GiftId);
            return client.SendRequest(request, this);
        }
        Debug.Log("Please Login");
        return null;
    }

    /// <summary>
    /// Runs once per frame to force periodic garbage collection and to advance the background flare
    /// alpha.
    /// </summary>
    void Update()
    {

        // 强制垃圾回收
        if (Time.frameCount % 60 == 0) {
            // Every 60th frame, which is about once a second at the 60 fps target set in Start.
            System.GC.Collect();
        }

        #region ----背景色发光效果-----
        // m_bg_flare_alpha 的范围在[0.1, 0.66] ，以0.0933/每秒 的速度增长和减少
        m_bg_flare_alpha += Time.deltaTime * m_bg_flare_alpha_delta * 0.093334f;
        // The value is clamped to the bound it crossed and the direction reverses. At 0.093334 per
        // second, going from 0.1 to 0.66 takes 0.56 / 0.093334 ≈ 6 s, so one full up-and-down
        // cycle lasts about 12 s.
        if (m_bg_flare_alpha > 0.66f) {
            m_bg_flare_alpha = 0.66f;
            m_bg_flare_alpha_delta = -1;
        }
        else if (m_bg_flare_alpha < 0.1f) {
            m_bg_flare_alpha = 0.1f;
            m_bg_flare_alpha_delta = 1f;
        }
        #endregion
    }

    /// <summary>
    /// 子页面消失时调用，以防止切换时出现空黑的黑屏
    /// </summary>
    public void RemoveFromStackAtTopWithCount(int count) {
        // Removes up to count panels from the top with no animation. The bottom entry is never
        // removed: with 3 panels and count 5, two are removed and the remaining passes do nothing.
        // Each removed panel gets OnPop, has its alpha reset to 1 so it is opaque if pushed again,
        // is deactivated, and an OnPop notice is posted for it.
        for (int i = 0; i < count; i++) {
            int childNum = mStack.Count;

            if (childNum > 1) {
                GameObject lastChild = mStack[childNum - 1];
                // 调用退出该界面时的调用函数
                NavCallBack lastNavCallBack = lastChild.GetComponent<NavCallBack>();
                if (lastNavCallBack != null) {
                    lastNavCallBack.OnPop(this);
                }
                mStack.RemoveAt(childNum - 1);
                UIPanel panel = lastChild.GetComponent<UIPanel>();
                if (panel != null) {
                    panel.Alpha = 1f;
                }
                lastChild.SetActiveRecursively(false);
                HWNoticeCenter.SharedInstance.PostNotice("OnPop",lastChild);
            }
            
        }
    }

    #endregion

    #region --------public var--------

    #region  PushOnAddSubMenu [MainMenu 不处理子菜单部分]
    /// <summary>
    /// PushOnAddSubMenu 用来去掉MainMenu子功能部分的处理流程
    /// </summary>
    public void PushOnAddSubMenu(GameObject obj, string title)
    {

    }
    #endregion

    #region  PushOnBlackShadow
    /// <summary>
    /// A variant of Push that hides the switch behind the black sprite. The collider goes on, the
    /// panel is appended and parked at x=640, and the overlay fades to opaque over
    /// DarknessDuration. PushAnimationOnBlackShadow then swaps the panels while the screen is dark.
    /// A null obj is ignored.
    /// </summary>
    public void PushOnBlackShadow(GameObject obj, string title)
    {
        // 若 obj 为空则直接退出该函数
        if (obj == null) {
            return;
        }

        m_BlackSprite.GetComponent<BoxCollider>().enabled = true;

        // Push fades the leaving panel to 0 and Pop fades it to 0.1, so a reused panel could still
        // be transparent; setting alpha to 1 makes it show at full opacity here.
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel != null) {
            panel.Alpha = 1f;
        }
        mStack.Add(obj);

        // With an empty title, the panel keeps its current name, which becomes the nav title.
        // Later pops read the titles back from the names of the panels that remain.
        if (!String.IsNullOrEmpty(title)) {
            obj.name = title;
        }

        menuNav.Title = obj.name;
        menuNav.NavChange(true, mStack.Count > 0);
        obj.transform.localPosition = new Vector3(640, obj.transform.localPosition.y, obj.transform.localPosition.z);

        HWAnimationTools.AlphaChange(m_BlackSprite.gameObject, 0, 1, DarknessDuration, PushAnimationOnBlackShadow);
    }


    /// <summary>
    /// Runs when the overlay is fully dark. It deactivates the previous panel, moves the new one to
    /// x=0, activates it and calls its OnPush, then fades the overlay out over LightnessDuration.
    /// </summary>
    private void PushAnimationOnBlackShadow()
    {
        // 执行上一级的OnPop对象的OnPop完成函数及消失动画
        if (mStack.Count > 1) {
            mStack[mStack.Count - 2].SetActiveRecursively(false);
        }
        menuNav.ShowNav();


        var currentGameObject = mStack[mStack.Count - 1];
        currentGameObject.transform.localPosition = new Vector3(0, currentGameObject.transform.localPosition.y, currentGameObject.transform.localPosition.z);
        currentGameObject.SetActiveRecursively(true);
        NavCallBack loadCall = currentGameObject.GetComponent<NavCallBack>();
        if (loadCall != null) {
            loadCall.OnPush(this);
        }

        HWAnimationTools.AlphaChange(m_BlackSprite.gameObject, 1, 0, LightnessDuration);

        // The next back action will call PopOnBlackShadow once instead of the sliding pop, and Pop
        // then clears the override.
        ChangePopEvent(PopOnBlackShadow);   //this.Pop 带不参数

        // 关闭该界面的交互效果
        m_BlackSprite.GetComponent<BoxCollider>().enabled = false;

    }

    /// <summary>
    /// Does nothing with one panel or none. Otherwise it turns the collider on, makes sure the top
    /// panel is active, and fades the overlay in before PopAnimationOnBlackShadow does the removal.
    /// </summary>
    public void PopOnBlackShadow()
    {
        // 执行上一级的OnPop对象的OnPop完成函数及消失动画
        if (mStack.Count > 1) {
            m_BlackSprite.GetComponent<BoxCollider>().enabled = true;

            mStack[mStack.Count - 1].SetActiveRecursively(true);
            HWAnimationTools.AlphaChange(m_BlackSprite.gameObject, 0, 1, DarknessDuration, PopAnimationOnBlackShadow);
        }
    }

    /// <summary>
    /// Runs under the dark overlay. The top panel gets OnPop and is deactivated, removed and
    /// announced; the nav then takes the title of the new top, which is activated at x=0 before the
    /// overlay fades out.
    /// </summary>
    private void PopAnimationOnBlackShadow()
    {
        var lastChild = mStack[mStack.Count - 1];
        NavCallBack lastNavCallBack = lastChild.GetComponent<NavCallBack>();
        if (lastNavCallBack != null) {
            lastNavCallBack.OnPop(this);
        }
        lastChild.SetActiveRecursively(false);
        mStack.RemoveAt(mStack.Count - 1);
        HWNoticeCenter.SharedInstance.PostNotice("OnPop", lastChild);


        menuNav.Title = mStack[mStack.Count - 1].name;
        // The second argument is true only when more than one panel remains under the nav.
        menuNav.ShowNav(true, mStack.Count > 1);

        var currentGameObject = mStack[mStack.Count - 1];
        currentGameObject.SetActiveRecursively(true);
        currentGameObject.transform.localPosition = new Vector3(0, currentGameObject.transform.localPosition.y, currentGameObject.transform.localPosition.z);

        m_BlackSprite.GetComponent<BoxCollider>().enabled = false;

        HWAnimationTools.AlphaChange(m_BlackSprite.gameObject, 1, 0, LightnessDuration);
    }

    #endregion

    /// <summary>
    /// Adds obj on top with a slide. If a panel is showing, it slides out to x=640 and fades to 0
    /// over AnimationPopOutDuration, and PushAnimaition runs as the completion callback. With an
    /// empty stack PushAnimaition runs at once. A null obj is ignored.
    /// </summary>
    public void Push(GameObject obj, string title)
    {
        if (null == obj) {
            return;
        }

        // This offset is temporary; PushAnimaition sets localPosition.x to 640 itself before the
        // slide starts.
        obj.transform.Translate(640, 0, 0);

        if (!String.IsNullOrEmpty(title)) {
            obj.name = title;
        }

        menuNav.Title = obj.name;
        menuNav.NavChange(true, true);

        GameObject lastChild = null;
        if (mStack.Count > 0) {
            lastChild = mStack[mStack.Count - 1];
            lastChild.SetActiveRecursively(true);
            HWAnimationTools.MoveSpeedUp(lastChild, new Vector3(640, lastChild.transform.localPosition.y, 0), AnimationPopOutDuration, PushAnimaition);
            HWAnimationTools.UIPanelAlphaChange(lastChild, 1f, 0f, AnimationPopOutDuration);
            // obj has to be on the stack before PushAnimaition runs, because that method treats
            // the last entry as the new panel and the one before it as the previous panel.
            mStack.Add(obj);
        } else {
            mStack.Add(obj);
            PushAnimaition();
        }
    }

    /// <summary>
    /// The previous panel has its alpha reset to 1 and is deactivated. The new panel is activated,
    /// gets OnPush, and then slides from x=640 to 0 while fading from 0 to 1 over
    /// AnimationPushInDuration. Both positions force z to 0.
    /// </summary>
    private void PushAnimaition()
    {
        // 执行上一级的OnPop对象的OnPop完成函数及消失动画
        var childNum = mStack.Count;
        if (childNum > 1) {
            var lastChild = mStack[childNum - 2];
            UIPanel panel = lastChild.GetComponent<UIPanel>();
            if (panel != null) {
                panel.Alpha = 1f;
            }
            lastChild.SetActiveRecursively(false);
        }

        // 执行当前节点对象的OnPush函数，并显示界面
        var currentGameObject = mStack[childNum - 1];
        currentGameObject.SetActiveRecursively(true);
        NavCallBack loadCall = currentGameObject.GetComponent<NavCallBack>();
        if (null != loadCall) {
            Debug.Log("On Push Func");
            loadCall.OnPush(this);
        }

        currentGameObject.transform.localPosition = new Vector3(640, currentGameObject.transform.localPosition.y, 0);
        Vector3 to = new Vector3(0, currentGameObject.transform.localPosition.y, 0);
        HWAnimationTools.MoveSpeedDown(currentGameObject, to, AnimationPushInDuration);
        HWAnimationTools.UIPanelAlphaChange(currentGameObject, 0.0f, 1.0f, AnimationPushInDuration);
    }

    public void ChangePopEvent(VoidFuncPointer method)
    {
        // Replaces any override already set; passing null removes it.
        newPopMethod = method;
    }

    /// <summary>
    /// Back action. A pending override runs instead of the normal pop and is then cleared, so it
    /// applies to one Pop only; an override set from inside that call is therefore discarded.
    /// Otherwise, with at least two panels, the top panel gets OnPop while still active, the nav
    /// shows the title of the panel beneath, and the top slides out and fades to 0.1 before
    /// PopAniamtion removes it.
    /// </summary>
    public void Pop()
    {
        if (newPopMethod != null) {
            newPopMethod();

            newPopMethod = null;

            return;
        }

        if (mStack.Count >= 2) {

            GameObject lastChild = mStack[mStack.Count - 1];
            lastChild.SetActiveRecursively(true);
            NavCallBack lastNavCallBack = lastChild.GetComponent<NavCallBack>();
            if (null != lastNavCallBack) {
                lastNavCallBack.OnPop(this);
            }

            menuNav.Title = mStack[mStack.Count - 2].name;
            // True when at least two panels will remain after the pop: a stack of 3 gives true, a
            // stack of 2 gives false.
            menuNav.NavChange(true, mStack.Count > 2);
            HWAnimationTools.MoveSpeedUp(lastChild, new Vector3(640, lastChild.transform.localPosition.y, 0), AnimationPopOutDuration, PopAniamtion);
            HWAnimationTools.UIPanelAlphaChange(lastChild, 1.0f, 0.1f, AnimationPopOutDuration);
        }
    }

    /// <summary>
    /// Removes, deactivates and announces the top panel, then brings the one beneath back in from
    /// x=640 with a fade from 0.1 to 1. It expects at least one entry left after the removal, which
    /// Pop's count check ensures.
    /// </summary>
    private void PopAniamtion()
    {
        var childNum = mStack.Count;
        var lastChild = mStack[childNum - 1];
        lastChild.SetActiveRecursively(false);
        mStack.RemoveAt(childNum - 1);
        HWNoticeCenter.SharedInstance.PostNotice("OnPop", lastChild);


        childNum = mStack.Count;
        var currentGameObject = mStack[childNum - 1];
        currentGameObject.SetActiveRecursively(true);
        currentGameObject.transform.localPosition = new Vector3(640, currentGameObject.transform.localPosition.y, 0);
        Vector3 to = new Vector3(0, currentGameObject.transform.localPosition.y, 0);
        HWAnimationTools.MoveSpeedDown(currentGameObject, to, AnimationPushInDuration);
        HWAnimationTools.UIPanelAlphaChange(currentGameObject, 0.1f, 1f, AnimationPushInDuration);
    }

    //载入公共消息
    public void LoadAffiche()
    {
        // Each call adds another AfficheScript to the shared host object before pushing it.
        TempPushGameObject.AddComponent<AfficheScript>();
        Push(TempPushGameObject, "公告");
    }

    //回到登录界面
    public void ReturnTOLogo()
    {
        // Returning to the start scene resets the entry type so the next main menu load takes the
        // default path, and clears the cached shop products.
        MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.Default;
        
        //清空商店产品数据
        ShangCheng.ClearProducts();
        Application.LoadLevel("Start");
    }

    public void RecoverStamina()
    {
        // Uses the shared TempPushGameObject, adding the stamina recovery script before the push.
        TempPushGameObject.AddComponent<RecoveryStaminaTool>();
        Push(TempPushGameObject, "体力回复");
    }
    
    // MARK: change username
    public void ChangeUserName()
    {
        // Looks the panel up by its registered name first. If none is registered, it instantiates
        // the prefab under the registered main panel. If the result is still null, Push returns at
        // its null check and nothing opens.
        GameObject currentGameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("ChangeUserName");
        if (currentGameObject == null) {
            Debug.Log("Find null");
            currentGameObject = NGUITools.AddChild(
                GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel"),
                (GameObject)Resources.Load("Prefabs/ChangeUserName/ChangeUserName"));
            if (currentGameObject == null) {
                Debug.Log("ChangeUserName Prefab is null");
            }
        }

        Push(currentGameObject, "修改昵称");
    }

    public void GameSetting()
    {
        Debug.Log("GameSetting");
        // Same lookup-or-instantiate pattern as ChangeUserName, using the GameSetting prefab.
        GameObject currentGameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("GameSetting");
        if (currentGameObject == null) {
            Debug.Log("Find null");
            currentGameObject = NGUITools.AddChild(
                GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel"),
                (GameObject)Resources.Load("Prefabs/GameSetting/GameSetting"));
            if (currentGameObject == null) {
                Debug.Log("GameSetting Prefab is null");
            }
        }

        Push(currentGameObject, "系统设置");
    }

    public void CharactersBookMark()
    {
        // The bookmark panel is a serialized reference, so no lookup is needed before the push.
        Push(characterBookMark.gameObject, "神仙图鉴");
    }

    private void ShowBattleResult()
    {
        // The title is set directly because this screen is not pushed onto the stack.
        menuNav.Title = "战斗统计";
        Debug.Log("ShowBattleResult");
        GameObject currentGameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("ShowBattleResult");
        if (currentGameObject == null) {
            Debug.Log("Find null");
            currentGameObject = NGUITools.AddChild(
                GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel"),
                (GameObject)Resources.Load("Prefabs/BattleResult/BattleResult"));
            if (currentGameObject == null) {
                Debug.Log("BattleResult Prefab is null");
            }
        }

        // The result panel is filled through BattleResultTool.SetBattleValue rather than through
        // Push, so mStack and the nav back state stay as they were.
        currentGameObject.GetComponent<BattleResultTool>().SetBattleValue();
    }

    private void BagBoxFull()
    {
        Debug.Log("BagBoxFull");
        // Opens the bag-full screen, found by registration or instantiated from its prefab, on top
        // of the current panel.
        GameObject currentGameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("BagBox_Full");
        if (currentGameObject == null) {
            Debug.Log("Find null");
            currentGameObject = NGUITools.AddChild(
                GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel"),
                (GameObject)Resources.Load("Prefabs/BattleResult/BagBox"));
            if (currentGameObject == null) {
                Debug.Log("BagBoxFull Prefab is null");
            }
        }

        Push(currentGameObject, "背包已满");
    }

    // 切换背包内容为背包容量扩充按钮
    public void ShowBagExpandConfirm() {
        // Adds the confirm component to the shared host and pushes it. BagBoxFullToLarger also
        // comes here.
        TempPushGameObject.AddComponent<UIConfirm>();
        Push(TempPushGameObject, "背包扩充");
    }

    // 切换背包内容好友好友容量扩充按钮
    public void FriendsExpand() {
        // Same shared-host pattern, used for expanding friend capacity.
        TempPushGameObject.AddComponent<FriendsExpandScript>();
        Push(TempPushGameObject, "好友扩充");
    }

    public void TeamExpand() {
        // Same shared-host pattern, used for expanding team capacity.
        TempPushGameObject.AddComponent<TeamExpandScript>();
        Push(TempPushGameObject, "队伍扩充");
    }
    #endregion

    #region --------private var--------

    /// <summary>
    /// The three bag-full options go to the expand confirmation, the composite bag and the sell
    /// bag.
    /// </summary>
    public void BagBoxFullToLarger()
    {
        //请求扩充背包，扣仙石
        ShowBagExpandConfirm();
    }

    public void BagBoxFullToStronger()
    {
        Composite();
    }

    public void BagBoxFullToSell()
    {
        Sell();
    }

    // 进入ui_bag时所做的处理函数
    public void UIBagOnPush() {
    }

    // 将从ui_bag进行返回时所做的处理函数
    public void UIBagOnPop() {
        // Clears what was picked in the mode being left, so the next time the bag opens it starts
        // without leftover materials or sell picks. Other bag types keep their state.
        if (uiBag.BagType == BagType.Composite) {
            compositePanel.materialPanel.ClearAllMaterials();
        }
        else if (uiBag.BagType == BagType.Sell) {
            uiBag.ResetSell();
        }
    }
    public void Formation()
    {
        // Pushes the formation panel's parent object rather than the panel's own GameObject.
        Push(formationPanel.m_parent_gameobject, "编队");
    }

    public void Composite()
    {
        // Clears both material and sell selections before the mode changes, so the composite bag
        // opens empty.
        compositePanel.materialPanel.ClearAllMaterials();

        uiBag.ClearSellSelectIndex();

		uiBag.BagType = BagType.Composite;
        Push(uiBag.gameObject, "背包");
    }

    public void Reincarnation()
    {
        // Unlike Composite and Sell, this clears no earlier selections.
        uiBag.BagType = BagType.Reincarnation;
        Push(uiBag.gameObject, "背包");
    }

    public void Sell()
    {
        // Clears sell selections and composite materials before switching the bag to Sell mode.
        uiBag.ResetSell();
        compositePanel.materialPanel.ClearAllMaterials();
        uiBag.BagType = BagType.Sell;
        Push(uiBag.gameObject, "背包");
    }

    //转向商城界面
    public void ShowProducts()
    {
        ShangCheng.LoadInMainMenu();
    }
    #endregion

    #region Mirage Server Request

    public void StartBagExpand()
    {
        // Started by name, so the string must match StartBagExpandRequest exactly. The
        // BagExpandResponse branch of RequestDidFinish updates gold and bag size.
        StartCoroutine("StartBagExpandRequest");
    }

    public void StartAidReq()
    {
        // The AidResponse branch of RequestDidFinish pushes the aid panel once the table update
        // succeeds.
        StartCoroutine("StartAidRequest");
    }

    IEnumerator StartBagExpandRequest()
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser != null) {
            BagExpandRequest request = BagExpandRequest.Request(loginUser);
            return client.SendRequest(request, this);
        }
        return null;
    }

	/// <summary>
	/// Returns the aid table's update enumerator with this object as delegate; it returns null when
	/// there is no logged-in user.
	/// </summary>
	IEnumerator StartAidRequest()
	{
        LoginUser user = LoginUser.Instance;
        if (user != null)
        {
            return LoginUser.Instance.AidTable.Update(this);
        }
        return null;
	}

    //普通求仙
    public void LotteryNormal()
    {
        LoginUser loginUser = LoginUser.Instance;

        // A count of zero or less shows the shortfall notice with no follow-up action. Otherwise
        // the number of draws offered is capped at 10.
        var lotteryCount = loginUser.GetLotteryCount(LotteryType.AidPoint);

        if (lotteryCount <= 0) {
            // 弹出不能出仙提示窗口
            HWNoticeWindowTool.ShowNotice("求仙提示",
                                          "     您的[83FF4E]友情点[-]目前为[f90202]" + loginUser.AidPoint + "[-],不够进行求仙啦。\n\n    " +
                                                       "每[f90202]200[-][83FF4E]友情点[-]可以进行[f90202]1[-]次求仙，[83FF4E]友情点[-]最大可积攒至[f90202]10000[-]点。\n\n     " +
                                                       "当[83FF4E]友情点[-]不足时，您可以通过修行，协助其他玩家来快速获得[83FF4E]友情点[-]。\n",
                                          "确定",null);
        } else {
            // 弹出选择求仙方式窗口
            LotteryTempNum = lotteryCount > 10 ? 10 : lotteryCount;
            // With more than one draw available, the buttons are an N-draw and a single draw, with
            // N shown in the first button's label; 37 available gives a 10-draw button. With
            // exactly one, the buttons are draw and cancel, and cancel is Pop.
            if (LotteryTempNum > 1) {
                HWNoticeWindowTool.PushNoticeTwoButton_OnlyMainMenuUse("友情点求仙",
                                                                       "     您目前拥有[f90202]" + loginUser.AidPoint + "[-][83FF4E]友情点[-]，每[f90202]200[-][83FF4E]友情点[-]" +
                                                                       "可以进行[f90202]1[-]次求仙，可以进行[f90202]" + lotteryCount + "[-]次求仙。\n\n" +
                                                                       "     请选择[79EA00]求仙方式[-]或者[FFFFFFBB]返回。\n",
                                                                       "[79EA00]" + LotteryTempNum + "连求", "1求",
                                                                       StartLotteryNormal__N,
                                                                       StartLotteryNormal__1);
            } else {
                HWNoticeWindowTool.PushNoticeTwoButton_OnlyMainMenuUse("友情点求仙",
                                                                       "     您目前拥有[f90202]" + loginUser.AidPoint + "[-][83FF4E]友情点[-]，每[f90202]200[-][83FF4E]友情点[-]" +
                                                                       "可以进行[f90202]1[-]次求仙，可以进行[f90202]" + lotteryCount + "[-]次求仙。\n\n" +
                                                                       "     是否进行求仙？\n",
                                                                       "求仙", "取消",
                                                                       StartLotteryNormal__1,
                                                                       Pop);
            }
        }
    }


    /// <summary>
    /// The N-draw path keeps the count LotteryNormal stored; the single-draw path overwrites it
    /// with 1 first.
    /// </summary>
    private void StartLotteryNormal__N()
    {
        StartCoroutine("StartLotteryNormal");
    }

    private void StartLotteryNormal__1()
    {
        LotteryTempNum = 1;
        StartCoroutine("StartLotteryNormal");
    }

    // 仙石求仙
    public void LotteryAdvance()
    {
        LoginUser loginUser = LoginUser.Instance;
        int lotteryCount = loginUser.GetLotteryCount(LotteryType.Gold);
        // Same structure as LotteryNormal but counts gold. When gold runs out, the first button
        // opens the shop.
        if (lotteryCount <= 0) {
            // 弹出不能出仙提示窗口
            HWNoticeWindowTool.ShowNoticeTwoButton("求仙提示",
                                          "     您的[79EA00]仙石[-]目前为[f90202]" + loginUser.Gold + "[-],不够进行求仙啦。\n\n     " +
                                                       "每[f90202]5[-][79EA00]仙石[-]可以进行[f90202]1[-]次求仙。\n\n     " +
                                                       "由于[79EA00]仙石[-]蕴涵能量之大，极有可能求出[79EA00]极品神仙[-]哦。\n\n     " +
                                                       "[79EA00]仙石[-]可以通过活动和[79EA00]仙石商城[-]等多种渠道获取，快去获取吧～",
                                          "前往商城", "返回",
                                          ShowProducts, null); //后两个参数为null时，Pop方法起到和返回键相同的作用。
        } else {

            //弹出选择求仙方式窗口
            LotteryTempNum = lotteryCount > 10 ? 10 : lotteryCount;
            // Same cap-of-10 rule as LotteryNormal for the N-draw versus single-draw choice.
            if (LotteryTempNum > 1) {
                HWNoticeWindowTool.PushNoticeTwoButton_OnlyMainMenuUse("仙石求仙",
                                                          "     您目前拥有[f90202]" + loginUser.Gold + "[-][79EA00]仙石[-]，每[f90202]5[-][79EA00]仙石[-]" +
                                                                       "可以进行[f90202]1[-]次求仙，可以进行[f90202]" + lotteryCount + "[-]次求仙。\n\n" +
                                                                       "     [79EA00]仙石求仙[f90202]10[-]连求[-]，将额外赠送[f90202]1[-]个。\n\n" +
                                                                       "     [79EA00]仙石求仙[f90202]10[-]连求[-]有一定几率求出[FF0000]超[-][79EA00]极品神仙[-]。\n\n" +
                                                                       "     请选择[79EA00]求仙方式[-]或者[FFFFFFBB]返回。\n",
                                          "[79EA00]" + LotteryTempNum + "连求", "1求",
                                                       StartLotteryAdvance__N,
                                                       StartLotteryAdvance__1);
            } else {
                HWNoticeWindowTool.PushNoticeTwoButton_OnlyMainMenuUse("仙石求仙",
                                                                       "     您目前拥有[f90202]" + loginUser.Gold + "[-][79EA00]仙石[-]，每[f90202]5[-][79EA00]仙石[-]" +
                                                                       "可以进行[f90202]1[-]次求仙，可以进行[f90202]" + lotteryCount + "[-]次求仙。\n\n" +
                                                                       "     是否进行求仙？\n",
                                                                       "求仙", "取消",
                                                                       StartLotteryAdvance__1,
                                                                       Pop);
            }
        }

        // Runs after whichever window opened. During the guide the shelter is hidden, and if the
        // current step is the lottery step the guide advances and the shelter for the next step is
        // shown.
        if (!HWBeginnerGuide.IsGuideEnd()) {
            UIShelterTools.hideShelter();

            if (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnLottery_QiuXian) {
                HWBeginnerGuide.Next();
                UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
            }
        }
    }

    /// <summary>
    /// Both gold draw handlers also hide the guide's shelter and arrow while the guide is running.
    /// </summary>
    private void StartLotteryAdvance__N()
    {
        StartCoroutine("StartLotteryAdvance");
        if (!HWBeginnerGuide.IsGuideEnd()) {
            UIShelterTools.hideShelter();
            UIShelterTools.hideArrow();
        }
    }

    private void StartLotteryAdvance__1()
    {
        LotteryTempNum = 1;
        StartCoroutine("StartLotteryAdvance");
        if (!HWBeginnerGuide.IsGuideEnd()) {
            UIShelterTools.hideShelter();
            UIShelterTools.hideArrow();
        }
    }


    /// <summary>
    /// With no yield, LotteryTempNum is read as soon as the coroutine starts, so the request
    /// carries the value set by LotteryNormal or by StartLotteryNormal__1.
    /// </summary>
    IEnumerator StartLotteryNormal()
    {
        Debug.Log("StartLotteryNormal");
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser != null) {
            // The paid and free draws send the same request. They differ only in LotteryType and
            // the balance sent with it.
            LotteryRequest request = LotteryRequest.Request(loginUser, LotteryType.AidPoint, loginUser.AidPoint, LotteryTempNum);
            return client.SendRequest(request, this);
        }
        return null;
    }

    /// <summary>
    /// Sends Gold as the balance. RequestDidFinish tells the two kinds apart by the request's
    /// LotteryType and copies PointBalance back into Gold.
    /// </summary>
    IEnumerator StartLotteryAdvance()
    {
        Debug.Log("StartLotteryAdvance");
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser != null) {
            LotteryRequest request = LotteryRequest.Request(loginUser, LotteryType.Gold, loginUser.Gold, LotteryTempNum);
            return client.SendRequest(request, this);
        }
        return null;
    }

    /// <summary>
    /// The FriendsResponse branch of RequestDidFinish pushes friendsPanel when this update
    /// succeeds.
    /// </summary>
    IEnumerator StartUpdateFriendsTable()
    {
        LoginUser loginUser = LoginUser.Instance;
        return loginUser.FriendsTable.Update(DateTime.Now, this);
    }

    /// <summary>
    /// The MessageResponse branch of RequestDidFinish pushes messagePanel when this update
    /// succeeds.
    /// </summary>
    IEnumerator StartUpdateMessageTable()
    {
        LoginUser loginUser = LoginUser.Instance;
        return loginUser.MessageTable.Update(DateTime.Now, this);
    }


    /// <summary>
    /// isSendMail is set before either path, so the panel sees it whether it is pushed now or after
    /// the expired table is refreshed. SendMail follows the same flow with the flag set to true.
    /// </summary>
    public void ListMyFriend()
    {
        LoginUser loginUser = LoginUser.Instance;
        friendsPanel.isSendMail = false;
        if (loginUser.FriendsTable.Expired) {
            StartCoroutine("StartUpdateFriendsTable");
        } else {
            Push(friendsPanel.gameObject, String.Empty);
        }
    }

    public void SearchFriend()
    {
        Debug.Log("SearchFriend");
        Push(searchPanel.gameObject, String.Empty);
    }

    public void ListFriendRequest()
    {
        Debug.Log("ListFriendRequest");
        LoginUser loginUser = LoginUser.Instance;
        // An expired message table is fetched first, and the panel is pushed from
        // RequestDidFinish.
        if (loginUser.MessageTable.Expired) {
            StartCoroutine("StartUpdateMessageTable");
        } else {
            Push(messagePanel.gameObject, String.Empty);
        }
    }

    public void SendMail()
    {
        LoginUser loginUser = LoginUser.Instance;
        friendsPanel.isSendMail = true;
        if (loginUser.FriendsTable.Expired) {
            StartCoroutine("StartUpdateFriendsTable");
        } else {
            Push(friendsPanel.gameObject, String.Empty);
        }
    }

    public void SendGift()
    {
        // Adds the send-gift script to the shared host and pushes it.
        TempPushGameObject.AddComponent<SendGift>();
        Push(TempPushGameObject, "好礼相送");
    }

    public void ShareGift() {

        LoginUser loginUser = LoginUser.Instance;
        string inviteCode = loginUser.InviteCode;        

        string inviteString = loginUser.InviteText;

        // The share button runs StartShareGiftRequest and cancel runs Pop.
        HWNoticeWindowTool.PushNoticeTwoButton_OnlyMainMenuUse("您的邀请码：[f90202]" + inviteCode + "[-]", inviteString, "分享", "取消",
                                                               StartShareGiftRequest, Pop, "分享有好礼");
    }

    private void StartShareGiftRequest() {
        // A BindType of None is treated as not bound, so sharing is refused and the player is told
        // how to bind an account.
        if (LoginUser.Instance.BindType == UserBindType.None) {
            // 提示用户绑定平台微博
            HWNoticeWindowTool.ShowNotice("分享提示",
                                          "     您还没有[79EA00]绑定微博帐号[-]。\n\n" +
                                          "     您可以在[79EA00]其他[-]里面选择[79EA00]绑定微博[-]进行绑定，绑定之后就可以进行[79EA00]分享[-]了。\n",
                                          "好",null);
        } else {
            // Posts the share text together with the image file name. The button on the success
            // notice calls Pop.
            WeiBoShare.PostImageAndText(LoginUser.Instance.InviteWeiboShareText, "weiboShare.png");
            HWNoticeWindowTool.ShowNotice("分享成功",
                                          "恭喜您分享成功,您也可以直接将您的邀请码告诉您的好友，让他们快速进入游戏。",
                                           "确定",
                                           Pop);
        }
    }



    public void SendGiftButNoFriend()
    {
        // Shows a two-button prompt when there are no friends: the first button opens search and
        // the second returns to the friends root menu.
        HWNoticeWindowTool.ShowNoticeTwoButton("提醒",
                                          "您目前没有好友， \n拥有好友有好多好多好多好处，\n需要去添加好友吗",
                                          "好的", "不需要",
                                           GotoAddFriend,
                                           Back);
    }

    private void GotoAddFriend() {
        // Both prompt callbacks turn the bottom bar back on before they navigate.
        bottomPanel.disableItems(false);
        SearchFriend();
    }

    private void Back() {
        bottomPanel.disableItems(false);
        SelectHaoyou();
    }

    #endregion

    #region Others

    // 从Formation选择怪物
    public void SelectMember(Monster monster, int teamIndex, int selectIndex)
    {

        // Records which formation slot and monster are being replaced before the bag opens in
        // Formation mode.
        uiBag.SetSelectIndexAndMonsterInFormation(monster, teamIndex, selectIndex);
        uiBag.BagType = BagType.Formation;
        Push(uiBag.gameObject, String.Empty);
    }

    public void SelectReincarnationTarget(Monster monster)
    {
        Debug.Log("SelectReincarnationTarget monster = " + monster);
        // The target is set before Push, so the panel's OnPush, called from PushAnimaition,
        // already sees it.
        reincarnationPanel.TargetMonster = monster;
        Push(reincarnationPanel.gameObject, String.Empty);
    }

    public void SelectCompositeTarget(Monster monster)
    {
        // The material check runs against the new target before the panel is pushed.
        compositePanel.CurMonster = monster;
        compositePanel.materialPanel.CheckMaterial();
        Push(compositePanel.gameObject, String.Empty);
    }

    public void ShowPrefight(Monster aidMonster)
    {
        Push(prefightPanel.m_parent_gameobject, String.Empty);
    }

    public void ShowDetail(Monster monster)
    {
        // Does nothing for a null monster or while the guide is unfinished. Otherwise it opens the
        // detail panel with the black-shadow transition instead of the slide.
        if (monster == null || !HWBeginnerGuide.IsGuideEnd()) {
            return;
        }

        UIDetail uidetai = detailPanel.GetComponent<UIDetail>();
        uidetai.CurMonster = monster;
        

        PushOnBlackShadow(detailPanel.gameObject, String.Empty);
    }

    public void ShowBrief(Monster monster, int selectIndex, UIBrief.BriefType briefType)
    {
        // Type, monster and slot are set before the push, and the monster's class name becomes the
        // nav title.
        briefPanel.briefType = briefType;

        briefPanel.CurMonster = monster;
        briefPanel.selectIndex = selectIndex;
        
        Push(briefPanel.gameObject, monster.MonsterClass.ClassName);
    }

    public void ShowMails()
    {
        Push(messagePanel.gameObject, String.Empty);
    }

    public void ShowMsg(MailItem mailItem)
    {
        // The sender's user name becomes the nav title for the message.
        msgPanel.MailItem = mailItem;
        Push(msgPanel.gameObject, mailItem.User.UserName);
    }

    public void ShowSendPanel(User friendUser) {
        replyPanel.FriendUser = friendUser;
        Push(replyPanel.gameObject, "邮件");
    }

    public void ShowAdvicePanel() {
        // Builds a User with a fixed id and name and opens the reply panel addressed to it.
        User user = new User();
        user.UserId = 999999999;
        user.UserName = "开心西游运营";
        ShowSendPanel(user);
    }

    public void ShowFriendBriefPanel(UserItem userItem)
    {
        friendBriefPanel.UserItem = userItem;
        Push(friendBriefPanel.gameObject, "我的好友");
    }

    public void ShowReplyPanel(MailItem mailItem)
    {
        replyPanel.MailItem = mailItem;
        Push(replyPanel.gameObject, "回复");
    }

    /// <summary>
    /// ui/bag with blackshadow bg
    /// </summary>
    public void ShowUIBag() {
        // Keeps whatever BagType the bag already has. ShowBag forces Bag mode.
        Push(uiBag.gameObject, String.Empty);
    }

    /// <summary>
    /// mainmenu/uibag
    /// </summary>
    public void ShowBag()
    {
        Debug.Log(">>>");
        uiBag.BagType = BagType.Bag;
        Debug.Log("ShowBag");
        Push(uiBag.gameObject, String.Empty);
    }

    //进入超级强化界面
    public void ShowSuperComposite(Monster monster, Monster[] materialsMonster)
    {
        Debug.Log("ShowSuperComposite");
        // Materials and target are assigned before the push so the panel has them when it shows.
        superComposite.MaterialsMonster = materialsMonster;
        superComposite.TargetMonster = monster;
        Push(superComposite.gameObject, String.Empty);
    }

    private void RePositionZhanchangMenu() {
        // Moves each menu item along its local x axis by minus its current local x.
        UIMenuTableItem[] children = rootMenu.GetComponentsInChildren<UIMenuTableItem>();
        foreach (UIMenuTableItem child in children) {
            child.transform.Translate(new Vector3(-child.transform.localPosition.x, 0, 0));
        }
    }

    /// <summary>
    /// Caches the title and type, sets the nav to root state with no back flag, and slides out any
    /// panel on top before UIRootMenuAnimation rebuilds the stack. With an empty stack the rebuild
    /// runs at once.
    /// </summary>
    private void ShowRootMenuWithMenuType(string title, UIRootMenu.UIMenuTpye menuType) {
        m_RootMenuTitle = title;
        m_RootMenuType = menuType;

        menuNav.Title = m_RootMenuTitle;
        rootMenu.name = m_RootMenuTitle;
        menuNav.NavChange(true, false);

        if (mStack.Count > 0) {
            GameObject lastChild = mStack[mStack.Count - 1];
            lastChild.SetActiveRecursively(true);
            HWAnimationTools.MoveSpeedUp(lastChild, new Vector3(640, lastChild.transform.localPosition.y, 0), AnimationPopOutDuration, UIRootMenuAnimation);
            HWAnimationTools.UIPanelAlphaChange(lastChild.gameObject, 1f, 0.1f, AnimationPopOutDuration);
        } else {
            UIRootMenuAnimation();
        }
    }

    private void UIRootMenuAnimation() {
        // Every stacked panel gets OnPop, is deactivated and announced, and the stack is then
        // emptied. OnPop handlers must not change mStack here, because the stack is being walked
        // with foreach. rootMenu then becomes the only entry, with the cached type, and slides in
        // from x=640.
        foreach (GameObject go in mStack) {
            NavCallBack lastNavCallBack = go.GetComponent<NavCallBack>();
            if (null != lastNavCallBack) {
                lastNavCallBack.OnPop(this);
            }
            go.SetActiveRecursively(false);
            HWNoticeCenter.SharedInstance.PostNotice("OnPop", go);
        }
        mStack.Clear();

        LotteryTextGameObject.transform.parent = this.transform;
        LotteryTextGameObject.SetActiveRecursively(false);

        mStack.Add(rootMenu.gameObject);
        rootMenu.MenuType = m_RootMenuType;
        rootMenu.gameObject.SetActiveRecursively(true);
        float height = rootMenu.transform.localPosition.y;
        rootMenu.transform.localPosition = new Vector3(640, height, 0);
        HWAnimationTools.MoveSpeedDown(rootMenu.gameObject, new Vector3(0, height, 0), AnimationPushInDuration);
        HWAnimationTools.UIPanelAlphaChange(rootMenu.gameObject, 0.1f, 1f, AnimationPushInDuration);
    }

    public void SelectZhanchang() {
        //新的一天添加相应服务器发放
        NewDay();

        LoginUser loginUser = LoginUser.Instance;
		// The check is strict: 51 items in a 50-slot bag opens the bag-full screen instead, while
		// exactly 50 goes on. The stored flag records that the stage menu was the destination.
		if (loginUser.Bag.Count > loginUser.BagSize)
		{   
            // 记录是否是背包已满后主界面进入战场
			HWPassValue.SetKeyAndBool("bag_box_full_isFrom", true);
			BagBoxFull();
			return;
		}

        // 在此处修改Menu的Title
        string title = null; ;
        // Other ActivityType values leave title null.
        switch (rootMenu.ActivityType) {
        case StageType.Normal:
			title = "普通战场";
            break;
        case StageType.Activity:
            title = "活动战场";
            break;
        case StageType.Advance:
            title = "高级战场";
            break;
        default:
            break;
        }

        ShowRootMenuWithMenuType(title, UIRootMenu.UIMenuTpye.Zhanchang);
    }

    // 从MainMenu进入皮下，从aidpanel返回的时候，都使用本函数重新定位aidpanel里的内容
    public void SelectSubStage() {
        // Reads the selection that the caller stored under selectStage as a Substage. It records
        // the id and name for the prefight panel and the battle, then opens the aid panel, first
        // fetching the aid table through StartAidReq if it has expired.
        LoginUser loginUser = LoginUser.Instance;
        Substage stage = (Substage)HWPassValue.GetValueWithKey("selectStage", false);
        substageId = stage.StageId;
        // 保存所选皮下ID到Login中
        prefightPanel.subStageNameLabel.text = stage.ClassName + " ~";
        HWPassValue.SetKeyAndValue("battle_substage_name", stage.ClassName + " ~");
        if (loginUser.AidTable.Expired) {
            StartAidReq();
        }
        else {
            loginUser.AidTable.RefreshStranger();
            Push(aidPanel.gameObject, String.Empty);
        }
    }

	public void SelectStage()
    {
        // The same selectStage key is read here as a StageCatalog, so callers must store the right
        // type for each method.
        StageCatalog stageCatalog = (StageCatalog)HWPassValue.GetValueWithKey("selectStage", false);
        stageId = stageCatalog.StageId;
        prefightPanel.stageNameLabel.text = "~ " + stageCatalog.ClassName;
        HWPassValue.SetKeyAndValue("battle_stage_name", "~ " + stageCatalog.ClassName);
        string title = stageCatalog.ClassName;
        // Cuts the title just after its first space and keeps the space, so "Abc Def" becomes "Abc
        // "; a name with no space stays whole.
        for (int i = 0, length = title.Length; i < length; i++) {
            var c = title[i];
            if (c == ' ') {
                title = title.Substring(0, i + 1);
                break;
            }
        }
        // The sub-stage list is filled after Push has started the slide-in.
        Push(subStage.gameObject, title);
        subStage.ShowSubStageList(stageCatalog);
    }

    public void SelectShenxian()
    {
        //新的一天添加相应服务器发放
        NewDay();

        // Every root-menu selector calls NewDay first, so the new-day notice can appear from any
        // tab.
        ShowRootMenuWithMenuType("神仙", UIRootMenu.UIMenuTpye.ShenXian);
    }

    public void SelectQiuxian()
    {
        //新的一天添加相应服务器发放
        NewDay();

        LoginUser loginUser = LoginUser.Instance;
		// Same strict overflow check as SelectZhanchang; the flag is stored as false to record
		// that the lottery menu was the destination.
		if (loginUser.Bag.Count > loginUser.BagSize)
		{
            //记录是否是背包已满后主界面进入求仙
			HWPassValue.SetKeyAndBool("bag_box_full_isFrom", false);

			BagBoxFull();
			return;
		}
        ShowRootMenuWithMenuType("求仙", UIRootMenu.UIMenuTpye.QiuXian);
    }

    public void SelectShangcheng()
    {
        //新的一天添加相应服务器发放
        NewDay();

        // Opens the shop root menu after the new-day check.
        ShowRootMenuWithMenuType("商城", UIRootMenu.UIMenuTpye.ShangCheng);
    }

    public void SelectHaoyou()
    {
        //新的一天添加相应服务器发放
        NewDay();

        // Opens the friends root menu after the new-day check. Back also returns here.
        ShowRootMenuWithMenuType("好友", UIRootMenu.UIMenuTpye.HaoYou);
    }

    public void SelectQita()
    {
        //新的一天添加相应服务器发放
        NewDay();

        // Opens the misc root menu after the new-day check.
        ShowRootMenuWithMenuType("其他", UIRootMenu.UIMenuTpye.QiTa);
    }

    public static void ClearWeiboScript()
    {
        // 清除微博绑定脚本
        GameObject go = SelriRexCamera.GetUIMainCamera().gameObject;

        // Destroy takes effect at the end of the frame, so for the rest of this frame GetComponent
        // can still find the old component beside the new one added by BindSinaweibo or
        // BindTCWeibo.
        var weiboRegister = go.GetComponent<WeiboRegister>();
        var weiboBind = go.GetComponent<WeiboBind>();
        if (weiboRegister != null) {
            Destroy(weiboRegister);
        }
        if (weiboBind != null) {
            Destroy(weiboBind);
        }
    }
    public void BindSinaweibo()
    {
        // 清除微博绑定脚本
        ClearWeiboScript();

        // A fresh WeiboBind is attached to the UI camera with the bind type and tip set before the
        // native login starts.
        WeiboBind weiboBind = SelriRexCamera.GetUIMainCamera().gameObject.AddComponent<WeiboBind>();
        weiboBind.bindType = UserBindType.SinaWeibo;

        // 传入登陆可能出现的常见错误提示框

        weiboBind.generalTip = generalTip;

        // 新浪微博登陆
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            // The Android login is started by calling a method on the current Unity player
            // activity. The using blocks release both JNI references once the call returns.
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("sinaweiboLogIn");
            }
        }
    }

    public void BindTCWeibo()
    {
        // 清除微博绑定脚本
        ClearWeiboScript();

        // Same flow as BindSinaweibo, but with the Tencent bind type and activity method.
        WeiboBind weiboBind = SelriRexCamera.GetUIMainCamera().gameObject.AddComponent<WeiboBind>();
        weiboBind.bindType = UserBindType.TencentWeibo;

        // 传入登陆可能出现的常见错误提示框
        weiboBind.generalTip = generalTip;

        // 腾讯微博登陆
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("tcWeiboLogIn");
            }
        }
    }

    /// <summary>
    /// Stores the continueGame marker before loading the Register scene.
    /// </summary>
    public void ChangeUserWithWeibo()
    {
        // 将code登陆标示置位
        HWPassValue.SetKeyAndValue("continueGame", "continueGame");
        Application.LoadLevel("Register");
    }

    public void BanQuan_ZhiXie()
    {
        // Pushes a static notice window with only a confirm button and no callback.
        HWNoticeWindowTool.PushNotice_OnlyMainMenuUse("版权/致谢", 
                                                      "开心西游\n\n版本：1.2.0\n\n开发商：Lorralix\n\n版权所有©2013 Lorralix"
                                                      + "\n\n官网地址\nkxxy.example"
                                                      + "\n\n联系邮箱\nsupport@kxxy.example", "确定", null);
    }

    public void ZhiZuoRenYuan()
    {   
        HWNoticeWindowTool.PushNotice_OnlyMainMenuUse("制作人员", "制作人：Mika\n\n设计：Tomas\n\n程序：Tomas、Lina、"
                                                      + "\n          Ravi\n\n美术：Oskar、Petra、Jonah\n\n策划：Greta、Hugo"
                                                      + "\n\n音效：Tomas\n\n动画：Oskar\n\n测试：Greta、Hugo", "确定", null);
    }

    // 进入官方论坛
    public void OpenForum()
    {
        // Opens the forum URL taken from the global config in the system browser.
        Application.OpenURL(Config.GlobalConfig.ForumUrl);
    }

    // 进入游戏指南系列界面
    public void LoadGameGuide()
    {
        Debug.Log("LoadGameGuide");
        // Same lookup-or-instantiate pattern as ChangeUserName, using the game guide prefab.
        GameObject currentGameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("Game_Guide");
        if (currentGameObject == null) {
            Debug.Log("Find null");
            currentGameObject = NGUITools.AddChild(
                GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel"),
				(GameObject)Resources.Load("Prefabs/GameGuide/GameGuidePanelPrefab"));
            if (currentGameObject == null) {
                Debug.Log("GameGuidePanel Prefab is null");
            }
        }

        Push(currentGameObject, "游戏指南");
    }

    // MARK:暂时交由点击其按钮统一处理

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        // Receives every reply sent with this object as delegate, after the base handling.
        // Branches are chosen by response type, except the team branch, which tests the request
        // type. Failures do nothing, except that a failed friends or sell reply logs an error, a
        // failed gift receive reshows the gift notice, and a failed team update reopens Formation.
        base.RequestDidFinish(client, request, response);
        LoginUser loginUser = LoginUser.Instance;
        if (response is BagExpandResponse) {
            if (response.RetCode == RetCode.Success) {
                BagExpandResponse bagExpandResponse = (BagExpandResponse)response;

                loginUser.Gold = bagExpandResponse.GoldBalance;
                loginUser.Bag.Size = bagExpandResponse.NewBagSize;
            }
        }

        else if (response is LotteryResponse) {
            if (response.RetCode == RetCode.Success) {
                // The LotteryType of the request, not of the response, decides which balance
                // PointBalance updates and which panel type and title are used.
                var request_ = request as LotteryRequest;
                LotteryResponse lotteryResponse = response as LotteryResponse;

                // 获取到仙物之后将相应的数量设置，界面返回的时候进行更新显示

                LotteryTempNum = lotteryResponse.RetMonsterCount;
                // The requested draw count is replaced by the count the server returned, and the
                // lottery panel shows these monsters.
                lotteryPanel.RetMonster = lotteryResponse.RetMonsters;
                MainMenuGlobleValues.SharedInstance.QiuXianType = QiuXianTpye.QiuXian;

                switch (request_.LotteryType) {
                case LotteryType.AidPoint:
                    lotteryPanel.type = UILottery.LotteryType.Normal;
                    loginUser.AidPoint = lotteryResponse.PointBalance;
                    // The bottom bar is disabled before the black-shadow push of the results
                    // panel.
                    bottomPanel.disableItems(true);   //Push，防止快速多次点击而Push不会执行Pop等操作
                    PushOnBlackShadow(lotteryPanel.gameObject, "友情点求仙");
                    break;
                case LotteryType.Gold:
                    lotteryPanel.type = UILottery.LotteryType.Advance;
                    loginUser.Gold = lotteryResponse.PointBalance;
                    bottomPanel.disableItems(true);   //Push，防止快速多次点击而Push不会执行Pop等操作
                    PushOnBlackShadow(lotteryPanel.gameObject, "仙石求仙");
                    break;
                }

            }
        } else if (response is AidResponse) {
            // On success, refreshes the stranger list, repositions the aid panel and pushes it.
            Debug.Log("AidResponse RetCode = " + response.RetCode);
            if (response.RetCode == RetCode.Success) {
                loginUser.AidTable.RefreshStranger();
                aidPanel.RePostion();
                Push(aidPanel.gameObject, String.Empty);
            }
        }

        else if (response is MessageResponse) {
            if (response.RetCode == RetCode.Success) {
                Push(messagePanel.gameObject, String.Empty);
            }
        }

        else if (response is FriendsResponse) {
            if (response.RetCode == RetCode.Success) {
                Push(friendsPanel.gameObject, String.Empty);
            } else {
                Debug.LogError("FriendsResponse RetCode = " + response.RetCode);
            }
        }

        else if (response is GiftRecvResponse) {
            if (response.RetCode == RetCode.Success) {
                GiftRecvResponse gift = (GiftRecvResponse)response;
                // A received gift reuses the lottery panel to show one monster. QiuXianType marks
                // it as a gift, and it is opened with the normal slide Push.
                lotteryPanel.RetMonster = new Monster[] { gift.Monster };
                LotteryTempNum = 1;

                MainMenuGlobleValues.SharedInstance.QiuXianType = QiuXianTpye.ReceiveGift;

                Push(lotteryPanel.gameObject, "收礼");
            } else {
                Debug.Log("收礼Response Failed!!!");
                Affiche_ReceiveGift();
            }
        }

        else if (request is TeamUpdateRequest) {
            // A successful team update needs no action; a failure reopens the formation panel.
            if (response.RetCode == RetCode.Success) {

            } else {
                Formation();
            }
        }

        // ItemController中的卖出按钮功能实现
        else if (response is MonsterSellResponse) {
            if (response.RetCode == RetCode.Success) {
                MonsterSellResponse r = (MonsterSellResponse)response;
                Bag bag = loginUser.Bag;
                // Removes the sold monsters locally, takes the new coin balance from the reply,
                // and reloads the bag list.
                bag.RemoveMonsters(r.MonstersId);
                loginUser.Coin = r.CoinBalance;
                uiBag.ResetSellAndLoadHead();      //将列表数据重新更新
            } else {
                Debug.LogError("MonsterRebornResponse RetCode = " + response.RetCode);
            }
        }
    }

    //MARK:以下不需要服务器请求
    // 刷新编队文件
    public void TeamPush()
    {
        LoginUser.Instance.Team.OnPush();
    }

    public void TeamUpdate()
    {
        // A team update is only sent when the team has changed, and with this object as delegate,
        // so a failure reopens Formation.
        if (LoginUser.Instance.Team.TeamHasChange) {
            StartCoroutine(UpdateTeam(true));
        }
    }

    public void UIPrefightTeamOnPush()
    {
        // Saves the current team index when the prefight screen opens, so UIPrefightTeamUpdate can
        // compare it when that screen closes.
        m_prefight_teamIndex_OnPush = LoginUser.Instance.Team.CurTeamIndex;
    }

    public void UIPrefightTeamUpdate()
    {
        // Sends the update only if the selected team index changed while prefight was open, and
        // passes null instead of this as the delegate.
        if (m_prefight_teamIndex_OnPush != LoginUser.Instance.Team.CurTeamIndex) {
            StartCoroutine(UpdateTeam(false));
        }
    }

    int m_prefight_teamIndex_OnPush = 0;

    /// <summary>
    /// Sends the team's members and groups, and returns null when there is no user or no team.
    /// </summary>
    IEnumerator UpdateTeam(bool setDelegate)
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        Team team = loginUser.Team;
        if (loginUser != null && team != null) {
            TeamUpdateRequest request = TeamUpdateRequest.Request(loginUser, team.Members, team.Groups);
            return client.SendRequest(request, setDelegate ? this : null);
        }
        return null;
    }

    /// <summary>
    /// 关闭赠送给好友好礼相送界面的回调函数
    /// </summary>
    public void SendGiftToListFriendsOnPop() {

        // Clears the send-gift mode and turns the bottom bar back on. The friends panel's pop
        // callback is reset to CallWhenPop with no event receiver.
        MainMenuGlobleValues.SharedInstance.IsSendGiftToFriend = false;

        bottomPanel.disableItems(false);

        NavCallBack friendsPanelNavCallBack = friendsPanel.gameObject.GetComponent<NavCallBack>();
        friendsPanelNavCallBack.eventReceiver = null;
        friendsPanelNavCallBack.callWhenPop = "CallWhenPop";

    }


    // 出售按钮
    public void StartSell() {
        // Starts the sell request coroutine for the monsters currently picked in the bag.
        StartCoroutine(SellRequest());
    }

    private IEnumerator SellRequest() {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser == null) {
            return null;
        }
        // Sends nothing when there is no user or no sell selection. A successful reply is applied
        // in the MonsterSellResponse branch of RequestDidFinish.
        int[] monsterIds = uiBag.SellMonsterIds;
        if (monsterIds == null) {
            return null;
        }
        MonsterSellRequest request = MonsterSellRequest.Request(loginUser, monsterIds);
        return client.SendRequest(request, this);
    }
    #endregion
}
