using UnityEngine;

/// <summary>
/// The waiting tip a RequestBehaviour shows while its request runs: a label (TipText) and a
/// turning circle. ShowTip grows it in, HideTip shrinks it away and then calls callDidHideFunc
/// once (or, with none set, sends CallDidHide to eventReceiver).
/// </summary>
public class GeneralTip : MonoBehaviour
{
    public UILabel tipLabel;
    public Transform circle;

    public GameObject eventReceiver;
    public VoidFuncPointer callDidHideFunc;

    static readonly Vector3 HiddenScale = new Vector3(0.01f, 0.01f, 1);
    const float AnimationDuration = 0.3f;

    float m_Time;

    public string TipText
    {
        get
        {
            UILabel label = Label;
            return (label == null) ? null : label.text;
        }
        set
        {
            UILabel label = Label;
            if (label != null)
            {
                label.text = value;
            }
        }
    }

    UILabel Label
    {
        get
        {
            if (tipLabel == null)
            {
                tipLabel = GetComponentInChildren<UILabel>();
            }
            return tipLabel;
        }
    }

    public void ShowTip(bool animated)
    {
        gameObject.SetActive(true);
        if (animated)
        {
            HWAnimationTools.ScaleSpeedDown(gameObject, Vector3.one, AnimationDuration);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    public void HideTip(bool animated)
    {
        if (animated && gameObject.activeInHierarchy)
        {
            HWAnimationTools.ScaleSpeedDown(gameObject, HiddenScale, AnimationDuration, DidHide);
        }
        else
        {
            transform.localScale = HiddenScale;
            DidHide();
        }
    }

    void DidHide()
    {
        gameObject.SetActive(false);
        VoidFuncPointer func = callDidHideFunc;
        callDidHideFunc = null;
        if (func != null)
        {
            func();
        }
        else if (eventReceiver != null)
        {
            eventReceiver.SendMessage("CallDidHide", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Turns the circle in -45 degree steps every 0.1 s, as GeneralTipManager's does.
    /// </summary>
    void Update()
    {
        if (circle != null)
        {
            m_Time += Time.deltaTime;
            if (m_Time >= 0.1f)
            {
                circle.Rotate(new Vector3(0, 0, -45));
                m_Time = 0;
            }
        }
    }
}
