// The main menu's own shell through the start's builder, its typed commands and the in-process server
// stand-in: the six tabs, the page stack and the back key, the stage-type toggle, the login notice chain,
// the new day, the top bar and the beginner guide.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tests drive the main menu's shell after a sign-in, with script commands, and read the
    /// title straight from the nav label. ReturningPlayer registers, skips the guide and restarts
    /// with no gifts, so the login notices stop at the unread-mail notice; most tests close it with
    /// Notice first. Restart runs StartAgain with an optional change to the server's account, then
    /// taps start and waits for the menu. The day tests delete today's per-user PlayerPrefs key to
    /// make the client treat the login as a new day.
    /// </summary>
    public class MainMenuTests : GameTest
    {
        const string Menu = "UI Root/Camera/MainMenu";
        const string Notice = "HWShowNoticeWindow(Clone)/m_LeftButton";
        const string TwoButtons = "HWShowNoticeWindowTwoButtonSmall(Clone)";

        /// <summary>A player whose guide was skipped starts again; the same day's notices are done and the
        /// welcome gift was taken, so the unread mail's notice shows.</summary>
        void ReturningPlayer()
        {
            RegisterNewPlayer();
            // The right button and then the left one skip the guide, as
            // GuideLeadsTheFirstStepsAndSkippingEndsIt also shows through IsGuideEnd.
            Do("click " + TwoButtons + "/m_RightButton", "wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 1");
            // Clearing the gifts takes the gift notice out of the chain on the next login.
            Restart(account => account.Gifts.Clear());
        }

        /// <summary>Starts again with the same data; change is made to the server's account before the tap.</summary>
        void Restart(Action<GameServer.Account> change = null)
        {
            StartAgain(change);
            // The waits cover the start screen, then the login requests and the MainMenu load.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5");
        }

        static string Title()
        {
            // FindObjectOfType returns the first UIMenuNav it finds, so this relies on there being
            // only one in the scene.
            return UnityEngine.Object.FindObjectOfType<UIMenuNav>().navLabel.text;
        }

        [Fact]
        public void EachTabShowsItsRowsTitleTipAndBadges()
        {
            ReturningPlayer();
            Do("click " + Notice, "wait 1", "click " + Menu + "/bottomPanel/items5", "wait 1");
            string screen = Commands.Show();
            Assert.Equal("其他", Title());
            Assert.Contains("m_Title [UILabel] label=\"神仙图鉴\"", screen);
            Assert.Contains("Tips [UILabel] [MainMenuTips] label=\"进行系统个性化设定，查看神仙信息，提交建议等。\"", screen);
            UIBottomPanel bottom = UnityEngine.Object.FindObjectOfType<UIBottomPanel>();
            // Bottom items are counted from zero: item 4 carries the message count and item 1 the
            // bag's new count.
            Assert.Equal(LoginUser.Instance.MessageNum, bottom.items[4].badge.BadgeNum);
            Assert.Equal(LoginUser.Instance.Bag.NewNum, bottom.items[1].badge.BadgeNum);
            Do("click " + Menu + "/bottomPanel/items1", "wait 1");
            Assert.Equal("神仙", Title());
            Assert.Contains("label=\"编队\"", Commands.Show());
            // The shown tab again does nothing: the root menu stays where it is.
            MainMenu.Shared.mStack[0].transform.localPosition = new Vector3(0, 1, 0);
            Do("click " + Menu + "/bottomPanel/items1", "wait 1");
            Assert.Equal(new Vector3(0, 1, 0), MainMenu.Shared.mStack[0].transform.localPosition);
        }

        [Fact]
        public void BackButtonAndBackKeyPopAndTheRootAsksToQuit()
        {
            ReturningPlayer();
            Do("click " + Notice, "wait 1", "click " + Menu + "/bottomPanel/items5", "wait 1",
               "click " + Menu + "/其他/UIMenuTableItem(Clone)", "wait 1");
            Assert.Equal("公告", Title());
            // The stack holds the root page and 公告.
            Assert.Equal(2, MainMenu.Shared.mStack.Count);
            Do("click " + Menu + "/menuNav/backBtn", "wait 1");
            Assert.Equal("其他", Title());
            // The back key pops in the same way as the nav's back button.
            Do("click " + Menu + "/其他/UIMenuTableItem(Clone)", "wait 1", "back", "wait 1");
            Assert.Equal("其他", Title());
            Assert.Single(MainMenu.Shared.mStack);
            // At the root, back asks whether to quit instead of popping, and confirming calls
            // NdShowExitPage on the phone.
            Do("back", "wait 1");
            Assert.Contains("label=\"是否退出游戏?\"", Commands.Show());
            Do("click " + TwoButtons + "/m_LeftButton", "wait 1");
            Assert.Contains("NdShowExitPage", player.Phone.Called);
        }

        [Fact]
        public void StageTypeToggleCyclesThroughTheTypesThatHaveStages()
        {
            ReturningPlayer();
            Do("click " + Notice, "wait 1", "click " + Menu + "/bottomPanel/items0", "wait 1");
            Assert.Equal("普通战场", Title());
            // Each tap moves to the next type: 普通 to 活动, to 高级, and back to 普通.
            Do("click " + Menu + "/menuNav/menuActiveity", "wait 1");
            Assert.Equal("活动战场", Title());
            Assert.Contains("label=\"强化之日\"", Commands.Show());
            Do("click " + Menu + "/menuNav/menuActiveity", "wait 1");
            Assert.Equal("高级战场", Title());
            Assert.Contains("label=\"天宫试炼\"", Commands.Show());
            Do("click " + Menu + "/menuNav/menuActiveity", "wait 1");
            Assert.Equal("普通战场", Title());

            // With no activity stages the tap stays on the normal ones, and the button still answers.
            IList<Item> stages = LoginUser.Instance.StageTable.Items;
            // The activity stages are taken out of the client's own stage table only; the server
            // is not touched.
            Item[] activity = stages.Where(c => ((StageCatalog)c).Type == StageType.Activity).ToArray();
            foreach (Item c in activity)
            {
                stages.Remove(c);
            }
            Do("click " + Menu + "/menuNav/menuActiveity", "wait 1");
            Assert.Equal("普通战场", Title());
            // The removed stages are put back into the same list, so the next tap sees them again.
            foreach (Item c in activity)
            {
                stages.Add(c);
            }
            Do("click " + Menu + "/menuNav/menuActiveity", "wait 1");
            Assert.Equal("活动战场", Title());
        }

        [Fact]
        public void FirstMenuOfTheDayRunsTheNoticeChainAndTheSecondSkipsTheAnnouncement()
        {
            ReturningPlayer();
            // As on the next day: the server's last login was yesterday, today's key is not set, and a gift waits.
            PlayerPrefs.DeleteKey(player.Server.Account.UserId + "_LoadAffiche_" + DateTime.Now.ToString("yyyyMMdd"));
            Restart(account =>
            {
                // The server's last login is set to yesterday, and the added gift adds 好礼相送 at the
                // end of the chain.
                account.LoginDay = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
                account.Gifts.Add(new GameServer.Gift { GiftId = 1, FromUserId = 1001, Content = "小火送给你一份礼物。" });
            });
            // The notices must come in this order; each is closed before the next is checked.
            string[] titles = { "公告", "连续登陆奖励", "援助记录", "好礼相送" };
            foreach (string title in titles)
            {
                Assert.Contains("m_Title [UILabel] label=\"" + title + "\"", Commands.Show());
                Do("click " + Notice, "wait 1");
            }
            // The second login on the same day finds today's key already set, so the announcement
            // and the login reward are left out.
            Restart();
            string screen = Commands.Show();
            Assert.DoesNotContain("label=\"公告\"", screen);
            Assert.DoesNotContain("label=\"连续登陆奖励\"", screen);
            Assert.Contains("label=\"请求信息\"", screen);
        }

        [Fact]
        public void UnreadMailEndsTheChainAndWithoutItTheBattleListShows()
        {
            ReturningPlayer();
            // With the gifts cleared, the chain ends at the unread-mail notice, which shows the
            // server's unread count.
            Assert.Contains("你的邮箱中有" + player.Server.Account.UnreadCount + "条未阅读的消息，请查看。", Commands.Show());
            // With Quiet applied, no notice stays, and the login ends on the battle list.
            Restart(Quiet);
            Assert.Equal("普通战场", Title());
        }

        [Fact]
        public void ANewDayReconnectsThroughConnectServer()
        {
            ReturningPlayer();
            Do("click " + Notice, "wait 1");
            // Past midnight today's key is missing.
            PlayerPrefs.DeleteKey(player.Server.Account.UserId + "_LoadAffiche_" + DateTime.Now.ToString("yyyyMMdd"));
            // Changing tab checks today's key, and with the key gone the 新的一天 notice shows.
            Do("click " + Menu + "/bottomPanel/items1", "wait 1");
            Assert.Contains("label=\"新的一天\"", Commands.Show());
            Do("click " + Notice);
            // Within 20 steps the reconnect has loaded ConnectServer; the next call waits for
            // MainMenu.
            Assert.Contains("ConnectServer", LevelsOnTheWay(20));
            LevelsOnTheWay(600, "MainMenu");
            Do("wait 1");
            // The reconnect runs the day's chain again, starting with 公告.
            Assert.Contains("label=\"公告\"", Commands.Show());
        }

        [Fact]
        public void TopBarCountsStaminaBackAndShowsTheLevelBoardWhilePressed()
        {
            RegisterNewPlayer();
            // 15 of 20 leaves the bar short, so the recovery timer runs.
            Restart(account => account.Stamina = 15);
            string screen = Commands.Show();
            Assert.Contains("staminaLabel [UILabel] label=\"15/20\"", screen);
            // Just after login the timer shows a little under ten minutes left.
            Assert.Contains("staminaUpdateLabel [UILabel] label=\"剩余时间：9:5", screen);
            // Setting the update time 601 seconds back is just past the ten minutes the timer
            // counts, so one point comes back: 15 becomes 16.
            LoginUser.Instance.StaminaUpdateDateTime = DateTime.Now.AddSeconds(-601);
            Do("wait 2");
            Assert.Contains("staminaLabel [UILabel] label=\"16/20\"", Commands.Show());

            UITopMenu top = UnityEngine.Object.FindObjectOfType<UITopMenu>();
            // The level board is scaled to one while the top panel is held, and back to zero when
            // it is released.
            Do("touch 300 940", "press " + Menu + "/topPanel", "wait 1");
            // A new player is at level 1 with 0 experience and needs 50 more.
            Assert.Equal("当前等级:1\n当前总经验:0\n升级还需经验:50", top.boardLabel.text);
            Assert.Equal(Vector3.one, top.board.transform.localScale);
            Do("release", "wait 1");
            Assert.Equal(Vector3.zero, top.board.transform.localScale);
        }

        [Fact]
        public void GuideLeadsTheFirstStepsAndSkippingEndsIt()
        {
            RegisterNewPlayer();
            Assert.Contains("label=\"新手指引\"", Commands.Show());
            // The left button accepts the guide; the shelter and the arrow then cover the menu.
            Do("click " + TwoButtons + "/m_LeftButton", "wait 1", "click " + Notice, "wait 1");
            Assert.NotNull(GameObject.Find("UIShelter Prefab(Clone)"));
            Assert.NotNull(GameObject.Find("UIArrow Prefab(Clone)"));
            Do("click " + Menu + "/bottomPanel/items0", "wait 1");
            // Each guided tap moves the step on, from the battle tab to choosing a stage.
            Assert.Equal(GuideStep.LearnFight_Zhanchang, HWBeginnerGuide.GetCurrentStep());
            Do("click " + Menu + "/普通战场/UIMenuTableItem(Clone)", "wait 1");
            Assert.Equal(GuideStep.LearnFight_SelectStage, HWBeginnerGuide.GetCurrentStep());

            // The guide is reset so that the next login offers it again and it can be skipped.
            HWBeginnerGuide.ResetGuide();
            Restart();
            Do("click " + TwoButtons + "/m_RightButton", "wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 1");
            Assert.True(HWBeginnerGuide.IsGuideEnd());
            Assert.Equal("普通战场", Title());
            Restart();
            // Once the guide has ended, later logins draw no shelter.
            Assert.Null(GameObject.Find("UIShelter Prefab(Clone)"));
        }
    }
}
