/*
 * Composes a message either to a friend, when FriendUser is set, or as a reply to a mail, when
 * MailItem is set. Each enable clears the input and disables submit. Update enables submit once
 * text appears, and OnDisable clears both targets. OnSubmit checks the friend target first and
 * sends MailSendRequest, otherwise MailReplyRequest. RequestDidFinish pops one screen after a sent
 * message and two after a reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIReplyPanel : RequestBehaviour 
{
	public UILabel 			toLabel;
	public UIInput 			msgInput;
	public UISelectButton 	submitBtn;
	public UISelectButton 	cancelBtn;
	
	private User friendUser;
	private MailItem mailItem;
	
	public User FriendUser
	{
		get
		{
			return friendUser;	
		}
		set
		{
			friendUser				=	value;
			toLabel.text 			= 	"To: " + friendUser.UserName;
		}
	}
	public MailItem MailItem
	{
		get
		{
			return mailItem;	
		}
		set
		{
			mailItem				=	value;
			toLabel.text 			= 	"To: " + mailItem.User.UserName;
		}
	}

	void Start ()
	{
		
	}
	
	void Update () 
	{
		// This is checked every frame. The button is turned on here as soon as the input holds at
		// least one character.
		if (msgInput.text.Length > 0 && !submitBtn.Enable)
		{
			submitBtn.Enable = true;
		}
	}
	
	void OnEnable()
	{
		msgInput.text = string.Empty;
		submitBtn.Enable = false;
	}
	
	void OnDisable()
	{
		// Clearing both targets keeps a later opening from reusing the previous recipient, since
		// OnSubmit checks friendUser first.
		friendUser = null;
		mailItem = null;
	}
	
	private void OnSubmit()
	{
		// If neither target is set, submitting does nothing.
		if (friendUser != null)
		{
			StartCoroutine("StartMailSendRequest");
		}
		else if (mailItem != null)
		{
			StartCoroutine("StartMailReplyRequest");
		}
	}
	
	private void OnCancel()
	{
		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		menu.Pop();
	}

	private IEnumerator StartMailSendRequest()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		 
		// The message text is read when the coroutine starts, which is at submit time.
		MailSendRequest request = MailSendRequest.Request(loginUser, friendUser.UserId, msgInput.text);

		return client.SendRequest(request, this);
	}
	
	private IEnumerator StartMailReplyRequest()
	{
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		 
		// A reply is addressed to the mail's sender and carries that mail's ItemId.
		MailReplyRequest request = MailReplyRequest.Request(loginUser, mailItem.User.UserId, msgInput.text, mailItem.ItemId);

		return client.SendRequest(request, this);
	}
	
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);
		
		if (request is MailReplyRequest)
		{
			if (response.RetCode == RetCode.Success)
			{
				MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
				
				// A reply closes two screens, this one and the mail it answers; new mail closes
				// only this one. This one goes at once: a second sliding pop started before the
				// first ends would replace it.
				menu.RemoveFromStackAtTopWithCount(1);
				menu.Pop();
			}
			else
			{
				Debug.LogError("MailReplyResponse RetCode = " + response.RetCode);
			}
		}
		else if (request is MailSendRequest)
		{
			if (response.RetCode == RetCode.Success)
			{
				MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
				
				menu.Pop();
			}
			else
			{
				Debug.LogError("MailSendResponse RetCode = " + response.RetCode);
			}
		}
	}
}
