// Part of the stand-in for NGUI: the button scripts UIImageButton, UIButtonScale and UIButtonMessage.
using UnityEngine;

/// <summary>A button that swaps its sprite on hover and press; nothing is drawn, so it holds nothing.</summary>
public class UIImageButton : MonoBehaviour
{
}

/// <summary>A button that scales on hover and press; nothing is drawn, so it holds nothing.</summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>Sends functionName to target (or to its own object) when the tap named by trigger comes.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
        {
            Send();
        }
    }

    /// <summary>The message carries the button's object.</summary>
    void Send()
    {
        if (string.IsNullOrEmpty(functionName) || !enabled)
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
