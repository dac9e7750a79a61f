/*
 * Builds a /monster/sell call from the login fields and a list of monster ids, skipping ids of
 * zero or less and sending the rest as one comma-joined monsters_str. The reply is parsed as
 * MonsterSellResponse.
 */
using System;
using UnityEngine;

/// <summary>
/// 出售monster
/// </summary>
public class MonsterSellRequest : Request
{
    public MonsterSellRequest()
    {
        uri = "/monster/sell";
    }

    public static MonsterSellRequest Request(LoginUser loginUser, int[] monsters)
    {
        MonsterSellRequest request = new MonsterSellRequest();
        request.AddFieldByLoginUser(loginUser);
        string monstersStr = string.Empty;
        for (int i = 0, count = monsters.Length; i < count; i++)
        {
            if (monsters[i] <= 0)
            {
                continue;
            }
            monstersStr += "," + monsters[i];
            // The growing string is logged once for each kept id, so selling three monsters writes
            // three log lines.
            Debug.Log("monstersStr=" + monstersStr);
        }
        if (monstersStr.Length > 0)
        {
            monstersStr = monstersStr.Substring(1);
        }
        request.form.Add("monsters_str", monstersStr);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(MonsterSellResponse); }
    }
}
