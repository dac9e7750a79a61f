using System;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The request of mail remove.
/// </summary>
public class MailRemoveRequest : Request {
	public MailRemoveRequest(){
		this.uri = "/mail/remove";
	}
	
	public static MailRemoveRequest Request(LoginUser loginUser, int mailid){
		MailRemoveRequest request = new MailRemoveRequest();
		request.AddFieldByLoginUser(loginUser);
		request.Form.Add("mail_id", mailid);
		
		return request;
	}
	
	public override System.Type ResponseType {
		get {
			// Only the base Response is built, so callers get just what it parses.
			return typeof(Response);
		}
	}
}

// NOTE: the response is the same with Response.
