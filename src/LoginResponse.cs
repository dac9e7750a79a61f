/*
 * On a successful login reply, copies optional server fields into the shared LoginUser instance,
 * then marks its aid, friends and message tables expired. A reply with any other code leaves the
 * user untouched.
 */
using System;
using System.Collections;
using MiniJSON;
using UnityEngine;

/// <summary>  
/// The response of logging in.
/// </summary>
public class LoginResponse : Response {
	public LoginResponse (IDictionary jsonDic, LoginRequest request) : base(jsonDic, request)
	{
		if(retCode != RetCode.Success){
			return;
		}
		
		LoginUser user = LoginUser.Instance;
		Config config = Config.GlobalConfig;
		
		// Update access token.
		if(jsonDic.Contains("new_access_token")){
			String newAccessToken = (String) jsonDic["new_access_token"];
			// The new token goes to LoginUser.UpdateAccessToken for the current user id before the
			// in-memory copy is replaced.
			LoginUser.UpdateAccessToken(user.UserId, newAccessToken);
			
			user.AccessToken = newAccessToken;
		}

		if(jsonDic.Contains("news")){
			user.News = (String) jsonDic["news"];
		}
		if(jsonDic.Contains("message_num")){
			// MiniJSON yields integers as Int64, so each number is unboxed to long first and then
			// narrowed to int.
			user.MessageNum = (int) (Int64) jsonDic["message_num"];
		}
		if(jsonDic.Contains("gift_send")){
			// Any positive value counts as true; 0 or a negative value gives false.
			user.CanSendGift = ((int) (Int64) jsonDic["gift_send"]) > 0;
		}
		if(jsonDic.Contains("is_user_guide_open")){
			user.IsUserGuideOpen = ((int) (Int64) jsonDic["is_user_guide_open"]) > 0;
		}
		if(jsonDic.Contains("bind_type")){
			user.BindType = (UserBindType) ((int) (Int64) jsonDic["bind_type"]);
		}

		// parse gift
		if(jsonDic.Contains("gift")){
			GiftItem giftItem = new GiftItem((String)jsonDic["gift"]);
			user.GiftItem = giftItem;
		}
		
		//Parse bonus text 
		if(jsonDic.Contains("bonus_text")){
			string text = (String)jsonDic ["bonus_text"];
			user.BonusText = text;
			Debug.Log("BonusText = " + user.BonusText);
		}
		else{
			// Bonus, lottery and aid texts are cleared when missing, so a value from an earlier
			// reply does not linger. News and invite texts instead keep their old value when
			// absent.
			user.BonusText = null;
		}
		//Parse lottery text
		if(jsonDic.Contains("lottery_text")){
			string text = (String)jsonDic["lottery_text"];
			user.LotteryText = text ;
			if(config.Debug){
				Debug.Log("Lottery Text = " + user.LotteryText);
			}
		}
		else{
			user.LotteryText = null;
		}

		// parse aid product
		if(jsonDic.Contains("aid_data") && jsonDic["aid_data"] != null){
			IDictionary aid_data = (IDictionary)jsonDic["aid_data"];
			user.AidText = (String)aid_data["aid_text"];

		}
		else{
			user.AidText = null;
			
		}

		// parse invite text
		if(jsonDic.Contains("invite_text")){
			user.InviteText = (String)jsonDic["invite_text"];
		}
		
		// parse invite_weibo_text
		if (jsonDic.Contains("invite_weibo_text")){
			user.InviteWeiboShareText = (String)jsonDic["invite_weibo_text"];
		}
		
		user.AidTable.Expired = true;
		user.FriendsTable.Expired = true;
		user.MessageTable.Expired = true;
	}
}
