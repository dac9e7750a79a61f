/*
 * Drives the registration screens as a stack of panels that slide in from the right. After a
 * server check succeeds, StartRegister removes choice buttons that do not apply and pushes the
 * switch panel. The ForwordStep methods then push panels two, three and four in turn. Push and Pop
 * keep mStack, the menu title and the back state in step, and each panel's title is stored in its
 * GameObject name so Pop can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRegister : RequestBehaviour
{
    public ElementProperty ep;
    public UIRegisterStepOne panel1;
    public UIRegisterStepTwo panel2;
    public UIRegisterStepThree panel3;
    public UIRegisterStepFour panel4;

    public UISprite fireEP;
    public UISprite waterEP;
    public UISprite woodEP;

    public string userName = string.Empty;

    public GameObject swichPanel;

    public UISprite selectedEp;

    public UIMenuNav menuNav;

    /// <summary>
    /// ForwordStep3 fills these with the chosen sprite's position and scale before the sprite is
    /// reparented and tweened.
    /// </summary>
    public Vector3 selectedOrgScale = new Vector3(0, 0, 0);
    public Vector3 selectedOrgPosition = new Vector3(0, 0, 0);

    public Transform register_01_continue;
    public Transform register_02_quickStart;
    public Transform register_03_sinaweibo;
    public Transform register_04_tcweibo;
    public Transform register_05_PCSinaWeibo;

    float duration = 0.3f;
    /// <summary>
    /// The top of the stack is the last element.
    /// </summary>
    IList<GameObject> mStack = new List<GameObject>();
    
    void Start()
    {
        Resources.UnloadUnusedAssets();
        Application.targetFrameRate = 60;
        menuNav.Title = "开心西游";
        StartCoroutine("Check");
    }
    
    private IEnumerator Check()
    {
        SelrirexClient client = SelrirexClient.Instance;

        CheckRequest request = CheckRequest.Request();

        return client.SendRequest(request, this);
    }
    private void StartRegister()
    {
        Config config = Config.GlobalConfig;

        int subAppId = config.SubAppId;

        // On the NetDrag channel the button panel is skipped: a stored 91info value goes straight
        // to step two, otherwise the Start scene loads.
        if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag)
        {
            if (HWPassValue.GetValueWithKey("91info", true) != null)
            {
                ForwordStep2();
            }
            else
            {
                Application.LoadLevel("Start");
            }
            return;
        }
        //是否是PC
        bool m_IsPC = (Application.platform != RuntimePlatform.Android) && !(Application.platform == RuntimePlatform.IPhonePlayer);

        if (!m_IsPC)
        {
            Destroy(register_05_PCSinaWeibo.gameObject);
        }

        string continueGame = (string)HWPassValue.GetValueWithKey("continueGame", false);
        // With no continueGame value the continue button is removed and each remaining button is
        // moved 120 units along its local y axis. The PC button is moved only on PC, because it
        // was destroyed otherwise.
        if (continueGame == null)
        {
            Destroy(register_01_continue.gameObject);
            register_02_quickStart.Translate(0f, 120f, 0f);
            register_03_sinaweibo.Translate(0f, 120f, 0f);
            register_04_tcweibo.Translate(0f, 120f, 0f);
            if (m_IsPC)
            {
                register_05_PCSinaWeibo.Translate(0f, 120f, 0f);
            }

        }
        else
        {
        }

        // For this one configured sub-app id all three weibo buttons are removed.
        if (subAppId == 10041040)
        {
            Destroy(register_03_sinaweibo.gameObject);
            Destroy(register_04_tcweibo.gameObject);
            Destroy(register_05_PCSinaWeibo.gameObject);
        }








        Push(0f, swichPanel, "注册方式", string.Empty);

    }
    private void To91()
    {
        
    }

    public void Push(float d, GameObject go, string title, string tip)
    {
        if (null == go)
        {
            return;
        }
        GameObject lastGo = null;
        if (mStack.Count > 0)
        {
            lastGo = mStack[mStack.Count - 1];

            if (null != lastGo)
            {
                lastGo.transform.localPosition = new Vector3(-640, 0, 0);
            }
        }
        go.SetActiveRecursively(true);

        if (!string.IsNullOrEmpty(title))
        {
            // The title is stored as the GameObject name, which the menu title below and a later
            // Pop both read back; an empty title keeps the existing name.
            go.name = title;

        }

        NavCallBack callback = go.GetComponent<NavCallBack>();
        if (null != callback)
        {
            callback.OnPush(this);
        }

        menuNav.Title = go.name;
        mStack.Add(go);
        // The panel starts at x = 640 with its y kept and tweens to x = 0 over d seconds on an
        // EaseBackOut curve.
        go.transform.localPosition = new Vector3(640f, go.transform.localPosition.y, 0f);
        Vector3 v3 = new Vector3(0f, go.transform.localPosition.y, 0f);
        HWTransform.transformPosition(go, d, v3, UITweener.Style.Once, UITweener.Method.EaseBackOut, null, base.gameObject);
        // The second flag is true once a panel lies beneath the top: false after the first push,
        // true from the second on.
        menuNav.NavChange(true, mStack.Count >= 2);
    }

    public void Push(GameObject go, string title, string tip)
    {
        Push(this.duration, go, title, tip);
    }



    public GameObject Pop()
    {
        
        // With fewer than two panels nothing is popped and null is returned, so the bottom panel
        // always stays.
        if (mStack.Count >= 2)
        {
            GameObject currentGo = mStack[mStack.Count - 1];

            NavCallBack callback = currentGo.GetComponent<NavCallBack>();
            if (null != callback)
            {
                callback.OnPop(this);
            }

            if (null != currentGo)
            {
                currentGo.transform.localPosition = new Vector3(-640, 0, 0);
            }

            GameObject pre = mStack[mStack.Count - 2];

            if (null != pre)
            {
                menuNav.Title = pre.name;
                pre.transform.localPosition = new Vector3(640f, pre.transform.localPosition.y, 0f);
                Vector3 v3 = new Vector3(0f, pre.transform.localPosition.y, 0f);
                pre.SetActiveRecursively(true);
                v3 = new Vector3(0f, pre.transform.localPosition.y, 0f);
                HWTransform.transformPosition(pre, duration, v3, UITweener.Style.Once, UITweener.Method.EaseBackOut, "", base.gameObject);
            }
            mStack.RemoveAt(mStack.Count - 1);
            menuNav.NavChange(true, mStack.Count >= 2);
            return pre;
        }
        return null;
    }

    public void ForwordStep2()
    {
        Push(this.panel2.gameObject, "选择神仙", string.Empty);
    }

    public void ForwordStep3(ElementProperty ep)
    {
        float moveDuration = 0.3f;

        // ep and panel3.SelectedEp are updated even when the element has no matching sprite and
        // the method returns early.
        selectedEp = null;
        this.ep = ep;
        this.panel3.SelectedEp = ep;
        switch (ep)
        {
            case ElementProperty.Fire:
                this.selectedEp = fireEP;
                break;
            case ElementProperty.Water:
                this.selectedEp = waterEP;
                break;
            case ElementProperty.Wood:
                this.selectedEp = woodEP;
                break;
        }
        if (null == selectedEp)
        {
            return;
        }

        selectedOrgPosition = selectedEp.transform.localPosition;
        selectedOrgScale = selectedEp.transform.localScale;

        Transform selectEpTransform = selectedEp.transform;
        selectEpTransform.parent = this.transform;
        this.Push(this.panel3.gameObject, "选择属性", string.Empty);

        TweenPosition tp = TweenPosition.Begin(selectedEp.gameObject, moveDuration, Vector3.zero);
        tp.method = UITweener.Method.EaseInOut;
        tp.style = UITweener.Style.Once;

        // The scale read after reparenting is multiplied, so a local scale of (1, 1, 1) targets
        // (1.8, 1.8, 1.8), reached in 0.3 s while the sprite moves to the local origin.
        TweenScale ts = TweenScale.Begin(selectedEp.gameObject, moveDuration, selectEpTransform.localScale * 1.8f);
        ts.method = UITweener.Method.EaseInOut;
        ts.style = UITweener.Style.Once;


        BoxCollider bxclider = selectedEp.GetComponent<BoxCollider>();
        // Disabling the collider stops the enlarged sprite from taking clicks; a sprite without a
        // BoxCollider throws here.
        bxclider.enabled = false;
    }

    public void ForwordStep4()
    {
        // The sprite and the menu bar are shifted 640 units left by hand, because Push only moves
        // the previous stack top.
        selectedEp.transform.localPosition = selectedEp.transform.localPosition + new Vector3(-640, 0);
        menuNav.transform.localPosition = menuNav.transform.localPosition +new  Vector3(-640, 0);

        // Panel four appears at once and keeps its current name as its title, and its
        // StartRegister runs after the push.
        this.Push(0f, panel4.gameObject, string.Empty, string.Empty);
        panel4.StartRegister();   
    }

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        // A failed or different response never calls StartRegister, so the switch panel is not
        // pushed.
        if (response is CheckResponse && response.RetCode == RetCode.Success)
        {
            StartRegister();
            
        }
    }

}
