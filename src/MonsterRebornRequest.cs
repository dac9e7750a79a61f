/*
 * Builds a /monster/reborn call whose form carries the login fields, the monster id and the
 * material ids joined by commas. The reply is parsed as MonsterRebornResponse.
 */
using System;

public class MonsterRebornRequest : Request
{
    private int monsterId;
    private int[] materials;

    public MonsterRebornRequest()
        : base()
    {
        uri = "/monster/reborn";
    }

    public static MonsterRebornRequest Request(LoginUser loginUser, int monsterId, int[] materials)
    {
        MonsterRebornRequest request = new MonsterRebornRequest();
        request.AddFieldByLoginUser(loginUser);
        request.monsterId = monsterId;
        request.materials = materials;

        request.form.Add("monster_id", monsterId);

        // Ids of zero or below are dropped and the rest are joined with a leading comma that is
        // then removed, so {3, -1, 7} becomes "3,7". A null materials array throws at Length.
        string materialsStr = string.Empty;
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
        get { return typeof(MonsterRebornResponse); }
    }
}
