// The battle's end through the start's builder, its typed commands and the in-process server stand-in:
// the result screen after a won battle, the battle's save on the phone and its offer on the next start.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleEndTests : GameTest
    {
        const string Register = "UI Root/Camera/Register";

        /// <summary>Catches one reply of a request the test sends as the game's scripts do.</summary>
        sealed class Reply : IRequestDelegate
        {
            public Response Response;

            public void RequestDidStart(SelrirexClient client, Request request)
            {
            }

            public void RequestDidFinish(SelrirexClient client, Request request, Response response)
            {
                Response = response;
            }
        }

        void NewPlayer()
        {
            player = new Player(null, data);
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3",
               "click " + Register + "/waterEP", "wait 1", "send " + Register + "/选择属性 OnSubmit", "wait 6");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        static Response Send(Request request)
        {
            Reply reply = new Reply();
            MainMenu.Shared.StartCoroutine(SelrirexClient.Instance.SendRequest(request, reply));
            for (int i = 0; i < 600 && reply.Response == null; i++)
            {
                PlayerLoop.Frame();
            }
            return reply.Response;
        }

        /// <summary>A battle of the first sub-stage with a helper who is not a friend, prepared as the
        /// prefight page does it (and kept on the phone when the server's runtime_flag says so).</summary>
        static BattlePrepareResponse PrepareFirstBattle()
        {
            LoginUser user = LoginUser.Instance;
            AidItem aid = user.AidTable.Items.Cast<AidItem>().First(a => !a.Friend);
            user.Team.SetAidMonster(aid.User.LeaderMonster, false, aid);
            BattlePrepareResponse prepared = (BattlePrepareResponse)Send(BattlePrepareRequest.Request(user, 1, 101, aid.User.UserId, aid.User.LeaderMonster.MonsterId, false, aid.AidPoint));
            HWPassValue.SetKeyAndValue("battle_stage_name", "~ 炎之森");
            HWPassValue.SetKeyAndValue("battle_substage_name", "森林入口 ~");
            BattleDataSave.SaveLocalBattleFiledBaseText(prepared.BaseText);
            return prepared;
        }

        /// <summary>The first battle won as the board reports it; the main menu then opens as after a battle.</summary>
        BattleFinishResponse WinFirstBattleAndReturn()
        {
            LoginUser user = LoginUser.Instance;
            BattleField field = PrepareFirstBattle().BattleField;
            AidItem aid = user.Team.AidItem;
            BattleFinishResponse finish = (BattleFinishResponse)Send(BattleFinishRequest.Request(user, field.BattleId, FinishResult.Clear, 101,
                aid.User.UserId, aid.User.LeaderMonster.MonsterId, new BattleTeam(user.Team), null));
            Assert.Equal(RetCode.Success, finish.RetCode);
            MainMenuGlobleValues.SharedInstance.BattleResult = finish.Result;
            MainMenuGlobleValues.SharedInstance.BattleResponse = finish;
            MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.ExitFromBattle;
            Do("load MainMenu", "wait 4");
            return finish;
        }

        [Fact]
        public void ResultScreenCountsTheRewardsRevealsTheCatchAndAsksTheHelperToBeAFriend()
        {
            NewPlayer();
            player.Server.Account.TotalExp = 45;
            int bag = player.Server.Account.Monsters.Count;
            BattleFinishResponse finish = WinFirstBattleAndReturn();
            Assert.Equal(2, finish.UpGradeRanks.Length);
            string screen = Commands.Show();
            Assert.Contains("stage [UILabel] label=\"~ 炎之森\"", screen);
            Assert.Contains("goldValue [UILabel] label=\"" + finish.TotalDropCoin + "\"", screen);
            Assert.Contains("恭喜您等级提升", screen);
            Assert.Equal(2, LoginUser.Instance.Rank);
            Assert.Equal(player.Server.Account.Coin, LoginUser.Instance.Coin);

            for (int i = 0; i < 40 && GameObject.Find("友军") == null; i++)
            {
                GameObject top = GameObject.Find("ShowMonsterDetail(Clone)") ?? GameObject.Find("ShowMonster(Clone)") ?? GameObject.Find("BattleResult(Clone)");
                Commands.Click(top, Console.Out);
                Do("wait 4");
            }
            Assert.Equal(bag + finish.DropMonsters.Length, LoginUser.Instance.Bag.Count);
            Assert.Contains("对方目前还不是你的好友", Commands.Show());
            Do("click 友军/m_OkEvent", "wait 2");
            Assert.Contains(player.Server.Account.Friends, id => id == LoginUser.Instance.Team.AidItem.User.UserId);
            Assert.Contains("navLabel [UILabel] label=\"普通战场\"", Commands.Show());
        }
    

        [Fact]
        public void BattleKeptOnThePhoneIsOfferedOnTheNextStartAndGivingItUpDeletesIt()
        {
            NewPlayer();
            Assert.True(Config.GlobalConfig.ShouldSaveBattleData);
            PrepareFirstBattle();
            player.Dispose();
            LoginUser.Instance = null;

            player = new Player(null, data);
            Do("wait 3", "send UI Root/Camera/Start TapToStart");
            LevelsOnTheWay(400, "MainMenu");
            Do("wait 1");
            Assert.Contains("您还有未完成的战斗，是否继续？", Commands.Show());
            Do("click m_RightButton", "wait 1");
            Assert.False(BattleDataSave.HasUnfinishedBattle);
            Assert.DoesNotContain("您还有未完成的战斗", Commands.Show());
        }
    

        [Fact]
        public void KeptBattleNeedsTheServersFlagAndAnUntouchedMarkerFile()
        {
            NewPlayer();
            Config.GlobalConfig.RuntimeFlag = 0;
            PrepareFirstBattle();
            Assert.False(BattleDataSave.HasUnfinishedBattle);

            Config.GlobalConfig.RuntimeFlag = RuntimeFlag.SaveBattleData;
            PrepareFirstBattle();
            Assert.True(BattleDataSave.HasUnfinishedBattle);
            // A marker written to after its creation no longer vouches for the kept battle.
            string marker = System.IO.Path.Combine(data, "offlineFolder", "lorralix.dll");
            System.IO.File.SetLastWriteTime(marker, System.IO.File.GetLastWriteTime(marker).AddSeconds(1));
            Assert.False(BattleDataSave.HasUnfinishedBattle);
        }
    }
}
