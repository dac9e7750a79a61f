/*
 * Reads a successful sell reply: the sold monster ids from the comma-separated monsters_str, plus
 * the coins earned and the remaining balance. These values are only stored here, not written to
 * the user.
 */
using System;
using System.Collections;

/// <summary>
/// 出售monster服务器返回
/// </summary>
public class MonsterSellResponse : Response
{
    private int[] monstersId;
    private int coinEarned;//收获的金币
    private int coinBalance;//当前剩余金币

    public MonsterSellResponse(IDictionary jsonDic, MonsterSellRequest request)
        : base(jsonDic, request)
    {
        if (RetCode != RetCode.Success)
        {
            return;
        }
        // An empty monsters_str splits into one empty piece that Convert.ToInt32 rejects, so a
        // Success reply has to carry at least one id.
        string monstersStr = (string) jsonDic["monsters_str"];
        string[] monstersArray = monstersStr.Split(',');

        monstersId = new int[monstersArray.Length];
        for (int i = 0, count = monstersId.Length; i < count; i++)
        {
            monstersId[i] = Convert.ToInt32(monstersArray[i]);
        }

        coinBalance = (int) (long)jsonDic["coin_balance"];
        coinEarned = (int)(long)jsonDic["coin_earned"];
    }

    public int CoinEarned
    {
        get { return coinEarned; }
    }

    public int CoinBalance
    {
        get { return coinBalance; }
    }

    public int[] MonstersId
    {
        get { return monstersId; }
    }
}
