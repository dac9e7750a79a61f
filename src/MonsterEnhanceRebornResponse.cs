/*
 * Parses the reply to a reborn-enhance call. Only when the return code is Success does it wrap the
 * result in an EnhanceResult, update the enhanced monster in the logged-in user's bag and remove
 * the consumed material monsters.
 */
using System.Collections;

public class MonsterEnhanceRebornResponse : Response
{
    private EnhanceResult enhanceResult;

    public MonsterEnhanceRebornResponse(IDictionary jsonDic, MonsterEnhanceRebornRequest request) :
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
