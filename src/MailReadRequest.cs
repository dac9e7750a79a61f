/*
 * Reads one mail by id. The response builds a MailItem from the reply's mail object and overwrites
 * the user's gold, coin and aid-point balances with the server's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The request of mail read.
/// </summary>
public class MailReadRequest : Request {
	public MailReadRequest(){
		this.uri = "/mail/read";
	}
	
	public static MailReadRequest Request(LoginUser loginUser, int mailid){
		MailReadRequest request = new MailReadRequest();
		request.AddFieldByLoginUser(loginUser);
		// The mail id is sent as mail_id alongside the login fields.
		request.Form.Add("mail_id", mailid);

		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(MailReadResponse);
		}
	}
}

/// <summary>
/// The response of mail read.
/// </summary>
public class MailReadResponse : Response {
	private MailItem mailItem;
	public MailReadResponse (IDictionary jsonDic, MailReadRequest request) : base(jsonDic, request)
	{
		IDictionary mailJsonItem = (IDictionary)jsonDic["mail"];
		mailItem = new MailItem(mailJsonItem);
		
		// Update money, gold, aid point
		LoginUser loginUser = LoginUser.Instance;
		// Balances are replaced, not added to.
		loginUser.Gold = (int)(Int64)jsonDic["gold_balance"];
		loginUser.Coin = (int)(Int64)jsonDic["coin_balance"];
		loginUser.AidPoint = (int) (Int64) jsonDic["aid_point_balance"];		
	}
	public MailItem MailItem {
		get {
			return mailItem;
		}
	}
}
