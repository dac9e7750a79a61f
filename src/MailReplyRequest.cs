using System;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The request of mail reply.
/// </summary>
public class MailReplyRequest : Request {
	public MailReplyRequest(){
		// Shares the send route with MailSendRequest; the extra r_mail_id field carries the mail
		// being replied to.
		this.uri = "/mail/send";
	}
	
	public static MailReplyRequest Request(LoginUser loginUser, int friendUserId, String content, int replyMailId){
		MailReplyRequest request = new MailReplyRequest();
		request.AddFieldByLoginUser(loginUser);
		request.Form.Add("f_user_id", friendUserId);
		request.Form.Add("r_mail_id", replyMailId);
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
