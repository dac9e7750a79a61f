using UnityEngine;

/// <summary>
/// Yes/no dialog. The opener sets contentLabel's text and makes itself both buttons'
/// eventReceiver; the buttons then send OnConfirm and OnCancel to it, unless the prefab names
/// other methods.
/// </summary>
public class UIConfirmPanel : MonoBehaviour
{
    public UILabel contentLabel;
    public UISelectButton confirmBtn;
    public UISelectButton cancelBtn;

    void Awake()
    {
        if (null != confirmBtn && string.IsNullOrEmpty(confirmBtn.callWhenClick))
        {
            confirmBtn.callWhenClick = "OnConfirm";
        }
        if (null != cancelBtn && string.IsNullOrEmpty(cancelBtn.callWhenClick))
        {
            cancelBtn.callWhenClick = "OnCancel";
        }
    }
}
