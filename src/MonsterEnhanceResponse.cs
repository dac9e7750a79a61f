/*
 * Parses the enhance reply. Only on Success does it build the EnhanceResult, replace the enhanced
 * monster in the logged-in user's bag and remove the material monsters; on any other code
 * EnhanceResult stays null.
 */
using System.Collections;

public class MonsterEnhanceResponse : Response
{
    private EnhanceResult enhanceResult;

    public MonsterEnhanceResponse(IDictionary jsonDic, MonsterEnhanceRequest request) :
        base(jsonDic, request)
    {
        if (RetCode != RetCode.Success)
        {
            return;
        }
        IDictionary resultDic = (IDictionary)jsonDic["result"];
        enhanceResult = new EnhanceResult(resultDic);

        Bag bag = LoginUser.Instance.Bag;
        bag.UpdateMonster(enhanceResult.NewMonster);
        bag.RemoveMonsters(enhanceResult.MaterialsId);
    }

    public EnhanceResult EnhanceResult
    {
        get { return enhanceResult; }
    }
}
