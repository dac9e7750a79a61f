/*
 * Runs the monster enhancement screen, where a target monster is shown in monsterPanel and fodder
 * monsters come from materialPanel. Composite either hands a super composite to the main menu or
 * sends a MonsterEnhanceRequest. The reply comes back through RequestDidFinish into
 * EnhanceSuccess, which stores the per-rank results in upGradeRanks and starts a chain of
 * callback-driven animations: material heads spin into the target head, then a cloned monster
 * panel steps through each rank entry. Each step waits for OnSafeClick unless the once-done button
 * has set onceDone, which jumps to the last entry. AnimationEnd sets hasDone, the next click
 * leaves the screen, and OnDisable's ClearAll destroys the temporary objects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// MonsterEnhance passes this object as the listener to SendRequest, so the enhance reply arrives
/// in the RequestDidFinish override below.
/// </summary>
public class UIComposite : RequestBehaviour
{
    /// <summary>
    /// Exposed through CompositeType; EnhanceSuccess is the only place in this class that assigns
    /// it, and it sets Normal.
    /// </summary>
    public enum FuseType
    {
        Normal,
        Super,
    }

    public UICompositeMaterialPanel materialPanel;
    public Monster curMonster;
    public UIMonsterPanel monsterPanel;
    public UILabel monsterExpLabel;
    public UISelectButton addButton;
    public UISelectButton compositelButton;

    public GameObject[] monstersGO = new GameObject[5];
    public GameObject monsterPanelPrefab;
    public GameObject headInBagPrefab;
    public GameObject monsterHeadPrefab;
    private GameObject whiteLight;
    /// <summary>
    /// One slot per material position; slot i holds the head that Animation_Material_0(i+1) moves,
    /// and ClearTmpGameObjects destroys and nulls every slot.
    /// </summary>
    private GameObject[] animationGameObjects = new GameObject[5];
    /// <summary>
    /// Enlarged copy of the target's head made in EnhanceAnimate; BeforeUpGradeAnimation or
    /// ClearAll destroys it.
    /// </summary>
    private GameObject targetMonsterHead;

    private EnhanceResult enhanceResult;
    /// <summary>
    /// One entry per rank step of the enhancement; upGradeIndex is the entry being animated and the
    /// entry at upGradeCount - 1 ends the sequence.
    /// </summary>
    private EnhanceRank[] upGradeRanks;
    private int upGradeIndex = 0;
    private int upGradeCount = 0;
    /// <summary>
    /// Shown on the stats clone's skill label; EnhanceSuccess updates it only when the monster has
    /// a skill, otherwise it keeps its earlier value, starting at 1.
    /// </summary>
    int skillRank = 1;

    FuseType compositeType = FuseType.Normal;

    MonsterEnhanceResponse enhanceResponse;
    MonsterEnhanceRebornResponse enhanceRebornResponse;

    /// <summary>
    /// cloneMontserObject is the copy of monsterPanel that shows the stats for each rank step;
    /// cloneGameObject is a second copy carrying the green deltas, destroyed at the start of the
    /// next UpGradeAnimation.
    /// </summary>
    GameObject cloneMontserObject;
    GameObject cloneGameObject;

    /// <summary>
    /// True only while the delta clone has finished sliding in and the sequence is waiting;
    /// OnSafeClick and EventOnceDone reset it before continuing.
    /// </summary>
    bool clickToGoOn = false;

    GameObject showUpGradeGameObject;

    /// <summary>
    /// Set by AnimationEnd; the next OnSafeClick then closes the screen instead of advancing.
    /// </summary>
    bool hasDone = false;

    /// <summary>
    /// Result tier from the server; it selects which banner prefab is spawned and whether the
    /// tilted banner and its description appear before the rank steps.
    /// </summary>
    private EnhanceSuccessType chengGongType;
    private GameObject chengGong;
    private GameObject chengGongDescription;
    /// <summary>
    /// Set by the once-done button; later steps then force upGradeIndex to the last entry instead
    /// of waiting for clicks.
    /// </summary>
    private bool onceDone = false;
    private GameObject onceDoneButton;

    /// <summary>
    /// Matches by MonsterId rather than by reference, so a separate Monster object for the same id,
    /// such as one fetched again from the bag, still counts; false when either side is null.
    /// </summary>
    public bool IsCompositeMonster(Monster monster)
    {
        return monster != null && CurMonster != null 
            && monster.MonsterId == CurMonster.MonsterId;
    }

    public FuseType CompositeType
    {
        get { return this.compositeType; }
        set { compositeType = value; }
    }


    public Monster CurMonster
    {
        get { return curMonster; }

        // Assigning through the property also pushes the monster into both buttons and
        // monsterPanel; writing the curMonster field directly skips that refresh.
        set
        {
            curMonster = value;
            LoadMonsterInfo(curMonster);
        }
    }


    void LoadMonsterInfo(Monster monster)
    {
        // A null monster is logged and ignored, leaving the previous display in place; the buttons
        // are optional, but monsterPanel must be set.
        if (monster == null)
        {
            Debug.LogError("monster is null");
            return;
        }

        if (null != addButton)
        {
            addButton.monster = monster;
        }
        
        if (null != compositelButton)
        {
            compositelButton.monster = monster;
        }
        
        monsterPanel.CurMonster = monster;
    }

    void LoadFood()
    {

    }



    void RemoveFood()
    {
    }

    void OnEnable()
    {
        // Removes any leftover alpha-fade component and forces the panel alpha to 1, so the screen
        // is fully visible each time it is enabled.
        DestroyImmediate(GetComponent<HWAnimationUIPanelAlphaChange>());
        UIPanel panel = GetComponent<UIPanel>();
        if(panel != null)
        {
            panel.Alpha = 1.0f;				
        }

        LoadFood();


        if(!HWBeginnerGuide.IsGuideEnd())
        {	
            UIShelterTools.hideShelter();					
            // Entering on any of the three composite guide steps advances the guide one step and
            // shows the shelter for the new step.
            if(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_OpenBag
                || HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_SelectFood
                || HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_StartComposite)
            {
                HWBeginnerGuide.Next();
                UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
            }
            else if(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposit_Zhanchang)
            {
            }
        }
    }

    void OnDisable()
    {
        ClearAll();
    }

    private void ClearAll()
    {
        // The delayed-call components on this object are collected and destroyed before the
        // temporary objects below are removed.
        HWAniamtionDelayTimeToCall[] tmpCalls = GetComponents<HWAniamtionDelayTimeToCall>();
        clickToGoOn = false;

        if (tmpCalls != null)
        {
            for (int i = 0; i < tmpCalls.Length; i++)

            {
                Destroy(tmpCalls[i]);
            }
        }

        if (cloneGameObject != null)
        {
            Destroy(cloneGameObject);
            cloneGameObject = null;
        }

        if (cloneMontserObject != null)
        {
            Destroy(cloneMontserObject);
            cloneMontserObject = null;
        }

        if (chengGong != null)
        {
            Destroy(chengGong);
            chengGong = null;
        }
        if (chengGongDescription != null)
        {
            Destroy(chengGongDescription);
            chengGongDescription = null;
        }
        if (onceDoneButton != null)
        {
            Destroy(onceDoneButton);
            onceDoneButton = null;
        }
        if (targetMonsterHead != null)
        {
            Destroy(targetMonsterHead);
            targetMonsterHead = null;
        }

        ClearShowUpGradeGameObject();

        ClearTmpGameObjects();

        ClearWhiteLight();

        // The two calls below reactivate monsterPanel's coin labels.
        monsterPanel.coinLabel.gameObject.SetActiveRecursively(true);
        monsterPanel.coinLabelDescription.gameObject.SetActiveRecursively(true);

        if(mainMenu == null)
        {
            mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
        }
        // Re-enables the bottom menu items that EnhanceSuccess disabled; mainMenu is looked up
        // from the parents on first use.
        mainMenu.bottomPanel.disableItems(false);
    }

    public void AddCard()
    {
        MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);

        LoginUser user = LoginUser.Instance;
    }

    public void Composite()
    {
        // During the guide this advances one step, and a second one if that lands on
        // LearnComposite_ConfirmMonster.
        if(!HWBeginnerGuide.IsGuideEnd())
        {
            UIShelterTools.hideArrow();
            UIShelterTools.hideShelter();			
            HWBeginnerGuide.Next();
            if(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_ConfirmMonster
                )
            {
                HWBeginnerGuide.Next();
            }			
        }

        // When materialPanel reports a rare material, StartComposite runs only from the confirm
        // button's delegate; cancelling passes null and leaves the selection unchanged.
        if (materialPanel.HasThreeRareMaterial)
        {
            HWNoticeWindowTool.ShowNoticeTwoButton("提示",
                "有三星以上神仙将被当成素材，是否继续强化？",
                "确定",
                "取消",
                delegate { StartComposite(); }, null);
        }
        else
        {
            StartComposite();
        }
    }

    public void StartComposite()
    {
        Debug.Log("开始强化...");
        // Starts MonsterEnhance by name, so renaming that method also requires changing this
        // string.
        StartCoroutine("MonsterEnhance");
    }


    private void EnhanceAnimate()
    {
        HWTools.PlaySound(Resources.Load("Sounds/合成声_2") as AudioClip);

        // Both real panels are parked at x = 2000 while the animation objects play at this
        // object's origin; CallWhenPop puts them back.
        monsterPanel.transform.localPosition = new Vector3(2000f, 0f, 0f);
        materialPanel.transform.localPosition = new Vector3(2000f, 0f, 0f);
        float singTime = 1f;
        bool useCoin = true;
        GameObject resObject = Resources.Load("Prefabs/UIBag/UIBagSingleHead") as GameObject;
        targetMonsterHead = Instantiate(resObject) as GameObject;
        targetMonsterHead.GetComponent<UIBagSingleHead>().SetMonster(CurMonster);
        targetMonsterHead.transform.parent = transform;
        targetMonsterHead.transform.localPosition = new Vector3(0, 0, -100);
        targetMonsterHead.transform.localScale = Vector3.one;
        // The head grows to scale 2 over singTime (1 s), then HeadAnimation_02 shrinks it to 1.7
        // over another second and starts the rank steps, so they begin about 2 s after this call.
        HWAnimationTools.ScaleSpeedDown(targetMonsterHead,
            new Vector3(2f, 2f, 2f),
            singTime,
            HeadAnimation_02);

        // Reads the material array stored by MonsterEnhance under the same key; the loop indexes
        // slots 0 to 4, so the array must have at least five entries, with null for empty slots.
        Monster[] materials = HWPassValue.GetValueWithKey("materialMonsters") as Monster[];
        VoidFuncPointer[] funcs = new VoidFuncPointer[]{Animation_Material_01,
            Animation_Material_02,Animation_Material_03,
            Animation_Material_04,Animation_Material_05};
        for (int i = 0; i < 5; i++)
        {
            if (materials[i] != null)
            {

                animationGameObjects[i] = Instantiate(resObject) as GameObject;
                Transform trans = animationGameObjects[i].transform;
                trans.parent = transform;
                trans.localPosition = new Vector3(1000, 0, 0);
                trans.localScale = Vector3.one;
                animationGameObjects[i].GetComponent<UIBagSingleHead>().SetMonster(materials[i]);

                // Each head waits at x = 1000 and starts i * 0.13 s later, so the five starts fall
                // at 0, 0.13, 0.26, 0.39 and 0.52 s.
                HWAnimationTools.DelayTimeToCall(gameObject, i * 0.13f, funcs[i]);
            }
        }

        // With the fifth slot empty the heads are removed after 1.6 s; otherwise they stay until
        // BeforeUpGradeAnimation calls ClearTmpGameObjects.
        if (materials[4] == null)
        {
            HWAnimationTools.DelayTimeToCall(gameObject, 1.6f, ClearTmpGameObjects);
        }

        GameObject whiteLightRes = Resources.Load("Prefabs/LightEffects/WhiteLightSphere") as GameObject;
        whiteLight = Instantiate(whiteLightRes) as GameObject;
        whiteLight.transform.parent = transform;
        whiteLight.transform.localPosition = Vector3.zero;
        whiteLight.transform.localScale = new Vector3(512f, 512f, 1f);
        // The sphere shrinks from 512 to zero over 1 s; WhiteLightAnimation_02 then resets it to
        // 100, grows it to 400 and destroys it.
        HWAnimationTools.ScaleSpeedUp(whiteLight, Vector3.zero, 1f,WhiteLightAnimation_02);

		switch (chengGongType){
		case EnhanceSuccessType.Normal:
			chengGong = TexAnimationTool.AddChengGong(gameObject);
			break;
		case EnhanceSuccessType.Big:
			chengGong = TexAnimationTool.AddDaChengGong(gameObject);
			break;
		case EnhanceSuccessType.Supper:
			chengGong = TexAnimationTool.AddChaoChengGong(gameObject);
			break;
		}
        chengGong.transform.localPosition = new Vector3(-600f, 180f, -20f);
        // The banner slides from x = -600 to the centre in 0.5 s, holds 0.8 s in
        // Animation_ChengGong_02, and then leaves toward x = 600 in 0.3 s.
        HWAnimationTools.MoveSpeedDown(chengGong, new Vector3(0f, 180f, -20), 0.5f, Animation_ChengGong_02);
    }

    void Animation_Material_01()
    {
        // The third argument steps by 72 per slot (0, 72, 144, 216, 288), five equal parts of a
        // full turn, and the second argument drops by 50 per slot from 400 to 200; all heads end
        // at Vector3.zero after 1 s.
        HWAnimationTools.RotateScaleReduceToPositionSpeedUp(animationGameObjects[0], 400, 0 * 72, 720, Vector3.zero, 1.0f,null);
    }

    void Animation_Material_02()
    {
        HWAnimationTools.RotateScaleReduceToPositionSpeedUp(animationGameObjects[1], 350, 1 * 72, 720, Vector3.zero, 1.0f,null);
    }

    void Animation_Material_03()
    {
        HWAnimationTools.RotateScaleReduceToPositionSpeedUp(animationGameObjects[2], 300, 2 * 72, 720, Vector3.zero, 1.0f,null);
    }

    void Animation_Material_04()
    {
        HWAnimationTools.RotateScaleReduceToPositionSpeedUp(animationGameObjects[3], 250, 3 * 72, 720, Vector3.zero, 1.0f,null);
    }

    void Animation_Material_05()
    {
        HWAnimationTools.RotateScaleReduceToPositionSpeedUp(animationGameObjects[4], 200, 4 * 72, 720, Vector3.zero, 1.0f,null);
    }

    void Animation_ChengGong_02()
    {
        HWAnimationTools.DelayTimeToCall(gameObject, 0.8f,Animation_ChengGong_03);
    }

    void Animation_ChengGong_03()
    {
        chengGong.transform.localPosition = new Vector3(0f, 180f, -20);
        HWAnimationTools.MoveSpeedDown(chengGong, new Vector3(600f, 180f, -20), 0.3f, Animation_ChengGong_Clear);
    }

    void Animation_ChengGong_Clear()
    {

    }

    void HeadAnimation_02()
    {
        // Resets the scale to 2 with z = 1 before the second scale, then hands control to
        // BeforeUpGradeAnimation.
        targetMonsterHead.transform.localScale = new Vector3(2f, 2f, 1f);
        HWAnimationTools.ScaleSpeedDown(targetMonsterHead,
            new Vector3(1.7f, 1.7f, 1f),
            1f,
            BeforeUpGradeAnimation);
    }

    void WhiteLightAnimation_02()
    {
        whiteLight.transform.localScale = new Vector3(100f, 100f, 1f);
        HWAnimationTools.ScaleSpeedDown(whiteLight, new Vector3(400f, 400f, 1f), 1f, ClearWhiteLight);
    }

    void ClearTmpGameObjects()
    {
        for (int i = 0; i < 5; i++)
        {
            if (animationGameObjects[i] != null)
            {
                Destroy(animationGameObjects[i]);
                animationGameObjects[i] = null;
            }
        }
    }

    void ClearWhiteLight()
    {
        if (whiteLight != null)
        {
            Destroy(whiteLight);
            whiteLight = null;
        }
    }


    /// <summary>
    /// Runs through StartCoroutine. It returns early with null when there is no user or when the
    /// target and materials qualify for a super composite, which is handed to
    /// mainMenu.ShowSuperComposite instead of being sent here.
    /// </summary>
    IEnumerator MonsterEnhance()
    {
        LoginUser user = LoginUser.Instance;

        if (user == null)
        {
            return null;
        }

        SelrirexClient client = SelrirexClient.Instance;

        var monster = user.Bag.GetMonster(curMonster.MonsterId);

        var materials = materialPanel.MaterialMonsters;
        // The target's own CanEnhanceToAdvancedMonster check, given the currently selected
        // materials, decides between the two paths.
        bool isSuperComposite = monster.CanEnhanceToAdvancedMonster(materials);
        Debug.Log("isSuperComposite = " + isSuperComposite);
        if (isSuperComposite)
        {    // 超神合成
            if (mainMenu == null)
            {
                mainMenu = MainMenu.Shared;
            }
            mainMenu.ShowSuperComposite(monster, materials);
            return null;
        }

        // 普通合成
        MonsterEnhanceRequest request =
            MonsterEnhanceRequest.Request(user, curMonster.MonsterId, materialPanel.MaterialMonsterIds);
        // Stores the material array that EnhanceAnimate reads back under "materialMonsters".
        HWPassValue.SetKeyAndValue("materialMonsters", materialPanel.MaterialMonsters);
        // Passing this as the listener routes the reply to RequestDidFinish.
        return client.SendRequest(request, this);
    }


    /// <summary>
    /// Plays only the rank steps for an already computed result, without EnhanceAnimate's material
    /// fly-in. The UIPanel component is replaced with a new one, the once-done button is created if
    /// it is missing, and the panels are parked off-screen. Then the new monster, ranks and tier
    /// are loaded and upGradeIndex is reset to 0 before BeforeUpGradeAnimation starts.
    /// </summary>
    public void SuperCompositeUpGradeAnimation(EnhanceResult enhanceResutl)
    {

        Destroy(GetComponent<UIPanel>());
        this.gameObject.AddComponent<UIPanel>();

        if (onceDoneButton == null)
        {
            onceDoneButton = TexAnimationTool.AddButton(gameObject);
            onceDoneButton.transform.localPosition = new Vector3(250f, 280f, -100f);
			onceDoneButton.GetComponent<BattleMenuEvent>().m_Event = EventOnceDone;
        }

        monsterPanel.transform.localPosition = new Vector3(2000f, 0f, 0f);
        materialPanel.transform.localPosition = new Vector3(2000f, 0f, 0f);

        // 清除素材
        materialPanel.ClearAllMaterials();

        // 更新monsterPanel
        var newMonster = enhanceResutl.NewMonster;
        monsterPanel.CurMonster = newMonster;
        CurMonster = newMonster;

        upGradeRanks = enhanceResutl.EnhanceRanks;
        chengGongType = enhanceResutl.SuccessType;
        upGradeIndex = 0;
        upGradeCount = upGradeRanks.Length;

        // Pushes the parked panels a further 640 right, from x = 2000 to 2640.
        Vector3 moveVec = new Vector3(640f, 0f, 0f);
        monsterPanel.transform.localPosition += moveVec;
        materialPanel.transform.localPosition += moveVec;

        BeforeUpGradeAnimation();
    }

    /// <summary>
    /// Reached from HeadAnimation_02 on the normal path or directly from
    /// SuperCompositeUpGradeAnimation. It removes the material and target heads, then clones
    /// monsterPanel as it currently is into the stats clone, hiding the clone's coin labels.
    /// </summary>
    private void BeforeUpGradeAnimation()
    {
        ClearTmpGameObjects();
        Destroy(targetMonsterHead);
        targetMonsterHead = null;

        GameObject oldMonsterObject = monsterPanel.gameObject;
        cloneMontserObject = Instantiate(oldMonsterObject) as GameObject;
        Transform trans = cloneMontserObject.transform;
        Transform oldTrans = oldMonsterObject.transform;
        trans.parent = oldTrans.parent;
        trans.localPosition = oldTrans.localPosition;
        trans.localScale = oldTrans.localScale;

        UIMonsterPanel panel = cloneMontserObject.GetComponent<UIMonsterPanel>();
        panel.coinLabel.alpha = 0f;
        panel.coinLabelDescription.alpha = 0f;
        // The clone slides in from x = 640 to the centre at y = 133 in 0.3 s, and UpGradeAnimation
        // then shows the first rank entry.
        cloneMontserObject.transform.localPosition = new Vector3(640f, 133f, -1f);
        HWAnimationTools.MoveSpeedDown(cloneMontserObject, new Vector3(0f, 133f, -1f), 0.3f,
            UpGradeAnimation);

        // Only Big and Supper get the tilted banner here; an existing banner from EnhanceAnimate
        // is reused instead of creating a second one.
        if (chengGongType != EnhanceSuccessType.Normal)
        {
            if (chengGong == null)
            {
                switch (chengGongType)
                {
                    case EnhanceSuccessType.Normal:
                        chengGong = TexAnimationTool.AddChengGong(gameObject);
                        break;
                    case EnhanceSuccessType.Big:
                        chengGong = TexAnimationTool.AddDaChengGong(gameObject);
                        break;
                    case EnhanceSuccessType.Supper:
                        chengGong = TexAnimationTool.AddChaoChengGong(gameObject);
                        break;
                }
            }

            chengGong.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 25f));
            chengGong.transform.localPosition = new Vector3(800f, 128f, -20f);
            HWAnimationTools.MoveSpeedDown(chengGong, new Vector3(80f, 128f, -20), 0.5f,
                Animation_ShowChengGong);
        }
    }

    void Animation_ShowChengGong()
    {
        chengGong.GetComponent<TexAnimationTool>().StartAnimation();
        chengGongDescription = TexAnimationTool.AddDescriptionLabel(gameObject);
        chengGongDescription.transform.localScale = new Vector3(35f, 35f, 1f);
        string descriptionString = null;
        // This is reached only for Big and Supper, and each of those cases sets its own
        // description text.
        switch (chengGongType)
        {
            case EnhanceSuccessType.Big:
                descriptionString = "获得经验值1.5倍";
                break;
            case EnhanceSuccessType.Supper:
                descriptionString = "获得经验值2.0倍";
                break;
        }
        chengGongDescription.GetComponent<UILabel>().text = descriptionString;
        chengGongDescription.transform.localPosition = new Vector3(600f, 68f, -20);
        HWAnimationTools.MoveSpeedDown(chengGongDescription, new Vector3(55f, 68f, -20), 0.2f, null);
    }

    /// <summary>
    /// Shows one rank entry on the stats clone. Entries before the last continue to GradeHasUp, and
    /// the last continues to AnimationEnd. With four entries, indices 0 to 2 go through GradeHasUp
    /// and index 3 ends the sequence. With onceDone set, the index jumps straight to the last
    /// entry.
    /// </summary>
    private void UpGradeAnimation()
    {
        if (onceDone)
        {
            upGradeIndex = upGradeCount - 1;
        }

        Debug.Log(" 强化 UpGradeAnimation");

        if (cloneGameObject != null)
        {
            Destroy(cloneGameObject);
            cloneGameObject = null;
        }

        VoidFuncPointer func;

        if (upGradeIndex != upGradeCount - 1)
        {
            func = GradeHasUp;
        }
        else
        {
            func = AnimationEnd;
        }

        UIMonsterPanel panel = cloneMontserObject.GetComponent<UIMonsterPanel>();

        Debug.Log("count>>" + upGradeIndex);
        if (upGradeRanks == null)
        {
            Debug.Log("null");
        }

        // Writes the entry's starting rank into curMonster, and the stat labels below are read
        // from curMonster after this write.
        int rank = upGradeRanks[upGradeIndex].Rank0;//等级
        curMonster.Rank = rank;

        // At MaxRank the fixed max text and zeros are shown and the sequence ends at once,
        // skipping the count-up and any remaining entries.
        if (rank == curMonster.MonsterClass.MaxRank)
        {
            panel.monsterBrief.rankLabel.text = "最大";
            panel.curexpLabel.text = "0"; ;
            panel.upexpLabel.text = "0";

            AnimationEnd();
            return;
        }

        panel.monsterBrief.rankLabel.text = curMonster.Rank.ToString();

        if (curMonster.Skill == null)
        {
            panel.monsterBrief.skillRankLabel.text = string.Empty;
        }
        else
        {
            panel.monsterBrief.skillRankLabel.text = skillRank.ToString();
        }


        panel.monsterBrief.hpLabel.text = curMonster.TotalHp.ToString(); ;
        panel.monsterBrief.attackLabel.text = curMonster.TotalDp.ToString(); ;
        panel.monsterBrief.recoverLabel.text = curMonster.TotalRp.ToString(); ;

        HWAnimationTools.UILabelRunNumer(panel.curexpLabel,
                                         curMonster.TotalExp,
                                         curMonster.TotalExp + upGradeRanks[upGradeIndex].DeltaExp,
                                         1f, null);
        // Ten tick sounds 0.1 s apart run alongside the 1 s count-ups.
        HWTools.PlaySoundEffectManyTimes(Resources.Load("Sounds/di") as AudioClip, 0.1f, 10);

        // Experience still needed for the next rank before and after this entry; with RankUpExp
        // 100, RankExp0 30 and RankExp1 80, the label runs from 70 to 20 and the slider from 0.3
        // to 0.8.
        int upgradeExp = upGradeRanks[upGradeIndex].RankUpExp - upGradeRanks[upGradeIndex].RankExp0;
        int upgradeExpAfter = upGradeRanks[upGradeIndex].RankUpExp - upGradeRanks[upGradeIndex].RankExp1;

        HWAnimationTools.UILabelRunNumer(panel.upexpLabel, upgradeExp, upgradeExpAfter, 1f, null);

        HWAnimationTools.UILabelRunNumer(panel.maxExpLabel,
                                         curMonster.TotalRestRankExp + upgradeExp,
                                         curMonster.TotalRestRankExp + upgradeExpAfter,
                                         1f, null);
        // Only the slider carries the continuation, so the chain moves on when its 1 s run
        // completes.
        HWAnimationTools.UISliderRunProgress(panel.expSlider,
                                            (float)upGradeRanks[upGradeIndex].RankExp0 / (float)upGradeRanks[upGradeIndex].RankUpExp,
                                            (float)upGradeRanks[upGradeIndex].RankExp1 / (float)upGradeRanks[upGradeIndex].RankUpExp,
                                             1f, func);
    }

    /// <summary>
    /// Removes the banner, its description and the once-done button, then sets hasDone so the next
    /// OnSafeClick leaves the screen.
    /// </summary>
    private void AnimationEnd()
    {
        if (mainMenu == null)
        {
            mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
        }

        if (chengGong != null)
        {
            Destroy(chengGong);
            chengGong = null;
        }
        if (chengGongDescription != null)
        {
            Destroy(chengGongDescription);
            chengGongDescription = null;
        }
		
		Destroy(onceDoneButton);
		onceDoneButton = null;
        hasDone = true;
    }

    /// <summary>
    /// Shows the UpGradeRank prefab for 1 s. CloneAnimation starts at 0.9 s and the prefab is
    /// removed at 1 s.
    /// </summary>
    private void GradeHasUp()
    {
        AudioSource tAudioSource = HWTools.PlaySound(Resources.Load("Sounds/升级提示声_2") as AudioClip);
        GameObject resGameObject = Resources.Load("Prefabs/BattleResult/UpGradeRank") as GameObject;
        GameObject tmpGameObject = Instantiate(resGameObject) as GameObject;
        tmpGameObject.transform.parent = gameObject.transform;
        tmpGameObject.layer = gameObject.layer;
        tmpGameObject.transform.localPosition = new Vector3(-9f, -67f, 0);
        tmpGameObject.transform.localScale = Vector3.one;
        showUpGradeGameObject = tmpGameObject;

        HWAnimationTools.DelayTimeToCall(gameObject, 0.9f, CloneAnimation);
		HWAnimationTools.DelayTimeToCall(gameObject, 1f, ClearShowUpGradeGameObject);
    }

    private void ClearShowUpGradeGameObject()
    {
        Destroy(showUpGradeGameObject);
        showUpGradeGameObject = null;
    }

    /// <summary>
    /// Builds the delta clone for the current entry: green +1 rank and the entry's hp, attack and
    /// recover gains, with its coin objects destroyed.
    /// </summary>
    private void CloneAnimation()
    {
        if (onceDone)
        {
            upGradeIndex = upGradeCount - 1;
        }
        GameObject oldmonsterObject = monsterPanel.gameObject;
        cloneGameObject = Instantiate(oldmonsterObject) as GameObject;
        cloneGameObject.layer = oldmonsterObject.layer;
        Transform tmpTransform = cloneGameObject.transform;
        tmpTransform.parent = oldmonsterObject.transform.parent;
        tmpTransform.localScale = oldmonsterObject.transform.localScale;
        UIMonsterPanel panel = cloneGameObject.GetComponent<UIMonsterPanel>();
        Destroy(panel.coinLabel.gameObject);
        Destroy(panel.coinLabelDescription.gameObject);
        panel.monsterBrief.rankLabel.text = "[00ff00]+1";
        panel.monsterBrief.skillRankLabel.text = string.Empty;
        panel.monsterBrief.hpLabel.text = "[00ff00]+" + upGradeRanks[upGradeIndex].DeltaHp;
        panel.monsterBrief.attackLabel.text = "[00ff00]+" + upGradeRanks[upGradeIndex].DeltaDp;
        panel.monsterBrief.recoverLabel.text = "[00ff00]+" + upGradeRanks[upGradeIndex].DeltaRp;
        panel.curexpLabel.text = upGradeRanks[upGradeIndex].RankExp1.ToString();
        // The next entry's RankUpExp is shown only when one exists before the last; with four
        // entries, index 0 shows entry 1's value and index 2 shows 0.
        if (upGradeIndex >= upGradeCount - 2)
        {
            panel.upexpLabel.text = "0";
        }
        else
        {
            panel.upexpLabel.text = upGradeRanks[upGradeIndex + 1].RankUpExp.ToString();
        }
        panel.maxExpLabel.text = (curMonster.TotalRestRankExp).ToString();
        panel.expSlider.sliderValue = 0f;

        // Normally the clone waits for a click after sliding in from x = 640 at y = -200 over 0.4
        // s; with onceDone it continues on its own.
        VoidFuncPointer runFunc = CanClick;

        if (onceDone)
        {
            runFunc = CloneAnimation_02;
        }

        cloneGameObject.transform.localPosition = new Vector3(640f, -200f, 0);
        HWAnimationTools.MoveSpeedDown(cloneGameObject, new Vector3(0f, -200f, 0), 0.4f, runFunc);
    }

    private void CanClick()
    {
        clickToGoOn = true;
    }

    void CloneAnimation_02()
    {
        // Lifts the delta clone to y = 133 over the stats clone in 0.3 s; the UpGradeAnimation
        // that follows destroys it.
        cloneGameObject.transform.localPosition = new Vector3(0f, -200f, 10f);
        HWAnimationTools.MoveSpeedDown(cloneGameObject, new Vector3(0f, 133f, 10f), 0.3f, UpGradeAnimation);
    }

    public void EnhanceSuccess(MonsterEnhanceResponse enhanceResponse)
    {

        // The reborn response is cleared so only the normal response is held for this result.
        this.compositeType = FuseType.Normal;
        this.enhanceResponse = enhanceResponse;
        this.enhanceRebornResponse = null;

        EnhanceSuccess(enhanceResponse.EnhanceResult);
    }

    /// <summary>
    /// Applies a normal enhance result: it clears the materials and reloads the target from the
    /// user's bag into monsterPanel, which is what BeforeUpGradeAnimation later clones. It resets
    /// the step state and flags, adds the once-done button, disables the bottom menu items, updates
    /// the coin balance and caches the new skill rank before starting EnhanceAnimate.
    /// </summary>
    public void EnhanceSuccess(EnhanceResult enhanceResult)
    {
        //清除素材
        materialPanel.ClearAllMaterials();

        //更新monsterPanel
        LoginUser user = LoginUser.Instance;
        monsterPanel.CurMonster = user.Bag.GetMonster(CurMonster.MonsterId);

        this.enhanceResult = enhanceResult;

        chengGongType = enhanceResult.SuccessType;

        upGradeRanks = this.enhanceResult.EnhanceRanks;
        upGradeIndex = 0;

        this.chengGongType = this.enhanceResult.SuccessType;

        upGradeCount = upGradeRanks.Length;
        Debug.Log("强化升了:" + upGradeCount + "级");
        hasDone = false;
        onceDone = false;
        onceDoneButton = TexAnimationTool.AddButton(gameObject);
        onceDoneButton.transform.localPosition = new Vector3(250f, 280f, -100f);
        onceDoneButton.GetComponent<BattleMenuEvent>().m_Event = EventOnceDone;
		
        MainMenu tMainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
        tMainMenu.bottomPanel.disableItems(true);
        user.Coin = this.enhanceResult.CoinBalance;
        if (CurMonster.Skill != null)
        {
            skillRank = this.enhanceResult.NewMonster.Skill.Rank;
        }
        EnhanceAnimate();
    }

        //响应方法
    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        // Only MonsterEnhanceResponse is handled here. On success during the beginner guide the
        // back button is disabled first. On failure the error is only logged and the materials
        // stay selected.
        if (response is MonsterEnhanceResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                if(!HWBeginnerGuide.IsGuideEnd())
                {
                    if (mainMenu == null)
                    {
                        mainMenu = MainMenu.Shared;
                    }
                    mainMenu.menuNav.EnableBackBtn(false);
                }
            
                var tmpResponse = (MonsterEnhanceResponse)response;
                EnhanceSuccess(tmpResponse);
            }
            else
            {
                Debug.LogError("MonsterEnhanceResponse RetCode = " + response.RetCode);
            }
        }
    }

    /// <summary>
    /// If the delta clone is already waiting, it continues immediately without incrementing
    /// upGradeIndex, because the onceDone check in UpGradeAnimation jumps to the last entry anyway;
    /// otherwise the flag takes effect at the next step.
    /// </summary>
    void EventOnceDone()
    {
        Debug.Log("激活一次完成");
        onceDone = true;
        if (clickToGoOn)
        {
            clickToGoOn = false;
            CloneAnimation_02();
        }
    }

    /// <summary>
    /// A click while a step waits advances to the next entry. After AnimationEnd, the click
    /// reselects the target in the main menu, pops this screen, re-enables the bottom items and
    /// refreshes monsterPanel from the bag. Clicks while neither flag is set do nothing.
    /// </summary>
    private void OnSafeClick()
    {
        if (clickToGoOn) 
        {
            clickToGoOn = false;
            upGradeIndex++;
            CloneAnimation_02();
        }
        else if (hasDone)
        {
            hasDone = false;
            MainMenu tMainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
            tMainMenu.SelectCompositeTarget(curMonster);
			
            tMainMenu.Pop();
            tMainMenu.bottomPanel.disableItems(false);

            monsterPanel.CurMonster = LoginUser.Instance.Bag.GetMonster(CurMonster.MonsterId);
        }
    }

    void StopAnimation()
    {
    }

    /// <summary>
    /// Sets the bag to composite mode and moves both panels back from their off-screen parking
    /// spots, placing the monster panel at the same position the clones slide into.
    /// </summary>
    public void CallWhenPop()
    {
        Debug.Log("UIComposite CallWhenPop");
        //背包类型
        if (mainMenu == null)
        {
            mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
        }
        mainMenu.uiBag.BagType = BagType.Composite;
        materialPanel.transform.localPosition = Vector3.zero;
        monsterPanel.transform.localPosition = new Vector3(0f, 133f, -1f);
    }
}
