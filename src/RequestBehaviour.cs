/*
 * Unity component used as a request delegate. It shows a loading tip while a request runs and,
 * once the tip hides, shows an error notice chosen by the reply's return code. RequestDidStart
 * creates or reuses the tip, and RequestDidFinish stores the request and response and registers
 * CallDidHide as the hide callback. CallDidHide then offers retry, update, re-login or a plain
 * acknowledgement, and retry resends the stored request.
 */
using System.Collections;
using UnityEngine;

public class RequestBehaviour : MonoBehaviour, IRequestDelegate
{
    public GameObject generalTip;
    public MainMenu mainMenu;
    public GeneralTip tip;

    private Request request;
    private Response response;

    /// <summary>
    /// Destroying the tip here makes the next RequestDidStart build a new one.
    /// </summary>
    void OnDisable()
    {
        if (null != tip)
        {
            Destroy(tip.gameObject);
            tip = null;
        }
    }

    #region IRequestDelegate implementation

    public virtual void RequestDidStart(SelrirexClient client, Request request)
    {
        if (null != generalTip)
        {
            if (null == tip)
            {
                GameObject go = null;
                // The tip is parented under the nearest MainMenu ancestor when one exists,
                // otherwise under this object.
                if (null == mainMenu) mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
                if (null == mainMenu)
                {
                    go = NGUITools.AddChild(gameObject, generalTip);
                }
                else
                {
                    go = NGUITools.AddChild(mainMenu.gameObject, generalTip);
                }
                Vector3 vec = go.transform.position;
                go.transform.position = new Vector3(vec.x, vec.y, -2);
                tip = go.GetComponent<GeneralTip>();
            }
            // Position and scale are reset on every start, including when an existing tip is
            // reused.
            tip.transform.localPosition = new Vector3(0, -200, -200);
            tip.transform.position = new Vector3(0, -200, -501);
            if (request is RegisterRequest)
            {
                tip.TipText = "正在更新游戏数据，请稍等...";
            }
            else
            {
                tip.TipText = "网络通讯中...";
            }
            tip.transform.localScale = new Vector3(0.01f, 0.01f, 1);
            tip.ShowTip(true);
            tip.eventReceiver = gameObject;
        }
        else
        {
            Debug.LogError("generalTip is null");
        }
    }

    public virtual void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        if (null != tip)
        {
            // The notice logic runs from the tip's hide callback, not here. Request and response
            // are stored below so that CallDidHide and Resend can use them.
            tip.callDidHideFunc = CallDidHide;
            tip.HideTip(true);
        }
        else
        {
            Debug.LogError("tip is null");
        }
        this.request = request;
        this.response = response;
    }

    #endregion

    public void StartResend()
    {
        StartCoroutine("Resend");
    }

    public IEnumerator Resend()
    {
        // Resets the status and removes the useq form field before sending the same request object
        // again with its original delegate.
        request.Status = RequestStatus.Waiting;
        request.Form.Remove("useq");
        return SelrirexClient.Instance.SendRequest(request, request.RequestDelegate);
    }

    public void CallDidHide()
    {
        // A null response means RequestDidFinish has not stored one on this component.
        if (response == null)
        {
            Debug.Log("RequestBehaviour CallDidHide response is null, maybe has two RequestBehaviour in one GameObject");
            return;
        }
        // Timeout, UnknowError and OpenSoon offer a retry. Any other non-success code not listed
        // gets a plain acknowledgement routed to ErrorCallBack, and Success shows nothing.
        if (response.RetCode == RetCode.Timeout || response.RetCode == RetCode.UnknowError || response.RetCode == RetCode.OpenSoon)
        {
            HWNoticeWindowTool.ShowNotice("错误", "" + response.RetUiMsg, "重试", StartResend);
        }
        else if (response.RetCode == RetCode.VersionIsLowerAndNeedUpdate)
        {
            tempUrl = response.UpgradeUrl;
            HWNoticeWindowTool.ShowNotice("错误", "" + response.RetUiMsg, "立即更新", UpdateClient);
        }
        else if (response.RetCode == RetCode.UserNotExists || response.RetCode == RetCode.UserForbidden)
        {
            HWNoticeWindowTool.ShowNotice("错误", "" + response.RetUiMsg, "确定", ReLogin);
        }
        else if (response.RetCode != RetCode.Success)
        {
            HWNoticeWindowTool.ShowNotice("错误", "" + response.RetUiMsg, "确定", ErrorCallBack);
        }
    }

    private string tempUrl;
    private void UpdateClient()
    {
        if (tempUrl != null)
        {
            Application.OpenURL(tempUrl);
        }
        // After opening the upgrade URL the same notice is shown again, so the update prompt
        // reappears after each press.
        HWNoticeWindowTool.ShowNotice("错误", "" + response.RetUiMsg, "立即更新", UpdateClient);
    }
    private void ReLogin()
    {
        Application.LoadLevel("Register");
    }

    /// <summary>
    /// Only logs; subclasses can override it to react when an error notice is dismissed.
    /// </summary>
    public virtual void ErrorCallBack()
    {
        Debug.Log("ErrorCallBack");
    }
}
