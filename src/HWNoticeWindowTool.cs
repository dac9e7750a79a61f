/*
 * Builds modal notice windows from prefabs loaded through Resources and animates them onto the
 * screen. Each static factory instantiates a prefab, copies the UI camera's layer onto the root
 * and its direct children, positions it, then calls one of the private Set* methods on the
 * prefab's own component to fill in the text, attach button callbacks to
 * HWNoticeWindowEvent.m_Method and size the panel, background and scroll area from the content
 * height. Shown windows set the alpha flag and shrink to near-zero scale. ScaleSpeedDown then
 * grows them to 1 over 0.2 seconds and calls EndAlphaAnimation at the end, while Update ties
 * widget alpha to the current x-scale. Push variants hand the window to MainMenu.Push and listen
 * to the "OnPop" broadcast, and wait windows return EndWait to close themselves.
 */
using System;
using UnityEngine;

/// <summary>
/// 用于在屏幕上弹出窗口的工具类.
/// </summary>
public class HWNoticeWindowTool : MonoBehaviour
{
    public UILabel m_Title;//标题
    public UILabel m_Content;//内容
    /// <summary>
    /// Event component of the left (default) button. SomeButtons and SomeImageButtons also clone
    /// its gameObject as the template for every extra button, and SetWaitValue destroys it.
    /// </summary>
    public HWNoticeWindowEvent m_Event;
    /// <summary>
    /// Event component of the right button. Only the two-button paths assign it, and
    /// ShowExitMessage returns its OnSafeClick.
    /// </summary>
    public HWNoticeWindowEvent m_EventRight;
    public UILabel m_LeftButton;
    public UILabel m_RightButton;
    /// <summary>
    /// Its clipRange and local position are recomputed by every layout routine, so the visible
    /// content height follows the text or button count.
    /// </summary>
    public UIPanel m_ShowPanel;//用于设置显示内容的显示大小
    public Transform m_BackgroundTrans;//用于设定最外层背景的Trans.
    public Transform m_ScrollAreaTrans;//用于设定显示内容区域的Trans.
    #region 等待用
    /// <summary>
    /// Callback saved by EndWait and run by ClearSelf once Destroy has been requested.
    /// </summary>
    VoidFuncPointer m_AfterClear;
    #endregion
    #region 渐变用
    /// <summary>
    /// These sprites and the labels above are the widgets whose alpha Update scales while
    /// m_IsAnimation is true.
    /// </summary>
    public UISprite m_BackGround;//用于设定FadeInOut背景的Trans.
    public UISprite m_Blank;//用于设定FadeInOut背景的Trans.
    public UISprite m_LeftButtonSprite;
    public UISprite m_RightButtonSprite;
    /// <summary>
    /// Set by StartAlphaAnimation and cleared by EndAlphaAnimation. While true, Update recomputes
    /// alpha every frame from the window's scale.
    /// </summary>
    bool m_IsAnimation;
    #endregion
    //构造一个选择指定按钮就执行指定函数的窗口
    public static void SomeButtons(string title, string defaultButtonTiltle, string[] buttonTile, VoidFuncPointer[] methods, VoidFuncPointer defaultMethod = null)
    {
        // With an empty title array nothing is created. The loop below indexes methods with the
        // same i, so methods needs at least as many entries as buttonTile.
        if (buttonTile.Length == 0)
        {
            return;
        }
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        // The layer is applied to the root and to its immediate children only, because iterating a
        // Transform visits direct children; deeper descendants keep the prefab's layer.
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach(Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        // z of -500 places the window in front of the default-depth UI.
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = targetScale;
        int count = buttonTile.Length;
        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        // The default button object acts as a template; each clone keeps its HWNoticeWindowEvent,
        // which receives that button's method.
        var button = component.GetButtonGameObject();
        // Buttons are parented to the content label's parent, so they sit inside the clipped,
        // draggable area and scroll with it.
        var trans2 = component.m_Content.transform.parent;
        for (int i = 0; i < count; i++)
        {
            var item = UnityEngine.Object.Instantiate(button) as GameObject;
            item.GetComponentInChildren<UILabel>().text = buttonTile[i];
            item.GetComponent<HWNoticeWindowEvent>().m_Method = methods[i];
            var itemTrans = item.transform;
            itemTrans.parent = trans2;
            // Buttons fill two columns. For i=0 multiple is 1, x is 135 and y is -100. For i=1
            // multiple is (3/2)=1 and x is 360. For i=2 multiple is 2, x is 135 and y is -200.
            int multiple = (i + 2) / 2;//依次为（0,1），（2,3），（4,5），相对于第一排来说是1,2,3
            itemTrans.localPosition = new Vector3((i % 2) == 0 ? 135 : 360, -100 * multiple, 0);
        }
        component.m_Title.text = title;
        // The content label is moved and rescaled because this window shows buttons instead of
        // body text.
        component.m_Content.transform.localPosition = new Vector3(0, -60, 0);
        component.m_Content.transform.localScale = new Vector3(10, 10, 1);
        component.m_Event.m_Method = defaultMethod;
        component.m_LeftButton.text = defaultButtonTiltle;
        component.m_Event.m_NoticeWindowTool = component;
        // Row count is count/2 rounded up, capped at 3 so that at most 300 units are visible and
        // further rows scroll. For example, 5 buttons give 3 rows, and 8 buttons give 4, which is
        // capped to 3.
        int multiple2 = (count + 1) / 2;
        float unitHeight = 100;
        if (multiple2 > 3)
        {
            multiple2 = 3;
        }
        // Every size below derives from the visible height rows*100. With 2 rows the clip height
        // is 200 and the panel and title sit at y 150. The background is 422 tall, the scroll area
        // 200, and the default button sits at y -150.
        component.m_ShowPanel.clipRange = new Vector4(279, 10, 560, multiple2 * unitHeight);
        component.m_ShowPanel.transform.localPosition = new Vector3(-247, 50 + multiple2 * unitHeight * 0.5f, 0);
        component.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        component.m_BackgroundTrans.localScale = new Vector3(575, 222 + multiple2 * unitHeight, 1);
        component.m_ScrollAreaTrans.localScale = new Vector3(515, multiple2 * unitHeight, 1);
        component.m_Title.transform.localPosition = new Vector3(0, 50 + multiple2 * unitHeight * 0.5f, 0);
        component.m_Event.transform.localPosition = new Vector3(0, -50 - multiple2 * unitHeight * 0.5f, 0);
        // The alpha flag is set before the scale drops to 0.0001, so the first Update already
        // draws the window almost transparent. The tween's end callback restores full alpha.
        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f,component.EndAlphaAnimation);
    }

