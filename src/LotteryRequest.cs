/*
 * Sends a gold or aid-point lottery draw and applies its result. The request picks the endpoint
 * suffix and balance field from the lottery type. The response reads the new balance and spend for
 * the type the server reports, builds the drawn monsters and adds each to the user's bag. Callers
 * read the results through RetMonsters and RetMonsterCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The request of lottery.
/// </summary>
public class LotteryRequest : Request {
	private LotteryType lotteryType;
	protected int num;
	public LotteryRequest(){
		this.uri = "/lottery";
	}
	
	public static LotteryRequest Request(LoginUser loginUser, LotteryType lotteryType, int num){
		// Draws once: lotteryNum defaults to 1.
		return Request(loginUser, lotteryType, num, 1);
	}

	public static LotteryRequest Request(LoginUser loginUser, LotteryType lotteryType, int num, int lotteryNum){
		LotteryRequest request = new LotteryRequest();
		request.lotteryType = lotteryType;
		request.AddFieldByLoginUser(loginUser);
		request.num = num;
		// lottery_num is sent for every type, while num is sent only as the balance field of the
		// chosen type.
		request.form.Add("lottery_num", lotteryNum);
		// For any type other than AidPoint or Gold, the uri stays /lottery and no balance field is
		// added.
		switch(lotteryType){
			case LotteryType.AidPoint:
				request.uri += "/aidpoint";
				request.form.Add("aidpoint_balance", num);
				break;
			case LotteryType.Gold:
				request.uri += "/gold";
				request.form.Add("gold_balance", num);
				break;
		}
		return request;
	}

	public LotteryType LotteryType {
		get {
			return lotteryType;
		}
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(LotteryResponse);
		}
	}	
}

/// <summary>
/// The response of lottery.
/// </summary>
public class LotteryResponse : Response {
	private int pointBalance;
	private int pointSpend;
	private Monster monster;
	private LotteryType lotteryType;
	private IList<Monster> monsters;
	private Monster[] retMonsters;
	/// <summary>
	/// Defaults to 1 to match the single-monster reply. It is replaced by the array length when
	/// monster_arr is present, and that length may be 0.
	/// </summary>
	private int retMonstersCount = 1;
	public LotteryResponse (IDictionary jsonDic, LotteryRequest request) : base(jsonDic, request)
	{
		if(retCode != RetCode.Success){
			return;
		}
		
		// The type comes from the reply, not the request, and decides which balance keys are read.
		// For any other type, balance and spend stay 0.
		Int32 lotteryTypeV = (Int32) (Int64) jsonDic["lottery_type"];
		lotteryType = (LotteryType) lotteryTypeV;
		
		// parse balance, and spend.
		if(lotteryType == LotteryType.Gold){
			pointBalance = (Int32) (Int64) jsonDic["gold_balance"];
			pointSpend = (Int32) (Int64) jsonDic["gold_spend"];
		
		} else if(lotteryType == LotteryType.AidPoint){
			pointBalance = (Int32) (Int64) jsonDic["aid_point_balance"];
			pointSpend = (Int32) (Int64) jsonDic["aid_point_spend"];
		}
		
		
		// parse monster.
		
		if(jsonDic.Contains("monster_arr")){
			
			
			IList monsterList = (IList)jsonDic[ "monster_arr"] ;
			// The array is sized from the list and filled in order, and each monster is also added
			// to the bag with the flag true.
			retMonstersCount = monsterList.Count;
			retMonsters = new Monster[retMonstersCount];
			int i = 0;
			foreach( IDictionary monsterInfo in monsterList ){
				
				Monster monster = new Monster(monsterInfo);
				retMonsters[i ++] = monster;
				LoginUser.Instance.Bag.AddMonster(monster, true);
			}	
		}else{
			monster = new Monster((IDictionary) jsonDic["monster"]);
			LoginUser.Instance.Bag.AddMonster(monster, true);
			retMonsters = new Monster[1];
			retMonsters[0] = monster;
		}
		
		Debug.Log("new monster=" + monster);
	}
	
	public int PointBalance {
		get {
			return pointBalance;
		}
	}
	
	public int PointSpend {
		get {
			return pointSpend;
		}
	}
	
	public Monster Monster {
		get {
			return monster;
		}
	}
	public IList<Monster> Monsters {
		get {
			return monsters;
		}
	}
	
	public int RetMonsterCount {
		get {
			return retMonstersCount;
		}
	}
	
	public Monster[] RetMonsters {
		get {
			return retMonsters;
		}	
	}

	public LotteryType LotteryType {
		get {
			return lotteryType;
		}
	}
}
