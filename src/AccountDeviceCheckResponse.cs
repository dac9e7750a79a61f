/*
 * Reads an optional user_id and access_token from the device check reply and logs each one it
 * finds; ChangeUser hands both to LoginUser.Register only when both arrived.
 */
using System;
using System.Collections;

public class AccountDeviceCheckResponse:Response
{
	private int m_user_id;
	private string m_access_token;
	public AccountDeviceCheckResponse (IDictionary jsonDic, AccountDeviceCheckRequest request):base(jsonDic, request)
	{
		if (jsonDic.Contains("user_id"))
		{
			m_user_id = (int)(Int64)jsonDic["user_id"];
			UnityEngine.Debug.Log("user_id" + m_user_id);
		}
		if (jsonDic.Contains("access_token"))
		{
			m_access_token = (string)jsonDic["access_token"];
			UnityEngine.Debug.Log("access_token");
		}
	}
	
	public bool ChangeUser()
	{
		// An absent user_id leaves the field at 0, so a zero id or a missing token returns false
		// and registers nothing.
		if (m_user_id != 0 && m_access_token != null)
		{
			LoginUser.Register(m_user_id, m_access_token);
			return true;
		}
		return false;
	}
}
