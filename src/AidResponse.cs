/*
 * On a successful reply, hands the aid_table dictionary to the shared LoginUser's AidTable; any
 * other return code leaves the table untouched.
 */
using System.Collections;

public class AidResponse : Response
{
    public AidResponse (IDictionary jsonDic, AidRequest request) : base(jsonDic, request)
    {
        if (retCode != RetCode.Success) {
            return;
        }
        IDictionary aidTableDic = (IDictionary)jsonDic["aid_table"];
        LoginUser.Instance.AidTable.UpdateWithDictionary(aidTableDic);
    }
}
