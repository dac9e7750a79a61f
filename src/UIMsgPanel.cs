/*
 * Shows one mail with reply, delete and OK buttons. Delete opens a confirm panel whose buttons
 * send their events back to this object. Confirming destroys that panel and sends a
 * MailRemoveRequest. A successful response updates the message table from the response's
 * message_table entry and pops this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMsgPanel : RequestBehaviour
{
	public UILabel 			userNameLabel;
	public UILabel 			contentLabel;
	public UISelectButton 	deleteBtn;
	public UISelectButton 	replyBtn;
	public UISelectButton 	okBtn;
	
	public UIPanel	contentPanel;
	
	public GameObject confirmPanelPrefab;
	
	private MailItem mailItem;
	
	private UIConfirmPanel confirmPanel;
	
	/// <summary>
	/// Each assignment resets the content panel's position and clip range to fixed values. For
	/// system mail, reply is disabled and made fully transparent.
	/// </summary>
	public MailItem MailItem
	{
		get
		{
			return mailItem;	
		}
		set
		{
			mailItem				=	value;
			userNameLabel.text		=	mailItem.User.UserName;
						
			contentLabel.text		=	mailItem.Content;
			
			contentPanel.transform.localPosition	=	new Vector3( -238 , 129 , 0 );
			contentPanel.clipRange	=	new Vector4(	245 , -116 , 500 , 236 );
			
			if (mailItem.IsSystem)
			{
				replyBtn.Enable = false;
				replyBtn.Alpha	= 0.0f;
			}
			else
			{
				replyBtn.Enable = true;
				replyBtn.Alpha  = 1.0f;
			}
		}
	}

	void OnDisable()
	{
		// Destroys a confirm panel that is still open, so it does not outlive this screen.
		if (null != confirmPanel)
		{
			NGUITools.Destroy(confirmPanel.gameObject);
			confirmPanel = null;
		}
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
	
	}
	
	private void OnDelete()
	{
		Debug.Log("OnDelete");		
		GameObject go				=	NGUITools.AddChild(gameObject , confirmPanelPrefab);
		go.transform.localPosition	=	new Vector3( 0.0f , 0.0f , - 10.0f );
		confirmPanel			=	go.GetComponent<UIConfirmPanel>();
		// The confirm and cancel buttons send their events to this object, where OnConfirm and
		// OnCancel handle them.
		if (null != confirmPanel)
		{
			confirmPanel.contentLabel.text	=	"您是否要删除这封邮件？";
			confirmPanel.confirmBtn.eventReceiver	=	gameObject;
			confirmPanel.cancelBtn.eventReceiver	=	gameObject;
		}
	}
	
	private void OnReply()
	{
		Debug.Log("OnReply");

		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.ShowReplyPanel(mailItem);
	}
	
	private void OnOK()
	{
		Debug.Log("OnOK");
		
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.Pop();
	}

	
	private void OnConfirm()
	{
		NGUITools.Destroy(confirmPanel.gameObject);
		confirmPanel = null;
		
		StartCoroutine("StartMsgRemoveRequest");
	}
	
	private void OnCancel()
	{
		NGUITools.Destroy(confirmPanel.gameObject);
		confirmPanel = null;
	}	
	
	private IEnumerator StartMsgRemoveRequest()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		 
		MailRemoveRequest request = MailRemoveRequest.Request(loginUser, mailItem.ItemId);

		return client.SendRequest(request, this);
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		
		if (response.RetCode == RetCode.Success)
		{
			LoginUser user = LoginUser.Instance;
			// The cast requires the response's message_table entry to be a dictionary. This runs
			// for any successful response delivered here.
			user.MessageTable.UpdateWithDictionary((IDictionary)response.JsonDic["message_table"]);
			
			MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
			menu.Pop();
		}
		else
		{
			Debug.LogError("RetCode = " + response.RetCode);
		}
	}	
}