    //构造一个选择指定按钮就执行指定函数的窗口(按钮为图片按钮)
    public static void SomeImageButtons(string title, string defaultButtonTiltle, string[] buttonTile, VoidFuncPointer[] methods, VoidFuncPointer defaultMethod = null)
    {
        if (buttonTile.Length == 0)
        {
            return;
        }
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = targetScale;
        int count = buttonTile.Length;
        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        var button = component.GetButtonGameObject();
        var trans2 = component.m_Content.transform.parent;

        // The atlas is loaded once for all buttons. Here buttonTile holds sprite names in that
        // atlas, not label text.
        UIAtlas ua = (UIAtlas)Resources.Load("Atlases/General", typeof(UIAtlas));
        for (int i = 0; i < count; i++)
        {
            var item = UnityEngine.Object.Instantiate(button) as GameObject;
            // Each clone swaps its UIImageButton for a UIButtonScale and gets a 200x80 collider,
            // so the image itself acts as the click target.
            UnityEngine.Object.Destroy(item.GetComponent<UIImageButton>());
            item.AddComponent<UIButtonScale>();
            item.GetComponent<BoxCollider>().size = new Vector3(200, 80, 0);
            UISprite butonSprite = item.GetComponentInChildren<UISprite>();
            butonSprite.atlas = ua;
            butonSprite.spriteName = buttonTile[i];
            butonSprite.transform.localScale = new Vector3(270, 98, 1);

            item.GetComponent<HWNoticeWindowEvent>().m_Method = methods[i];
            var itemTrans = item.transform;
            itemTrans.parent = trans2;
            // Image buttons form a single column at x 245. i=0 lands at y -110, i=1 at y -230, i=2
            // at y -350.
            int multiple = i + 1;//依次为1,2,3
            itemTrans.localPosition = new Vector3(245, 10 - 120 * multiple);
            // Any UIPanel on the clone is removed, so the button is drawn by the scrolling panel
            // it was parented to.
            UnityEngine.Object.Destroy(item.GetComponent<UIPanel>());
        }
        component.m_Title.text = title;
        component.m_Content.transform.localPosition = new Vector3(0, -60, 0);
        component.m_Content.transform.localScale = new Vector3(10, 10, 1);
        component.m_Event.m_Method = defaultMethod;
        component.m_LeftButton.text = defaultButtonTiltle;
        component.m_Event.m_NoticeWindowTool = component;
        // One row per button at 120 units, capped at 3 rows. Three or more buttons therefore give
        // a 360-unit visible area, and extra buttons scroll.
        int multiple2 = count;
        float unitHeight = 120;
        if (multiple2 > 3)
        {
            multiple2 = 3;
        }
        component.m_ShowPanel.clipRange = new Vector4(279, 10, 560, multiple2 * unitHeight);
        component.m_ShowPanel.transform.localPosition = new Vector3(-247, 50 + multiple2 * unitHeight * 0.5f, 0);
        component.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        component.m_BackgroundTrans.localScale = new Vector3(575, 222 + multiple2 * unitHeight, 1);
        component.m_ScrollAreaTrans.localScale = new Vector3(515, multiple2 * unitHeight, 1);
        component.m_Title.transform.localPosition = new Vector3(0, 50 + multiple2 * unitHeight * 0.5f, 0);
        component.m_Event.transform.localPosition = new Vector3(0, -50 - multiple2 * unitHeight * 0.5f, 0);
        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
    }

