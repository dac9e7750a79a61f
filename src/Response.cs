/*
 * Base reply type that reads the common ret_code and ret_msg, plus the optional ret_ui_msg and
 * upgrade_url, from the parsed JSON; subclasses check RetCode before reading their own fields. A
 * second constructor builds a reply from a return code alone, with a generic UI message.
 */
using System;
using System.Collections;
using UnityEngine;

public class Response
{
    protected string baseText;
    protected RetCode retCode;
    protected string retMsg;
    protected string retUiMsg;
    protected IDictionary jsonDic;

    private string upgradeUrl;

    public Response(RetCode retCode)
    {
        this.retCode = retCode;
        retMsg = RetCodeMsg.RetMsg(retCode);
        retUiMsg = "未知错误，请您稍后再试！"; 
    }
    
    public Response(IDictionary jsonDic, Request request)
    {
        // Only a null dictionary reaches this branch. It becomes UnknowError, which
        // RequestBehaviour.CallDidHide offers to retry, and JsonDic stays null.
        if (jsonDic == null || !(jsonDic is IDictionary))
        {
            retCode = RetCode.UnknowError;
            retMsg = "Unkonw Error!";
            retUiMsg = "未知错误，请您稍后再试！";
            return;
        }

        int retCodeInt = (int)(long)jsonDic["ret_code"];
        retCode = (RetCode)retCodeInt;
        retMsg = (string)jsonDic["ret_msg"];
        // Without ret_ui_msg, the technical ret_msg is the text shown to the user.
        if (jsonDic.Contains("ret_ui_msg"))
        {
            retUiMsg = (string)jsonDic["ret_ui_msg"];
        }
        else
        {
            retUiMsg = retMsg;
        }

        if (jsonDic.Contains("upgrade_url"))
        {
            upgradeUrl = (string) jsonDic["upgrade_url"];
        }
        
        this.jsonDic = jsonDic;
    }

    public IDictionary JsonDic
    {
        get { return jsonDic; }
    }

    public RetCode RetCode
    {
        get { return retCode; }
    }

    public string RetMsg
    {
        get { return retMsg; }
    }

    public string UpgradeUrl
    {
        get { return upgradeUrl; }
    }

    public string RetUiMsg
    {
        get { return retUiMsg; }
        set { retUiMsg = value; }
    }

    public string BaseText
    {
        get { return baseText; }
        set { baseText = value; }
    }
}
