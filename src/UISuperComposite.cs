/*
 * Previews the two enhancement outcomes for a target monster, normal and advanced, next to the
 * target itself. Each action sends the material ids from the composite panel to the server. A
 * normal enhance hands the result to compositePanel.EnhanceSuccess. An advanced enhance swaps to
 * the reincarnation panel for its animation and keeps the result until AfterAnimate.
 */
using System.Collections;
using UnityEngine;
public class UISuperComposite : RequestBehaviour
{
    
    private Monster targetMonster;
    public Monster TargetMonster
    {
        get
        {
            return targetMonster;
        }
        set
        {
            // Null is ignored. Both previews are built from materialsMonster, so MaterialsMonster
            // has to be set before TargetMonster.
            if (value != null)
            {
                targetMonster = value;
                targetMonsterBrief.CurMonster = targetMonster;
                Monster normalMonster = targetMonster.GetEnhanceToMonster(materialsMonster);
                Monster superMonster = targetMonster.GetEnhanceToAdvancedMonster(materialsMonster);
                normalMonsterBrief.CurMonster = normalMonster;
                superMonsterBrief.CurMonster = superMonster;
            }

        }
    }
    private Monster[] materialsMonster;
    public Monster[] MaterialsMonster
    {
        get
        {
            return materialsMonster;
        }
        set
        {
            materialsMonster = value;
        }
    }
    public UIMonsterBrief targetMonsterBrief;
    public UIMonsterBrief normalMonsterBrief;
    public UIMonsterBrief superMonsterBrief;


    public UISelectButton compositeBtn;
    public UISelectButton reincarnationBtn;


    public void StartComposite()
    {
        // Cleared at each start, so AfterAnimate passes null until an advanced enhance succeeds.
        enhanceResutl = null;
        Debug.Log("Start Composite...");
        StartCoroutine("MonsterEnhance");
    }

    public void StartSuperReincarnation()
    {
        enhanceResutl = null;
        Debug.Log("Start Super Reincarnation...");
        StartCoroutine("MonsterSuperReincarnation");
    }

    private IEnumerator MonsterEnhance()
    {
        SelrirexClient hwclient = SelrirexClient.Instance;
		UICompositeMaterialPanel materialPanel = NGUITools.FindInParents<MainMenu>(gameObject).compositePanel.materialPanel;
        if (materialPanel.IsEmpty)
        {
            yield break;
        }

        // Does nothing if the material panel is empty. The materials are stored as monsters for
        // later use before the request goes out, because the server response handling may change
        // them.
        MonsterEnhanceRequest enhanceRequest = MonsterEnhanceRequest.Request(LoginUser.Instance, targetMonster.MonsterId, materialPanel.MaterialMonsterIds);
        HWPassValue.SetKeyAndValue("materialMonsters", materialPanel.MaterialMonsters);
        yield return hwclient.SendRequest(enhanceRequest, this);
    }
	
    private EnhanceResult enhanceResutl;
    private IEnumerator MonsterSuperReincarnation()
    {
        SelrirexClient hwclient = SelrirexClient.Instance;
		UICompositeMaterialPanel materialPanel = NGUITools.FindInParents<MainMenu>(gameObject).compositePanel.materialPanel;
        if (materialPanel.IsEmpty)
        {
            yield break;
        }
        MonsterEnhanceRebornRequest enhanceRebornRequest = MonsterEnhanceRebornRequest.Request(LoginUser.Instance, targetMonster.MonsterId, materialPanel.MaterialMonsterIds);
        // This path stores the material classes instead of the monsters.
        HWPassValue.SetKeyAndValue("materialMonsterClasses", materialPanel.MaterialMonsterClasses);
        yield return hwclient.SendRequest(enhanceRebornRequest, this);
    }

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        if (response is MonsterEnhanceResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                MonsterEnhanceResponse result = (MonsterEnhanceResponse)response;
                // Closes this view before showing the normal enhance result. A failed return code
                // does nothing here beyond the base handling.
                mainMenu.Pop();
                mainMenu.compositePanel.EnhanceSuccess(result);
            }
        }
        else if (response is MonsterEnhanceRebornResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                MonsterEnhanceRebornResponse result = (MonsterEnhanceRebornResponse)response;
                //Show animation first
				enhanceResutl = result.EnhanceResult;
                // Sets the shared QiuXianType to Qianghua before moving to the reincarnation
                // panel.
                MainMenuGlobleValues.SharedInstance.QiuXianType = QiuXianTpye.Qianghua;

                // Puts the reincarnation panel in this view's place on the menu stack, so the
                // stack depth stays the same.
                mainMenu.mStack.RemoveAt(mainMenu.mStack.Count - 1);
                this.gameObject.SetActiveRecursively(false);
                mainMenu.mStack.Add(mainMenu.reincarnationPanel.gameObject);
                mainMenu.reincarnationPanel.OldMonster = result.EnhanceResult.OldMonster;
                mainMenu.reincarnationPanel.NewMonster = result.EnhanceResult.NewMonster;
                mainMenu.reincarnationPanel.gameObject.SetActiveRecursively(true);
                mainMenu.reincarnationPanel.StartReincarnationAnimation();

                // Resets the panel's x to 0 and its UIPanel alpha to 1, so it shows centred and
                // opaque.
                Vector3 zeroPosition = mainMenu.reincarnationPanel.transform.localPosition;
                mainMenu.reincarnationPanel.transform.localPosition = new Vector3(0, zeroPosition.y, zeroPosition.z);

                UIPanel panel = mainMenu.reincarnationPanel.GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.Alpha = 1f;
                }
            }
        }
    }
    /// <summary>
    /// Passes the stored advanced result to the composite panel's upgrade animation.
    /// </summary>
    public void AfterAnimate()
    {
		mainMenu.compositePanel.SuperCompositeUpGradeAnimation(enhanceResutl);
    }
}
