// A stand-in for the phone's Java side: the methods of the current activity
// (com.unity3d.player.UnityPlayer.currentActivity) that the game calls through AndroidJavaObject.Call,
// that is the 91 platform SDK (sign-in, user info, pay, pages), the Weibo SDK and Alipay. Sign-in and
// billing are not rebuilt: one 91 test account and one Weibo test account sign in, and every payment
// answers unpaid unless a test sets Paid. Answers go back as the real SDKs send them, by
// UnityPlayer.UnitySendMessage to the named game object, a frame or more later (PlayerLoop.Post).
using System;
using UnityEngine;

namespace AndroidSide
{
    public sealed class Phone : IAndroidJavaSide
    {
        // GameSystem.ReleasePlatform.Init names its object so; its handlers are Platform_*.
        const string Platform = "PlatformGameObject";

        readonly string uin, nick, weiboId, weiboNick;

        public Phone(string uin, string nick, string weiboId, string weiboNick)
        {
            this.uin = uin;
            this.nick = nick;
            this.weiboId = weiboId;
            this.weiboNick = weiboNick;
        }

        /// <summary>The 91 account's gender as its user info gives it: "Male", "Female" or other.</summary>
        public string Gender { get; set; } = "Male";

        /// <summary>The Weibo account's sex as its user info gives it: "m", "f" or other.</summary>
        public string WeiboSex { get; set; } = "m";

        /// <summary>The object that receives the Weibo answers (SinaWeiboReceiveID, SinaWeiboReceiveInfo):
        /// the one carrying SelriRexCamera, where WeiboRegister and WeiboBind sit.</summary>
        public string WeiboReceiver { get; set; } = "Camera";

        /// <summary>The object carrying ShangCheng, which receives the Alipay answers.</summary>
        public string ShopReceiver { get; set; } = "ShangCheng";

        /// <summary>False: every payment fails (cancelled). A test sets it true to have payments go through.</summary>
        public bool Paid { get; set; }

        /// <summary>The methods the game has called, in order.</summary>
        public readonly System.Collections.Generic.List<string> Called = new System.Collections.Generic.List<string>();

        public object Call(string methodName, object[] args)
        {
            Called.Add(methodName);
            Debug.Log("Phone: " + methodName);
            switch (methodName)
            {
                // 91 platform
                case "NdLogin":
                    Answer(Platform, "Platform_Login_Succees", uin);
                    break;
                case "TestGetUserInfo":
                    Answer(Platform, "Platform_UserInfo", uin + "&" + nick + "&" + Gender);
                    break;
                case "TestNdUniPayForProduct":
                case "TestNdUniPayForCoin":
                    if (Paid) Answer(Platform, "Platform_DidFinishPay", Arg(args, 0));
                    else Answer(Platform, "Platform_Message", "支付已取消");
                    break;
                case "TestNdAppVersionUpdate":
                    Answer(Platform, "Platform_UpdateClient_Succeed", "已是最新版本");
                    break;
                case "NdShouldShowPause":
                    return false;
                case "NdInitSDK":
                case "TestNDSetDebugMode":
                case "NdEnterPlatform":
                case "NdEnterBBS":
                case "NdUserFeedback":
                case "TestNdEnterVirtualShop":
                case "NdShowPausePage":
                case "NdShowExitPage":
                    break;

                // Weibo: Sina and Tencent answer through the same handlers
                case "sinaweiboLogIn":
                case "tcWeiboLogIn":
                    Answer(WeiboReceiver, "SinaWeiboReceiveID", weiboId);
                    break;
                case "sinaweiboUserInfo":
                case "tcWeiboUserInfo":
                    Answer(WeiboReceiver, "SinaWeiboReceiveInfo", weiboNick + "&" + WeiboSex);
                    break;
                case "sinaweiboCreatAttentionSomeBody":
                case "tcWeiboCreatAttention":
                case "sinaweiboPostImageAndText":
                case "tcWeiboPostImageAndText":
                    break;

                // Alipay: androidAlipay(tradeNo, subject, body, price "f2", notifyUrl)
                case "androidAlipay":
                    if (Paid)
                        Answer(ShopReceiver, "AlipayBuyResultSucceed",
                            "out_trade_no=\"" + Arg(args, 0) + "\"&subject=\"" + Arg(args, 1) + "\"&body=\"" + Arg(args, 2)
                            + "\"&total_fee=\"" + Arg(args, 3) + "\"&notify_url=\"" + Arg(args, 4) + "\"");
                    else Answer(ShopReceiver, "AlipayBuyResultFail", "支付已取消");
                    break;

                default:
                    throw new MissingMethodException("com.unity3d.player.UnityPlayer", methodName);
            }
            return null;
        }

        static string Arg(object[] args, int i)
        {
            return args != null && i < args.Length ? Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        }

        static void Answer(string objectName, string method, string message)
        {
            PlayerLoop.Post(() => UnityPlayer.UnitySendMessage(objectName, method, message));
        }
    }
}
