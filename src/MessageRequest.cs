/*
 * Requests the user's message list using only the login fields; MessageResponse parses the reply
 * and refreshes the message table.
 */
using System;
using MiniJSON;

/// <summary>
/// The request of message.
/// </summary>
public class MessageRequest : Request {
	public MessageRequest(){
		this.uri = "/mail/messages";
	}
	
	public static MessageRequest Request(LoginUser loginUser){
		MessageRequest request = new MessageRequest();
		request.AddFieldByLoginUser(loginUser);
		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(MessageResponse);
		}
	}
}
