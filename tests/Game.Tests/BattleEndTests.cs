// The battle's end through the start's builder, its typed commands and the in-process server stand-in:
// the result screen after a won battle, the battle's save on the phone and its offer on the next start.
using System;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its player with NewPlayer or IntoBattle and drives the game with Do's text
    /// commands. It then reads the screen back through Commands.Show. The orb helpers below pick
    /// drags from the board's current layout, either to make a line of three or to make none.
    /// </summary>
    public class BattleEndTests : GameTest
    {

        /// <summary>Catches one reply of a request the test sends as the game's scripts do.</summary>
        sealed class Reply : IRequestDelegate
        {
            /// <summary>
            /// Stays null until RequestDidFinish runs, and Send polls it to know that the request
            /// has finished.
            /// </summary>
            public Response Response;

            /// <summary>
            /// Nothing is needed when the request starts; only the finished response matters here.
            /// </summary>
            public void RequestDidStart(SelrirexClient client, Request request)
            {
            }

            public void RequestDidFinish(SelrirexClient client, Request request, Response response)
            {
                Response = response;
            }
        }

        /// <summary>Each start of the game plays the same orbs.</summary>
        void Restart()
        {
            // The seed is set after StartAgain, so the fixed value is the one in force when the
            // new start draws its orbs.
            StartAgain();
            UnityEngine.Random.seed = 12;
        }

        void NewPlayer()
        {
            // Seeding before registration makes its random draws repeat from run to run. The
            // assert confirms that registration ended on the main menu, which every caller takes
            // as its starting point.
            UnityEngine.Random.seed = 12;
            RegisterNewPlayer();
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        /// <summary>
        /// The coroutine runs on MainMenu.Shared, so the main menu must be loaded. Frames are then
        /// ticked until the reply arrives, for at most 600 frames. If no reply comes, this returns
        /// null, the callers' casts give null too, and their next member access throws
        /// NullReferenceException.
        /// </summary>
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
            // First throws InvalidOperationException if every listed helper is already a friend. A
            // non-friend is needed so that the result screen later asks to befriend the helper.
            AidItem aid = user.AidTable.Items.Cast<AidItem>().First(a => !a.Friend);
            // The team keeps this helper, and WinFirstBattleAndReturn reads it back from
            // user.Team.AidItem.
            user.Team.SetAidMonster(aid.User.LeaderMonster, false, aid);
            // 101 is the sub-stage id that the tests later look for in the server's
            // ClearedSubstages.
            BattlePrepareResponse prepared = (BattlePrepareResponse)Send(BattlePrepareRequest.Request(user, 1, 101, aid.User.UserId, aid.User.LeaderMonster.MonsterId, false, aid.AidPoint));
            // These keys hold the names that the result screen and the battle menu show; the tests
            // assert the same strings there.
            HWPassValue.SetKeyAndValue("battle_stage_name", "~ 炎之森");
            HWPassValue.SetKeyAndValue("battle_substage_name", "森林入口 ~");
            // After this save, BattleDataSave.HasUnfinishedBattle reports a kept battle, but only
            // when the runtime flag allows saving. The next start then offers to resume it.
            BattleDataSave.SaveLocalBattleFiledBaseText(prepared.BaseText);
            return prepared;
        }

        /// <summary>The first battle won as the board reports it; the main menu then opens as after a battle.</summary>
        BattleFinishResponse WinFirstBattleAndReturn()
        {
            LoginUser user = LoginUser.Instance;
            // Only the battle's id is taken from the prepared battle; the board is never played.
            BattleField field = PrepareFirstBattle().BattleField;
            AidItem aid = user.Team.AidItem;
            // Reports a cleared battle to the server directly, with the same helper and the
            // current team, as if the board had been won.
            BattleFinishResponse finish = (BattleFinishResponse)Send(BattleFinishRequest.Request(user, field.BattleId, FinishResult.Clear, 101,
                aid.User.UserId, aid.User.LeaderMonster.MonsterId, new BattleTeam(user.Team), null));
            Assert.Equal(RetCode.Success, finish.RetCode);
            // The main menu reads the result from these globals when it is entered with
            // ExitFromBattle. They must therefore be set before the load below, or no result
            // screen appears.
            MainMenuGlobleValues.SharedInstance.BattleResult = finish.Result;
            MainMenuGlobleValues.SharedInstance.BattleResponse = finish;
            MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.ExitFromBattle;
            Do("load MainMenu", "wait 4");
            return finish;
        }

        /// <summary>
        /// Prefix for clicks on items inside the main menu, such as the first stage's sub-stage
        /// list.
        /// </summary>
        const string Menu = "UI Root/Camera/MainMenu";

        /// <summary>A player whose beginner guide is over signs in again and goes into the first
        /// sub-stage's battle the way the menus lead: stage, sub-stage, the first helper, 确定, 开始.</summary>
        void IntoBattle(RuntimeFlag runtimeFlag = RuntimeFlag.SaveBattleData | RuntimeFlag.SubmitBattleData)
        {
            NewPlayer();
            // Marking the guide finished before the restart makes the next start skip the beginner
            // guide's scripted screens. FirstBattleOfANewAccountRunsTheGuidesScriptedBoards keeps
            // those screens instead.
            HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
            Restart();
            Quiet(player.Server.Account);
            // Set before tapping start, so the game sees this flag for the whole battle. By
            // default it both keeps the battle on the phone and submits it, while
            // GivingUpIsReported... passes only SubmitBattleData.
            player.Server.RuntimeFlag = (int)runtimeFlag;
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 6", "click UIMenuTableItem(Clone)", "wait 2",
               "click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 3", "click UIAidItem(Clone)", "wait 2",
               "click selectButton", "wait 2", "click startBtn", "wait 5");
            Assert.Equal("BattlePlay", Application.loadedLevelName);
        }

        /// <summary>
        /// Reads the board as orb-type numbers indexed [row, col]. Comparing two such grids shows
        /// whether the layout changed, as the resume and guide tests do.
        /// </summary>
        static int[,] Orbs()
        {
            UISprite[][] balls = HWColorBallBoard.Shared.getBalls();
            int[,] g = new int[HWConstant.row, HWConstant.col];
            for (int r = 0; r < HWConstant.row; r++)
            {
                for (int c = 0; c < HWConstant.col; c++)
                {
                    g[r, c] = (int)balls[r][c].GetComponent<HWColorBall>().getBallType();
                }
            }
            return g;
        }

        /// <summary>The orbs the team attacks or heals with: its members' fire and water, and peach.</summary>
        static readonly int[] Useful = { (int)ElementProperty.Fire, (int)ElementProperty.Water, (int)ElementProperty.Peach };

        /// <summary>
        /// Looks at every cell for a run of three going right or going down, which finds every run,
        /// since each run has a leftmost or topmost cell. With wanted, runs of other types are
        /// ignored. For example, a row starting 2,2,2 counts only if 2 is in wanted or wanted is
        /// null.
        /// </summary>
        static bool Lines(int[,] g, int[] wanted = null)
        {
            for (int r = 0; r < HWConstant.row; r++)
            {
                for (int c = 0; c < HWConstant.col; c++)
                {
                    if (((c + 2 < HWConstant.col && g[r, c] == g[r, c + 1] && g[r, c] == g[r, c + 2])
                        || (r + 2 < HWConstant.row && g[r, c] == g[r + 1, c] && g[r, c] == g[r + 2, c]))
                        && (wanted == null || Array.IndexOf(wanted, g[r, c]) >= 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>A path of cells (from any orb, up to four steps) after which the board has a line
        /// of three, or (avoid) has none.</summary>
        static System.Collections.Generic.List<(int, int)> FindPath(int[,] g, bool avoid)
        {
            // Without avoid, a path that makes a useful line is tried first, and any line is the
            // fallback. With avoid, the filter is null, so a found path leaves no run of three of
            // any type at all.
            return (avoid ? null : FindPath(g, false, Useful)) ?? FindPath(g, avoid, null);
        }

        /// <summary>
        /// Tries each start cell in row-major order and returns the first path found. The same list
        /// is cleared and reused for each start, so the returned list is exactly the path built.
        /// The result is null when no start works.
        /// </summary>
        static System.Collections.Generic.List<(int, int)> FindPath(int[,] g, bool avoid, int[] wanted)
        {
            var path = new System.Collections.Generic.List<(int, int)>();
            for (int r = 0; r < HWConstant.row; r++)
            {
                for (int c = 0; c < HWConstant.col; c++)
                {
                    path.Clear();
                    path.Add((r, c));
                    if (Walk(g, path, 4, avoid, wanted))
                    {
                        return path;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A depth-first search that swaps the last cell's orb with a neighbour and recurses, using
        /// at most 4 moves, so a path has at most 5 cells. It succeeds once at least one swap has
        /// been made and the line test differs from avoid. Every swap is undone on the way back, on
        /// success as well, so g is unchanged when this returns and FindPath can search it again.
        /// </summary>
        static bool Walk(int[,] g, System.Collections.Generic.List<(int, int)> path, int left, bool avoid, int[] wanted)
        {
            if (path.Count > 1 && Lines(g, wanted) != avoid)
            {
                return true;
            }
            if (left == 0)
            {
                return false;
            }
            (int r, int c) = path[path.Count - 1];
            foreach ((int dr, int dc) in new[] { (0, 1), (1, 0), (0, -1), (-1, 0) })
            {
                int nr = r + dr, nc = c + dc;
                // Skips stepping straight back onto the previous cell, which would only undo the
                // last swap. Other cells may still be revisited.
                if (nr < 0 || nc < 0 || nr >= HWConstant.row || nc >= HWConstant.col || (path.Count > 1 && path[path.Count - 2] == (nr, nc)))
                {
                    continue;
                }
                (g[r, c], g[nr, nc]) = (g[nr, nc], g[r, c]);
                path.Add((nr, nc));
                if (Walk(g, path, left - 1, avoid, wanted))
                {
                    (g[r, c], g[nr, nc]) = (g[nr, nc], g[r, c]);
                    return true;
                }
                path.RemoveAt(path.Count - 1);
                (g[r, c], g[nr, nc]) = (g[nr, nc], g[r, c]);
            }
            return false;
        }

        /// <summary>
        /// The column sets x and the row sets y; for example, cell (2, 3) becomes "touch 372.5
        /// 262.5". InvariantCulture keeps a "." decimal point whatever the machine's culture.
        /// </summary>
        static string Cell((int r, int c) cell)
        {
            return "touch " + (105 * cell.c + 57.5f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " "
                + (105 * cell.r + 52.5f).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>One turn: an orb dragged along a path the board offers (a line of three, or with avoid none).</summary>
        static void Drag(bool avoid)
        {
            // When no path of up to four moves exists, one swap of the top-left orb with its right
            // neighbour is played, so the turn still happens.
            var path = FindPath(Orbs(), avoid) ?? new System.Collections.Generic.List<(int, int)> { (0, 0), (0, 1) };
            // Both press messages go to the orb of the first cell, and the touches in between
            // carry it along the rest of the path.
            GameObject orb = HWColorBallBoard.Shared.getBalls()[path[0].Item1][path[0].Item2].gameObject;
            Do(Cell(path[0]));
            orb.SendMessage("OnPress", true);
            foreach (var cell in path.Skip(1))
            {
                Do(Cell(cell), "wait 0.1");
            }
            orb.SendMessage("OnPress", false);
            // Gives the turn time to resolve before the next Orbs read or check of the screen.
            Do("wait 5");
        }

        [Fact]
        public void ResultScreenCountsTheRewardsRevealsTheCatchAndAsksTheHelperToBeAFriend()
        {
            NewPlayer();
            // With this starting experience, the win gives the two UpGradeRanks entries and the
            // rank 2 asserted below. Another value changes both.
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

            // Clicks whichever result window is found first, in the order detail, then list, then
            // summary. It stops when the helper's friend prompt appears or after 40 clicks.
            for (int i = 0; i < 40 && GameObject.Find("友军") == null; i++)
            {
                GameObject top = GameObject.Find("ShowMonsterDetail(Clone)") ?? GameObject.Find("ShowMonster(Clone)") ?? GameObject.Find("BattleResult(Clone)");
                Commands.Click(top, Console.Out);
                Do("wait 4");
            }
            // Dropped monsters must reach the phone's bag once they are revealed, one for each
            // entry in DropMonsters.
            Assert.Equal(bag + finish.DropMonsters.Length, LoginUser.Instance.Bag.Count);
            Assert.Contains("对方目前还不是你的好友", Commands.Show());
            Do("click 友军/m_OkEvent", "wait 2");
            // Accepting the prompt must put the helper into the server's friend list. This works
            // only because PrepareFirstBattle picked a helper who was not yet a friend.
            Assert.Contains(player.Server.Account.Friends, id => id == LoginUser.Instance.Team.AidItem.User.UserId);
            Assert.Contains("navLabel [UILabel] label=\"普通战场\"", Commands.Show());
        }
    

        [Fact]
        public void BattleKeptOnThePhoneIsOfferedOnTheNextStartAndGivingItUpDeletesIt()
        {
            NewPlayer();
            // Saving must already be on after NewPlayer's sign-in; otherwise PrepareFirstBattle
            // keeps nothing and no offer appears.
            Assert.True(Config.GlobalConfig.ShouldSaveBattleData);
            PrepareFirstBattle();
            Restart();
            Do("wait 3", "send UI Root/Camera/Start TapToStart");
            LevelsOnTheWay(400, "MainMenu");
            Do("wait 1");
            Assert.Contains("您还有未完成的战斗，是否继续？", Commands.Show());
            // The right button declines the offer, after which the kept battle must be gone and
            // the prompt must not come back.
            Do("click m_RightButton", "wait 1");
            Assert.False(BattleDataSave.HasUnfinishedBattle);
            Assert.DoesNotContain("您还有未完成的战斗", Commands.Show());
        }
    

        [Fact]
        public void KeptBattleNeedsTheServersFlagAndAnUntouchedMarkerFile()
        {
            NewPlayer();
            // With no flag set, preparing a battle keeps nothing on the phone.
            Config.GlobalConfig.RuntimeFlag = 0;
            PrepareFirstBattle();
            Assert.False(BattleDataSave.HasUnfinishedBattle);

            Config.GlobalConfig.RuntimeFlag = RuntimeFlag.SaveBattleData;
            PrepareFirstBattle();
            Assert.True(BattleDataSave.HasUnfinishedBattle);
            // A marker written to after its creation no longer vouches for the kept battle.
            string marker = System.IO.Path.Combine(data, "offlineFolder", "lorralix.dll");
            // Moving the write time one second past its recorded value is enough to make the check
            // fail, even though the battle data itself is unchanged.
            System.IO.File.SetLastWriteTime(marker, System.IO.File.GetLastWriteTime(marker).AddSeconds(1));
            Assert.False(BattleDataSave.HasUnfinishedBattle);
        }
    

        [Fact]
        public void LastMonsterDownWinsReportsTheBattleAndTheMainMenuShowsTheResult()
        {
            IntoBattle();
            // Plays at most 40 turns, stopping as soon as the victory label shows.
            for (int turn = 0; turn < 40 && !Commands.Show().Contains("战 斗 胜 利"); turn++)
            {
                if (Commands.Show().Contains("很遗憾，您战败了"))
                {
                    // A game whose dice go against the team: a gem buys the revive, and play goes on.
                    Do("click m_LeftButton", "wait 4");
                }
                Drag(false);
            }
            Do("wait 3");
            string screen = Commands.Show();
            Assert.Contains("resultLabel [UILabel] [TweenColor] label=\"战 斗 胜 利\"", screen);
            Assert.Contains("WinStarsPrefab(Clone) [WinStars]", screen);
            Assert.Contains("m_Title(Clone) [UILabel] label=\"悄悄地告诉你...\"", screen);
            // Reporting the win must mark sub-stage 101 cleared on the server and leave it with no
            // pending battle.
            Assert.Contains(101, player.Server.Account.ClearedSubstages);
            Assert.Null(player.Server.Account.Battle);
            Do("click m_LeftButton", "wait 4");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Contains("stage [UILabel] label=\"~ 炎之森\"", Commands.Show());
        }

        /// <summary>The team at 1 HP loses to enemies that only strike (each would pick one of its skills at random).</summary>
        static void LoseTheBattle()
        {
            // Clearing every monster's battle skills leaves the enemies only their plain strike,
            // so the outcome no longer depends on which skill is drawn.
            foreach (HWMonster m in UnityEngine.Object.FindObjectsOfType(typeof(HWMonster)).Cast<HWMonster>().Where(m => m.monster != null))
            {
                m.monster.BattleSkills.Clear();
            }
            HWColorBallBoard.BattleDirector.BattleTeam.RecoveryBattleHp(1);
            for (int turn = 0; turn < 12 && !Commands.Show().Contains("战 斗 失 败"); turn++)
            {
                // Drags that leave no line of three neither attack nor heal, so the enemies'
                // strikes at 1 HP end the battle within the twelve turns.
                Drag(true);
            }
        }

        [Fact]
        public void DefeatRevivesForAGemOrGivesUpAsLost()
        {
            IntoBattle();
            LoseTheBattle();
            Do("wait 6");
            Assert.Contains("消耗一个仙石可以继续战斗", Commands.Show());
            // The left button buys the revive; the server must take exactly one gold and the team
            // must come back at full HP.
            Do("click m_LeftButton", "wait 4");
            Assert.Equal(Rules.StartGold - 1, player.Server.Account.Gold);
            int max = HWColorBallBoard.BattleDirector.BattleTeam.MaxHp;
            Assert.Contains("bloodRateLabel [UILabel] label=\"" + max + "/" + max + "\"", Commands.Show());

            HWColorBallBoard.BattleDirector.BattleTeam.RecoveryBattleHp(1);
            // Loses again, this time looping until the defeat prompt itself shows, and then gives
            // up with the right button.
            for (int turn = 0; turn < 12 && !Commands.Show().Contains("很遗憾"); turn++)
            {
                Drag(true);
                Do("wait 2");
            }
            Do("click m_RightButton", "wait 4");
            Assert.Null(player.Server.Account.Battle);
            // Giving up must drop the server's battle without marking the sub-stage cleared.
            Assert.DoesNotContain(101, player.Server.Account.ClearedSubstages);
            Do("click m_LeftButton", "wait 3");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        [Fact]
        public void GivingUpIsReportedWhenTheServerTakesTheRecordButThePhoneKeepsNone()
        {
            // Only SubmitBattleData is set, so nothing is kept on the phone, yet giving up must
            // still reach the server.
            IntoBattle(RuntimeFlag.SubmitBattleData);
            LoseTheBattle();
            Do("wait 6", "click m_RightButton", "wait 4");
            Assert.Null(player.Server.Account.Battle);
        }

        [Fact]
        public void BattleMenuShowsTheStageOpensTheSettingsAndRetreats()
        {
            IntoBattle();
            Do("click menuLabel", "wait 1");
            string screen = Commands.Show();
            Assert.Contains("m_Stage [UILabel] label=\"~ 炎之森\"", screen);
            Assert.Contains("m_Fb [UILabel] label=\"森林入口 ~\"", screen);
            Do("click 设置", "wait 2");
            Assert.Contains("GameSetting(Clone)", Commands.Show());
            // MenuBack closes the settings, and 继续 then closes the battle menu itself, so neither
            // window is left open.
            Do("click MenuBack", "wait 2", "click 继续", "wait 2");
            Assert.DoesNotContain("GameSetting(Clone)", Commands.Show());
            Assert.DoesNotContain("BattleMenu(Clone)", Commands.Show());
            Do("click menuLabel", "wait 1", "click 撤退", "wait 2");
            Assert.Contains("走为上策", Commands.Show());
            Do("click m_LeftButton", "wait 4");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Contains("navLabel [UILabel] label=\"普通战场\"", Commands.Show());
        }

        [Fact]
        public void HomeButtonSavesTheBattleAndTheNextStartResumesIt()
        {
            IntoBattle();
            Drag(true);
            // RecoveryBattleHp sets the team's HP, as LoseTheBattle uses it for 1 HP. After one
            // more turn with no line, the HP can only have fallen from 500, which the assert below
            // checks.
            HWColorBallBoard.BattleDirector.BattleTeam.RecoveryBattleHp(500);
            Drag(true);
            // The state is read after the pause, so the values compared after the restart are the
            // ones in force when the game was sent away.
            Do("pause");
            int[,] orbs = Orbs();
            int stage = HWColorBallBoard.BattleDirector.currentStage;
            BattleTeam team = HWColorBallBoard.BattleDirector.BattleTeam;
            int hp = team.CurrentHp;
            Assert.True(hp <= 500);
            Restart();
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 6");
            Assert.Contains("您还有未完成的战斗，是否继续？", Commands.Show());
            Do("click m_LeftButton", "wait 5");
            Assert.Equal("BattlePlay", Application.loadedLevelName);
            // The resumed battle must come back with the same orbs, the same enemy stage and the
            // same HP.
            Assert.Equal(orbs, Orbs());
            Assert.Equal(stage, HWColorBallBoard.BattleDirector.currentStage);
            Assert.Equal(hp, HWColorBallBoard.BattleDirector.BattleTeam.CurrentHp);
        }
    

        /// <summary>Drags the orb of a cell along a row or column to another cell.</summary>
        static void DragOrb((int, int) from, (int, int) to)
        {
            GameObject orb = HWColorBallBoard.Shared.getBalls()[from.Item1][from.Item2].gameObject;
            Do(Cell(from));
            orb.SendMessage("OnPress", true);
            // from and to must share a row or a column, or the steps never land on to. For
            // example, (4, 0) to (4, 5) gives dr 0 and dc 1 and touches (4, 1) through (4, 5).
            int dr = Math.Sign(to.Item1 - from.Item1), dc = Math.Sign(to.Item2 - from.Item2);
            for ((int, int) c = from; c != to;)
            {
                c = (c.Item1 + dr, c.Item2 + dc);
                Do(Cell(c), "wait 0.1");
            }
            orb.SendMessage("OnPress", false);
            Do("wait 1");
        }

        /// <summary>A new account's guide: 开始, 好的, then the 战场 tab its arrow points at.</summary>
        static void GuideToTheBattleList()
        {
            Do("click HWShowNoticeWindowTwoButtonSmall(Clone)/m_LeftButton", "wait 1", "click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1",
               "click UI Root/Camera/MainMenu/bottomPanel/items0", "wait 1");
        }

        static void CloseNotices()
        {
            // Clicks the left button of each notice in turn while one is open, for at most 10
            // clicks.
            for (int i = 0; i < 10 && GameObject.Find("m_LeftButton") != null; i++)
            {
                Do("click m_LeftButton", "wait 1");
            }
        }

        [Fact]
        public void FirstBattleOfANewAccountRunsTheGuidesScriptedBoards()
        {
            NewPlayer();
            GuideToTheBattleList();
            Do("click UIMenuTableItem(Clone)", "wait 2", "click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 3",
               "click UIAidItem(Clone)", "wait 2", "click selectButton", "wait 2", "click startBtn", "wait 5");
            Assert.Equal(GuideStep.LearnFight_MoveBall_Money, HWBeginnerGuide.GetCurrentStep());
            Assert.Contains("欢迎来到战场", Commands.Show());
            CloseNotices();
            Assert.Equal(GuideStep.LearnFight_MoveBall_BasicAttack_1, HWBeginnerGuide.GetCurrentStep());
            Assert.Contains("UIShelter Prefab(Clone)", Commands.Show());
            int[,] layout = Orbs();

            // A drag off the guide's arrow is refused: a hint appears and the layout stays exactly
            // as it was.
            DragOrb((0, 0), (0, 1));
            Assert.Contains("请按照箭头指引进行操作和学习", Commands.Show());
            Assert.Equal(layout, Orbs());
            CloseNotices();

            // The drags the guide asks for move the game on through its steps, which the step
            // asserts follow.
            DragOrb((4, 0), (4, 5));
            Assert.Equal(GuideStep.LearnFight_MoveBall_BasicAttack_2, HWBeginnerGuide.GetCurrentStep());
            Do("wait 8");
            Assert.Contains("试试拨动宝珠形成3个以上同色来攻击它", Commands.Show());
            CloseNotices();
            DragOrb((2, 5), (2, 0));
            Assert.Equal(GuideStep.LearnKill_Begin, HWBeginnerGuide.GetCurrentStep());
            Do("wait 8");
            // After the scripted boards, the rest of the battle is played freely, for at most 30
            // turns, until the game leaves BattlePlay.
            for (int turn = 0; turn < 30 && Application.loadedLevelName == "BattlePlay"; turn++)
            {
                CloseNotices();
                Drag(false);
            }
            Do("wait 4");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Contains(101, player.Server.Account.ClearedSubstages);
        }
    

        [Fact]
        public void RefillDuringAGuideStepWithALayoutDrawsRandomOrbs()
        {
            NewPlayer();
            GuideToTheBattleList();
            Do("click UIMenuTableItem(Clone)", "wait 2", "click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 3",
               "click UIAidItem(Clone)", "wait 2", "click selectButton", "wait 2");
            // Setting this step just before start makes the battle open at a guide step that has a
            // scripted layout.
            HWBeginnerGuide.SetCurrentStep(GuideStep.LearnSkill_MoveBall_UseSkill);
            Do("click startBtn", "wait 5");
            CloseNotices();
            Drag(false);
            Do("wait 5");
            // After the drag's refill, every cell must hold an orb and touch must be enabled
            // again, or the next turn could not be played.
            Assert.True(HWColorBallBoard.Shared.getBalls().All(row => row.All(b => b != null)));
            Assert.True(HWColorBall.canTouch);
        }
    }
}
