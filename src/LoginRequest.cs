/*
 * Creates the login request from the logged-in user's fields plus the user's current stamina; the
 * reply is parsed by LoginResponse.
 */
using System;

/// <summary>
/// The request of logging in.
/// </summary>
public class LoginRequest : Request {
	public LoginRequest(){
		this.uri = "/user/login";
	}
	
	public static LoginRequest Request(LoginUser loginUser){
		LoginRequest request = new LoginRequest();
		request.AddFieldByLoginUser(loginUser);
		request.form.Add("current_stamina", loginUser.CurrentStamina);
		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(LoginResponse);
		}
	}
}
