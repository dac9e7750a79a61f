/*
 * On a successful reply, overwrites the shared LoginUser's gold with the server's gold_balance.
 */
using System;
using System.Collections;

public class AppleIAPResponse:Response
{
    public AppleIAPResponse (IDictionary jsonDic, AppleIAPRequest request) : base(jsonDic, request)
    {
        if (retCode != RetCode.Success) {
            return;
        }
		
        LoginUser.Instance.Gold = (int)(Int64)jsonDic["gold_balance"];
    }
}
