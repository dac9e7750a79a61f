// The rules the sign-in jobs rest on: the reply's return code, the catalogue upgrade, the encrypted
// form the server must read, the notices each failure shows, and the notice window and waiting tip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test inherits player, data and Do from GameTest, and Do runs a script of steps such as
    /// "wait 3" or "send &lt;path&gt; &lt;message&gt;" against the running game.
    /// </summary>
    public class RulesTests : GameTest
    {
        [Fact]
        public void ReplyReadsItsReturnCodeAndFallsBackToTheTechnicalMessage()
        {
            // Code 1 maps to RetCode.Success, and with no ret_ui_msg field RetUiMsg falls back to
            // ret_msg, so it reads "ok".
            Response ok = new Response(new Dictionary<string, object> { { "ret_code", 1L }, { "ret_msg", "ok" } }, null);
            Assert.Equal(RetCode.Success, ok.RetCode);
            Assert.Equal("ok", ok.RetUiMsg);
            // When ret_ui_msg is present it wins over ret_msg, code 1000 maps to
            // VersionIsLowerAndNeedUpdate, and upgrade_url comes through as UpgradeUrl.
            Response old = new Response(new Dictionary<string, object> { { "ret_code", 1000L }, { "ret_msg", "old" }, { "ret_ui_msg", "请更新" }, { "upgrade_url", "http://x" } }, null);
            Assert.Equal(RetCode.VersionIsLowerAndNeedUpdate, old.RetCode);
            Assert.Equal("请更新", old.RetUiMsg);
            Assert.Equal("http://x", old.UpgradeUrl);
            // A null field dictionary gives UnknowError instead of throwing.
            Assert.Equal(RetCode.UnknowError, new Response(null, null).RetCode);

            // A user_id together with an access_token makes the reply count as bound; the next
            // reply has neither and is not bound.
            UserBindTestResponse bound = new UserBindTestResponse(new Dictionary<string, object> { { "ret_code", 1L }, { "ret_msg", "ok" }, { "user_id", 7L }, { "access_token", "t" } }, null);
            Assert.True(bound.IsBindToUser);
            Assert.False(new UserBindTestResponse(new Dictionary<string, object> { { "ret_code", 1L }, { "ret_msg", "ok" } }, null).IsBindToUser);
        }

        [Fact]
        public void CatalogueUpgradeStoresEveryClassAndTheVersionOnlyWhenAllParse()
        {
            // Before any upgrade, the catalogue still asks for version 1.
            Assert.True(MonsterClass.NeedUpgrade(1));
            // The first row is a full record, but "2|broken" has too few '|' fields to parse.
            IList bad = new List<object> { "1|火灵狐|2|平衡|1|10|2|20|60|300|900|80|300|30|120|100|3|1|7|1|2|16,16|2|", "2|broken" };
            // One bad row makes the whole upgrade throw.
            Assert.ThrowsAny<Exception>(() => MonsterClass.UpgradeWithictionary(new Dictionary<string, object> { { "monster_class_version", 2L }, { "classes", bad } }));
            // Version 2 is still wanted after the failure, so a batch that only partly parses
            // leaves the stored version unchanged.
            Assert.True(MonsterClass.NeedUpgrade(2));

            IList good = new List<object> { "1|火灵狐|2|平衡|1|10|2|20|60|300|900|80|300|30|120|100|3|1|7|1|2|16,16|2|", "2|烈焰狐|8|攻击|1|15|3|40|120|500|1600|150|600|40|180|300|6|2|7|1|0|0|3|" };
            MonsterClass.UpgradeWithictionary(new Dictionary<string, object> { { "monster_class_version", 2L }, { "classes", good } });
            // Once every row parses, version 2 is stored: 2 no longer needs an upgrade, while 3
            // still does.
            Assert.False(MonsterClass.NeedUpgrade(2));
            Assert.True(MonsterClass.NeedUpgrade(3));
            Assert.Equal("烈焰狐", MonsterClass.GetMonsterClass(2).ClassName);
            Assert.Equal(ElementProperty.Fire, MonsterClass.GetMonsterClass(1).MainEp);
        }

        [Fact]
        public void FormEncryptedWithAnotherKeyIsRefused()
        {
            player = new Player(null, data);
            // The client now encrypts the sign-in form with a key the server does not use, so the
            // server cannot read it.
            Config.UserProfileK = "0123456789abcdef";
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3");
            Assert.Equal("Start", Application.loadedLevelName);
            // Sign-in is refused: the game stays on Start and the account never gets a user id.
            Assert.Equal(0, player.Server.Account.UserId);
        }

        [Fact]
        public void OldClientIsOfferedTheUpdate()
        {
            player = new Player(null, data);
            // FailNext makes the next call to that path reply with the given code instead of
            // succeeding.
            player.Server.FailNext("/checker/check", (int)RetCode.VersionIsLowerAndNeedUpdate);
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3");
            // The notice offers the update button, and the game does not leave Start.
            Assert.Contains("label=\"立即更新\"", Commands.Show());
            Assert.Equal("Start", Application.loadedLevelName);
        }

        [Fact]
        public void LostUserIsSentBackToRegister()
        {
            player = new Player(null, data);
            player.Server.FailNext("/user/bindtest", (int)RetCode.UserNotExists);
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3");
            // This is the single-button notice; its left button carries the confirm label.
            Assert.Contains("m_LeftButton [UILabel] [HWNoticeWindowEvent] [BoxCollider] [UIImageButton] label=\"确定\"", Commands.Show());
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton");
            // After that button is pressed, Register is among the levels loaded.
            Assert.Contains("Register", LevelsOnTheWay(60));
        }

        [Fact]
        public void NoticeWindowOpensAndItsButtonClosesItAndCallsBack()
        {
            // The scene is otherwise empty, so a camera carrying SelriRexCamera is added before
            // the window is requested.
            new GameObject("Camera", typeof(Camera), typeof(SelriRexCamera));
            // The left callback adds 1 and the right adds 10, so a total of exactly 10 means only
            // the right callback ran, and only once.
            int calls = 0;
            HWNoticeWindowTool.ShowNoticeTwoButton("标题", "内容", "左", "右", () => calls += 1, () => calls += 10);
            // Runs frames for half a second so the window can finish opening before the screen is
            // dumped.
            PlayerLoop.Run(0.5f);
            string screen = Commands.Show();
            Assert.Contains("label=\"内容\"", screen);
            Assert.Contains("label=\"右\"", screen);
            Do("click HWShowNoticeWindowTwoButtonSmall(Clone)/m_RightButton", "wait 1");
            Assert.Equal(10, calls);
            // Besides calling back, the button destroys the window's clone.
            Assert.Null(GameObject.Find("HWShowNoticeWindowTwoButtonSmall(Clone)"));
        }

        [Fact]
        public void GeneralTipManagerMessageAppearsAndGoes()
        {
            GeneralTipManager.Appear_Message("无网络连接...");
            PlayerLoop.Run(0.5f);
            Assert.Contains("label=\"无网络连接...\"", Commands.Show());
            // One second after Disappear, the tip's object has been destroyed.
            GeneralTipManager.Disappear();
            PlayerLoop.Run(1f);
            Assert.Null(GameObject.Find("GeneralTipManager"));

            // Asked for again while the last one shrinks away: a new one shows and stays.
            GeneralTipManager.Appear();
            PlayerLoop.Run(0.5f);
            GeneralTipManager.Disappear();
            // After 0.1 s the first tip is only part way through shrinking when the next request
            // arrives.
            PlayerLoop.Run(0.1f);
            GeneralTipManager.Appear_Message("无网络连接...");
            PlayerLoop.Run(1f);
            // A full second later the new tip is still showing, so finishing the old tip's exit
            // does not remove it.
            Assert.Contains("label=\"无网络连接...\"", Commands.Show());
        }
    }
}
