/*
 * Parses a reborn reply from the top level of the JSON, unlike the enhance replies, which read a
 * nested result object. On Success it reads the material id list and both monsters, and when a
 * coin balance is present it writes that balance to the logged-in user. On any other return code
 * every field stays null.
 */
using System;
using System.Collections;

public class MonsterRebornResponse : Response
{
    private Monster newMonster;
    private Monster oldMonster;
    private int[] materialsId;

    public MonsterRebornResponse(IDictionary jsonDic, MonsterRebornRequest request)
        : base(jsonDic, request)
    {
        if (RetCode != RetCode.Success)
        {
            return;
        }
        // Parsing works the same way as in EnhanceResult: a missing materials_str throws at Split,
        // and an empty one throws a FormatException, so neither case gives an empty array.
        string materialsIdStr = (string)jsonDic["materials_str"];
        string[] materialsIdStrArray = materialsIdStr.Split(',');
        materialsId = new int[materialsIdStrArray.Length];
        for (int i = 0, count = materialsId.Length; i < count; i++)
        {
            materialsId[i] = Convert.ToInt32(materialsIdStrArray[i]);
        }

        IDictionary newMonsterDic = (IDictionary)jsonDic["new_monster"];
        newMonster = new Monster(newMonsterDic);

        IDictionary oldMonsterDic = (IDictionary)jsonDic["old_monster"];
        oldMonster = new Monster(oldMonsterDic);

        if (jsonDic.Contains("coin_balance"))
        {
            int coinBalance =(int) (long)jsonDic["coin_balance"];
            LoginUser.Instance.Coin = coinBalance;
        }
    }

    public Monster NewMonster
    {
        get { return newMonster; }
    }

    public Monster OldMonster
    {
        get { return oldMonster; }
    }

    public int[] MaterialsId
    {
        get { return materialsId; }
    }
}
