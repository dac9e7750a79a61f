/*
 * Drives a one-line scrolling tip banner on a UILabel. The static ShowContent forwards text to
 * whichever instance ran Awake last, and GetShowContent maps a screen key to its tip text.
 * NewStart sets the label, hides the banner when the text is empty, and measures the text width.
 * Restart slides the banner in from the right; once that slide's callback fires, Update waits half
 * a second, then scrolls left at 40 units per second until the text's right edge passes -320, and
 * then starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuTips : MonoBehaviour
{
	private bool m_StartMove;
	private float m_RealWidth;
	private UILabel m_TipsLabel;
	
	private static MainMenuTips static_tips = null;
	
	public static void ShowContent(string content = null)
	{
		static_tips.NewStart(content);
	}
	
	/// <summary>
	/// Returns null for any key not listed, and ShowContent treats null as hide. One key returns
	/// another key's text through a recursive call.
	/// </summary>
	public static string GetShowContent(string keyString)
	{
		switch (keyString) {
		case "开心西游":
			return "欢迎来到开心西游，祝您愉快！";
		case "注册方式":
			return "若无邀请码，则无需填写。快速开始游戏后仍可以在其它设置里绑定微博帐号，绑定后您可以方便更换设备进行游戏。";
		case "注册":
			return "昵称以后还可以修改。";
		case "选择神仙":
			return "请选择您的第一个神仙。";
		case "选择属性":
			return "请确认您的第一个神仙。";
		case "普通战场":
			return "选择战场进行修行。";
		case "活动战场":
			return GetShowContent("普通战场");
		case "神仙":
			return "组建队伍，对神仙进行强化、转生和出售，查看神仙背包。";
		case "编队":
			return "点击框体进行替换，长按图标可查看详细属性。";
		case "编队选择":
			return "点击宠物进行选择，可编入队伍的宠物为高亮显示，超出队伍统御的宠物显示为暗，长按图标可查看详细属性。";
		case "强化":
			return "点击框体进行选择，长按图标可查看详细属性。";
		case "转生":
			return "神仙转生后会更加强力，长按图标可查看详细属性。";
		case "出售":
			return "最多选择10只宠物将其出售换取金币，长按图标可查看详细属性。";
		case "背包":
			return "神仙可被出售，加入编队出战和当做强化或转生的素材。已收藏的神仙不可出售和被当做素材。";
		case "商城":
			return "可购买仙石，用仙石回复体力和扩充背包";
		case "仙石商城":
			return "特别提示：当购买仙石的时候，为了确保您的购买的顺利进行，请确保您的设备网络处于优质的网络环境下。";
		case "体力回复":
			return "回复所有体力。";
		case "背包扩充":
			return "使用1颗仙石来扩张5个额外的宠物栏。";
		case "求仙":
			return "请选择求仙方式。";
		case "好友":
			return "邮件和好友管理，可以搜索和添加好友。";
		case "我的好友":
			return "查看好友最后登录时间，设定喜爱的好友，可以将好友从名单中删除。";
		case "搜索":
			return "输入ID所有好友，并发出申请。";
		case "邮件/好友请求":
			return "接收好友申请与系统邮件。";
		case "发送邮件":
			return "选择好友发送信件。";
		case "其他":
			return "进行系统个性化设定，查看神仙信息，提交建议等。";
		case "游戏指南":
			return "点击查看攻略类容。";
		case "神仙图鉴":
			return "点击浏览你所遇到过的所有神仙。";
		case "系统设置":
			return "游戏个性化设置。";
		case "修改昵称":
			return "更改您的昵称。";
		default:
			return null;
		}
	}
	
	void Awake()
	{
		m_TipsLabel = GetComponent<UILabel>();
		// The last instance to wake becomes the one that the static calls use.
		static_tips = this;
	}
	
	void NewStart(string content)
	{
		//清除所有remove动画
		HWAnimationSpeedDown remove = GetComponent<HWAnimationSpeedDown>();
		if (remove != null) {
			UnityEngine.Object.Destroy(remove);
		}
		
		//什么都不写就不显示
		if (content == null || content.Equals(string.Empty)) {
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		m_TipsLabel.text = content;
		gameObject.SetActiveRecursively(true);
		// relativeSize.x times 23 is taken as the text width in local units. For example, a
		// relativeSize.x of 10 gives 230, so Update restarts once x falls to -550.
		m_RealWidth = m_TipsLabel.relativeSize.x * 23.0f;
		
		Restart();
	}
	
	private bool m_IsStop;
	
	private float m_StopTime;
	
	void Restart()
	{
		m_StartMove = false;
		m_IsStop = true;
		m_StopTime = 0.0f;
		// Resetting the position and both stop flags here lets a restart from Update begin the
		// same entry slide as a fresh call.
		transform.localPosition = new Vector3(320.0f, -345.8f, -102.0f);
		HWAnimationTools.MoveSpeedDown(gameObject, new Vector3(-318.0f, -345.8f, -102.0f), 0.8f, new VoidFuncPointer(StartMove));
	}
	
	void StartMove()
	{
		m_StartMove = true;
	}
	
	void Update()
	{
		if (m_StartMove) {
			if (transform.localPosition.x + m_RealWidth <= -320.0f) {
				Restart();
				return;
			}
			
			if (m_IsStop) {
				m_StopTime += Time.deltaTime;
				if (m_StopTime >= 0.5f) {
					m_IsStop = false;
					m_StopTime = 0.0f;
				}
			} else {
				Vector3 now = transform.localPosition;
				transform.localPosition = new Vector3(now.x - 40.0f * Time.deltaTime, now.y, now.z);
			}
		}
	}
	
	private static Dictionary<string, int> ak;
}
