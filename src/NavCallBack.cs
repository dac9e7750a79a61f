using UnityEngine;

/// <summary>
/// Put on a panel that MainMenu pushes onto its navigation stack. MainMenu calls OnPush when the
/// panel is shown and OnPop when it is taken off; each sends its method name (when set) to
/// eventReceiver, or to this panel's own object when there is no receiver.
/// </summary>
public class NavCallBack : MonoBehaviour
{
    public GameObject eventReceiver;
    public string callWhenPush;
    public string callWhenPop;

    public void OnPush(MonoBehaviour sender)
    {
        _send(callWhenPush);
    }

    public void OnPop(MonoBehaviour sender)
    {
        _send(callWhenPop);
    }

    void _send(string method)
    {
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject receiver = (eventReceiver != null) ? eventReceiver : gameObject;
        receiver.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
    }
}
