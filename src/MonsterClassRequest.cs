	/*
	 * Builds the bookmarks request from the login fields only; its reply is read as a plain
	 * Response.
	 */
	using System;
	using MiniJSON;

public class MonsterClassRequest : Request {

	public MonsterClassRequest(){
		this.uri = "/monster/bookmarks";
	}
	
	public static MonsterClassRequest Request(LoginUser loginUser){
		
		MonsterClassRequest request = new MonsterClassRequest();
		request.AddFieldByLoginUser(loginUser);
		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(Response);
		}
	}
}
