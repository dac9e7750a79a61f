/*
 * Handles the ChangeUserNameTool_Done broadcast by storing the posted name in newName and sending
 * a RenameRequest for the logged-in user. When a successful RenameResponse arrives, the same
 * newName is written into the label registered as LoginUserName and the main menu page is popped.
 * The broadcast is registered in Start and removed in OnDestroy, so the handler does not outlive
 * the component.
 */
using UnityEngine;
using System.Collections;

public class ChangeUserNameTool : RequestBehaviour
{
	// Use this for initialization
	void Start ()
	{
		HWNoticeCenter.SharedInstance.RegisterBroadcast("ChangeUserNameTool_Done", Done);
	
	}

    void OnDestroy()
    {
        HWNoticeCenter.SharedInstance.LogoutFromBroadcast("ChangeUserNameTool_Done", Done);
    }

	private string newName;
	void Done(object msg)
	{
		
	    //获取新昵称
		newName = (string)msg;
		StartCoroutine("StartChangeName");
	}

	private IEnumerator StartChangeName()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		if (loginUser != null)
		{
			RenameRequest request = RenameRequest.Request(loginUser, newName);
			// The enumerator from SendRequest becomes the coroutine body. Without a logged-in user
			// no request is built or sent.
			return client.SendRequest(request, this);
		}
		return null;
	}
	
	//命令被完成，发回响应的回调
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		
		if (response is RenameResponse)
		{
			MainMenu mainMenu 
				= GameObjectRegisterManagerCenter.SharedInstance
					.GetGameObjectWithRegisterName("MainMenu_GameObject").GetComponent<MainMenu>();

			if (response.RetCode == RetCode.Success)
			{
				GameObject loginUserName = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("LoginUserName");
				loginUserName.GetComponent<UILabel>().text = newName;

				
				mainMenu.Pop();
			}
			else
			{

			}
			
		}
		
	}
}
