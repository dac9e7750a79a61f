// Part of the stand-in for NGUI: UIInput, a text field (text, validator, submit to a callback or message).
using UnityEngine;

/// <summary>
/// A text field. Its text is shown by its label when it has one; Submit hands the text on.
/// </summary>
public class UIInput : MonoBehaviour
{
    /// <summary>Called with the text when it is submitted.</summary>
    public delegate void OnSubmit(string inputString);

    /// <summary>Gives the character to add, or (char)0 to refuse it.</summary>
    public delegate char Validator(string currentText, char nextChar);

    /// <summary>Label that shows the text; its text at the start is the field's starting text.</summary>
    public UILabel label;

    /// <summary>Object that gets the submit message; null means this object.</summary>
    public GameObject eventReceiver;

    /// <summary>Message sent on submit when no onSubmit callback is set.</summary>
    public string functionName = "OnSubmit";

    public OnSubmit onSubmit;
    public Validator validator;

    string mText;

    public string text
    {
        get
        {
            if (mText == null)
            {
                mText = label != null ? label.text : "";
            }
            return mText;
        }
        set
        {
            mText = value ?? "";
            if (label != null)
            {
                label.text = mText;
            }
        }
    }

    /// <summary>
    /// Hands the text on: to onSubmit when it is set, otherwise as the functionName message (with
    /// the text) to eventReceiver, or to this object when there is none.
    /// </summary>
    public void Submit()
    {
        if (onSubmit != null)
        {
            onSubmit(text);
        }
        else if (!string.IsNullOrEmpty(functionName))
        {
            GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
            receiver.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
        }
    }
}
