/*
 * Wraps a native login, payment and community SDK behind one persistent component, sending most
 * calls to the Android bridge or to Platform_91_iPhone depending on the running platform. Init
 * must run first, because it builds the single instance that Platform returns. Startup runs from
 * Check through a server check to Login, and the login handlers then ask the server whether the
 * returned uin is already bound to a game account. After a purchase, the payment handlers poll the
 * server for the trade until it is confirmed, while a wait message is shown.
 */
using UnityEngine;
using System.Collections;

namespace GameSystem{
	using FunctionPointVoid_String = FunctionPointerVoid_String;

	public class ReleasePlatform : RequestBehaviour{
		public enum PlatformChannel{ Normal,NetDrag,NetDragon };
		
		FunctionPointVoid_String m_login_callback_function;
		
		
		
		/// <summary>
		/// Uin from the last successful login, kept so New91User can fetch user info for it after
		/// the bind check.
		/// </summary>
		string m_91uin;
		
		/// <summary>
		/// Pending delayed retry of the trade check; while it is non-null, NetDragTradeCheckFinish
		/// does not queue a second retry.
		/// </summary>
		HWAniamtionDelayTimeToCall m_pay_check;
		
		/// <summary>
		/// Trade number being polled; it is read in Platform_DidFinishPay and cleared once the
		/// server confirms the trade.
		/// </summary>
		string m_trade_no;
		
		/// <summary>
		/// Closer for the open wait message; calling it with a callback closes the message and runs
		/// that callback, and calling it with null only closes it.
		/// </summary>
		Void__VoidFuncPointer m_wait_message;
		
		ReleasePlatform (){}
		
		/// <summary>
		/// Stays null until Init runs, so Platform returns null before then.
		/// </summary>
		static ReleasePlatform static_release_platform = null;
		public static ReleasePlatform Platform{
			get {
				return static_release_platform;
			}
		}
		
		/// <summary>
		/// Repeated calls do nothing once the instance exists. The object survives scene loads, so
		/// the SDK is initialised only once per run.
		/// </summary>
		public static void Init(){
			if(static_release_platform == null){
				GameObject obj = new GameObject();
				obj.name = "PlatformGameObject";
				static_release_platform = obj.AddComponent<ReleasePlatform>();
				
				static_release_platform.generalTip = Game.Prefab.GeneralTip;
				GameObject.DontDestroyOnLoad(obj);
				if(Application.platform == RuntimePlatform.Android){
					Android.Call("NdInitSDK",new object[]{0,"YOUR_APP_KEY"});
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer){
					Platform_91_iPhone.InitSDK(0,"YOUR_APP_KEY");
				}
			}
		}
		
		/// <summary>
		/// Fixed value; it does not depend on the running platform.
		/// </summary>
		public static PlatformChannel Channel{
			get {
				return PlatformChannel.NetDrag;
			}
		}
		
		
		
		public string GetPlatformName(){
			return "Platform_91_android";
		}
		
		public void SetDebugMode(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("TestNDSetDebugMode");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.SetDebugMode();
			}
		}
		
		/// <summary>
		/// Starts the startup chain: a successful CheckResponse in RequestDidFinish leads on to
		/// Login.
		/// </summary>
		public void Check(){
			StartCoroutine("CheckServer");
		}
		
