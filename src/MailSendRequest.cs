using System;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The request of mail send.
/// </summary>
public class MailSendRequest : Request {
	public MailSendRequest(){
		// Same route as MailReplyRequest, without r_mail_id; replies parse as the base Response.
		this.uri = "/mail/send";
	}
	
	public static MailSendRequest Request(LoginUser loginUser, int friendUserId, String content){
		MailSendRequest request = new MailSendRequest();
		request.AddFieldByLoginUser(loginUser);
		request.Form.Add("f_user_id", friendUserId);
		request.Form.Add("content", content);

		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(Response);
		}
	}
}

// NOTE: the response is the same with Response.
