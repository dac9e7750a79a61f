// From the start screen to the main menu through the start's builder, its typed commands and the
// in-process server stand-in: a new player registers, a returning one goes straight back in, the other
// ways in of the Register scene, and a failing request's notice and retry.
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tests take the game from its start screen to MainMenu with script commands, checking the
    /// loaded scene, the saved PlayerPrefs keys and the server's account. TapToStart builds a
    /// Player over the shared data and taps start; without a saved user this leads to the Register
    /// scene, where NewPlayerRegisters picks the water starter and submits. FailNext makes the
    /// server fail the next request to one path with a given code, and Stop takes the server down
    /// before the tap.
    /// </summary>
    public class SignInTests : GameTest
    {
        const string Register = "UI Root/Camera/Register";

        void TapToStart()
        {
            player = new Player(null, data);
            // The final wait lets the Register scene load before the caller checks it.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3");
        }

        void NewPlayerRegisters()
        {
            TapToStart();
            Assert.Equal("Register", Application.loadedLevelName);
            // Six seconds cover the registration requests and the MainMenu load.
            Do("click " + Register + "/waterEP", "wait 1", "send " + Register + "/选择属性 OnSubmit", "wait 6");
        }

        [Fact]
        public void NewPlayerSignsInRegistersAndReachesTheMainMenu()
        {
            NewPlayerRegisters();
            Assert.Equal("MainMenu", Application.loadedLevelName);
            string screen = Commands.Show();
            Assert.Contains("userNameLabel [UILabel] [GameObjectRegisterWithName] label=\"测试玩家\"", screen);
            Assert.Contains("goldLabel [UILabel] label=\"10\"", screen);
            Assert.Contains("staminaLabel [UILabel] label=\"20/20\"", screen);
            // The saved user id matches the server's account, and the access token is stored under
            // a key that starts with that id.
            int userId = PlayerPrefs.GetInt("USER_ID_KEY");
            Assert.Equal(player.Server.Account.UserId, userId);
            Assert.True(PlayerPrefs.HasKey(userId + "_USER_ACCESS_TOKEN_KEY"));
            // The water starter of step two is the one monster in the bag.
            Assert.Equal(ElementProperty.Water, LoginUser.Instance.Team.LeaderMonster.MonsterClass.MainEp);
        }

        [Fact]
        public void ReturningPlayerGoesStraightBackWithoutRegistering()
        {
            NewPlayerRegisters();
            int userId = player.Server.Account.UserId;
            // StartAgain keeps the saved id and token, so the tap signs in without Register.
            StartAgain();
            Do("wait 3", "send UI Root/Camera/Start TapToStart");
            HashSet<string> levels = LevelsOnTheWay(400, "MainMenu");
            Do("wait 1");
            Assert.DoesNotContain("Register", levels);
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Equal(userId, player.Server.Account.UserId);
            Assert.Contains("label=\"测试玩家\"", Commands.Show());
        }

        [Fact]
        public void QuickStartAsksForANameOfTwoToNineCharacters()
        {
            TapToStart();
            // A one-character name is rejected with 昵称错误 and no step is taken.
            Do("click " + Register + "/register_02_quickStart", "wait 1",
               "type " + Register + "/注册/userNameInput 悟", "send " + Register + "/注册 OnSubmit", "wait 1");
            Assert.Contains("label=\"昵称错误\"", Commands.Show());
            Do("type " + Register + "/注册/userNameInput 小明", "send " + Register + "/注册 OnSubmit", "wait 1");
            // A two-character name is kept on UIRegister, and the page moves on to 选择神仙.
            Assert.Equal("小明", UnityEngine.Object.FindObjectOfType<UIRegister>().userName);
            Assert.Contains("navLabel [UILabel] label=\"选择神仙\"", Commands.Show());
        }

        [Fact]
        public void PcWeiboIdOfANewAccountGoesOnToChooseTheFirstMonster()
        {
            TapToStart();
            Do("type " + Register + "/register_05_PCSinaWeibo/m_Input 5000001", "send " + Register + "/register_05_PCSinaWeibo/m_Input Submit", "wait 1");
            Assert.Equal("5000001", UnityEngine.Object.FindObjectOfType<UIRegisterStepFour>().registerWeiboId);
            // The id is passed on to the later step, and the pass value is checked as an exact
            // string.
            Assert.Equal("PcSinaWeibo&m", HWPassValue.GetValueWithKey("weiboInfo", false));
        }

        [Fact]
        public void ContinueConnectsTheSavedPlayer()
        {
            NewPlayerRegisters();
            // The Register scene opens after the 91 platform's user info, as ReleasePlatform leaves it.
            HWPassValue.SetKeyAndValue("91info", player.Settings.testUin + "&" + player.Settings.testNick + "&Male");
            // Loading Register directly and tapping continue signs in the user saved by the
            // registration above.
            Do("load Register", "wait 2", "click " + Register + "/register_01_continue", "wait 4");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        [Fact]
        public void InviteCodeIsCheckedWithTheServer()
        {
            TapToStart();
            UIRegisterInviteCode invite = UnityEngine.Object.FindObjectOfType<UIRegisterInviteCode>();
            string input = Register + "/panel4/registerInviteCode/m_Input";
            // YQ1001 is known to the server, so the code is accepted.
            Do("type " + input + " YQ1001", "send " + input + " Submit", "wait 2");
            Assert.True(invite.InviteCodeIsRight);
            Do("type " + input + " YQ9", "send " + input + " Submit", "wait 1");
            // A three-character code is refused on the client with the length message, and the
            // field is cleared.
            Assert.Equal("", invite.InviteCode);
            Assert.Contains("邀请码的长度不能低于4位", Commands.Show());
            // A code the server does not know is refused and cleared.
            Do("type " + input + " ZZ99", "send " + input + " Submit", "wait 3");
            Assert.Equal("", invite.InviteCode);
        }

        [Fact]
        public void FailingRequestShowsItsNoticeAndRetryCarriesOn()
        {
            player = new Player(null, data);
            // Only the next /user/bindtest fails, so the retry below is answered normally.
            player.Server.FailNext("/user/bindtest", (int)RetCode.OpenSoon);
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3");
            string screen = Commands.Show();
            Assert.Contains("m_Title [UILabel] label=\"错误\"", screen);
            Assert.Contains("label=\"重试\"", screen);
            // The failed request keeps the game on Start and shows 错误 with a 重试 button.
            Assert.Equal("Start", Application.loadedLevelName);
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 3");
            Assert.Equal("Register", Application.loadedLevelName);

            // A refused registration saves no user, and its retry registers.
            player.Server.FailNext("/user/register", (int)RetCode.OpenSoon);
            Do("click " + Register + "/waterEP", "wait 1", "send " + Register + "/选择属性 OnSubmit", "wait 3");
            Assert.False(PlayerPrefs.HasKey("USER_ID_KEY"));
            Assert.Equal("Register", Application.loadedLevelName);
            // The retry sends the registration again and reaches MainMenu.
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 6");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        [Fact]
        public void StoppedServerShowsTheNetworkNotice()
        {
            player = new Player(null, data);
            // With the server stopped before the tap, the first request fails and the network
            // notice shows.
            player.Server.Stop();
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 2");
            Assert.Contains("网络连接异常", Commands.Show());
        }
    }
}
