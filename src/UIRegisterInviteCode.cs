/*
 * Checks an optional invite code typed into an input. Submitting a code of four or more characters
 * sends it to the server. A matching successful reply sets the valid flag and makes
 * m_IsRightSprite visible, while a failed reply clears the input and hides it. InviteCodeIsRight
 * lets registration go on when the box is empty or the code was validated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRegisterInviteCode : RequestBehaviour
{
	public UISprite m_IsRightSprite;
	public UIInput m_Input;
	private bool m_InviteCodeIsRight;
	private string m_InviteCode = string.Empty;

	public void ShowIsRight()
	{
		m_IsRightSprite.alpha = 1;
	}

	public void ResetIsRightSprite()
	{
		m_IsRightSprite.alpha = 0;
	}

	//为了满足没有填邀请码就直接注册 需要添加这个判断
	public bool InviteCodeIsRight
	{
		get
		{
			string inviteCode = m_Input.text;
			if (inviteCode == null || inviteCode == string.Empty || m_InviteCodeIsRight)
			{
				return true;
			}
			return false;
		}
	}

	public string InviteCode
	{
		get
		{
			return m_InviteCode;
		}
	}

	void Start()
	{
		ResetIsRightSprite();
		m_Input.onSubmit = CheckInviting;
	}

	//输入时按键触发
	public void CheckInviting(string inviteCode)
	{
		Debug.Log("Input OnSubmit And start check inviteCode");
		if (inviteCode == null || inviteCode == string.Empty)
		{
			return;
		}

		// Length counts UTF-16 chars: "abc" (3) is rejected with a notice and all state cleared,
		// while "abcd" (4) goes to the server.
		if (inviteCode.ToCharArray().Length < 4)
		{
			HWNoticeWindowTool.ShowNotice("错误", "您输入的邀请码为：'" + inviteCode + "'。邀请码的长度不能低于4位，请仔细核对您的邀请码。", "好");
			m_InviteCode = string.Empty;
			m_Input.text = string.Empty;
			m_InviteCodeIsRight = false;
			return;
		}
		// The flag is lowered before each new check, so an earlier validation does not cover the
		// new code.
		m_InviteCodeIsRight = false;
		m_InviteCode = inviteCode;
		StartCoroutine(StartCheckInviting(inviteCode));
	}

	IEnumerator StartCheckInviting(string inviteCode)
	{
		SelrirexClient client = SelrirexClient.Instance;
		if (client == null)
		{
			return null;
		}

		InviteCodeValidateRequest request = InviteCodeValidateRequest.Request(m_InviteCode);

		return client.SendRequest(request, this);
	}

	//当接收到响应后 处理响应 并把相关数据存储下来
	public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
	{
		base.RequestDidFinish(client, request, response);

		if (response is InviteCodeValidateResponse)
		{
			if (response.RetCode == RetCode.Success)
			{
				InviteCodeValidateResponse inviteCodeValidateResponse = (InviteCodeValidateResponse)response;
				string inviteCode = inviteCodeValidateResponse.InviteCode;

				// The server echoes the code back; a reply for a code other than the one stored
				// now is ignored.
				if (m_InviteCode.Equals(inviteCode))
				{
					m_InviteCodeIsRight = true;
					ShowIsRight();
				}
				else
				{
				}
			}
			else
			{
				m_InviteCode = string.Empty;
				m_Input.text = string.Empty;
				m_InviteCodeIsRight = false;
				ResetIsRightSprite();
			}
		}



	}



}