    /// <summary>
    /// Shows a random tip window. Unlike the other factories, it uses fixed layer 8 instead of the
    /// UI camera's layer and sits lower, at y -190.
    /// </summary>
    public static void BattleDoneShowTips(VoidFuncPointer method)
    {
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        gameObj.layer = 8;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = 8;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -190, -500);
        trans.localScale = targetScale;
        string[] txts = GameGuidePanel.LoadTxt("Txt/3玩家相关");

        // An int Random.Range excludes its upper bound, so the index runs from 0 to Length-2; with
        // one line, Range(0,0) returns 0.
        int row = UnityEngine.Random.Range(0, txts.Length - 1);
        string text = txts[row];
        // Each line holds a title and content separated by '@'. A line without '@' makes texts[1]
        // throw.
        string[] texts = text.Split('@');
        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        component.SetValue(texts[0], texts[1], "确定", method);
        // The title label is cloned to add a fixed header. The clone sits 25 units above the
        // original at scale 25, and the original moves down 12 units to make room.
        var titleObj = component.GetTitleGameObject();
        var guideTitle = UnityEngine.Object.Instantiate(titleObj) as GameObject;
        var guideTitleTrans = guideTitle.transform;
        var titleTrans = titleObj.transform;
        guideTitleTrans.parent = titleTrans.parent;
        guideTitleTrans.localPosition = new Vector3(titleTrans.localPosition.x, titleTrans.localPosition.y + 25, titleTrans.localPosition.z);
        titleTrans.localPosition = new Vector3(titleTrans.localPosition.x, titleTrans.localPosition.y - 12, titleTrans.localPosition.z);
        guideTitleTrans.localScale = new Vector3(25, 25, 1);
        guideTitle.GetComponent<UILabel>().text = "悄悄地告诉你...";

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
    }

    /// <summary>
    /// Used by BattleDoneShowTips as the clone source for the extra header label.
    /// </summary>
    GameObject GetTitleGameObject()
    {
        return m_Title.gameObject;
    }
    /// <summary>
    /// Returns the default button object, which the multi-button builders clone.
    /// </summary>
    GameObject GetButtonGameObject()
    {
        return m_Event.gameObject;
    }

    //构造一个确定的窗口(限普通的Button)
    public static void ShowNoticeTwoButton(string title, string content, string leftButtonText, string rightButtonText, VoidFuncPointer leftButtonRecallMethod = null, VoidFuncPointer rightButtonRecallMethod = null)
    {
        // Uses the small two-button prefab, whose component has m_RightButton and m_EventRight
        // assigned.
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindowTwoButtonSmall";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = Vector3.one;

        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        // Both callbacks may be null. SetValueTwoButton stores them as they are, without falling
        // back to another method.
        component.SetValueTwoButton(title, content, leftButtonText, rightButtonText, leftButtonRecallMethod, rightButtonRecallMethod);

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
    }

    //构造一个确定的窗口且回传一个可以隐藏着个窗口的方法
    public static VoidFuncPointer ShowExitMessage(string title, string content, string leftButtonText, string rightButtonText, VoidFuncPointer leftButtonRecallMethod = null, VoidFuncPointer rightButtonRecallMethod = null)
    {
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindowTwoButtonSmall";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = Vector3.one;

        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        component.SetValueTwoButton(title, content, leftButtonText, rightButtonText, leftButtonRecallMethod, rightButtonRecallMethod);

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
        // Same window as ShowNoticeTwoButton, but returns the right button's OnSafeClick bound to
        // this window's event. Calling it later lets the caller trigger that button's action from
        // code.
        return component.m_EventRight.OnSafeClick;
    }

    //构造一个确定的窗口
    public static void ShowNotice( string title, string content, string buttonText="确定",VoidFuncPointer recallMethod = null)
    {
        // Single-button window. Its layout comes from SetValue, which caps the content height at
        // 10 units of relativeSize.
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = targetScale;

        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        component.SetValue(title, content, buttonText, recallMethod);

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
    }

    // 用于加载公告的方法，公告半透明背景，区别于确认对话框
    public static void LoadAffiche(string title, string content, string buttonText = "确定", VoidFuncPointer recallMethod = null)
    {
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        // Placed at y 0 rather than -40, and laid out by SetAffiche, which allows twice the
        // content height.
        trans.localPosition = new Vector3(0, 0, -500);
        trans.localScale = targetScale;

        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        component.SetAffiche(title, content, buttonText, recallMethod);

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
    }
    //构造一个等待的窗口
    public static Void__VoidFuncPointer ShowWaitMessage(string title, string content, string waitMessage)
    {
        string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
        var obj = (GameObject)Resources.Load(path);
        GameObject gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
        gameObj.layer = layer;
        Transform trans = gameObj.transform;
        foreach (Transform child in trans)
        {
            child.transform.gameObject.layer = layer;
        }
        Vector3 targetScale = Vector3.one;
        trans.localPosition = new Vector3(0, -40, -500);
        trans.localScale = targetScale;
        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        // The returned delegate is this window's EndWait. Invoking it shrinks and destroys the
        // window and then runs the optional callback.
        var del = component.SetWaitValue(title, content, waitMessage);

        component.StartAlphaAnimation();
        gameObj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        HWAnimationTools.ScaleSpeedDown(gameObj, targetScale, 0.2f, component.EndAlphaAnimation);
        return del;
    }

    //在核心场景构造，一个MainMenu.Push(确定)的Notice
    public static void PushNotice_OnlyMainMenuUse(string title, string content,string buttonText, VoidFuncPointer recallMethod = null)
    {
        // Both the menu and the window are looked up by registered name. An existing registered
        // window is reused and only re-filled; its layer and position are not reset.
        GameObject mainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        MainMenu mainMenuScript = mainMenu.GetComponent<MainMenu>();
        GameObject gameObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("PushNotice_OnlyMainMenuUse");
        if (gameObj == null)
        {
            string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindow";
            var obj = (GameObject)Resources.Load(path);
            gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
            int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
            gameObj.layer = layer;
            Transform trans = gameObj.transform;
            // New windows are parented under the main menu so the menu's Push and Pop can manage
            // them.
            trans.parent = mainMenu.transform;
            foreach (Transform child in trans)
            {
                child.transform.gameObject.layer = layer;
            }

            trans.localPosition = new Vector3(0, -40, -500);
            trans.localScale = Vector3.one;
        }
  
        var component = gameObj.GetComponent<HWNoticeWindowTool>();
        // MainMenu.Pop is passed as the fallback button action; Push then shows the window with
        // the title as its navigation title.
        component.SetPushValue(title, content, buttonText, recallMethod, mainMenuScript.Pop);
        mainMenuScript.Push( gameObj, title);
    }


    //在核心场景构造，一个MainMenu.Push(确定)的Notice
    public static void PushNoticeTwoButton_OnlyMainMenuUse(string title, string content, string leftButtonText, string rightButtonText, VoidFuncPointer leftButtonRecallMethod = null, VoidFuncPointer rightButtonRecallMethod = null,string navTitle = null)
    {
   
        // Same flow as the one-button push. navTitle, when given, replaces title in the menu's
        // navigation.
        GameObject gameObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("PushNoticeTwoButton_OnlyMainMenuUse");
        GameObject mainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        MainMenu mainMenuScript = mainMenu.GetComponent<MainMenu>();
        if (gameObj == null)
        {
            string path = "Prefabs/HWShowNoticeWindow/HWShowNoticeWindowTwoButtonSmall";
            var obj = (GameObject)Resources.Load(path);
            gameObj = UnityEngine.Object.Instantiate(obj) as GameObject;
            int layer = SelriRexCamera.GetUIMainCamera().gameObject.layer;
            gameObj.layer = layer;
            Transform trans = gameObj.transform;
            trans.parent = mainMenu.transform;
        
            foreach (Transform child in trans)
            {
                child.transform.gameObject.layer = layer;
            }
      
            trans.localPosition = new Vector3(0, -40, -500);
            trans.localScale = Vector3.one;
        }

        var component = gameObj.GetComponent<HWNoticeWindowTool>(); 
        component.SetPushValueTwoButton(title, content, leftButtonText, rightButtonText, leftButtonRecallMethod, rightButtonRecallMethod, mainMenuScript.Pop);
        // A null navTitle falls back to the window title.
        mainMenuScript.Push( gameObj, navTitle == null?title:navTitle);
    }

  

    /// <summary>
    /// Lays out the announcement window. It matches SetValue except that the content height is
    /// capped at 20 instead of 10, so longer announcements get a taller box before scrolling.
    /// </summary>
    private void SetAffiche(string title, string content,string buttonText, VoidFuncPointer recallMethod)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        this.m_Event.m_Method = recallMethod;
        this.m_LeftButton.text = buttonText;
        this.m_Event.m_NoticeWindowTool = this;
        // The height is read after the text is assigned, so the label has measured the new
        // content. The value is truncated to an int and acts as the line multiplier.
        int multiple = (int)this.m_Content.relativeSize.y;//实际显示内容的高度
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 20)
        {
            multiple = 20;
        }
        // With multiple 3, the clip height is 14+96=110, the panel y is 48 and the background
        // height is 338. The scroll area is 118, the title sits at y 108 and the button at y -108.
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 242 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60 + multiple * 16, 0);
        this.m_Event.transform.localPosition = new Vector3(0, -60 - multiple * 16, 0);
    }
    //OneButton
    private void SetValue(string title, string content, string buttonText, VoidFuncPointer recallMethod)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        this.m_Event.m_Method = recallMethod;
        this.m_LeftButton.text = buttonText;
        this.m_Event.m_NoticeWindowTool = this;
        int multiple = (int)this.m_Content.relativeSize.y;//实际显示内容的高度
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 10)
        {
            multiple = 10;
        }
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 242 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60 + multiple * 16, 0);
        this.m_Event.transform.localPosition = new Vector3(0, -60 - multiple * 16, 0);
    }

    /// <summary>
    /// Restarts alpha tracking so the fade follows the shrinking scale, tweens the scale to zero
    /// over 0.2 seconds, then calls ClearSelf.
    /// </summary>
    void EndWait(VoidFuncPointer method = null)
    {
        this.m_AfterClear = method;
        StartAlphaAnimation();
        HWAnimationTools.ScaleSpeedUp(gameObject, Vector3.zero, 0.2f, ClearSelf);
    }
    //此方法用于代替销毁
    void ClearSelf()
    {
        Destroy(gameObject);
        if (this.m_AfterClear != null)
        {
            this.m_AfterClear();
        }
    }

    //等待框Title
    Void__VoidFuncPointer SetWaitValue(string title, string content, string waitMessage)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        // A wait window has no button, so the default button is destroyed and m_Event is not
        // positioned.
        Destroy(this.m_Event.gameObject);
        int multiple = (int)this.m_Content.relativeSize.y;
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 10)
        {
            multiple = 10;
        }
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 242 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60 + multiple * 16, 0);
        // The wait message is a clone of the title label, mirrored below the centre at the
        // negative of the title's y and scaled to 36.
        GameObject waitMessageObj = Instantiate(m_Title.gameObject) as GameObject;
        Transform waitMessagetrans = waitMessageObj.transform;
        waitMessagetrans.parent = this.transform;
        waitMessagetrans.localPosition = new Vector3(0, -m_Title.transform.localPosition.y);
        waitMessagetrans.localScale = new Vector3(36, 36, 1);
        waitMessageObj.GetComponent<UILabel>().text = waitMessage;
        // Returned as a delegate so the caller decides when waiting ends; it may pass a method to
        // run after removal.
        return this.EndWait;
    }

    /// <summary>
    /// Two-button layout: a base background 20 units shorter than the one-button case, with buttons
    /// at x -180 and 180.
    /// </summary>
    private void SetValueTwoButton(string title, string content, string leftButtonText, string rightButtonText, VoidFuncPointer leftButtonMethod, VoidFuncPointer rightButtonMehod)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        this.m_Event.m_Method = leftButtonMethod;
        this.m_LeftButton.text = leftButtonText;
        this.m_RightButton.text = rightButtonText;
        this.m_EventRight.m_Method = rightButtonMehod;
        this.m_Event.m_NoticeWindowTool = this;
        this.m_EventRight.m_NoticeWindowTool = this;
        int multiple = (int)this.m_Content.relativeSize.y;//实际显示内容的高度
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 10)
        {
            multiple = 10;
        }
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 222 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60 + multiple * 16, 0);
        // With multiple 2, both buttons sit at y -87 and the title at y 92.
        this.m_Event.transform.localPosition = new Vector3(-180, -55 - multiple * 16, 0);
        this.m_EventRight.transform.localPosition = new Vector3(180, -55 - multiple * 16, 0);
    }

    //方法便于停止动画时恢复透明度
    public void StartAlphaAnimation()
    {
        // Only raises the flag. Update then drives alpha from the scale until EndAlphaAnimation
        // clears it.
        m_IsAnimation = true;
    }
    //方法便于停止动画时恢复透明度
    public void EndAlphaAnimation()
    {
        // Restores final alpha after a tween ends. m_Blank returns to 70/255 rather than 1, so it
        // stays a partial dim layer.
        m_IsAnimation = false;
        m_BackGround.alpha = 1;
        m_LeftButtonSprite.alpha = 1;
        m_Blank.alpha = 70 / 255f;
        m_Title.alpha = 1;
        m_Content.alpha = 1;
        m_LeftButton.alpha = 1;
        // Right-side widgets are touched only when a right label is assigned, so one-button
        // prefabs without one are skipped.
        if (m_RightButton != null)
        {
            m_RightButton.alpha = 1;
            m_RightButtonSprite.alpha = 1;
        }
    }
    /// <summary>
    /// A null recallMethod falls back to the menu's Pop, so the button always closes the pushed
    /// window. m_IsPushNotice marks the event as belonging to a pushed window.
    /// </summary>
    private void SetPushValue(string title, string content,string buttonText, VoidFuncPointer recallMethod, VoidFuncPointer pop)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        if (recallMethod == null)
        {
            this.m_Event.m_Method = pop;
        }
        else
        {
            this.m_Event.m_Method = recallMethod;
        }
        this.m_LeftButton.text = buttonText;
        this.m_Event.m_IsPushNotice = true;
        int multiple = (int)this.m_Content.relativeSize.y;
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 10)
        {
            multiple = 10;
        }
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 242 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60 + multiple * 16, 0);
        this.m_Event.transform.localPosition = new Vector3(0, -60 - multiple * 16, 0);

        // Binds the ClearSelf overload that matches NoticeMethod, so any "OnPop" broadcast reaches
        // this window.
        HWNoticeCenter.SharedInstance.RegisterBroadcast("OnPop", new HWNoticeCenter.NoticeMethod(ClearSelf));
    }
    /// <summary>
    /// Same fallback rule per button: each null callback becomes Pop, so either button dismisses
    /// the pushed window when the caller gives no action.
    /// </summary>
    private void SetPushValueTwoButton(string title,string content, string leftButtonText,string rightButtonText,VoidFuncPointer leftButtonMethod, VoidFuncPointer rightButtonMehod, VoidFuncPointer pop)
    {
        this.m_Title.text = title;
        this.m_Content.text = content;
        if (leftButtonMethod == null)
        {
            this.m_Event.m_Method = pop;
        }
        else
        {
            this.m_Event.m_Method = leftButtonMethod;
        }
        this.m_LeftButton.text = leftButtonText;
        this.m_RightButton.text = rightButtonText;
        if (rightButtonMehod == null)
        {
            this.m_EventRight.m_Method = pop;
        }
        else
        {
            this.m_EventRight.m_Method = rightButtonMehod;
        }
        this.m_Event.m_IsPushNotice = true;
        this.m_EventRight.m_IsPushNotice = true;
        int multiple = (int)this.m_Content.relativeSize.y;
        if (string.IsNullOrEmpty(content))
        {
            multiple = 0;
        }
        if (multiple > 10)
        {
            multiple = 10;
        }
        this.m_ShowPanel.clipRange = new Vector4(279, -14, 560, 14 + multiple * 32);
        this.m_ShowPanel.transform.localPosition = new Vector3(-247, multiple * 16, 0);
        this.m_ShowPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.m_BackgroundTrans.localScale = new Vector3(575, 222 + multiple * 32, 1);
        this.m_ScrollAreaTrans.localScale = new Vector3(515, 22 + multiple * 32, 1);
        this.m_Title.transform.localPosition = new Vector3(0, 60+ multiple * 16, 0);
        // The push version places buttons at -60 - multiple*16, 5 units lower than
        // SetValueTwoButton's -55.
        this.m_Event.transform.localPosition = new Vector3(-180, -60 - multiple * 16, 0);
        this.m_EventRight.transform.localPosition = new Vector3(180, -60 - multiple * 16, 0);

        HWNoticeCenter.SharedInstance.RegisterBroadcast("OnPop", new HWNoticeCenter.NoticeMethod(ClearSelf));
    }

    /// <summary>
    /// Broadcast handler. It compares references as object, so a window is destroyed only when the
    /// broadcast carries its own root and ignores broadcasts for other windows.
    /// </summary>
    void ClearSelf(object obj)
    {
        if (obj == (object)gameObject)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
         // Passes a fresh delegate over the same instance and method, which compares equal to the
         // registered one. This runs for every window, including those that never registered.
         HWNoticeCenter.SharedInstance.LogoutFromBroadcast("OnPop", new HWNoticeCenter.NoticeMethod(ClearSelf));
    }
 
    void Update()
    {
        if (m_IsAnimation)
        {
            // The x-scale doubles as the fade factor: rising from 0.0001 to 1 fades in, and
            // EndWait's shrink to 0 fades out. At scale 0.5 the background is 0.5 and the blank is
            // 35/255.
            var alpha = transform.localScale.x;
            m_BackGround.alpha = 1 * alpha;
            m_LeftButtonSprite.alpha = 1 * alpha;
            m_Blank.alpha = 70 / 255f * alpha;
            m_Title.alpha = 1 * alpha;
            m_Content.alpha = 1 * alpha;
            m_LeftButton.alpha = 1 * alpha;
            if (m_RightButton != null)
            {
                m_RightButton.alpha = 1 * alpha;
                m_RightButtonSprite.alpha = 1 * alpha;
            }
        }
    }
}
