/*
 * Validates the nickname typed in step one, stores it on the parent UIRegister and moves to step
 * two.
 */
using System;
using UnityEngine;

public class UIRegisterStepOne : MonoBehaviour
{
    public UIInput userNameInput;

    private UIRegister mRegister;

    void Start()
    {
        mRegister = NGUITools.FindInParents<UIRegister>(gameObject.transform.parent.gameObject);
    }

    void OnSubmit()
    {
        string text = userNameInput.text.Trim();
        if ("请输入".Equals(userNameInput.text))
        {
            return;
        }
        if (string.IsNullOrEmpty(userNameInput.text))
        {
            return;
        }
        Debug.Log("text.Length = " + text.Length);
        // The length check uses the trimmed text, so an all-space entry passes the empty check
        // above but fails here with length 0.
        if (text.Length < 2 || text.Length > 9)
        {
            HWNoticeWindowTool.ShowNotice("昵称错误", "昵称长度应为2-9个字符。", "确定", null);
            return;
        }
        mRegister.userName = text;
        mRegister.ForwordStep2();
    }
}
