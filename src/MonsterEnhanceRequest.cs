/*
 * Builds the form for a /monster/enhance call from the login fields, the target monster id and the
 * material ids joined into one comma-separated string; the reply is parsed as
 * MonsterEnhanceResponse.
 */
using System;
using UnityEngine;

public class MonsterEnhanceRequest : Request
{
    protected int monsterId;
    private int[] materials;

    public MonsterEnhanceRequest()
    {
        uri = "/monster/enhance";
    }

    public static MonsterEnhanceRequest Request(LoginUser loginUser,int monsterId,int[] materials)
    {
        MonsterEnhanceRequest request = new MonsterEnhanceRequest();
        request.AddFieldByLoginUser(loginUser);
        request.monsterId = monsterId;
        request.materials = materials;

        request.form.Add("monster_id", monsterId);

        // Ids of zero or below are skipped, and each kept id gets a leading comma that is cut off
        // at the end. For example, {5, 0, 9} builds ",5,9" and then "5,9", and when no ids are
        // kept the field is sent as an empty string.
        string materialsStr=string.Empty;
        for (int i = 0, count = request.materials.Length; i < count; i++)
        {
            if (request.materials[i] <= 0)
            {
                continue;
            }
            materialsStr += "," + request.materials[i];
        }
        if (materialsStr.Length > 0)
        {
            materialsStr = materialsStr.Substring(1);
        }
        request.form.Add("materials_str", materialsStr);

        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(MonsterEnhanceResponse); }
    }
}
