/*
 * Builds a request that posts an invite code to the validation endpoint, then parses the reply.
 * The response keeps the returned invite code only when the server reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The request to validate invite code.
/// </summary>
public class InviteCodeValidateRequest : Request {
	/// <summary>
	/// Puts the code in the form under invite_code, which the client reads when it encodes the
	/// request.
	/// </summary>
	public static InviteCodeValidateRequest Request(String inviteCode){
		InviteCodeValidateRequest request = new InviteCodeValidateRequest();
		request.Form.Add("invite_code", inviteCode);
		return request;
	}

	public InviteCodeValidateRequest (){
		uri = "/user/invitecodevalidate";
	}

	
	public override Type ResponseType {
		get {
			return typeof (InviteCodeValidateResponse);
		}
	}
}

/// <summary>
/// The response of validating invite code.
/// </summary>
public class InviteCodeValidateResponse : Response {
	private String invite_code;
	
	public InviteCodeValidateResponse (IDictionary jsonDic, InviteCodeValidateRequest request) : base(jsonDic, request)
	{
		if(retCode != RetCode.Success){
			return;
		}
		// Without this key, InviteCode stays null even on success.
		if(jsonDic.Contains("invite_code")){
			invite_code = (String)jsonDic["invite_code"];
		}
	}
	
	public String InviteCode {
		get {
			return invite_code;
		}
	}
}
