// The main menu's pages under 其他 and 商城, through the start's builder, its typed commands and the
// in-process server stand-in: announcement, rename, settings, game guide, the account rows, stamina,
// the three expansions and the bag-full page.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tests drive the 其他 and 商城 pages with script commands through Do, read the drawn UI back
    /// as text through Screen, and then check both the client's LoginUser and the server's account.
    /// Each test begins with SignedIn, which registers, restarts, clears the guide's first dialogs
    /// and then opens a bottom tab by index: tab 5 leads to 其他 and tab 3 to 商城. Rows reads the root
    /// menu's private row list by reflection, so TapRow can run a row's handler even when no click
    /// path reaches that row. Several tests change only one side, client gold or server gold or bag
    /// size, to reach the refusal and full-bag branches.
    /// </summary>
    public class MainMenuPagesTests : GameTest
    {
        /// <summary>
        /// Every page, row and button path in the scripts hangs from this root.
        /// </summary>
        const string Menu = "UI Root/Camera/MainMenu";

        /// <summary>A registered player signs in again and opens a tab (after the battle tab, the guide's first step).</summary>
        void SignedIn(int tab, Action<GameServer.Account> change = null)
        {
            // The player must be registered first, so that the restart below signs in without the
            // Register scene.
            RegisterNewPlayer();
            // The change is made to the server's account before the restart, so the next login
            // reads it (stamina, bag size, bind type).
            StartAgain(change);
            // The beginner guide goes on (开始, 好的), so the login notices wait.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5", "click " + TwoButtons + "/m_LeftButton", "wait 1",
               "click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1", "click " + Menu + "/bottomPanel/items0", "wait 1");
            // Tab 0 was already opened by the guide step above, so only other tabs need a second
            // click; the bag-full tests pass 0 to leave the bag-full page on top.
            if (tab > 0)
            {
                Do("click " + Menu + "/bottomPanel/items" + tab, "wait 2");
            }
        }

        /// <summary>The rows the root menu lists now (UIRootMenu keeps them all; only the visible ones are drawn).</summary>
        static IList<MenuTableItem> Rows()
        {
            UIRootMenu menu = MainMenu.Shared.rootMenu;
            // The field name and the cast must match UIRootMenu; if the field is missing, GetField
            // returns null and GetValue throws a NullReferenceException, which fails every test
            // that uses Rows.
            return (IList<MenuTableItem>)typeof(UIRootMenu).GetField("m_MenuItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
        }

        /// <summary>What a tap on the row of that title runs.</summary>
        static void TapRow(string title)
        {
            // First throws when no row has that title, so a missing row fails the test; the
            // handler runs directly, with no click on a game object.
            Rows().First(r => r.Title == title).ClickEvent();
        }

        static string Screen()
        {
            // The screen is lines of object name, bracketed component names and label="...", and
            // the asserts match substrings of these lines.
            return Commands.Show();
        }

        [Fact]
        public void AnnouncementShowsTheLoginNewsAndItsButtonPopsBack()
        {
            SignedIn(5);
            // The first row under 其他 is 公告, as the row order checked further down shows.
            Do("click " + Menu + "/其他/UIMenuTableItem(Clone)", "wait 1");
            string screen = Screen();
            Assert.Contains("navLabel [UILabel] label=\"公告\"", screen);
            Assert.Contains("m_Content [UILabel] label=\"" + LoginUser.Instance.News + "\"", screen);
            // The notice's left button pops the 公告 page, so the title goes back to 其他.
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"其他\"", Screen());
        }

        [Fact]
        public void RenameTakesTwoToNineCharactersAndTheNextLoginKeepsTheName()
        {
            SignedIn(5);
            string page = Menu + "/MainPanel/修改昵称";
            TapRow("修改昵称");
            Do("wait 1");
            Assert.Contains("userNameInput [UIInput] [UILabel] label=\"测试玩家\"", Screen());
            // Ten characters is one more than nine, so the 改名提示 notice shows and the server's name
            // stays as it was.
            Do("type " + page + "/userNameInput 一二三四五六七八九十", "click " + page + "/okButton", "wait 1");
            Assert.Contains("m_Title [UILabel] label=\"改名提示\"", Screen());
            Assert.Equal("测试玩家", player.Server.Account.UserName);

            // Three characters are accepted; the two-second wait covers the request, after which
            // the client, the server and the top bar all show the new name.
            Do("type " + page + "/userNameInput 小明明", "click " + page + "/okButton", "wait 2");
            Assert.Equal("小明明", LoginUser.Instance.UserName);
            Assert.Equal("小明明", player.Server.Account.UserName);
            Assert.Contains("userNameLabel [UILabel] [GameObjectRegisterWithName] label=\"小明明\"", Screen());

            // The same name again goes back to 其他 without a request.
            TapRow("修改昵称");
            // The input still holds the current name, so OK is pressed without typing.
            Do("wait 1", "click " + page + "/okButton", "wait 2");
            Assert.Contains("navLabel [UILabel] label=\"其他\"", Screen());
        }

        [Fact]
        public void SettingsAreKeptInPlayerPrefsAndARestartShowsThem()
        {
            SignedIn(5);
            string page = Menu + "/MainPanel/系统设置";
            TapRow("系统设置");
            // Music and sound are switched OFF and fast cast ON, then MenuBack leaves the page,
            // and the values below are read after it.
            Do("wait 1", "click " + page + "/backgroundMUsicOFF", "click " + page + "/soundEffectOFF",
               "click " + page + "/fastCastRateON", "click " + page + "/MenuBack", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"其他\"", Screen());
            // PlayerPrefs holds -2 for music switched off, and the sound volume drops to 0 at
            // once, not only after a restart.
            Assert.Equal(-2, PlayerPrefs.GetInt("BackGroundMusic"));
            Assert.Equal(0f, NGUITools.soundVolume);
            Assert.Equal(1, PlayerPrefs.GetInt("FastCastRate"));

            // A restart: a new process's settings, read again by the start screen.
            player.Dispose();
            // Clearing the login user and building a new GameSettingTool through its non-public
            // constructor makes the start screen read the settings from PlayerPrefs again, rather
            // than from the object still in memory.
            LoginUser.Instance = null;
            GameSettingTool.gameSettingTool = (GameSettingTool)Activator.CreateInstance(typeof(GameSettingTool), true);
            player = new Player(null, data);
            // The GameSetting message opens the settings page directly, without going through the
            // 其他 rows.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5", "send " + Menu + " GameSetting", "wait 1");
            GameSettingTool tool = GameSettingTool.SharedInstance;
            Assert.Equal(GameSettingValue.OFF, tool.BackgroundMusic);
            Assert.Equal(GameSettingValue.OFF, tool.SoundEffect);
            Assert.True(tool.IsFastCastRate);
            // The page's component paints its labels from the reloaded tool when it is enabled.
            GamSettingOnEnableVule shown = GameObject.Find(page).GetComponent<GamSettingOnEnableVule>();
            // The chosen button of each pair has the one colour, the other button the other.
            Assert.NotEqual(shown.backgroundMusicONLabel.color, shown.backgroundMUsicOFFLabel.color);
            Assert.Equal(shown.backgroundMUsicOFFLabel.color, shown.soundEffectOFFLabel.color);
            Assert.Equal(shown.backgroundMUsicOFFLabel.color, shown.fastCastRateON.color);
            // A fresh tool object is set again, so later tests do not start from this one's OFF
            // values.
            GameSettingTool.gameSettingTool = (GameSettingTool)Activator.CreateInstance(typeof(GameSettingTool), true);
        }

        [Fact]
        public void GameGuideListsATopicARowAndATapPushesItsText()
        {
            SignedIn(5);
            TapRow("游戏指南");
            // The third topic button opens the 玩家相关 list, which is filled from Txt/3玩家相关.
            Do("wait 1", "click " + Menu + "/MainPanel/游戏指南/m_ItemGameObject2", "wait 1");
            GameObject list = GameObject.Find(Menu + "/MainPanel/玩家相关");
            GameGuideDragPanelItem[] rows = list.GetComponentsInChildren<GameGuideDragPanelItem>();
            // There is one row per entry of the text file, and the first entry's title is 体力.
            Assert.Equal(GameGuidePanel.LoadTxt("Txt/3玩家相关").Length, rows.Length);
            Assert.Equal("体力", rows[0].m_Label.text);

            // The path finds the first cloned row, so the 体力 entry is opened.
            Do("click " + Menu + "/MainPanel/玩家相关/m_Panel/GameGuideDragPanelItemPrefab(Clone)", "wait 1");
            string screen = Screen();
            Assert.Contains("navLabel [UILabel] label=\"体力\"", screen);
            Assert.Contains("m_Content [UILabel] label=\"进入战场需要消耗体力", screen);
            // The entry page is named after its title, so its button's path goes through 体力.
            Do("click " + Menu + "/体力/m_LeftButton", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"玩家相关\"", Screen());
            // Popped, the list page destroys itself; the guide page stays for the next time.
            MainMenu.Shared.Pop();
            Do("wait 1");
            // Unity's overloaded == reports a destroyed object as null, so this comparison, and
            // not Assert.Null on the reference, proves the list page was destroyed.
            Assert.True(list == null);
            Assert.Contains("navLabel [UILabel] label=\"游戏指南\"", Screen());
        }

        [Fact]
        public void EveryGuideEntryHasATitleAndAText()
        {
            // Every guide text file must load and hold at least three entries.
            foreach (string path in new[] { "Txt/1基本规则", "Txt/2游戏技巧", "Txt/3玩家相关" })
            {
                string[] entries = GameGuidePanel.LoadTxt(path);
                Assert.True(entries.Length >= 3);
                foreach (string entry in entries)
                {
                    // An entry is a title and a text joined by exactly one '@'; a second '@' would
                    // give three parts and fail the test.
                    string[] parts = entry.Split('@');
                    Assert.Equal(2, parts.Length);
                    // The title must be one line, with no newline inside it.
                    Assert.False(string.IsNullOrWhiteSpace(parts[0]) || parts[0].Contains('\n'), entry);
                    Assert.False(string.IsNullOrWhiteSpace(parts[1]), entry);
                }
            }
        }

        /// <summary>
        /// On this small two-button notice, the left button confirms and the right button declines
        /// or goes back, as the tests use it.
        /// </summary>
        const string TwoButtons = "HWShowNoticeWindowTwoButtonSmall(Clone)";

        [Fact]
        public void StaminaRecoveryFillsTheBarForOneGem()
        {
            // StaminaTime is set to now, so no recovery tick raises the 5 before the first check.
            SignedIn(3, a => { a.Stamina = 5; a.StaminaTime = DateTime.Now; });
            Assert.Contains("staminaLabel [UILabel] label=\"5/20\"", Screen());
            // 商城's only row is the stamina recovery, and it asks for confirmation first.
            Do("click " + Menu + "/商城/UIMenuTableItem(Clone)", "wait 1");
            Assert.Contains("m_LeftButton [UILabel] [HWNoticeWindowEvent] [BoxCollider] [UIImageButton] label=\"确定\"", Screen());
            // Confirming fills the bar from 5 to 20 and takes one gem: 10 becomes 9.
            Do("click " + TwoButtons + "/m_LeftButton", "wait 2");
            string screen = Screen();
            Assert.Contains("staminaLabel [UILabel] label=\"20/20\"", screen);
            Assert.Contains("goldLabel [UILabel] label=\"9\"", screen);
            Assert.Contains("label=\"     [ff5500]恭喜!![-]体力已回复到最大值。\\n\"", screen);
            // The server's gold is checked too, so the charge was made by the server and not only
            // shown.
            Assert.Equal(9, player.Server.Account.Gold);
        }

        [Fact]
        public void StaminaRecoveryWithAFullBarOrNoGemsSendsNothing()
        {
            // A new account has a full bar and 10 gold, so the client refuses with 体力已满 and the
            // server's gold stays at 10.
            SignedIn(3);
            Do("click " + Menu + "/商城/UIMenuTableItem(Clone)", "wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 1");
            Assert.Contains("m_Title [UILabel] label=\"体力已满\"", Screen());
            Assert.Equal(10, player.Server.Account.Gold);
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"商城\"", Screen());

            // Only the client's values change: with 0 gold and a bar that isn't full, the shop
            // offer shows instead of a request.
            LoginUser.Instance.Gold = 0;
            LoginUser.Instance.CurrentStamina = 5;
            Do("click " + Menu + "/商城/UIMenuTableItem(Clone)", "wait 1");
            string screen = Screen();
            Assert.Contains("label=\"前往商城\"", screen);
            Assert.Contains("label=\"返回\"", screen);
            // The right button, 返回, closes the offer and stays on 商城.
            Do("click " + TwoButtons + "/m_RightButton", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"商城\"", Screen());
        }

        [Fact]
        public void ExpansionsSpendTheirGemsAndShowTheNewSizes()
        {
            SignedIn(3);
            TapRow("背包扩充");
            // After the bag expansion the size is 35, and the page goes back to 商城.
            Do("wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 2");
            Assert.Equal(35, LoginUser.Instance.Bag.Size);
            Assert.Contains("navLabel [UILabel] label=\"商城\"", Screen());
            TapRow("背包扩充");
            Do("wait 1");
            // The next tap's confirmation shows the new size; it is declined with the right
            // button.
            Assert.Contains("目前背包最大为[f90202]35。", Screen());
            Do("click " + TwoButtons + "/m_RightButton", "wait 1");

            TapRow("好友扩充");
            Do("wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 2");
            // Friends rise by 5, to 25.
            Assert.Contains("好友上限成功扩充[f90202]5[-]个,目前好友上限为[f90202]25。", Screen());
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1");

            TapRow("队伍扩充");
            Do("wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 2");
            // Teams rise to 2. The three expansions together take 4 gems: 10 becomes 6.
            Assert.Contains("扩充成功,您目前拥有了[f90202]2[-]套。", Screen());
            Assert.Contains("goldLabel [UILabel] label=\"6\"", Screen());
            GameServer.Account a = player.Server.Account;
            // Comparing tuples checks all four server values in one assert.
            Assert.Equal((6, 35, 25, 2), (a.Gold, a.BagSize, a.MaxFriends, a.Teams.Count));
        }

        [Fact]
        public void ExpansionsWithTooFewGemsOfferTheShopAndTheServerRefusesWhatItCantBePaid()
        {
            SignedIn(3);
            // Only the client's gold is zero, so each row stops at the shop offer on the client.
            LoginUser.Instance.Gold = 0;
            foreach (string row in new[] { "背包扩充", "好友扩充", "队伍扩充" })
            {
                TapRow(row);
                Do("wait 1");
                Assert.Contains("m_Title [UILabel] label=\"商城消息\"", Screen());
                Assert.Contains("label=\"前往商城\"", Screen());
                Do("click " + TwoButtons + "/m_RightButton", "wait 1");
                Assert.Contains("navLabel [UILabel] label=\"商城\"", Screen());
            }

            // The client thinks it can pay; the account can't: the refusal's message, and nothing changes.
            LoginUser.Instance.Gold = 10;
            // The client's gold of 10 passes its own check while the server holds only 1, so the
            // request goes out and the server refuses it.
            player.Server.Account.Gold = 1;
            TapRow("队伍扩充");
            Do("wait 1", "click " + TwoButtons + "/m_LeftButton", "wait 2");
            Assert.Contains("m_Content [UILabel] label=\"仙石不足。\"", Screen());
            // Neither side changes: the client keeps one team, and the server keeps 1 gold and one
            // team.
            Assert.Equal(1, LoginUser.Instance.Team.TeamCount);
            Assert.Equal((1, 1), (player.Server.Account.Gold, player.Server.Account.Teams.Count));
        }

        [Fact]
        public void BagOverItsSizeShowsTheBagFullPageWhoseExpandLetsTheBattlesOpen()
        {
            // The bag size is one below the held count, so exactly one monster is over, and the
            // page shows 1.
            SignedIn(0, a => a.BagSize = a.Monsters.Count - 1);
            int held = player.Server.Account.Monsters.Count;
            string screen = Screen();
            Assert.Contains("navLabel [UILabel] label=\"背包已满\"", screen);
            Assert.Contains("m_Label [UILabel] label=\"[f90202]1[-]个[79EA00]神仙[-]无法进入背包\"", screen);
            Do("click " + Menu + "/MainPanel/背包已满/BagBoxLager", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"背包扩充\"", Screen());
            Do("click " + TwoButtons + "/m_LeftButton", "wait 2");
            // The expansion adds 5: the size goes from held - 1 to held + 4, and the battle list
            // opens at once.
            Assert.Equal(held + 4, LoginUser.Instance.Bag.Size);
            Assert.Contains("navLabel [UILabel] label=\"普通战场\"", Screen());
        }

        [Fact]
        public void BagFullPageComesBackFromTheLotteryTabWhileTheBagStaysFull()
        {
            // A size of 0 keeps the bag full whatever the account holds.
            SignedIn(0, a => a.BagSize = 0);
            Do("click " + Menu + "/bottomPanel/items2", "wait 2");
            // Opening the bag-full page from the lottery tab leaves this pass value false.
            Assert.False(HWPassValue.GetBoolWithKey("bag_box_full_isFrom", false));
            // Declining the expansion leaves the bag full, so the bag-full page comes back.
            Do("click " + Menu + "/MainPanel/背包已满/BagBoxLager", "wait 1", "click " + TwoButtons + "/m_RightButton", "wait 2");
            Assert.Contains("navLabel [UILabel] label=\"背包已满\"", Screen());
            // No monster was dropped: the client's bag still counts every monster the server
            // holds.
            Assert.Equal(player.Server.Account.Monsters.Count, LoginUser.Instance.Bag.Count);
        }

        [Fact]
        public void WeiboBindOfAnUnboundAccountTurnsItsRowsIntoSwitchAccount()
        {
            // An unbound account gets the bind row and no 切换账号 row.
            SignedIn(5, a => a.BindType = (int)UserBindType.None);
            Assert.Contains("绑定新浪微博", Rows().Select(r => r.Title));
            Assert.DoesNotContain("切换账号", Rows().Select(r => r.Title));
            TapRow("绑定新浪微博");
            Do("wait 3");
            Assert.Contains("绑定微博成功", Screen());
            // The server stores the settings' Weibo id and the SinaWeibo bind type as a pair.
            Assert.Equal((player.Settings.weiboId, (int)UserBindType.SinaWeibo), (player.Server.Account.BindId, player.Server.Account.BindType));
            Assert.Contains("切换账号", Rows().Select(r => r.Title));
            // Once bound, the other Weibo bind row is gone as well.
            Assert.DoesNotContain("绑定腾讯微博", Rows().Select(r => r.Title));

            // 切换账号 opens Register with the continue mark; on the 91 channel without its sign-in, Register goes back to Start.
            TapRow("切换账号");
            // LevelsOnTheWay collects the scenes loaded until Start, so the pass through Register
            // shows in the set.
            HashSet<string> levels = LevelsOnTheWay(300, "Start");
            Assert.Contains("Register", levels);
            Assert.Equal("Start", Application.loadedLevelName);
            Assert.Equal("continueGame", HWPassValue.GetValueWithKey("continueGame", false));
        }

        [Fact]
        public void OtherRowsFollowTheChannelAndReloginSignsInAgain()
        {
            SignedIn(5);
            // The 91 channel: its community, forum and feedback pages; a 91 account gets no Weibo rows.
            string[] titles = Rows().Select(r => r.Title).ToArray();
            // The exact order of the rows is part of the check, so adding or moving a row fails
            // this test.
            Assert.Equal(new[] { "公告", "社区", "论坛", "投诉建议", "神仙图鉴", "游戏指南", "系统设置", "修改昵称", "重新登录", "制作人员", "版权/致谢" }, titles);
            // These three rows have no assertion; their handlers only have to run without
            // throwing.
            TapRow("社区");
            TapRow("论坛");
            TapRow("投诉建议");
            Do("wait 1");

            TapRow("制作人员");
            Do("wait 1");
            Assert.Contains("navLabel [UILabel] label=\"制作人员\"", Screen());
            Do("click " + Menu + "/制作人员/m_LeftButton", "wait 1");
            TapRow("版权/致谢");
            Do("wait 1");
            Assert.Contains("navLabel [UILabel] label=\"版权/致谢\"", Screen());
            // Its name holds a '/', so no path reaches its button: the top of the menu's stack does.
            GameObject notice = MainMenu.Shared.mStack.Last();
            // TextWriter.Null throws away the click's report.
            Commands.Click(notice.transform.Find("m_LeftButton").gameObject, System.IO.TextWriter.Null);
            Do("wait 1");
            Assert.Contains("navLabel [UILabel] label=\"其他\"", Screen());
            // No 分享送好礼 under 好友 on the 91 channel.
            Do("click " + Menu + "/bottomPanel/items4", "wait 2");
            Assert.Contains("我的好友", Rows().Select(r => r.Title));
            Assert.DoesNotContain("分享送好礼", Rows().Select(r => r.Title));
            // Back on tab 5, so that the 重新登录 row is there.
            Do("click " + Menu + "/bottomPanel/items5", "wait 2");

            TapRow("重新登录");
            Do("wait 1");
            Assert.Equal("Start", Application.loadedLevelName);
            Do("send UI Root/Camera/Start TapToStart");
            // Tapping start after the relogin goes through ConnectServer before MainMenu loads.
            HashSet<string> levels = LevelsOnTheWay(400, "MainMenu");
            Assert.Contains("ConnectServer", levels);
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }
    }
}