		public void Login(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("NdLogin");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.Login();
			}
		}
		
		public void Relogin(){
			Login();
		}
		public void Pay(int product_index){
			Debug.Log("未实现支付功能");
		}
		
		public void PayForProduct(string tradeNO,string producrId,string productName,float productPrice,string productDescription){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("TestNdUniPayForProduct",new object[]{tradeNO,producrId,productName,productPrice,productDescription});
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.PayForProduct(tradeNO,producrId,productName,productPrice,productDescription);
			}
		}
		public void PayForCoin(string tradeNO,int coinnum,string productDescription){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("TestNdUniPayForCoin",new object[]{tradeNO,coinnum,productDescription});
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.PayForCoin(tradeNO,coinnum,productDescription);
			}
		}
		
		public void ShareImage(string image_path,string text){
			if(Application.platform == RuntimePlatform.Android){
				Debug.Log("未实现分享功能");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.ShareImage(image_path,text);
			}
		}
		
		public void UpdateClient(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("TestNdAppVersionUpdate");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.UpdateClient();
			}
		}

		public void EnterPlatform(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("NdEnterPlatform");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.EnterPlatform();
			}
		}
		public void EnterBBS(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("NdEnterBBS");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.EnterBBS();
			}
		}
		public void EnterUserFeedback(){
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("NdUserFeedback");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.EnterUserFeedback();
			}
		}		
		
		public void EnterPrepay(){
			Android.Call("TestNdEnterVirtualShop");
		}
		public void EnterPayForCoin(){
			// Test purchase of 100 coins, using a trade number from ShangCheng.AliPayGetTradeNO.
			PayForCoin(ShangCheng.AliPayGetTradeNO(),100,"测试代币");
		}
		
		
		void GetUserInfo(string uin){
			Debug.Log("start to get 91 user info");
			if(Application.platform == RuntimePlatform.Android){
				Android.Call("TestGetUserInfo",new object[]{uin});
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer){
				Platform_91_iPhone.GetUserInfo(uin);
			}
		}
		void Platform_Message(string message){
			Debug.Log(message);
		}
		
		/// <summary>
		/// A successful login stores the uin and immediately asks the server whether it is bound to
		/// an account.
		/// </summary>
		void Platform_Login_Succees(string message){
			m_91uin = message;
			Debug.Log("91uin:" + message);
			Check91Uin(message);
		}
		
		/// <summary>
		/// The button retries through Relogin, which simply calls Login again.
		/// </summary>
		void Platform_Login_Fail(string message){
			HWNoticeWindowTool.ShowNotice("登陆失败",message,"确定",Relogin);
		}
		
		/// <summary>
		/// The info is handed to the Register scene through HWPassValue under the key "91info"
		/// before that scene loads.
		/// </summary>
		void Platform_UserInfo(string message){
			Debug.Log("91info:" + message);
			HWNoticeWindowTool.ShowNotice("userinfo",message,"ok",null);
			HWPassValue.SetKeyAndValue("91info",message);
			Application.LoadLevel("Register");
		}
		
		/// <summary>
		/// Both this handler and the enter-game failure continue into Login, so startup proceeds
		/// whether or not the update succeeded.
		/// </summary>
		void Platform_UpdateClient_Succeed(string message){
			Debug.Log(message);
			Login();
		}
		
		void Platform_UpdateClient_Fail_EnterGame(string message){
			Login();
		}

		/// <summary>
		/// The player chooses between retrying the update and going on to Login; the next handler
		/// offers retry or quit instead.
		/// </summary>
		void Platform_UpdateClient_Fail_ShowChoose(string message){
			HWNoticeWindowTool.ShowNoticeTwoButton("更新失败",message,"继续更新","进入游戏",UpdateClient,Login);
		}
		
		void Platform_UpdateClient_Fail_ExitGame(string message){
			HWNoticeWindowTool.ShowNoticeTwoButton("更新失败",message,"继续更新","退出游戏",UpdateClient,Application.Quit);
		}

		/// <summary>
		/// The only button on this notice quits the application.
		/// </summary>
		void Platform_UpdateClient_Ing(string message){
			HWNoticeWindowTool.ShowNotice("更新",message,"好",Application.Quit);
		}
		
		void Platform_DidFinishPay(string message){
			// The trade number comes from HWPassValue rather than from the message, so the
			// purchase code must have stored it under "alipayTradeNO".
			m_trade_no = (string)HWPassValue.GetValueWithKey("alipayTradeNO",false);
			
			// Only one wait message is opened per payment, and it closes by itself after 5
			// seconds. Polling starts whether or not a message was already open.
			if(m_wait_message == null){
				m_wait_message = HWNoticeWindowTool.ShowWaitMessage("商城消息",
					"服务器正在处理您的订单...\n您可以进行其他操作。\n\n[00ff00]小提示：由于少数订单处理会有一定的延时，如果您已购买了产品，且本次游戏未收到成功购买提示，下次登陆时可以在系统邮件里查看并确认。",
					".....");
				HWAnimationTools.DelayTimeToCall(gameObject,5.0f,EndWaitMessage);
			}
			
			StartCheckPayMessage();
		}
		
		/// <summary>
		/// Clearing the field after closing means a later success calls ShowPayOK directly instead
		/// of going through a closed message.
		/// </summary>
		void EndWaitMessage(){
			if(m_wait_message != null){
				m_wait_message(null);
				m_wait_message = null;
			}
		}
		
		void Platform_NeedReLogin(string message){
			HWNoticeWindowTool.ShowNotice("通知","您的帐号可能长时间未操作或在其他地方登陆，需要重新登陆才能继续游戏。","确定",ToStartPage);
		}
		
		void StartCheckPayMessage(){
			// Clearing the retry handle first lets a failed result from this check schedule the
			// next retry.
			m_pay_check = null;
			StartCoroutine("CheckPayMessage");
		}
		/// <summary>
		/// Passes no delegate, so the result is not seen by RequestDidFinish;
		/// NetDragTradeCheckFinish handles it.
		/// </summary>
		IEnumerator CheckPayMessage(){
			NetDragTradeCheckRequest request = NetDragTradeCheckRequest.Request(m_trade_no);
			return SelrirexClient.Instance.SendRequest(request,null);
		}
		
		IEnumerator CheckServer(){
			SelrirexClient shared = SelrirexClient.Instance;
			CheckRequest request = CheckRequest.Request();
			return shared.SendRequest(request,this);
		}
		
		void Check91Uin(string uin){
			StartCoroutine(Check91UinRequest(uin));
		}
		IEnumerator Check91UinRequest(string uin){
			// A null uin sends no request.
			if(uin == null)return null;
			return SelrirexClient.Instance.SendRequest(UserBindTestRequest.Request(uin),this);
		}
		
		/// <summary>
		/// Handles the bind check and the server check. A bound uin switches user and loads
		/// ConnectServer; an unbound one goes through New91User to user info and then the Register
		/// scene. Failed return codes are ignored here.
		/// </summary>
		public override void RequestDidFinish (SelrirexClient client, Request request, Response response)
		{
			base.RequestDidFinish (client, request, response);
			
			if(response is UserBindTestResponse){
				if(response.RetCode == RetCode.Success){
					var radio = (UserBindTestResponse)response;
					if(radio.IsBindToUser){
						radio.ChangeUser();
						Application.LoadLevel("ConnectServer");
					}else{
						New91User();
					}
				}
			}
			else if(response is CheckResponse){
				// Login starts only after the server check succeeds.
				if(response.RetCode == RetCode.Success){
					Login();
				}
			}
		}
		
		/// <summary>
		/// On a confirmed trade it posts GoldItemSetValues and shows the success notice, chaining
		/// it after the wait message if one is still open. On any other result it schedules one
		/// more check after the server's RequestInterval, unless a retry is already pending.
		/// Polling therefore repeats until the server confirms the trade.
		/// </summary>
		public void NetDragTradeCheckFinish(NetDragTradeCheckResponse response){
			if(response.RetCode == RetCode.Success && response.Status){
				HWNoticeCenter.SharedInstance.PostNotice("GoldItemSetValues",string.Empty);
				m_trade_no = null;
				if(m_wait_message == null){
					ShowPayOK();
				}else{
					m_wait_message(ShowPayOK);
					m_wait_message = null;
				}
			}else if(m_pay_check == null){
				float interval = response.RequestInterval;
				m_pay_check = HWAnimationTools.DelayTimeToCall(gameObject,interval,StartCheckPayMessage);
			}
		}
		
		void ShowPayOK(){
			HWNoticeWindowTool.ShowNotice("商城消息","您已成功购买仙石，详情请查看您的邮件。","好",ToMail);
		}
		
		void New91User(){
			GetUserInfo(m_91uin);
		}
		
		
		/// <summary>
		/// Acts only on resume. iPhone always shows the pause page, while Android first asks the
		/// SDK whether it should be shown.
		/// </summary>
		void OnApplicationPause(bool pause){
			if(!pause){
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					Platform_91_iPhone.ShowPause();
				}else if(Application.platform == RuntimePlatform.Android){
					bool result = Android.Call<bool>("NdShouldShowPause");
					if(result){
						Android.Call("NdShowPausePage");
					}
				}
			}
		}
		
		void ToStartPage(){
			Application.LoadLevel("Start");
		}
		
		void ToMail(){
			// With no main menu present, the success notice simply closes.
			if(MainMenu.Shared != null){
				MainMenu.Shared.ShowMails();
			}
		}
	}
}
