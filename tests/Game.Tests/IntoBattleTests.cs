// Into battle from the main menu's 战场 tab through the start's builder, its typed commands and the
// in-process server stand-in: stage and sub-stage, helper, prefight, then the BattlePlay board: orbs,
// combos, attacks and heals, aim, hero skills, leader bonuses, the monsters' turn and the waves.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IntoBattleTests : GameTest
    {
        /// <summary>
        /// Root of every main-menu path the helpers and tests build, so a change to the menu
        /// hierarchy must be made here and in the object names that follow it.
        /// </summary>
        const string Menu = "UI Root/Camera/MainMenu";
        /// <summary>
        /// Root of the board paths; the drag and click commands name orbs, heroes and monsters
        /// under it by their clone names.
        /// </summary>
        const string Board = "UI Root/Camera/Board";

        /// <summary>A new player on the main menu, the beginner guide behind it.</summary>
        void SignedIn()
        {
            RegisterNewPlayer();
            // The guide's step is set straight to its end instead of being played through, before
            // any menu command is typed.
            HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
        }

        /// <summary>The same player comes back after the server's account was changed, so the client logs in with it.</summary>
        void ComesBack()
        {
            // The account is written out before StartAgain, so the edits a test made to
            // player.Server.Account since registration are on disk when the game starts again.
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "server-account.json"), System.Text.Json.JsonSerializer.Serialize(player.Server.Account));
            StartAgain();
            Do("wait 3", "send UI Root/Camera/Start TapToStart");
            // Blocks until the MainMenu level has loaded, within the given limit, so the menu
            // clicks that follow find their objects.
            LevelsOnTheWay(400, "MainMenu");
            Do("wait 1");
        }

        static void ToSubStages()
        {
            // Each click is followed by a wait so that the next screen is built before the next
            // click looks for it; ToHelpers, ToPrefight and IntoBattle each extend this chain by
            // one more step.
            Do("click " + Menu + "/bottomPanel/items0", "wait 2", "click " + Menu + "/普通战场/UIMenuTableItem(Clone)", "wait 2");
        }

        static void ToHelpers()
        {
            ToSubStages();
            Do("click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 2");
        }

        static void ToPrefight()
        {
            ToHelpers();
            Do("click " + Menu + "/aidPanel/UIAidItem(Clone)", "wait 2", "click " + Menu + "/烈焰狐/selectButton", "wait 2");
        }

        /// <summary>
        /// Runs the whole menu path and then starts the fight with a fixed seed, so that a given
        /// seed deals the same board each time.
        /// </summary>
        void IntoBattle(int seed = 11)
        {
            ToPrefight();
            // The seed is set after the menus and just before the start click, so the board is
            // dealt from it and not from earlier menu randomness.
            UnityEngine.Random.seed = seed;
            Do("click " + Menu + "/prefightPanel/startBtn");
            LevelsOnTheWay(600, "BattlePlay");
            // The first wave comes after "战斗 1 / N" has shown (3.6 s).
            Do("wait 4");
        }

        static HWColorBallBoard B
        {
            // Only meaningful once BattlePlay has loaded; the menu tests never touch it.
            get { return HWColorBallBoard.Shared; }
        }

        static HWColorBall Ball(int row, int col)
        {
            // The first index is the row and the second the column; row 0 is the bottom row that
            // PaintOneMatch fills.
            return B.getBalls()[row][col].GetComponent<HWColorBall>();
        }

        static HWMonster Monster(int i)
        {
            return ((UIPanel)B.monsters[i]).GetComponent<HWMonster>();
        }

        static HWHero[] Heroes()
        {
            // Empty team slots are null in heros and are dropped here, so Heroes()[0] is the first
            // filled slot and the count is the number of heroes on the board.
            return B.heros.Where(h => h != null).Select(h => h.GetComponent<HWHero>()).ToArray();
        }

        static string Label(GameObject under, string name)
        {
            // First throws if no label of that name is under the object, so a renamed label fails
            // the test here.
            return under.GetComponentsInChildren<UILabel>().First(l => l.name == name).text;
        }

        /// <summary>
        /// Laid out by Ground[(r + c) % 3], so each colour differs from its neighbours along both
        /// the row and the column: row 0 reads Lighting, Darkness, Wood, Lighting, Darkness, Wood,
        /// and row 1 starts with Darkness.
        /// </summary>
        static readonly ElementProperty[] Ground = { ElementProperty.Lighting, ElementProperty.Darkness, ElementProperty.Wood };

        /// <summary>Repaints the board so that dragging the first orb (0,0) up one cell lines up three of
        /// <paramref name="ep"/> on the bottom row, and nothing else lines up.</summary>
        static void PaintOneMatch(ElementProperty ep)
        {
            // After the ground, (0,0) holds Lighting and (1,0) holds ep; the drag swaps them,
            // putting ep at (0,0) next to the ep at (0,1) and (0,2), and Lighting at (1,0).
            PaintGround();
            Paint(1, 0, ep);
            Paint(0, 1, ep);
            Paint(0, 2, ep);
        }

        /// <summary>Three colours no hero has, so that no drag of one cell lines up three.</summary>
        static void PaintGround()
        {
            for (int r = 0; r < HWConstant.row; r++)
            {
                for (int c = 0; c < HWConstant.col; c++)
                {
                    Paint(r, c, Ground[(r + c) % 3]);
                }
            }
        }

        static void Paint(int r, int c, ElementProperty ep)
        {
            // Both the type, which the board matches on, and the sprite name, which is what is
            // shown, are set so that the two stay in step.
            Ball(r, c).setBallType(ep);
            // The sprite name is "ball_" followed by the element's number.
            B.getBalls()[r][c].spriteName = "ball_" + (int)ep;
        }

        /// <summary>A drag of the first orb (it stands at (0,0) at the start and again after the bottom row it lines
        /// up falls away) along cells (row, col), as typed: touch, press, touch ..., release.</summary>
        static void Drag(params (int, int)[] cells)
        {
            // The touch sets the pointer on the first cell before the press, and the short waits
            // give the board a frame to follow each move of the pointer.
            Do(Touch(cells[0]), "press " + Board + "/colorBall(Clone)", "wait 0.05");
            foreach ((int, int) cell in cells.Skip(1))
            {
                Do(Touch(cell), "wait 0.05");
            }
            // Only the release ends the move and lets the board clear lines, unless the move time
            // runs out first.
            Do("release");
        }

        static string Touch((int, int) cell)
        {
            // The column gives x and the row gives y; for example, cell (1,0) becomes "touch 57
            // 157" and cell (0,2) becomes "touch 267 52".
            return "touch " + (57 + 105 * cell.Item2) + " " + (52 + 105 * cell.Item1);
        }

        // ---- stage and sub-stage ----

        [Fact]
        public void StageRowListsItsSubStagesWithCostAndTurns()
        {
            SignedIn();
            ToSubStages();
            // The stage's own name in the navigation label shows that the sub-stage list is open.
            Assert.Contains("navLabel [UILabel] label=\"炎之森\"", Commands.Show());
            UIMenuTableItem row = GameObject.Find(Menu + "/炎之森/UIMenuTableItem(Clone)").GetComponent<UIMenuTableItem>();
            Assert.Equal("森林入口", row.m_Title.text);
            Assert.Equal("2", row.m_StaminaValue.text);
            Assert.Equal("2", row.m_RoundValue.text);
        }

        [Fact]
        public void SubStageAboveMaxStaminaRefusesAndAboveCurrentOffersRecovery()
        {
            SignedIn();
            ToSubStages();
            // The row's cost is 2, so 1 point of stamina is below the cost but within the maximum;
            // the recovery prompt shows and the helper panel does not open.
            LoginUser.Instance.CurrentStamina = 1;
            Do("click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 1");
            Assert.Contains("label=\"体力值不够，是否需要回复体力？\"", Commands.Show());
            Assert.Null(GameObject.Find(Menu + "/aidPanel"));

            // A sub-stage that costs more than the most stamina there can be.
            GameObject.Find(Menu + "/炎之森/UIMenuTableItem(Clone)").GetComponent<UIMenuTableItem>().Stage = new Substage("101|森林入口|0|1|1|2|30|1");
            Do("click " + Menu + "/炎之森/UIMenuTableItem(Clone)", "wait 1");
            Assert.Contains("label=\"体力值上限不够。\"", Commands.Show());
        }

        // ---- helper ----

        [Fact]
        public void HelperListShowsFriendsAndStrangersSortsAndLeadsThroughTheBriefToPrefight()
        {
            SignedIn();
            ToHelpers();
            UIAidItem[] rows = UnityEngine.Object.FindObjectsOfType(typeof(UIAidItem)).Cast<UIAidItem>().ToArray();
            // Every row is labelled either as a friend or with the other label, so the two counts
            // together equal the number of rows.
            Assert.Equal(player.Server.Account.Friends.Count, rows.Count(r => r.infoLabel.text == "好友"));
            Assert.Equal(rows.Length - player.Server.Account.Friends.Count, rows.Count(r => r.infoLabel.text == "修仙者"));
            Assert.Contains(rows, r => r.aidPointSprite.spriteName == "aidpoint_10");

            // The order is read before the sort button is pressed, and the test only checks that
            // it changed, not which order it changed to.
            MonsterOrder before = LoginUser.Instance.AidTable.MonsterOrder;
            Do("click " + Menu + "/SortButton(Clone)", "wait 0.5");
            Assert.NotEqual(before, LoginUser.Instance.AidTable.MonsterOrder);

            Do("click " + Menu + "/aidPanel/UIAidItem(Clone)", "wait 2");
            // The clicked row is held in MainMenu.aidItem, and the next screen is named after that
            // helper's leader class, so the path is built from it instead of being fixed as it is
            // in ToPrefight.
            string helper = MainMenu.aidItem.User.LeaderMonster.MonsterClass.ClassName;
            Assert.Contains("navLabel [UILabel] label=\"" + helper + "\"", Commands.Show());
            Do("click " + Menu + "/" + helper + "/selectButton", "wait 2");
            Assert.NotNull(GameObject.Find(Menu + "/prefightPanel"));
        }

        // ---- prefight ----

        [Fact]
        public void PrefightStartPreparesTheBattleSpendsStaminaAndLoadsTheBoard()
        {
            SignedIn();
            ToPrefight();
            string page = Commands.Show();
            Assert.Contains("leaderSkillLabel [UILabel] label=\"水之魂\"", page);
            Assert.Contains("aidLeaderSkillLabel [UILabel] label=\"火之魂\"", page);
            // The short wait checks the server right after the start, before the battle level
            // loads.
            Do("click " + Menu + "/prefightPanel/startBtn", "wait 0.05");
            // Worked: 20 points of stamina minus the sub-stage's cost of 2 leaves 18, which the
            // menu label also shows as 18/20.
            Assert.Equal(18, player.Server.Account.Stamina);
            Assert.Equal(101, player.Server.Account.Battle.SubstageId);
            Assert.Equal(1001, player.Server.Account.Battle.AidUserId);
            Assert.Contains("staminaLabel [UILabel] label=\"18/20\"", Commands.Show());
            Assert.Contains("BattlePlay", LevelsOnTheWay(600, "BattlePlay"));
        }

        [Fact]
        public void SwipingToAnotherTeamSavesItWhenTheBattleStarts()
        {
            SignedIn();
            GameServer.Account account = player.Server.Account;
            // The second team holds only the first monster; the zeros are empty slots.
            account.Teams.Add(new[] { account.Monsters[0].MonsterId, 0, 0, 0, 0 });
            ComesBack();
            ToPrefight();
            // Dragging the team table from x 320 to 150 swipes it to the next team.
            Do("touch 320 480", "press " + Menu + "/prefightPanel/m_TableView/TeamPrefightParameter(Clone)",
               "touch 250 480", "wait 0.05", "touch 150 480", "wait 0.05", "release", "wait 1");
            Assert.Equal(1, LoginUser.Instance.Team.CurTeamIndex);
            Do("click " + Menu + "/prefightPanel/startBtn", "wait 1");
            // The server only learns the chosen team when the battle starts, so the check comes
            // after the start click.
            Assert.Equal(1, player.Server.Account.CurrentTeam);
        }

        // ---- the board starts ----

        [Fact]
        public void BoardStartsWithThirtyOrbsNoLineOfThreeHeroesMonstersAndTheFirstWave()
        {
            SignedIn();
            IntoBattle();
            UISprite[][] balls = B.getBalls();
            Assert.Equal(5, balls.Length);
            Assert.All(balls, row => Assert.Equal(6, row.Length));
            ElementProperty At(int r, int c) => balls[r][c].GetComponent<HWColorBall>().getBallType();
            for (int r = 0; r < HWConstant.row; r++)
            {
                for (int c = 0; c < HWConstant.col; c++)
                {
                    // The bounds guard limits the starting columns to 0 to 3 of 6, so c + 2 stays
                    // on the board; this line checks horizontal lines and the next checks vertical
                    // ones.
                    Assert.False(c < HWConstant.col - 2 && At(r, c) == At(r, c + 1) && At(r, c) == At(r, c + 2));
                    Assert.False(r < HWConstant.row - 2 && At(r, c) == At(r + 1, c) && At(r, c) == At(r + 2, c));
                }
            }
            // The starter and the helper.
            Assert.Equal(2, Heroes().Length);
            // Slot 5 of heros holds the helper, which is why the helper tests read it directly.
            Assert.Same(B.battleDirector.BattleTeam.Aider, B.heros[5].GetComponent<HWHero>().battleMonster);
            BattleTeam team = B.battleDirector.BattleTeam;
            // At the start the blood bar reads full as max/max.
            Assert.Equal(team.MaxHp + "/" + team.MaxHp, B.bloodPanel.GetComponent<HWBloodBar>().bloodRateLabel.text);
            Assert.Equal(HWColorBallBoard._battleField.Turns[0].BattleMonsters.Length, B.monsters.Count);
            Assert.Equal("2", Monster(0).roundNumLabel.text);
            Assert.Equal("战斗 1 / 2", B.battleInfoLabel.text);
        }

        // ---- drag ----

        [Fact]
        public void DraggedOrbSwapsAlongItsPathAndLinesOfThreeVanishCountedAsCombos()
        {
            SignedIn();
            IntoBattle();
            PaintOneMatch(ElementProperty.Water);
            // The dragged orb brings a second line of fire to the row above.
            Paint(0, 0, ElementProperty.Fire);
            Paint(1, 1, ElementProperty.Fire);
            Paint(1, 2, ElementProperty.Fire);
            UISprite first = B.getBalls()[0][0];
            // Worked: the Water orb from (1,0) lands at (0,0) and completes the bottom row, while
            // the Fire orb from (0,0) moves to (1,0) beside (1,1) and (1,2), which makes two lines
            // and therefore Combo 2.
            Drag((0, 0), (1, 0));
            // The dragged orb ends where the path ends, the one on the way moved back a cell.
            Assert.Same(first, B.getBalls()[1][0]);
            Assert.Equal(ElementProperty.Water, Ball(0, 0).getBallType());
            // References to the five orbs are taken before they vanish; after they are destroyed,
            // Unity's equality makes them compare equal to null.
            UISprite[] lines = { B.getBalls()[0][0], B.getBalls()[0][1], B.getBalls()[0][2], B.getBalls()[1][1], B.getBalls()[1][2] };
            Do("wait 1");
            Assert.Contains("label=\"Combo 2\"", Commands.Show());
            Do("wait 6");
            Assert.All(lines, s => Assert.True(s == null));
            // Every cell is filled again once the falling orbs have settled.
            Assert.All(B.getBalls(), row => Assert.All(row, s => Assert.True(s != null)));
        }

        [Fact]
        public void OrbsHeldPastTheMoveTimeAreLaidDown()
        {
            SignedIn();
            IntoBattle();
            PaintOneMatch(ElementProperty.Water);
            // There is no release: 4.1 s passes the 4 s move time while the orb is still held.
            Do(Touch((0, 0)), "press " + Board + "/colorBall(Clone)", "wait 0.05", Touch((1, 0)), "wait 4.1");
            // The move time (4 s) ran out: the orb is laid down and the turn goes on without a release.
            Assert.Equal(ElementProperty.Water, Ball(0, 0).getBallType());
            // The release after the turn has run leaves the pointer free; the damage check shows
            // the laid-down orbs still cleared a line.
            Do("wait 6", "release");
            Assert.True(Monster(0).monster.CurrentHp < Monster(0).monster.MaxHp);
        }

        // ---- attack and heal ----

        [Fact]
        public void HeroesOfAClearedColourAttackAndPeachesHeal()
        {
            SignedIn();
            IntoBattle();
            BattleMonster enemy = Monster(0).monster;
            PaintOneMatch(ElementProperty.Water);
            Drag((0, 0), (1, 0));
            Do("wait 8");
            Assert.True(enemy.CurrentHp < enemy.MaxHp);

            BattleTeam team = B.battleDirector.BattleTeam;
            // Halving the team's hp and resetting the bar gives the heal room to show; without the
            // reset the bar would not reflect the set hp.
            team.SetTeamHp(team.MaxHp / 2);
            B.ResetBloodBar();
            PaintOneMatch(ElementProperty.Peach);
            Drag((0, 0), (1, 0));
            Do("wait 8");
            Assert.True(team.CurrentHp > team.MaxHp / 2);
        }

        // ---- aim ----

        [Fact]
        public void TappedMonsterIsMarkedAndTakesTheNextAttacks()
        {
            SignedIn();
            IntoBattle();
            // The first wave falls at once; the last has two monsters.
            Monster(0).monster.CurrentHp = 1;
            PaintOneMatch(ElementProperty.Water);
            Drag((0, 0), (1, 0));
            Do("wait 12");
            Assert.Equal(2, B.monsters.Count);
            HWMonster left = Monster(0), right = Monster(1);
            // The click by name reaches the left monster, as the assertions show; a second click
            // on it takes the aim away again.
            Do("click " + Board + "/colorMonster(Clone)");
            Assert.True(left.isAim());
            Do("click " + Board + "/colorMonster(Clone)");
            Assert.False(left.isAim());
            // The right monster is sent OnClick directly, because a click by name would reach the
            // left one again.
            right.SendMessage("OnClick");
            Assert.True(right.isAim());

            PaintOneMatch(ElementProperty.Water);
            Drag((0, 0), (1, 0));
            Do("wait 8");
            // The left monster is untouched, so all of the attack went to the aimed one.
            Assert.Equal(left.monster.MaxHp, left.monster.CurrentHp);
            Assert.True(right.monster.CurrentHp < right.monster.MaxHp);
        }

        // ---- hero info and skills ----

        [Fact]
        public void PressedHeroShowsItsInfoAndAReadySkillIsCastAfterTheConfirm()
        {
            SignedIn();
            IntoBattle();
            HWHero hero = Heroes()[0];
            Do("press " + Board + "/colorHero(Clone)", "wait 0.5");
            Assert.Equal("水灵龟", B.heroInfo.GetComponent<HWHeroInfo>().name.text);
            // A hero takes the next tap a second after the last.
            Do("release", "wait 1.5");

            // A skill cooldown of 0 makes the skill ready, and switching fast cast off makes the
            // tap open the confirm window.
            hero.battleMonster.CurrentSkillCd = 0;
            GameSettingTool.SharedInstance.IsFastCastRate = false;
            BattleMonster enemy = Monster(0).monster;
            Do("press " + Board + "/colorHero(Clone)", "release", "wait 0.5");
            Assert.Contains("m_Title [UILabel] label=\"寒冰箭\"", Commands.Show());
            // The left button confirms the cast, and the 5 s wait lets the skill play out before
            // its damage is checked.
            Do("click HWShowNoticeWindowTwoButtonSmall(Clone)/m_LeftButton", "wait 5");
            Assert.True(enemy.CurrentHp < enemy.MaxHp);
            // After the cast the skill is no longer enabled, since its cooldown starts again.
            Assert.False(hero.battleMonster.IsSkillEnable);
        }

        [Fact]
        public void FastCastCastsOnReleaseAndASkillNotReadyIsRefused()
        {
            SignedIn();
            IntoBattle();
            HWHero hero = Heroes()[0];
            BattleMonster enemy = Monster(0).monster;
            // Without resetting the cooldown the skill is not ready: no window opens and no damage
            // is done.
            Do("press " + Board + "/colorHero(Clone)", "release", "wait 2");
            Assert.Null(GameObject.Find("HWShowNoticeWindowTwoButtonSmall(Clone)"));
            Assert.Equal(enemy.MaxHp, enemy.CurrentHp);

            GameSettingTool.SharedInstance.IsFastCastRate = true;
            hero.battleMonster.CurrentSkillCd = 0;
            // With fast cast on, the release alone casts the skill, and no confirm window appears.
            Do("press " + Board + "/colorHero(Clone)", "release", "wait 5");
            Assert.Null(GameObject.Find("HWShowNoticeWindowTwoButtonSmall(Clone)"));
            Assert.True(enemy.CurrentHp < enemy.MaxHp);
        }

        // ---- leader and helper bonuses ----

        [Fact]
        public void LeaderSkillsRaiseMaxHpAndMoveTimeAtTheStart()
        {
            SignedIn();
            GameServer.Account account = player.Server.Account;
            GameServer.OwnedMonster tortoiseShell = account.AddMonster(player.Server.Catalogue.Class(13), 1);
            GameServer.OwnedMonster bat = account.AddMonster(player.Server.Catalogue.Class(14), 1);
            // The new monster leads team 0 and the starter comes second; the bat alone forms team
            // 1.
            account.Teams[0] = new[] { tortoiseShell.MonsterId, account.Monsters[0].MonsterId, 0, 0, 0 };
            account.Teams.Add(new[] { bat.MonsterId, 0, 0, 0, 0 });
            ComesBack();
            IntoBattle();
            BattleTeam team = B.battleDirector.BattleTeam;
            // 玄武之甲: every member's hp, the helper's too, times 1.5.
            Assert.Equal(team.MemberList.Sum(m => m.TotalHp * 150 / 100), team.MaxHp);
            Assert.Equal(4000f, HWColorBall.moveTime);

            // The team is switched on the client and the main menu is reloaded, because IntoBattle
            // always starts from the menu.
            LoginUser.Instance.Team.CurTeamIndex = 1;
            Do("load MainMenu", "wait 2");
            IntoBattle();
            // 疾风之灵: one more second to move the orbs.
            Assert.Equal(5000f, HWColorBall.moveTime);
        }

        [Fact]
        public void HelpersLeaderSkillAddsItsExtraDamageAfterTheAttack()
        {
            SignedIn();
            IntoBattle();
            HWHero helper = B.heros[5].GetComponent<HWHero>();
            PaintOneMatch(ElementProperty.Fire);
            Drag((0, 0), (1, 0));
            // The wait of 1.5 s is long enough for the combo to be counted.
            Do("wait 1.5");
            // 火之魂 of the friend helper: its fire attack times 1.5 once the combo is counted.
            Assert.Equal(B.battleDirector.GetDpWithLeader(helper.monster.MonsterId, false), helper.currentPower);
            Assert.True(helper.currentPower > 0);
        }

        // ---- the monsters' turn ----

        [Fact]
        public void MonsterCountsDownAndAttacksTheTeamAtZero()
        {
            SignedIn();
            IntoBattle();
            BattleTeam team = B.battleDirector.BattleTeam;
            HWMonster monster = Monster(0);
            // Without its skills (the enemy picks one at random) it acts with a blow.
            monster.monster.BattleSkills.Clear();
            PaintGround();
            // On a ground-only board the drag lines nothing up; the turn passes without damage and
            // the countdown drops from 2 to 1.
            Drag((0, 0), (1, 0));
            Do("wait 5");
            Assert.Equal("1", monster.roundNumLabel.text);
            // The second empty move brings the countdown to zero, and the monster strikes.
            Drag((1, 0), (0, 0));
            Do("wait 8");
            Assert.True(team.CurrentHp < team.MaxHp);
            // After acting, the label shows the monster's countdown started again.
            Assert.Equal(monster.monster.CurrentCd.ToString(), monster.roundNumLabel.text);
        }

        // ---- waves ----

        [Fact]
        public void ClearedWaveDropsItsGourdAndTheLastWaveComes()
        {
            SignedIn();
            IntoBattle();
            // With every monster at 1 hp, the first attack clears the whole wave.
            foreach (UIPanel m in B.monsters)
            {
                m.GetComponent<HWMonster>().monster.CurrentHp = 1;
            }
            PaintOneMatch(ElementProperty.Water);
            Drag((0, 0), (1, 0));
            Do("wait 12");
            // currentStage counts from zero, so 1 is the second and last wave.
            Assert.Equal(1, B.battleDirector.currentStage);
            Assert.Equal("- 决战 -", B.battleInfoLabel.text);
            // The cleared wave's drop shows up as one gourd and 10 coins.
            Assert.Equal("1", B.gourdLabel.text);
            Assert.Equal("10", B.coinLabel.text);
            Assert.Equal(HWColorBallBoard._battleField.Turns[1].BattleMonsters.Length, B.monsters.Count);
        }
    }
}
