/*
 * Request and response classes for the game server's battle, purchase, server-check, friend and
 * gift endpoints. Each request subclass sets its endpoint path in uri and fills a form through a
 * static Request factory, usually starting with AddFieldByLoginUser. Its ResponseType names the
 * response class that parses the reply dictionary. Most response constructors return early unless
 * the inherited retCode is Success, then copy server values into LoginUser.Instance, its tables
 * and bag, or into Config.GlobalConfig. Numbers are unboxed as long and narrowed to int, so a
 * value stored under another boxed type fails the cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a finished battle's outcome, team and, optionally, fight data to the server; the id fields
/// keep a copy of what was put in the form.
/// </summary>
public class BattleFinishRequest : Request
{
	public BattleFinishRequest()
	{
		uri = "/battle/finish";
	}

	/// <summary>
	/// Builds the complete form in one call; only DropDatas is added afterwards, by assigning that
	/// property.
	/// </summary>
	public static BattleFinishRequest Request(LoginUser loginUser, int battleId, FinishResult result, int substageId, int aidUserId, int aidMonsterId, BattleTeam battleTeam, string fight_str)
	{
		BattleFinishRequest battleFinishRequest = new BattleFinishRequest();
		battleFinishRequest.AddFieldByLoginUser(loginUser);
		battleFinishRequest.form.Add("current_stamina", loginUser.CurrentStamina);
		battleFinishRequest.form.Add("max_stamina", loginUser.MaxStamina);
		battleFinishRequest.substageId = substageId;
		battleFinishRequest.aidUserId = aidUserId;
		battleFinishRequest.aidMonsterId = aidMonsterId;
		battleFinishRequest.battleId = battleId;
		battleFinishRequest.result = result;
		battleFinishRequest.form.Add("substage_id", substageId);
		battleFinishRequest.form.Add("aid_user_id", aidUserId);
		battleFinishRequest.form.Add("aid_monster_id", aidMonsterId);
		battleFinishRequest.form.Add("battle_id", battleId);
		// The enum goes into the form as its integer value, not its name.
		int value = (int)result;
		battleFinishRequest.form.Add("result", value);
		// The team is flattened into one string: each non-null member's Decode() output, separated
		// by ";". For members [A, null, B] this gives "a;b". A team with no non-null members gives
		// an empty string.
		string str = string.Empty;
		int num = 0;
		foreach (BattleMonster battleMonster in battleTeam.Members)
		{
			if (battleMonster == null)
			{
				continue;
			}
			// num counts only members already written, so a null first slot does not produce a
			// leading ";".
			if (num > 0)
			{
				str += ";";
			}
			str += battleMonster.Decode();
			num++;
		}
		battleFinishRequest.form.Add("team_str", str);
		// fight_str is left out of the form entirely unless the global config flag is on.
		if (Config.GlobalConfig.ShouldSendFightData)
		{
			battleFinishRequest.form.Add("fight_str", fight_str);
		}
		return battleFinishRequest;
	}

	/// <summary>
	/// Assigning this property also rewrites the form's drop_datas_str entry; reading it returns
	/// the stored list.
	/// </summary>
	public IList<DropData> DropDatas
	{
		get
		{
			return this.dropDatas;
		}
		set
		{
			this.dropDatas = value;
			// Any earlier entry is removed before the new one is added, so assigning more than
			// once leaves a single drop_datas_str value.
			this.form.Remove("drop_datas_str");
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(128);
			int i = 0;
			// The count is read from the stored list, so assigning null throws here.
			int count = this.dropDatas.Count;
			while (i < count)
			{
				DropData dropData = this.dropDatas[i];
				// Entries are joined with ";" using each DropData's ToString(). Three drops give
				// "d0;d1;d2", and an empty list gives "".
				if (i == 0)
				{
					stringBuilder.Append(dropData.ToString());
				}
				else
				{
					stringBuilder.Append(";" + dropData);
				}
				i++;
			}
			if (this.form.ContainsKey("drop_datas_str"))
			{
				this.form.Remove("drop_datas_str");
			}
			this.form.Add("drop_datas_str", stringBuilder.ToString());
		}
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(BattleFinishResponse);
		}
	}

	protected int substageId;

	protected int aidUserId;

	protected int aidMonsterId;

	protected int battleId;

	public FinishResult result;

	private IList<DropData> dropDatas = new List<DropData>();
}

/// <summary>
/// Parses the battle-finish reply and applies its rewards and rank changes to LoginUser.Instance.
/// </summary>
public class BattleFinishResponse : Response
{
	public BattleFinishResponse(IDictionary jsonDic, BattleFinishRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		// Without a "result" key the field keeps its default of Clear. A Fail result returns
		// before any user state is changed.
		if (jsonDic.Contains("result"))
		{
			int num = (int)((long)jsonDic["result"]);
			this.result = (FinishResult)num;
			if (this.result == FinishResult.Fail)
			{
				return;
			}
		}
		LoginUser instance = LoginUser.Instance;
		instance.UpdateWithDictionary((IDictionary)jsonDic["new_user"]);
		this.deltaRank = (int)((long)jsonDic["delta_rank"]);
		// Any rank increase refills current stamina to the maximum and restarts the stamina timer
		// at the local current time.
		if (this.deltaRank > 0)
		{
			instance.CurrentStamina = instance.MaxStamina;
			instance.StaminaUpdateDateTime = DateTime.Now;
		}
		IDictionary jsonDic2 = (IDictionary)jsonDic["stage_table"];
		instance.StageTable.UpdateWithDictionary(jsonDic2);
		// aid_table is optional here, unlike stage_table, which is read unconditionally.
		if (jsonDic.Contains("aid_table"))
		{
			IDictionary jsonDic3 = (IDictionary)jsonDic["aid_table"];
			instance.AidTable.UpdateWithDictionary(jsonDic3);
		}
		IList list = (IList)jsonDic["drop_monsters"];
		// Each dropped monster is stored both in this response and in the user's bag. With no
		// drops, dropMonsters stays null.
		if (list != null && list.Count > 0)
		{
			this.dropMonsters = new Monster[list.Count];
			int i = 0;
			int count = list.Count;
			while (i < count)
			{
				IDictionary monsterDic = (IDictionary)list[i];
				Monster monster = new Monster(monsterDic);
				this.dropMonsters[i] = monster;
				instance.Bag.AddMonster(monster, true);
				i++;
			}
		}
		// A missing upgrade_data or empty upgrade_ranks is only logged, and upgradeRanks stays
		// null. Callers of UpGradeRanks must handle null.
		IDictionary dictionary = (IDictionary)jsonDic["upgrade_data"];
		if (dictionary != null)
		{
			IList list2 = (IList)dictionary["upgrade_ranks"];
			if (list2 != null && list2.Count > 0)
			{
				this.upgradeRanks = new UpgradeRank[list2.Count];
				int j = 0;
				int count2 = list2.Count;
				while (j < count2)
				{
					IDictionary rankDic = (IDictionary)list2[j];
					UpgradeRank upgradeRank = new UpgradeRank(rankDic);
					this.upgradeRanks[j] = upgradeRank;
					j++;
				}
			}
			else
			{
				Debug.LogError("upgrade_ranks is null");
			}
		}
		else
		{
			Debug.LogError("upgrade_data is null");
		}
		this.deltaGold = (int)((long)jsonDic["delta_gold"]);
		this.totalDeltaExp = (int)((long)jsonDic["total_delta_exp"]);
		this.totalDropCoin = (int)((long)jsonDic["total_drop_coin"]);
		this.aidPointBalance = (int)((long)jsonDic["aid_point_balance"]);
		this.deltaAidPoint = (int)((long)jsonDic["delta_aid_point"]);
		this.deltaCost = (int)((long)jsonDic["delta_cost"]);
		this.deltaMaxStamina = (int)((long)jsonDic["delta_max_stamina"]);
		// The server's aid point balance overwrites the user's local value rather than adding the
		// delta.
		instance.AidPoint = this.aidPointBalance;
	}

	public UpgradeRank[] UpGradeRanks
	{
		get
		{
			return this.upgradeRanks;
		}
	}

	public Monster[] DropMonsters
	{
		get
		{
			return this.dropMonsters;
		}
	}

	public int DeltaGold
	{
		get
		{
			return this.deltaGold;
		}
	}

	public int DeltaRank
	{
		get
		{
			return this.deltaRank;
		}
	}

	public int TotalDeltaExp
	{
		get
		{
			return this.totalDeltaExp;
		}
	}

	public int TotalDropCoin
	{
		get
		{
			return this.totalDropCoin;
		}
	}

	public FinishResult Result
	{
		get
		{
			return this.result;
		}
	}

	public int AidPointBalance
	{
		get
		{
			return this.aidPointBalance;
		}
	}

	public int DeltaAidPoint
	{
		get
		{
			return this.deltaAidPoint;
		}
	}

	public int DeltaMaxStamina
	{
		get
		{
			return this.deltaMaxStamina;
		}
	}

	public int DeltaCost
	{
		get
		{
			return this.deltaCost;
		}
	}

	private Monster[] dropMonsters;

	private UpgradeRank[] upgradeRanks;

	private int deltaGold;

	private int deltaRank;

	private int totalDeltaExp;

	private int totalDropCoin;

	/// <summary>
	/// Defaults to Clear so a reply without a "result" key reads as a clear.
	/// </summary>
	private FinishResult result = FinishResult.Clear;

	private int aidPointBalance;

	private int deltaAidPoint;

	private int deltaCost;

	private int deltaMaxStamina;
}

/// <summary>
/// One entry of a finish reply's upgrade_ranks list. Each value pair with suffix 0 or 1 is read
/// from the key with the same suffix, and every key listed in the constructor must be present with
/// a long value.
/// </summary>
public class UpgradeRank
{
	public UpgradeRank(IDictionary rankDic)
	{
		this.rank0 = (int)((long)rankDic["rank_0"]);
		this.rank1 = (int)((long)rankDic["rank_1"]);
		this.rankUpExp = (int)((long)rankDic["rank_up_exp"]);
		this.rankExp0 = (int)((long)rankDic["rank_exp_0"]);
		this.rankExp1 = (int)((long)rankDic["rank_exp_1"]);
		this.deltaExp = (int)((long)rankDic["delta_exp"]);
		this.deltaRank = (int)((long)rankDic["delta_rank"]);
		this.totalExp0 = (int)((long)rankDic["total_exp_0"]);
		this.totalExp1 = (int)((long)rankDic["total_exp_1"]);
	}

	public int RankUpExp
	{
		get
		{
			return this.rankUpExp;
		}
	}

	public int RankExp0
	{
		get
		{
			return this.rankExp0;
		}
	}

	public int RankExp1
	{
		get
		{
			return this.rankExp1;
		}
	}

	public int Rank0
	{
		get
		{
			return this.rank0;
		}
	}

	public int Rank1
	{
		get
		{
			return this.rank1;
		}
	}

	public int TotalExp0
	{
		get
		{
			return this.totalExp0;
		}
	}

	public int TotalExp1
	{
		get
		{
			return this.totalExp1;
		}
	}

	public int DeltaExp
	{
		get
		{
			return this.deltaExp;
		}
	}

	public int DeltaRank
	{
		get
		{
			return this.deltaRank;
		}
	}

	private int rank0;

	private int rank1;

	private int rankUpExp;

	private int rankExp0;

	private int rankExp1;

	private int totalExp0;

	private int totalExp1;

	private int deltaExp;

	private int deltaRank;
}

/// <summary>
/// Asks the server to start a battle on a stage and substage with a chosen aid user and monster.
/// </summary>
public class BattlePrepareRequest : Request
{
	public BattlePrepareRequest()
	{
		uri = "/battle/prepare";
	}

	public static BattlePrepareRequest Request(LoginUser loginUser, int stageId, int substageId, int aidUserId, int aidMonsterId, bool friend, int aidPoint)
	{
		BattlePrepareRequest battlePrepareRequest = new BattlePrepareRequest();
		battlePrepareRequest.AddFieldByLoginUser(loginUser);
		battlePrepareRequest.stageId = stageId;
		battlePrepareRequest.substageId = substageId;
		battlePrepareRequest.aidUserId = aidUserId;
		battlePrepareRequest.aidMonsterId = aidMonsterId;
		battlePrepareRequest.form.Add("current_stamina", loginUser.CurrentStamina);
		battlePrepareRequest.form.Add("max_stamina", loginUser.MaxStamina);
		battlePrepareRequest.form.Add("stage_id", stageId);
		battlePrepareRequest.form.Add("substage_id", substageId);
		battlePrepareRequest.form.Add("aid_user_id", aidUserId);
		battlePrepareRequest.form.Add("aid_point", aidPoint);
		battlePrepareRequest.form.Add("aid_monster_id", aidMonsterId);
		// The bool is sent as 1 for true and 0 for false.
		battlePrepareRequest.form.Add("friend", (!friend) ? 0 : 1);
		return battlePrepareRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(BattlePrepareResponse);
		}
	}

	protected int stageId;

	protected int substageId;

	protected int aidUserId;

	protected int aidMonsterId;
}

/// <summary>
/// Parses the battle-prepare reply into a BattleField and updates the user's stage table, aid table
/// and stamina.
/// </summary>
public class BattlePrepareResponse : Response
{
	public BattlePrepareResponse(IDictionary jsonDic, BattlePrepareRequest request) : base(jsonDic, request)
	{
		// On a stamina error the server's stamina value is still applied when present, before the
		// early return for any non-success code.
		if (this.retCode == RetCode.StaminaError && jsonDic.Contains("current_stamina"))
		{
			LoginUser.Instance.CurrentStamina = (int)((long)jsonDic["current_stamina"]);
		}
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		Substage substage = new Substage((IDictionary)jsonDic["substage"]);
		// The battle field is built from the "turns" list, then given the substage and battle id.
		// These three must all be set before BattleField is used.
		this.battleField = new BattleField((IList)jsonDic["turns"]);
		this.battleField.Substage = substage;
		this.battleField.BattleId = (int)((long)jsonDic["battle_id"]);
		LoginUser instance = LoginUser.Instance;
		IDictionary jsonDic2 = (IDictionary)jsonDic["stage_table"];
		instance.StageTable.UpdateWithDictionary(jsonDic2);
		// Unlike the finish reply, aid_table is required here.
		IDictionary jsonDic3 = (IDictionary)jsonDic["aid_table"];
		instance.AidTable.UpdateWithDictionary(jsonDic3);
		instance.CurrentStamina = (int)((long)jsonDic["current_stamina"]);
		Debug.Log(string.Concat(new object[]
		{
			"s cost=",
			this.battleField.Substage.StaminaCost,
			", s rest=",
			instance.CurrentStamina
		}));
	}

	/// <summary>
	/// Same parsing as the two-argument constructor, except that on success the server's current
	/// stamina is applied only when update_stamina is true. The stamina-error path above still
	/// applies it either way.
	/// </summary>
	public BattlePrepareResponse(IDictionary jsonDic, BattlePrepareRequest request, bool update_stamina) : base(jsonDic, request)
	{
		if (this.retCode == RetCode.StaminaError && jsonDic.Contains("current_stamina"))
		{
			LoginUser.Instance.CurrentStamina = (int)((long)jsonDic["current_stamina"]);
		}
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		Substage substage = new Substage((IDictionary)jsonDic["substage"]);
		this.battleField = new BattleField((IList)jsonDic["turns"]);
		this.battleField.Substage = substage;
		this.battleField.BattleId = (int)((long)jsonDic["battle_id"]);
		LoginUser instance = LoginUser.Instance;
		IDictionary jsonDic2 = (IDictionary)jsonDic["stage_table"];
		instance.StageTable.UpdateWithDictionary(jsonDic2);
		IDictionary jsonDic3 = (IDictionary)jsonDic["aid_table"];
		instance.AidTable.UpdateWithDictionary(jsonDic3);
		if (update_stamina)
		{
			instance.CurrentStamina = (int)((long)jsonDic["current_stamina"]);
			Debug.Log(string.Concat(new object[]
			{
				"s cost=",
				this.battleField.Substage.StaminaCost,
				", s rest=",
				instance.CurrentStamina
			}));
		}
	}

	public BattleField BattleField
	{
		get
		{
			return this.battleField;
		}
	}

	private BattleField battleField;
}

/// <summary>
/// Reports a completed in-app purchase to the server so it can credit gold.
/// </summary>
public class BuyProductRequest : Request
{
	public BuyProductRequest()
	{
		uri = "/iap/buy";
	}

	public static BuyProductRequest Request(LoginUser loginUser, string tradeNo, string productId, int price, int pNo, PayChannelId payChannelId)
	{
		BuyProductRequest buyProductRequest = new BuyProductRequest();
		buyProductRequest.AddFieldByLoginUser(loginUser);
		buyProductRequest.Form.Add("trade_no", tradeNo);
		buyProductRequest.Form.Add("product_id", productId);
		buyProductRequest.Form.Add("p_no", pNo);
		// The channel enum is sent as its integer value.
		buyProductRequest.Form.Add("pay_channel_id", (int)payChannelId);
		buyProductRequest.Form.Add("price", price);
		return buyProductRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(BuyProductResponse);
		}
	}
}

/// <summary>
/// Applies the gold balance from a purchase reply and, when given, replaces the shared product
/// list.
/// </summary>
public class BuyProductResponse : Response
{
	public BuyProductResponse(IDictionary jsonDic, Request request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		LoginUser instance = LoginUser.Instance;
		instance.Gold = (int)((long)jsonDic["gold_balance"]);
		if (jsonDic.Contains("products"))
		{
			IList list = (IList)jsonDic["products"];
			// A missing, null or empty products list leaves ShangCheng.Products unchanged.
			if (list == null || list.Count == 0)
			{
				return;
			}
			this.products = new Product[list.Count];
			int i = 0;
			int count = list.Count;
			while (i < count)
			{
				IDictionary productDic = (IDictionary)list[i];
				Product product = new Product(productDic);
				this.products[i] = product;
				i++;
			}
			// The new array replaces the shared product list used elsewhere.
			ShangCheng.Products = this.products;
		}
	}

	private Product[] products;
}

/// <summary>
/// The server check call carries no login fields; its reply supplies the game server address and
/// runtime settings.
/// </summary>
public class CheckRequest : Request
{
	public CheckRequest()
	{
		uri = "/checker/check";
	}

	public static CheckRequest Request()
	{
		CheckRequest checkRequest = new CheckRequest();
		return checkRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(CheckResponse);
		}
	}
}

/// <summary>
/// Copies server check values into Config.GlobalConfig, PlayerPrefs and the client timeout.
/// </summary>
public class CheckResponse : Response
{
	public CheckResponse(IDictionary jsonDic, CheckRequest request) : base(jsonDic, request)
	{
		// The game server URL is read and stored without checking retCode, so the key must be
		// present in every reply.
		this.gameServUrl = (string)jsonDic["game_serv_url"];
		Config globalConfig = Config.GlobalConfig;
		globalConfig.GameServUrl = this.gameServUrl;
		Debug.Log("gameServUrl=" + globalConfig.GameServUrl);
		// Each optional key below changes its setting only when present; a missing key keeps the
		// previous value. Integer flags count as true when greater than zero.
		if (jsonDic.Contains("skill_class_version"))
		{
			this.skillClassVersion = (int)((long)jsonDic["skill_class_version"]);
		}
		if (jsonDic.Contains("monster_class_version"))
		{
			this.monsterClassVersion = (int)((long)jsonDic["monster_class_version"]);
		}
		if (jsonDic.Contains("apple_app_store_open"))
		{
			globalConfig.AppleAppStoreOpen = ((int)((long)jsonDic["apple_app_store_open"]) > 0);
		}
		if (jsonDic.Contains("91_store_open"))
		{
			globalConfig.WL91StoreOpen = ((int)((long)jsonDic["91_store_open"]) > 0);
		}
		if (jsonDic.Contains("debug"))
		{
			globalConfig.Debug = ((int)((long)jsonDic["debug"]) > 0);
		}
		if (jsonDic.Contains("forum_url"))
		{
			globalConfig.ForumUrl = (string)jsonDic["forum_url"];
		}
		if (jsonDic.Contains("shiwan_icon_display"))
		{
			int value = (int)((long)jsonDic["shiwan_icon_display"]);
			// Stored in PlayerPrefs so ShiwanIconDisplay can read it without a CheckResponse
			// instance.
			PlayerPrefs.SetInt("shiwan_icon_display", value);
		}
		if (jsonDic.Contains("timeout_threshold"))
		{
			// The long is converted to float before it is handed to the client.
			float num = (long)jsonDic["timeout_threshold"];
			SelrirexClient.Instance.TimeoutThreshold = num;
			Debug.Log("set TimeoutThreshold=" + SelrirexClient.Instance.TimeoutThreshold);
		}
		if (jsonDic.Contains("runtime_flag"))
		{
			// The integer is cast straight to the enum without range checking.
			RuntimeFlag runtimeFlag = (RuntimeFlag)((int)((long)jsonDic["runtime_flag"]));
			globalConfig.RuntimeFlag = runtimeFlag;
			Debug.Log("set RuntimeFlag=" + globalConfig.RuntimeFlag);
		}
	}

	/// <summary>
	/// Returns true when no value has ever been stored, otherwise whether the stored value is
	/// positive.
	/// </summary>
	public static bool ShiwanIconDisplay
	{
		get
		{
			if (PlayerPrefs.HasKey("shiwan_icon_display"))
			{
				int @int = PlayerPrefs.GetInt("shiwan_icon_display");
				return @int > 0;
			}
			return true;
		}
	}

	public int SkillClassVersion
	{
		get
		{
			return this.skillClassVersion;
		}
	}

	public int MonsterClassVersion
	{
		get
		{
			return this.monsterClassVersion;
		}
	}

	private string gameServUrl;

	private int skillClassVersion;

	private int monsterClassVersion;
}

/// <summary>
/// One class covers every friend action; the factory picks the endpoint from the action type.
/// </summary>
public class FriendActionRequest : Request
{
	public FriendActionRequest()
	{
	}

	public static FriendActionRequest Request(LoginUser loginUser, int friendUserId, FriendActionType actionType)
	{
		FriendActionRequest friendActionRequest = new FriendActionRequest();
		friendActionRequest.friendUserId = friendUserId;
		friendActionRequest.actionType = actionType;
		friendActionRequest.AddFieldByLoginUser(loginUser);
		// Fav and CancelFav share an endpoint and differ only in the flag, "1" or "0". Any other
		// action value leaves uri unset by this method.
		switch (actionType)
		{
		case FriendActionType.Request:
			friendActionRequest.uri = "/friend/request";
			break;
		case FriendActionType.Accept:
			friendActionRequest.uri = "/friend/accept";
			break;
		case FriendActionType.Decline:
			friendActionRequest.uri = "/friend/decline";
			break;
		case FriendActionType.Remove:
			friendActionRequest.uri = "/friend/remove";
			break;
		case FriendActionType.Fav:
			friendActionRequest.uri = "/friend/fav";
			friendActionRequest.form.Add("flag", "1");
			break;
		case FriendActionType.CancelFav:
			friendActionRequest.uri = "/friend/fav";
			friendActionRequest.form.Add("flag", "0");
			break;
		}
		// The target user id is added for every action, after the switch.
		friendActionRequest.form.Add("f_user_id", friendUserId);
		return friendActionRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(FriendActionResponse);
		}
	}

	public FriendActionType ActionType
	{
		get
		{
			return this.actionType;
		}
	}

	public int FriendUserId
	{
		get
		{
			return this.friendUserId;
		}
	}

	private int friendUserId;

	private FriendActionType actionType;
}

/// <summary>
/// After any successful friend action the reply's friend_table updates the user's friends table.
/// </summary>
public class FriendActionResponse : Response
{
	public FriendActionResponse(IDictionary json, FriendActionRequest request) : base(json, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		IDictionary jsonDic = (IDictionary)json["friend_table"];
		Debug.Log("friendDic=" + jsonDic);
		LoginUser.Instance.FriendsTable.UpdateWithDictionary(jsonDic);
	}
}

/// <summary>
/// Asks the server to raise the friend limit, sending the gold the client believes the user has.
/// </summary>
public class FriendExpandRequest : Request
{
	public FriendExpandRequest()
	{
		uri = "/user/expandfriend";
	}

	public static FriendExpandRequest Request(LoginUser loginUser)
	{
		FriendExpandRequest friendExpandRequest = new FriendExpandRequest();
		friendExpandRequest.AddFieldByLoginUser(loginUser);
		friendExpandRequest.form.Add("gold", loginUser.Gold);
		return friendExpandRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(FriendExpandResponse);
		}
	}
}

/// <summary>
/// Applies the new friend limit and the remaining gold from the server.
/// </summary>
public class FriendExpandResponse : Response
{
	public FriendExpandResponse(IDictionary jsonDic, FriendExpandRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		LoginUser instance = LoginUser.Instance;
		instance.MaxFriends = (int)((long)jsonDic["max_friends"]);
		instance.Gold = (int)((long)jsonDic["gold_balance"]);
	}
}

public class FriendRequestsRequest : Request
{
	public FriendRequestsRequest()
	{
		uri = "/friend/requests";
	}

	public static FriendRequestsRequest Request(LoginUser loginUser)
	{
		FriendRequestsRequest friendRequestsRequest = new FriendRequestsRequest();
		friendRequestsRequest.AddFieldByLoginUser(loginUser);
		return friendRequestsRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(FriendRequestsResponse);
		}
	}
}

/// <summary>
/// One pending friend request, with the sender's name, rank and leader monster parsed from nested
/// values.
/// </summary>
public class FriendRequest
{
	public FriendRequest(IDictionary friendRequestDic)
	{
		this.userId = (int)((long)friendRequestDic["user_id"]);
		this.friendUserId = (int)((long)friendRequestDic["f_user_id"]);
		this.friendUserName = (string)friendRequestDic["f_user_name"];
		this.friendRank = (int)((long)friendRequestDic["f_rank"]);
		this.friendLeaderMonster = new Monster((IDictionary)friendRequestDic["f_leader_monster"]);
	}

	public int UserId
	{
		get
		{
			return this.userId;
		}
	}

	public int FriendUserId
	{
		get
		{
			return this.friendUserId;
		}
	}

	public string FriendUserName
	{
		get
		{
			return this.friendUserName;
		}
	}

	public int FriendRank
	{
		get
		{
			return this.friendRank;
		}
	}

	public Monster FriendLeaderMonster
	{
		get
		{
			return this.friendLeaderMonster;
		}
	}

	private int userId;

	private int friendUserId;

	private string friendUserName;

	private int friendRank;

	private Monster friendLeaderMonster;
}

/// <summary>
/// Parses the list of pending friend requests.
/// </summary>
public class FriendRequestsResponse : Response
{
	public FriendRequestsResponse(IDictionary jsonDic, FriendRequestsRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		IList list = (IList)jsonDic["friend_requests"];
		// A null or empty list leaves friendRequests null rather than an empty array.
		if (list == null || list.Count == 0)
		{
			return;
		}
		int count = list.Count;
		this.friendRequests = new FriendRequest[count];
		int i = 0;
		while (i < count)
		{
			IDictionary friendRequestDic = (IDictionary)list[i];
			this.friendRequests[i] = new FriendRequest(friendRequestDic);
			i++;
		}
	}

	private FriendRequest[] friendRequests;
}

public class FriendsRequest : Request
{
	public FriendsRequest()
	{
		uri = "/friend/friends";
	}

	public static FriendsRequest Request(LoginUser loginUser)
	{
		FriendsRequest friendsRequest = new FriendsRequest();
		friendsRequest.AddFieldByLoginUser(loginUser);
		return friendsRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(FriendsResponse);
		}
	}
}

/// <summary>
/// Updates the user's friends table from the reply's friend_table.
/// </summary>
public class FriendsResponse : Response
{
	public FriendsResponse(IDictionary jsonDic, FriendsRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		IDictionary jsonDic2 = (IDictionary)jsonDic["friend_table"];
		LoginUser.Instance.FriendsTable.UpdateWithDictionary(jsonDic2);
	}
}

/// <summary>
/// Claims the gift with the given id.
/// </summary>
public class GiftRecvRequest : Request
{
	public GiftRecvRequest()
	{
		uri = "/gift/recv";
	}

	public static GiftRecvRequest Request(LoginUser loginUser, int giftId)
	{
		GiftRecvRequest giftRecvRequest = new GiftRecvRequest();
		giftRecvRequest.AddFieldByLoginUser(loginUser);
		giftRecvRequest.Form.Add("gift_id", giftId);
		return giftRecvRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(GiftRecvResponse);
		}
	}
}

/// <summary>
/// Adds the received monster to the bag and sets up the user's next gift.
/// </summary>
public class GiftRecvResponse : Response
{
	public GiftRecvResponse(IDictionary jsonDic, GiftRecvRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		this.monster = new Monster((IDictionary)jsonDic["monster"]);
		LoginUser.Instance.Bag.AddMonster(this.monster, true);
		LoginUser instance = LoginUser.Instance;
		// A next_gift string becomes the new GiftItem; without one the user's GiftItem is cleared
		// to null.
		if (jsonDic.Contains("next_gift"))
		{
			string text = (string)jsonDic["next_gift"];
			instance.GiftItem = new GiftItem(text);
		}
		else
		{
			instance.GiftItem = null;
		}
	}

	public Monster Monster
	{
		get
		{
			return this.monster;
		}
	}

	private Monster monster;
}

/// <summary>
/// Sends a gift to the friend with the given user id.
/// </summary>
public class GiftSendRequest : Request
{
	public GiftSendRequest()
	{
		uri = "/gift/send";
	}

	public static GiftSendRequest Request(LoginUser loginUser, int friendUserId)
	{
		GiftSendRequest giftSendRequest = new GiftSendRequest();
		giftSendRequest.AddFieldByLoginUser(loginUser);
		giftSendRequest.Form.Add("f_user_id", friendUserId);
		return giftSendRequest;
	}

	public override Type ResponseType
	{
		get
		{
			return typeof(GiftSendResponse);
		}
	}
}

/// <summary>
/// On success adds the reply's monster to the user's bag and turns off the user's ability to send
/// another gift.
/// </summary>
public class GiftSendResponse : Response
{
	public GiftSendResponse(IDictionary jsonDic, GiftSendRequest request) : base(jsonDic, request)
	{
		if (this.retCode != RetCode.Success)
		{
			return;
		}
		this.monster = new Monster((IDictionary)jsonDic["monster"]);
		LoginUser instance = LoginUser.Instance;
		instance.Bag.AddMonster(this.monster, true);
		instance.CanSendGift = false;
	}

	public Monster Monster
	{
		get
		{
			return this.monster;
		}
	}

	private Monster monster;
}

/// <summary>
/// Builds a message string for a return code.
/// </summary>
public static class RetCodeMsg
{
	/// <summary>
	/// Success gets the "Unknow Error" text; every other code gets the "Unknow retCode" text. Both
	/// include the code's name.
	/// </summary>
	public static string RetMsg(RetCode retCode)
	{
		if (retCode == RetCode.Success)
		{
			return "Unknow Error. retCode=" + retCode;
		}
		return "Unknow retCode=" + retCode;
	}
}
