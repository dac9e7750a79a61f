/*
 * Keeps a running record of a battle and persists it so an interrupted battle can be resumed, or
 * its finished result shown later. Before a battle, SaveLocalBattleFiledBaseText stores the setup
 * and a not-started marker. Each turn, SaveCurrentData snapshots board, team and enemies into
 * fields and appends a turn to a JSON-style record, and SaveLocalBattleData then writes that
 * record plus a ';'-separated state string. Stored data is accepted only when its lengths,
 * concatenation and tick value agree with a marker file's creation time. The constructor chooses
 * fresh or resumed mode, and the Recovery methods push the read state back while the recovery flag
 * holds.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Security.Cryptography;

//是将战斗的数据保存在内存中，为了防止闪退现象，还要保存在到本地中。
public class BattleDataSave
{

    /// <summary>
    /// Per-turn record appended by SaveCurrentData, restored from save_json_key when resuming, and
    /// read out through FightStr.
    /// </summary>
    private StringBuilder jsonStr;
    private static readonly string save_check_key = "dfkgjlssy";//存储战斗数据的检验值，用于真实性验证
    private static readonly string save_json_key = "sgojng";//存储战斗数据json的键值
    private static readonly string save_data_key = "jkgfjfhf";//存储其他游戏状态数据的键值
    private static readonly string save_all_key = "dsgsfg";//存储其他游战斗数据和游戏状态数据连接字符的键值
    
    //当前最新的宝珠状态
    private int[,] balls;
    /// <summary>
    /// Parallel to balls: whether each board cell carries a plus.
    /// </summary>
    private bool[,] ballsPlus;

    //当前队伍的状态

    //1、血量
    private int hp;
    //2、关卡和主动技能的状态保存在下面两个数组中
    private int stage;
    /// <summary>
    /// Team skill cooldowns; only the first six are written to and read from the saved state
    /// string.
    /// </summary>
    private int[] team_cds;
    
    //当前怪物的状态 
    //1、血量
    private int[] enemy_hps;
    //2、关卡和主动技能状态，以及对怪物的buff状态
    private int[] enemy_cds;
    //保存buff
    private StringBuilder team_buff;//这个是战斗数据存储使用，不是恢复数据存储使用
    private StringBuilder enemy_buff;//这个是战斗数据存储使用，不是恢复数据存储使用
    /// <summary>
    /// Set only by ReadUnfinishedData. enemy_buff_recovery_string is nulled when a resumed stage
    /// has no living enemies, which makes RecoveryEnemyData skip restoring enemies.
    /// </summary>
    private string team_buff_recovery_string;
    private string enemy_buff_recovery_string;

    //恢复使用
    private int coin;
    private int gourd_num;

    //当前操作是否是第一次产生
    private int m_prev_stage = -1;

    //存储当前数据是否是继续进行了，即查看当前是否在战斗过，
    //是否为上一次未被玩家放弃的战斗，若是则存储的数据为现在进行的战斗的数据
    //为避免多次new出的对象同时调用静态变量
    private string should_recovery_data_string = string.Empty;

    /// <summary>
    /// Flag encoded in a string: null means true and string.Empty means false, so every new
    /// instance starts false.
    /// </summary>
    private bool should_recovery_data
    {
        get 
        {
            return should_recovery_data_string == null;
        }
        set 
        {
            if (value)
            {
                should_recovery_data_string = null;
            }
            else 
            {
                should_recovery_data_string = string.Empty;
            }
        }
    }

    /// <summary>
    /// True only in recovery mode with no enemy HP above 0; an empty enemy_hps array also gives
    /// true.
    /// </summary>
    public bool EnemyHasAllDead
    {
        get
        {
            //当should_recovery_data为false时为了保证本地文件不被当作没有继续战斗的文件而删除
            if (should_recovery_data == false)
            {
                return false;
            }
            foreach (int enemy_hp in enemy_hps)
            {
                if (enemy_hp > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Needs recovery mode, a stage of at least maxStage - 1, and every enemy HP at or below 0.
    /// With maxStage 3, stage 1 gives false, and stage 2 with all enemies at 0 gives true.
    /// </summary>
    public bool BattleHasDone
    {
        get 
        {
            //当should_recovery_data为false时为了保证本地文件不被当作没有继续战斗的文件而删除
            if (should_recovery_data == false) 
            {
                return false;
            }
            if (stage < HWColorBallBoard.BattleDirector.maxStage - 1)
            {
                return false;
            }
            if (enemy_hps == null)
            {
                return false;
            }
            foreach (int enemy_hp in enemy_hps)
            {
                if (enemy_hp > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    
    public string FightStr
    {
        get 
        {
            // Gives null instead of the record when fight data is not to be sent.
            if (!Config.GlobalConfig.ShouldSendFightData)
            {
                return null;
            }
            string str = jsonStr.ToString();
            // A record that ends inside a stage has no closing brackets. When the fourth-last
            // character is not the stage closer, the outer "]]" is appended so the string parses
            // as JSON. A record shorter than four characters is left as it is.
            if (str.Length >= 4 && str[str.Length - 4] != ']')
            {
                str += "]]";
            }
            Debug.Log("fight_str:" + str);
            return str;
        }
    }

    /// <summary>
    /// A valid not-started marker begins a fresh record. Otherwise a valid unfinished save switches
    /// to recovery mode, reads the state back and restores stage, gourds and coins. Anything else
    /// begins a fresh record.
    /// </summary>
    public BattleDataSave()
    {
        if (HasUnStartBattle)
        {//战斗未开始
            should_recovery_data = false;
            StartRecord();
            Debug.Log("战斗未开始");
        }
        else 
        {//战斗已开始，根据是否有战斗未完成判断是继续战斗，还是从新开始战斗
            should_recovery_data = HasUnfinishedBattle;
            if (should_recovery_data)
            {
                ReadUnfinishedData();
                Debug.Log("继续未完的战斗, 关卡:" + stage);
                // When the saved turn left the stage cleared, resumption starts at the next stage.
                // Nulling the enemy buff string keeps RecoveryEnemyData from restoring the dead
                // enemies.
                if (EnemyHasAllDead)
                {
                    stage++;
                    enemy_buff_recovery_string = null;
                }
               //当战斗场景开始时会使用战斗没有继续情况下的战斗数据，故属性设置要在战斗场景开始之前
                HWColorBallBoard.BattleDirector.SetRecoveryContinuedStage(stage);
                RecoveryGourdNum();
                RecoveyDropCion();
            }
            else
            {
                StartRecord();
                Debug.Log("新的战斗");
            }
        }

    }
    //开始记录战斗数据
    private void StartRecord()
    {
        // With stage and m_prev_stage at -1, the next SaveCurrentData opens the record with "[[".
        jsonStr = new StringBuilder();
        stage = -1;
        m_prev_stage = -1;
    }

    //每回合保存关卡
    public void SaveCurrentData()
    {
        if(!Config.GlobalConfig.ShouldSaveBattleData)return;
        Debug.Log("Save current data");

        // Filled by the board call below; it must have at least as many entries as team_cds, since
        // both are indexed together.
        int[] performs = null; 

        // These fields are the same ones SaveRecoveyData serializes, so SaveLocalBattleData
        // persists whichever turn was snapshotted last.
        GetCurrentBalls();
        stage = GetCurrentStage();
        hp = GetCurrentTeamBlood();
        GetCurrentTeamCdsAndPerformsAndBuff(ref team_cds, ref performs, ref team_buff);
        GetEnemyHpsAndCdsAndReceivedSkills(ref enemy_hps, ref enemy_cds, ref enemy_buff);
        coin = GetCurrentCoin();
        gourd_num = GetCurrentGourdNum();

        // Another turn in the same stage joins the open stage array, a first save opens the outer
        // array, and a stage change closes the previous stage array and opens a new one. Example:
        // turns in stages 0, 0, 1 give "[[T1,T2],[T3", where each T is one turn array.
        Debug.Log("current stage:" + stage);
        //字符串的名字就是事例中战斗数据的各项名字
        if (stage == m_prev_stage)
        {
            jsonStr.Append(",");
        }
        else
        {
            if (m_prev_stage == -1)
            {
                jsonStr.Append("[[");
            }
            else
            { 
                jsonStr.Append("],[");
            }
            m_prev_stage = stage;
        }
        // Each turn is [damage,hp,[[cd,perform],...],[[enemyHp,enemyCd],...]]; the final "]]"
        // closes the enemy list and the turn.
        jsonStr.Append('[');
        jsonStr.Append(TeamReceivedDamage());
        jsonStr.Append(",");
        jsonStr.Append(hp);
        jsonStr.Append(",");
        
        jsonStr.Append('[');

        int length = team_cds.Length;
        for (int i = 0; i < length; i++)
        {
            jsonStr.Append('[');
            jsonStr.Append(team_cds[i]);
            jsonStr.Append(',');
            jsonStr.Append(performs[i]);
            jsonStr.Append(']');
            if (i != length - 1)
            {
                jsonStr.Append(',');
            } 
        }
        jsonStr.Append("],");

        jsonStr.Append('[');

        // enemy_cds is indexed with enemy_hps, so both arrays must be the same length.
        length = enemy_hps.Length;

        for (int i = 0; i < length; i++) {
            jsonStr.Append('[');
            jsonStr.Append(enemy_hps[i]);
            jsonStr.Append(',');
            jsonStr.Append(enemy_cds[i]);
            jsonStr.Append(']');
            if (i != length - 1)
            {
                jsonStr.Append(',');
            } 
        }

        jsonStr.Append("]]");
        //发送战斗数据不是在这里进行，而是在战斗结算的时候
    }

    public int GetCurrentStage()
    {
        return HWColorBallBoard.BattleDirector.currentStage;
    }

    public int TeamReceivedDamage()
    {
        return HWColorBallBoard.BattleDirector.BattleTeam.DamageHp;
    }

    public int GetCurrentTeamBlood()
    {
        return HWColorBallBoard.BattleDirector.BattleTeam.CurrentHp;
    }

    public int GetCurrentCoin()
    {
        return HWColorBallBoard.Coin;
    }

    public int GetCurrentGourdNum()
    {
        return HWColorBallBoard.GourdNum;
    }
    //获得当前队伍CD，同时获取队伍技能强化状态
    public void GetCurrentTeamCdsAndPerformsAndBuff(ref int[] cds, ref int[] performs,ref StringBuilder team_buff)
    {
        HWColorBallBoard.TeamCdsAndPerformsAndBuff(ref cds, ref performs, ref team_buff);
    }

    public int[] GetCurrentTeamCds() { 
        return HWColorBallBoard.TeamCds;
    }

    public void GetEnemyHpsAndCdsAndReceivedSkills(ref int[] hps, ref int[] cds,ref StringBuilder enemy_buff)
    {
        HWColorBallBoard.BattleDirector.EnemyHpsAndCdsAndReceivedSkills(ref hps, ref cds,ref enemy_buff);
    }

    //获得所有宝珠的状态
    private void GetCurrentBalls() { 
        // Fresh arrays on each call, so a snapshot never shares storage with an earlier one; each
        // cell keeps the ball type cast to int.
        balls = new int[HWConstant.row, HWConstant.col];
        ballsPlus = new bool[HWConstant.row, HWConstant.col];
        UISprite [][] tempBalls = HWColorBallBoard.Shared.getBalls();

        for (int row = 0; row < HWConstant.row; row++) {
            for (int col = 0; col < HWConstant.col; col++) {
               HWColorBall ball = tempBalls[row][col].GetComponent<HWColorBall>();
                balls[row,col] = (int)ball.getBallType();
                ballsPlus[row, col] = ball.HasPlus;
            }
        }
    }

    //保存战斗前生成的信息到本地
    public static void SaveLocalBattleFiledBaseText(string text)
    {
        // Stores the battle setup and the team choice so RecoveryBattle can rebuild them, then
        // writes the not-started marker.
        if (!Config.GlobalConfig.ShouldSaveBattleData)return;
        Aes.SetString("base_text", text);

        Team current_team = LoginUser.Instance.Team;
        Aes.SetString("aid_monster", current_team.AidMonster.String);
        Aes.SetInt("aid_is_friend", current_team.AidFriend?1:0);
        Aes.SetString("aid_aidItem", current_team.AidItem.String);
        Aes.SetInt("current_team_index", current_team.CurTeamIndex);

        Aes.SetString("battle_stage_name", (string)HWPassValue.GetValueWithKey("battle_stage_name", true));
        Aes.SetString("battle_substage_name", (string)HWPassValue.GetValueWithKey("battle_substage_name", true));

        // The marker file is deleted and recreated so that its creation time is new. Its creation
        // ticks become the check value that HasUnStartBattle compares.
        var save_check_path = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath("lorralix.dll");
        if (File.Exists(save_check_path))
        {
            File.Delete(save_check_path);
        }
        FileStream fs = new FileStream(save_check_path, FileMode.Create);
        StreamWriter sw = new StreamWriter(fs);
        //开始写入
        sw.Write("key: hello.lorralix.com");
        //清空缓冲区
        sw.Close();
        //关闭流
        fs.Close();

        var file_info = new FileInfo(save_check_path);

        // These pieces satisfy HasUnStartBattle: json is "no", all is info, and data is json
        // followed by info, e.g. "no" + "no_start&<ticks>".
        var info = "no_start&" + DateTime.Now.Ticks;
        var json = "no";
        var data = json + info;
        var check = file_info.CreationTime.Ticks.ToString();
        Aes.SetString(save_data_key, data);
        Aes.SetString(save_json_key, json);
        Aes.SetString(save_all_key, info);
        Aes.SetString(save_check_key, check);
    }

    //存储数据到本地
    public void SaveLocalBattleData()
    {
        if(!Config.GlobalConfig.ShouldSaveBattleData)return;
		// Once a finished battle result is stored, unfinished state is no longer written.
		var finished = Aes.GeString("finished_battle_text");
		if(finished != null && finished != string.Empty)return; //战斗已结束,不再保存
        var json_str = jsonStr.ToString();
        // Serializes the fields last filled by SaveCurrentData, so at least one SaveCurrentData
        // call must come first.
        var save_data = SaveRecoveyData();
        var save_check_path = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath("lorralix.dll");
        if (File.Exists(save_check_path))
        {
            File.Delete(save_check_path);
        }
        FileStream fs = new FileStream(save_check_path, FileMode.Create);
        StreamWriter sw = new StreamWriter(fs);
        //开始写入
        sw.Write("key: hello.lorralix.com");
        //清空缓冲区
        sw.Close();
        //关闭流
        fs.Close();
        var file_info = new FileInfo(save_check_path);
        Aes.SetString(save_json_key, json_str);
        Aes.SetString(save_data_key, save_data);
        Aes.SetString(save_all_key, json_str + save_data);
        // The check value is creationTicks&jsonLength&dataLength&markerPath, the four parts
        // HasUnfinishedBattle splits and compares.
        Aes.SetString(save_check_key, file_info.CreationTime.Ticks.ToString() + "&" + json_str.Length + "&" + save_data.Length + "&" + save_check_path);

        Debug.Log("存储本地未完战斗数据");
        Debug.Log("save_data" + save_data);
        Debug.Log("json_str:" + json_str);
    }

    //存储战斗结算
    public static void SaveFinishedBattle(string text)
    {
        // Storing the result before clearing unfinished data means a later start finds nothing to
        // resume, while CheckFinishedBattle can still show the result.
        Aes.SetString("finished_battle_text", text);
        DelLocalBattleData ();
    }

    //清空战斗未完整数据
    public static void DelLocalBattleData()
    {
        // base_text is removed too, but the aid monster, team index and stage name keys are kept,
        // and CheckFinishedBattle still reads the aid keys.
        PlayerPrefs.DeleteKey(save_json_key);
        PlayerPrefs.DeleteKey(save_data_key);
        PlayerPrefs.DeleteKey(save_check_key);
        PlayerPrefs.DeleteKey(save_all_key);
        PlayerPrefs.DeleteKey("base_text");
    }

    //删除战斗结算
    public static void DelFinishedBattle()
    {
        PlayerPrefs.DeleteKey("finished_battle_text");
    }

    public static void RecoveryBattle()
    {
        // Rebuilds the battle field from the stored setup response, restores the aid monster, team
        // index and stage names, fades the main menu when present, and loads the battle scene
        // asynchronously.
        string text = Aes.GeString("base_text");
        var responeDic = (IDictionary)MiniJSON.Json.Deserialize(text);
        BattlePrepareResponse response = new BattlePrepareResponse(responeDic, null, false);
		HWColorBallBoard._battleField = response.BattleField;

        Monster monster = new Monster(Aes.GeString("aid_monster"));
        bool isFriend = Aes.GetInt("aid_is_friend") > 0;
        AidItem aid_item = new AidItem(Aes.GeString("aid_aidItem"));
        LoginUser.Instance.Team.SetAidMonster(monster, isFriend, aid_item);
        LoginUser.Instance.Team.CurTeamIndex = Aes.GetInt("current_team_index");
        HWPassValue.SetKeyAndValue("battle_stage_name", Aes.GeString("battle_stage_name")); 
        HWPassValue.SetKeyAndValue("battle_substage_name", Aes.GeString("battle_substage_name"));
        if (MainMenu.Shared != null)
        {
            HWAnimationTools.UIPanelAlphaChange(MainMenu.Shared.gameObject, 1, 0.0f, 0.05f, null);
        }
        Application.LoadLevelAsync("BattlePlay");
    }

    //存储未完战斗数据
    //参数一：当前回合数及回合数中其他状态
    //参数二：保存当前宝珠状态
    //参数三：当前队伍HP cds  怪物 hp cds 及各种在战斗关卡中的Buff
    //参数四：队伍和怪物的buff
    //参数五：恢复掉落的小铜钱数
    //参数六：恢复战斗阶段额外掉落的葫芦数量
    public string SaveRecoveyData() {
        // Fields are ';'-separated in a fixed order that ReadUnfinishedData reads by index: balls,
        // hp, stage, team cds, enemy hps, enemy cds, team buff, enemy buff, coin, gourds, stage
        // again, previous stage. The buff texts must contain no ';', or every later index shifts.
        StringBuilder builder = new StringBuilder ();
        for (int row = 0; row < HWConstant.row; row++)
        {
            for (int col = 0; col < HWConstant.col; col++)
            {
                // Each cell is type&plus, e.g. "3&True", with commas between cells in row-major
                // order and none after the last cell.
                builder.Append(balls[row, col]);
                builder.Append('&');
                builder.Append(ballsPlus[row,col]);
			    if(row < HWConstant.row - 1 || col < HWConstant.col -1){
				builder.Append(',');
			}
            }
		}
		builder.Append(';');
		builder.Append(hp);
		builder.Append(';');
		builder.Append(stage);
		builder.Append(';');
		// Exactly six team cooldowns are written, so team_cds needs at least six entries.
		for (int i = 0; i < 6; i++) { 
			builder.Append(team_cds[i]);
			if(i != 5 ){
				builder.Append(',');
			}
		}
		builder.Append(';');
		for (int i = 0, length = enemy_hps.Length; i < length; i++) {
			builder.Append(enemy_hps[i]);
			if(i != length -1){
				builder.Append(',');
			}
		}
		builder.Append(';');
		for (int i = 0, length = enemy_cds.Length; i < length; i++) { 
			builder.Append(enemy_cds[i]);
			if(i != length -1){
				builder.Append(',');
			}
		}
        builder.Append(';');
        builder.Append(team_buff);
        Debug.Log(team_buff.ToString());
        builder.Append(';');
        builder.Append(enemy_buff);
        Debug.Log(enemy_buff.ToString());
        builder.Append(';');
        builder.Append(coin);
        builder.Append(';');
        builder.Append(gourd_num);
        builder.Append(';');
        builder.Append(stage);
        builder.Append(';');
        builder.Append(m_prev_stage);
		string str = builder.ToString ();
		// Stored here as well, so the state string is saved even when only this method runs.
		Aes.SetString (save_data_key, str);
        return str;
    }

	//读取本地存储的数据
	private void ReadUnfinishedData()
	{
		// Reverses SaveRecoveyData and restores the turn record; the Parse and Convert calls throw
		// if a field is missing or malformed.
		jsonStr = new StringBuilder ();
        jsonStr.Append(Aes.GeString(save_json_key));
		string save_data_str = Aes.GeString (save_data_key);

		string[] strs = save_data_str.Split (';');

		string[] balls_strs = strs [0].Split (',');

        balls = new int[HWConstant.row, HWConstant.col];
        ballsPlus = new bool[HWConstant.row, HWConstant.col];
		for(int r = 0; r < HWConstant.row; r++){
			for(int c = 0; c < HWConstant.col; c++){
                // Row-major index: with 6 columns, cell (2,1) is entry 2*6+1 = 13.
                string[] ball_info = balls_strs[r * HWConstant.col + c].Split('&');
				balls[r,c] = int.Parse(ball_info[0]);
                // bool.Parse accepts the "True" or "False" text that StringBuilder.Append wrote.
                ballsPlus[r, c] = bool.Parse(ball_info[1]);
			}
		}
		hp = Convert.ToInt32 (strs [1]);
		
		stage = Convert.ToInt32 (strs [2]);

		string[] team_cds_strs = strs [3].Split (',');
		team_cds = new int[6];
		for (int i = 0; i < 6; i++) {
			team_cds[i] = Convert.ToInt32 (team_cds_strs [i]);		
		}

		string[] enemy_hps_strs = strs [4].Split (',');
		int length = enemy_hps_strs.Length;
		enemy_hps = new int[length];
		for (int i = 0; i < length; i++) { 
			enemy_hps[i] =  Convert.ToInt32 (enemy_hps_strs[i]);
		}

		string[] enemy_cds_strs = strs [5].Split (',');
		length = enemy_cds_strs.Length;
		enemy_cds = new int[length];
		for (int i = 0; i < length; i++) {
			enemy_cds[i] =  Convert.ToInt32 (enemy_cds_strs[i]);
		}

        team_buff_recovery_string = strs[6];
        enemy_buff_recovery_string = strs[7];

        coin = int.Parse(strs[8]);
        gourd_num = int.Parse(strs[9]);

        // This second stage value overrides the one read above. m_prev_stage lets later
        // SaveCurrentData calls keep adding to the same stage array.
        stage = int.Parse(strs[10]);
        m_prev_stage = int.Parse(strs[11]);
	}
	
    //检查是否存在未完成的战斗
    public static bool HasUnfinishedBattle
    {
       get 
        {
            // A valid not-started marker also counts as unfinished here.
            if (HasUnStartBattle)return true;
            string check = Aes.GeString(save_check_key);
            if (check != null) {
                var strs = check.Split('&');
                // check must split into creation ticks, json length, data length and marker path.
                if (strs == null || strs.Length < 4)return false;

                string json_str = Aes.GeString(save_json_key); 
                string data_str = Aes.GeString(save_data_key);

                string all_str = Aes.GeString(save_all_key);

                // The stored lengths and the joined string must agree with the parts, so a partial
                // or mismatched set of keys is rejected.
                if (json_str != null && data_str != null && all_str != null && json_str.Length == int.Parse(strs[1]) && data_str.Length == int.Parse(strs[2]) && all_str.Equals(json_str + data_str))
                {

                    var file_info = new FileInfo(strs[3]);
                    Debug.Log("save file path" + strs[3]);
                    Debug.Log("creat time:" + file_info.CreationTime.Ticks + ", save time:" + strs[0]);

                    // The marker must be unchanged since its creation, and its creation ticks must
                    // equal the saved value, tying the data to the file write in
                    // SaveLocalBattleData.
                    if (file_info.CreationTime.Ticks == file_info.LastWriteTime.Ticks)
                    {
                        if (file_info.CreationTime.Ticks == long.Parse(strs[0]))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }

    //检查是否存在未发起的战斗
    public static bool HasUnStartBattle
    {
        get 
        {
            // Needs the marker file and all four keys. The not-started form is json "no", data
            // equal to "no" followed by all, a check equal to the marker's creation ticks, and no
            // write after creation.
            var file_path = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath("lorralix.dll");
            if(!File.Exists(file_path))
            {
                return false;
            }
            var file_info = new FileInfo(file_path);

            string data_str = Aes.GeString(save_data_key);
            string json_str = Aes.GeString(save_json_key);
            string all_str = Aes.GeString(save_all_key);

            string check = Aes.GeString(save_check_key);
            if (data_str == null || json_str == null || all_str == null || check == null)
            {
                return false;
            }
            Debug.Log("check:" + check);
            // The json test comes first, so an unfinished-format check such as
            // "ticks&len&len&path" never reaches long.Parse.
            if (json_str.Equals("no") && data_str.Equals(json_str + all_str))
            {
                if (long.Parse(check) == file_info.CreationTime.Ticks)
                {
                    if (file_info.CreationTime.Ticks == file_info.LastWriteTime.Ticks)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    //检查是否本地存储的战斗
	public static void CheckFinishedBattle(){
        //战斗信息已跳转模块存储，此处只需检查是否有未跳转的战斗
        //当战斗状态是丢失状态时，保存战斗信息
		var finished = Aes.GeString ("finished_battle_text");
		// A stored result is turned back into the battle result shown on the main menu and the aid
		// monster is restored. The stored text is then deleted, so the result is handled once.
		if( finished != null && finished != string.Empty){


            var responeDic = (IDictionary)MiniJSON.Json.Deserialize(finished);
            BattleFinishResponse response = new BattleFinishResponse(responeDic, null);

            MainMenuGlobleValues.SharedInstance.BattleResult = response.Result;
            MainMenuGlobleValues.SharedInstance.BattleResponse = response;
            MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.ExitFromBattle;
            Monster monster = new Monster(Aes.GeString("aid_monster"));
            bool isFriend = Aes.GetInt("aid_is_friend") > 0;
            AidItem aid_item = new AidItem(Aes.GeString("aid_aidItem"));
            LoginUser.Instance.Team.SetAidMonster(monster, isFriend, aid_item);
            DelFinishedBattle ();
            Debug.Log("显示已完成的战斗结果");
		}
	}

    //设置队伍技能Cd
    public void RecoveryTeamSkillCdsAndBuff()
    {
        // Like the other Recovery methods, this only acts while the recovery flag is set.
        if (should_recovery_data)
        {
            Debug.Log("设置队伍技能Cd");
            HWColorBallBoard.SetTeamCdsAndReceivesSkills(team_cds,team_buff_recovery_string);
        }
    }

    //恢复地方数据
    public void RecoveryEnemyData()
    {
        if (should_recovery_data)
        {
            
            Debug.Log("恢复 队伍血量 怪物血量及cd");
            // Clearing the flag ends recovery mode: later Recovery calls do nothing, and
            // EnemyHasAllDead and BattleHasDone return false. Team cooldowns, HP and balls
            // therefore have to be restored before this call.
            should_recovery_data = false;
            if(enemy_buff_recovery_string != null)
            {
                HWColorBallBoard.BattleDirector.RecoveryStageEnemy(enemy_hps, enemy_cds,enemy_buff_recovery_string);
            }
        }
    }

    public void RecoveryTeamHp()
    {
        if (should_recovery_data)
        {
            HWColorBallBoard.BattleDirector.BattleTeam.RecoveryBattleHp(hp);
        }
    }

    public void RecoveyDropCion()
    {
        if (should_recovery_data)
        {
            // The constructor already applies coins and gourds in recovery mode; calling again
            // reapplies the same saved values.
            HWColorBallBoard.Coin = coin;
        }
    }

    public void RecoveryGourdNum()
    {
        if (should_recovery_data)
        {
            HWColorBallBoard.GourdNum = gourd_num;
        }
    }

    public void RecoveryBalls()
    {
        if (should_recovery_data)
        {
            Debug.Log("设置继续战斗的宝珠");
            UISprite[][] tempBalls = HWColorBallBoard.Shared.getBalls();

            for (int row = 0; row < HWConstant.row; row++)
            {
                for (int col = 0; col < HWConstant.col; col++)
                {
                    HWColorBall ball = tempBalls[row][col].GetComponent<HWColorBall>();
                    
                    // The stored int is cast back to ElementProperty and also names the sprite,
                    // e.g. type 3 gives "ball_3".
                    ball.setBallType((ElementProperty)balls[row, col]);
                    tempBalls[row][col].spriteName = "ball_" + balls[row,col];
                    tempBalls[row][col].MakePixelPerfect();
                    ball.HasPlus = ballsPlus[row, col];
                }
            }
        }
    }
}
