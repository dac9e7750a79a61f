// The player's monsters through the start's builder, its typed commands and the in-process server
// stand-in: the bag and its sort, details, the new mark, favourite, sell, formation, enhance, super
// composite, reincarnate, the monster book and the reveal.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from ReturningPlayerAtShenxian and drives the menus with typed commands
    /// passed to Do. It then checks both the screen text from Commands.Show and the server's
    /// account, so both sides of each action are covered. All paths are built from the constants
    /// below, so renaming an object in the scene table or a prefab breaks them.
    /// </summary>
    public class MonsterTests : GameTest
    {
        const string Menu = "UI Root/Camera/MainMenu";
        const string Bag = Menu + "/背包";

        /// <summary>A registered player who has left the beginner guide, read the mail and taken the gift signs in again and
        /// opens the 神仙 tab; the new account holds several monsters.</summary>
        void ReturningPlayerAtShenxian(int coin = 0, System.Action<GameServer.Account> change = null)
        {
            // RegisterNewPlayer makes the account. Setting the guide step to GuideEnd before
            // StartAgain lets the second start skip the beginner guide.
            RegisterNewPlayer();
            HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
            // The lambda changes the server's account before the restart: Quiet first, then the
            // coin amount (0 keeps the account's own), then the caller's change. This is how tests
            // seed favourites or extra monsters.
            StartAgain(a =>
            {
                Quiet(a);
                if (coin > 0)
                {
                    a.Coin = coin;
                }
                if (change != null)
                {
                    change(a);
                }
            });
            // The tap to start is sent as a message, not clicked. The waits cover the start
            // screen, the login and the menu, and the last click opens the tab the summary names.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5", "click " + Menu + "/bottomPanel/items1", "wait 2");
        }

        static UISingleHead[] Heads()
        {
            // Collects every head cell of the bag's table, including cells without a monster (the
            // remove cell and the padding in the last row). Callers therefore index by cell
            // position and test HeadMonster for null.
            return GameObject.Find(Bag + "/m_TableView").GetComponentsInChildren<UISingleHead>();
        }

        static Monster HeadMonster(UISingleHead head)
        {
            // m_Monster is private, so it is read by reflection. If that field is renamed,
            // GetField gives null and the GetValue call throws a NullReferenceException.
            return (Monster)typeof(UISingleHead).GetField("m_Monster", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(head);
        }

        [Fact]
        public void BagShowsRowsOfFiveUpToTheBagSizeAndTheSortButtonCyclesTheOrder()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " ShowBag", "wait 2");
            string screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"背包\"", screen);
            // 11/30 is the fresh account's monster count over the bag size.
            Assert.Contains("m_ValueLabel [UILabel] label=\"11/30\"", screen);
            Assert.Contains("sortTypeLable [UILabel] label=\"属性\"", screen);
            UISingleHead[] heads = Heads();
            // Rows are always full: cells without a monster pad the last row out to five.
            Assert.Equal(0, heads.Length % 5);
            Assert.Equal(11, heads.Count(h => HeadMonster(h) != null));
            Assert.Contains(heads, h => h.m_Head.spriteName == "frame_0");

            // The sort button steps through these seven labels in this order. The seventh brings
            // it back to 属性, the order the bag opened in, and each click is checked against the
            // next label.
            string[] labels = { "攻击力", "HP", "回复力", "+值", "收藏", "最新", "属性" };
            foreach (string label in labels)
            {
                Do("click " + Menu + "/SortButton(Clone)", "wait 1");
                Assert.Contains("sortTypeLable [UILabel] label=\"" + label + "\"", Commands.Show());
                if (label == "攻击力")
                {
                    // Team members first, then the strongest attack first.
                    int[] attack = Heads().Select(HeadMonster).Where(m => m != null && !LoginUser.Instance.Team.IsUing(m.MonsterId)).Select(m => m.TotalDp).ToArray();
                    Assert.Equal(attack.OrderByDescending(x => x).ToArray(), attack);
                    // Cell 0 holds a team member here, so cell 1 is the first monster outside the
                    // team. Under the attack sort its bottom label shows that monster's attack.
                    Assert.Equal(attack[0].ToString(), Heads()[1].m_BottomString.text);
                }
            }
        }

        /// <summary>
        /// The row the path lookup finds first. Its cells m_SingleHead0 through m_SingleHead4 are
        /// taken to be Heads()[0] through Heads()[4], which every test here relies on.
        /// </summary>
        const string Row = Bag + "/m_TableView/UIHeadTableItem(Clone)";

        void OpenBag()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " ShowBag", "wait 2");
        }

        [Fact]
        public void LongPressOnAHeadShowsItsDetailsAndATapPopsThem()
        {
            OpenBag();
            Monster m = HeadMonster(Heads()[1]);
            // The long press is sent straight to the cell's OnLongPress, not clicked.
            Do("send " + Row + "/m_SingleHead1 OnLongPress", "wait 1");
            string screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"详情\"", screen);
            Assert.Contains("label=\"" + m.MonsterClass.ClassName + "\"", screen);
            Assert.Contains("hpLabel [UILabel] label=\"" + m.BaseHp + "\"", screen);
            Assert.Contains("castLabel [UILabel] label=\"耗统御：" + m.MonsterClass.Cost + "\"", screen);
            Assert.Contains("skillLabel [UILabel] label=\"技能：[AFE13C]" + m.MonsterClass.SkillClass.ClassName + "[-]\"", screen);
            // A click on the details page itself closes it and goes back to the bag.
            Do("click " + Menu + "/详情", "wait 1");
            screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"背包\"", screen);
            Assert.DoesNotContain("CharactersDetailsLabel", screen);
        }

        [Fact]
        public void TapOnANewMonsterClearsItsMarkOnTheServerAndTheBadgeCountsDown()
        {
            OpenBag();
            Monster m = HeadMonster(Heads()[2]);
            // The fresh account's monster in cell 2 still carries the new mark.
            Assert.True(m.Newer);
            // The badge starts at 11, the same as the account's monster count.
            Assert.Contains("numLabel [UILabel] label=\"11\"", Commands.Show());
            Do("click " + Row + "/m_SingleHead2", "wait 2");
            Assert.False(m.Newer);
            Assert.False(player.Server.Account.Monster(m.MonsterId).Newer);
            // The client's Monster object and the server's copy both lose the mark, and the badge
            // drops by one to 10.
            Assert.Contains("numLabel [UILabel] label=\"10\"", Commands.Show());
        }

        [Fact]
        public void TheBriefAddsAndRemovesAFavouriteAndTheHeadShowsTheStar()
        {
            OpenBag();
            Monster m = HeadMonster(Heads()[2]);
            // The brief panel is named after the monster's class, so its path is built from the
            // class name.
            string brief = Menu + "/" + m.MonsterClass.ClassName;
            Do("click " + Row + "/m_SingleHead2", "wait 2");
            // The title of the brief's button tells what a tap will do. It turns into 移除收藏 once
            // the monster is a favourite.
            Assert.Contains("titleLabel [UILabel] label=\"加入收藏\"", Commands.Show());
            Do("click " + brief + "/selectButton", "wait 2");
            Assert.True(player.Server.Account.Monster(m.MonsterId).Fav);
            Assert.Equal("favorite_star", Heads()[2].m_Fav.spriteName);

            Do("click " + Row + "/m_SingleHead2", "wait 2");
            Assert.Contains("titleLabel [UILabel] label=\"移除收藏\"", Commands.Show());
            Do("click " + brief + "/selectButton", "wait 2");
            Assert.False(player.Server.Account.Monster(m.MonsterId).Fav);
            // Removing the favourite hides the star by setting its alpha to 0; the sprite is not
            // swapped.
            Assert.Equal(0f, Heads()[2].m_Fav.alpha);
        }

        [Fact]
        public void SellPicksUpToTenOutsideTheTeamAndTheCoinsGoUpByWhatTheServerPays()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " Sell", "wait 2");
            UISingleHead[] heads = Heads();
            Monster leader = HeadMonster(heads[0]), first = HeadMonster(heads[1]), second = HeadMonster(heads[3]);
            // Cell 0 holds the team leader, which the sell page will not select.
            Do("click " + Row + "/m_SingleHead0", "click " + Row + "/m_SingleHead1", "click " + Row + "/m_SingleHead3", "wait 1");
            Assert.Equal(0, leader.ClickedIndex);
            // The leader's ClickedIndex stays 0 while the second monster picked gets 2, so
            // selection numbers count from 1 in the order of picking and skip refused cells.
            Assert.Equal(2, second.ClickedIndex);
            // The total shows only the two picked prices, so the leader added nothing.
            Assert.Contains("firstLabelValue [UILabel] label=\"" + (first.Price + second.Price) + "\"", Commands.Show());
            int coin = LoginUser.Instance.Coin;
            Do("click " + Menu + "/MultiControl(Clone)/confirmButton", "wait 2");
            Assert.Equal(coin + first.Price + second.Price, LoginUser.Instance.Coin);
            // The client's coins must equal the server's after the sale, not just be higher.
            Assert.Equal(player.Server.Account.Coin, LoginUser.Instance.Coin);
            Assert.Null(LoginUser.Instance.Bag.GetMonster(first.MonsterId));
            Assert.DoesNotContain(Heads(), h => HeadMonster(h) == first || HeadMonster(h) == second);
            // 9/30 is the 11 monsters less the two sold.
            Assert.Contains("monsterNumLabelValue [UILabel] label=\"9/30\"", Commands.Show());
        }

        const string Formation = Menu + "/编队/m_TableView/UIFormationItem(Clone)";

        [Fact]
        public void FormationChoosesAMemberFromTheBagResetsAndSavesTheTeamOnLeaving()
        {
            ReturningPlayerAtShenxian();
            Do("click " + Menu + "/神仙/UIMenuTableItem(Clone)", "wait 2");
            // 3/20 is the leadership the starting team already uses, over its limit.
            Assert.Contains("leaderShipLabel [UILabel] label=\"3/20\"", Commands.Show());
            // m_teamMembers1 is the second slot of the first team, which MonsterInTeam(0, 1) reads
            // below.
            Do("click " + Formation + "/m_teamMembers1", "wait 2");
            // The first cell removes the slot's member; the leader, already in the team, only shows details.
            Do("click " + Row + "/m_SingleHead1", "wait 1");
            Assert.Contains("navLabel [UILabel] label=\"详情\"", Commands.Show());
            Do("click " + Menu + "/详情", "wait 1");
            Monster chosen = HeadMonster(Heads()[2]);
            // Cell 2 holds a monster outside the team. The select button of its brief puts it in
            // the slot and goes back to the formation page.
            Do("click " + Row + "/m_SingleHead2", "wait 2", "click " + Menu + "/" + chosen.MonsterClass.ClassName + "/selectButton", "wait 2");
            string screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"编队\"", screen);
            // The leadership rises by the chosen class's cost, for example 3 + 4 = 7 for a cost of
            // 4.
            Assert.Contains("leaderShipLabel [UILabel] label=\"" + (3 + chosen.MonsterClass.Cost) + "/20\"", screen);
            Assert.Equal(chosen, LoginUser.Instance.Team.MonsterInTeam(0, 1));

            Do("click " + Menu + "/ResetButton(Clone)", "wait 1");
            // Reset clears the unsaved slot on the client, so the member is chosen again before
            // leaving.
            Assert.Null(LoginUser.Instance.Team.MonsterInTeam(0, 1));
            Do("click " + Formation + "/m_teamMembers1", "wait 2", "click " + Row + "/m_SingleHead2", "wait 2",
               "click " + Menu + "/" + chosen.MonsterClass.ClassName + "/selectButton", "wait 2");
            // Leaving the page through items0 is what sends the team to the server.
            Do("click " + Menu + "/bottomPanel/items0", "wait 2");
            Assert.Equal(chosen.MonsterId, player.Server.Account.Teams[0][1]);

            // A fresh start loads the team from the server, which shows the save outlasted the
            // session.
            StartAgain();
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5");
            Assert.Equal(chosen.MonsterId, LoginUser.Instance.Team.MonsterInTeam(0, 1).MonsterId);
        }

        const string Enhance = Menu + "/强化";

        [Fact]
        public void EnhanceFeedsMaterialsAndTheResultAnimationFollowsTheReply()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " Composite", "wait 2");
            Monster target = HeadMonster(Heads()[1]);
            // Pressing the composite button with no materials brings up a notice. The next line
            // closes it with its left button.
            Do("click " + Row + "/m_SingleHead1", "wait 2", "click " + Enhance + "/materialPanel/m_CompositeButton", "wait 1");
            Assert.Contains("label=\"您还没有选择任何材料。\"", Commands.Show());
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1");

            // One material through its slot (the bag opens with a remove cell first), then the multi add.
            Do("click " + Enhance + "/materialPanel/m_MaterialSprites0", "wait 2");
            // Read after the slot's bag has opened, because the cells now start with the remove
            // cell.
            Monster first = HeadMonster(Heads()[3]);
            Do("click " + Row + "/m_SingleHead3", "wait 2", "click " + Menu + "/" + first.MonsterClass.ClassName + "/selectButton", "wait 2");
            Do("click " + Enhance + "/materialPanel/m_AddMaterialButton", "wait 2");
            Monster second = HeadMonster(Heads()[4]);
            // The second material is picked in the multi add. The sort press then reorders the bag
            // before the third is read and picked from it.
            Do("click " + Row + "/m_SingleHead4", "click " + Menu + "/SortButton(Clone)", "wait 1");
            Monster third = HeadMonster(Heads()[2]);
            Do("click " + Row + "/m_SingleHead2", "wait 1");
            UICompositeMaterialPanel panel = MainMenu.Shared.compositePanel.materialPanel;
            // The cost is 100 coins per material times the target's rank, for example 3 * 100 * 2
            // = 600 at rank 2. Red marks a cost the account cannot pay; with two materials it is
            // no longer red.
            Assert.Equal(3 * 100 * target.Rank, panel.SpendCoin);
            Assert.Equal(Color.red, panel.m_CoinLabel.color);
            // A second click on cell 2 takes the third material back out. Confirm then places only
            // first and second, and the unused slots hold 0.
            Do("click " + Row + "/m_SingleHead2", "wait 1", "click " + Menu + "/MultiControl(Clone)/confirmButton", "wait 2");
            Assert.Equal(new[] { first.MonsterId, second.MonsterId, 0, 0, 0 }, panel.MaterialMonsterIds);
            // The shown experience must equal the client's own formula for the two materials.
            Assert.Equal(target.GetEnhanceEarnedExp(new[] { first, second }).ToString(), panel.m_EXPLabel.text);
            Assert.NotEqual(Color.red, panel.m_CoinLabel.color);

            // After the reply, the coins match the server and both materials are gone from the
            // bag.
            Do("click " + Enhance + "/materialPanel/m_CompositeButton", "wait 5");
            GameServer.OwnedMonster after = player.Server.Account.Monster(target.MonsterId);
            Assert.Equal(player.Server.Account.Coin, LoginUser.Instance.Coin);
            Assert.Null(LoginUser.Instance.Bag.GetMonster(first.MonsterId));
            Assert.Null(LoginUser.Instance.Bag.GetMonster(second.MonsterId));
            // The first rank step shows; a tap goes on to the next, the skip jumps to the end.
            Assert.Contains("rankLabel [UILabel] label=\"" + (after.Rank - 2) + "\"", Commands.Show());
            // A tap on the page moves the result on by one rank step.
            Do("click " + Enhance, "wait 3");
            Assert.Contains("rankLabel [UILabel] label=\"" + (after.Rank - 1) + "\"", Commands.Show());
            // The skip button jumps to the last step and removes itself.
            Do("click " + Enhance + "/OnceDoneButton(Clone)", "wait 3");
            Assert.DoesNotContain("OnceDoneButton", Commands.Show());
            // One more tap closes the result. The bag's monster then carries the server's rank and
            // total experience.
            Do("click " + Enhance, "wait 2");
            Monster now = LoginUser.Instance.Bag.GetMonster(target.MonsterId);
            Assert.Equal(after.Rank, now.Rank);
            Assert.Equal(after.TotalExp, now.TotalExp);
            Assert.Contains("navLabel [UILabel] label=\"强化\"", Commands.Show());
        }

        /// <summary>
        /// One press of the sort button. From 属性, six presses land on 最新: 攻击力, HP, 回复力, +值, 收藏, 最新.
        /// </summary>
        const string Sort = "click " + Menu + "/SortButton(Clone)";

        [Fact]
        public void EvolutionOfTheSuperCompositeRunsTheRevealAndTheBagHoldsTheEvolvedMonster()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " Composite", "wait 2");
            Monster target = HeadMonster(Heads()[2]);
            Do("click " + Row + "/m_SingleHead2", "wait 2", "click " + Enhance + "/materialPanel/m_AddMaterialButton", "wait 2");
            // Sorted newest first, the other two of its class lead the bag after the remove cell.
            Do(Sort, Sort, Sort, Sort, Sort, Sort, "wait 1", "click " + Row + "/m_SingleHead3", "click " + Row + "/m_SingleHead4",
               "click " + Menu + "/MultiControl(Clone)/confirmButton", "wait 2", "click " + Enhance + "/materialPanel/m_CompositeButton", "wait 2");
            // The expected class comes from the client's table for the materials on the page. It
            // is null if the picked cells were not this class's evolution materials.
            MonsterClass evolved = target.MonsterClass.GetEnhanceToMonsterClass(MainMenu.Shared.superComposite.MaterialsMonster);
            Assert.NotNull(evolved);
            Assert.Contains("navLabel [UILabel] label=\"超级强化\"", Commands.Show());
            // The wait covers the evolution and the reveal that follows it.
            Do("click " + Menu + "/超级强化/reincarnationBtn", "wait 6");
            Assert.Equal(evolved.ClassId, player.Server.Account.Monster(target.MonsterId).ClassId);
            Assert.Equal(evolved, LoginUser.Instance.Bag.GetMonster(target.MonsterId).MonsterClass);
            // No monster of the old class is left: the target changed class and the two materials
            // were used up.
            Assert.Equal(0, LoginUser.Instance.Bag.NumOfMonsterClass(target.MonsterClass.ClassId));
            Do("click " + Menu + "/MainPanel/ShowMonster(Clone)", "wait 1");
            Assert.Contains("ShowMonsterDetail(Clone) [ShowMonsterDetailTool]", Commands.Show());
            // Back from the reveal, the enhance page plays the evolved monster's rank steps.
            Do("click " + Menu + "/menuNav/backBtn", "wait 3");
            string screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"强化\"", screen);
            Assert.Contains("monsterPanel(Clone) [UIMonsterPanel]", screen);
            Assert.DoesNotContain("ShowMonsterDetail", screen);
        }

        const string Reincarnate = Menu + "/转生";

        /// <summary>The reincarnation bag sorted by attack: the team leader, then the top-rank 木灵鹿.</summary>
        void ReincarnationBag()
        {
            // The single sort press moves the bag from 属性 to 攻击力, the order the summary relies on.
            Do("send " + Menu + " Reincarnation", "wait 2", Sort, "wait 1");
        }

        [Fact]
        public void ReincarnateShowsBeforeAndAfterAndTheRevealShowsTheNewMonsterInTheBag()
        {
            // 20000 coins is enough for the rebirth cost, which the other tests in this group need
            // too.
            ReturningPlayerAtShenxian(20000);
            ReincarnationBag();
            Monster target = HeadMonster(Heads()[1]);
            Assert.Equal(MonsterRebornStatus.Able, target.RebornStatus);
            // A head that can be reborn is drawn white. One that cannot is dimmed to alpha 0.25,
            // and one short of materials to 0.6 in the refusal test.
            Assert.Equal(Color.white, Heads()[1].m_Head.color);
            UISingleHead unable = Heads().First(h => HeadMonster(h) != null && HeadMonster(h).RebornStatus == MonsterRebornStatus.Unable);
            Assert.Equal(0.25f, unable.m_Head.color.a, 2);

            Do("click " + Row + "/m_SingleHead1", "wait 2", "click " + Menu + "/" + target.MonsterClass.ClassName + "/selectButton", "wait 2");
            string screen = Commands.Show();
            Assert.Contains("coinneedLabel [UILabel] label=\"" + target.GetRebornSpendCoin() + "\"", screen);
            // 持有数：2 counts the bag's monsters of the class the rebirth needs.
            Assert.Contains("haveCount [UILabel] label=\"持有数：2\"", screen);
            MonsterClass reborn = target.MonsterClass.RebornMonsterClass;
            // The after panel previews the reborn class at its MinHp.
            Assert.Equal(reborn.MinHp.ToString(), MainMenu.Shared.reincarnationPanel.afterPanel.afterMonster.hpLabel.text);

            Do("click " + Reincarnate + "/startButton", "wait 6");
            Assert.Equal(reborn.ClassId, player.Server.Account.Monster(target.MonsterId).ClassId);
            // The coins fall by exactly the rebirth cost.
            Assert.Equal(20000 - target.GetRebornSpendCoin(), LoginUser.Instance.Coin);
            Assert.Equal(reborn, LoginUser.Instance.Bag.GetMonster(target.MonsterId).MonsterClass);
            // Class 16 is the material class, and both copies are used up.
            Assert.Equal(0, LoginUser.Instance.Bag.NumOfMonsterClass(16));
            Do("click " + Menu + "/MainPanel/ShowMonster(Clone)", "wait 1");
            Assert.Contains("label=\"" + reborn.ClassName + "\"", Commands.Show());
            // Back from the reveal: the reincarnation bag again.
            Do("click " + Menu + "/menuNav/backBtn", "wait 2");
            Assert.Contains("navLabel [UILabel] label=\"背包\"", Commands.Show());
            // The bag comes back with its Reincarnation type, not the plain bag.
            Assert.Equal(BagType.Reincarnation, MainMenu.Shared.uiBag.BagType);
        }

        [Fact]
        public void ReincarnateTakesAnotherMaterialOfTheClassWhereTheNextOneIsAFavourite()
        {
            // Three 转生之灵, the middle one a favourite: the second slot passes it for the third.
            ReturningPlayerAtShenxian(20000, a =>
            {
                // ElementAt(1) marks the second class-16 monster in the account's list. The one
                // added next gets an id one past the last and becomes the third.
                a.Monsters.Where(m => m.ClassId == 16).ElementAt(1).Fav = true;
                a.Monsters.Add(new GameServer.OwnedMonster { MonsterId = ++a.LastMonsterId, ClassId = 16, Rank = 1, SkillRank = 1 });
            });
            ReincarnationBag();
            Monster target = HeadMonster(Heads()[1]);
            Do("click " + Row + "/m_SingleHead1", "wait 2", "click " + Menu + "/" + target.MonsterClass.ClassName + "/selectButton", "wait 2",
               "click " + Reincarnate + "/startButton", "wait 6");
            // No notice about a favourite material appears.
            Assert.DoesNotContain("转身所需的材料已被您收藏", Commands.Show());
            Assert.Equal(target.MonsterClass.RebornMonsterClass.ClassId, player.Server.Account.Monster(target.MonsterId).ClassId);
            // Exactly one class-16 monster stays, and it is the favourite.
            Assert.True(player.Server.Account.Monsters.Single(m => m.ClassId == 16).Fav);
        }

        [Fact]
        public void ReincarnateASecondTargetOnThePageStillCountsTheMaterialsInTheBag()
        {
            ReturningPlayerAtShenxian(20000);
            ReincarnationBag();
            Monster first = HeadMonster(Heads()[0]), target = HeadMonster(Heads()[1]);
            // The first target is chosen, then the page is opened again with Reincarnation for a
            // different target. The material count must come from the bag again and not be kept
            // from the first choice.
            Do("click " + Row + "/m_SingleHead0", "wait 2", "click " + Menu + "/" + first.MonsterClass.ClassName + "/selectButton", "wait 2",
               "send " + Menu + " Reincarnation", "wait 2",
               "click " + Row + "/m_SingleHead1", "wait 2", "click " + Menu + "/" + target.MonsterClass.ClassName + "/selectButton", "wait 2",
               "click " + Reincarnate + "/startButton", "wait 6");
            Assert.DoesNotContain("对不起，您没有足够的素材进行转生。", Commands.Show());
            Assert.Equal(target.MonsterClass.RebornMonsterClass.ClassId, player.Server.Account.Monster(target.MonsterId).ClassId);
        }

        [Fact]
        public void ReincarnateRefusesBelowTheTopRankThenWithoutCoinThenWithoutMaterials()
        {
            ReturningPlayerAtShenxian();
            ReincarnationBag();
            Monster leader = HeadMonster(Heads()[0]), top = HeadMonster(Heads()[1]);
            // The leader is below the top rank, so it is refused before coins or materials are
            // checked.
            Do("click " + Row + "/m_SingleHead0", "wait 2", "click " + Menu + "/" + leader.MonsterClass.ClassName + "/selectButton", "wait 2",
               "click " + Reincarnate + "/startButton", "wait 1");
            Assert.Contains("label=\"对不起，您的神仙等级不够，请升到最高级再进行转生。\"", Commands.Show());
            // The notice is closed and the menu is left through items1 before the bag is opened
            // again.
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1", "click " + Menu + "/bottomPanel/items1", "wait 2");
            ReincarnationBag();
            Do("click " + Row + "/m_SingleHead1", "wait 2", "click " + Menu + "/" + top.MonsterClass.ClassName + "/selectButton", "wait 2");
            // The account's own coins are too few, so the cost label is red.
            Assert.Equal(Color.red, MainMenu.Shared.reincarnationPanel.coinneedLabel.color);
            Do("click " + Reincarnate + "/startButton", "wait 1");
            Assert.Contains("label=\"对不起，您的金币不足。\"", Commands.Show());

            // With coin enough (set on the client) and one material out of the bag, the materials are short.
            LoginUser.Instance.Coin = 20000;
            // One class-16 material is removed from the client's bag alone, leaving the server's
            // account as it was.
            Monster material = LoginUser.Instance.Bag.Items.Cast<Monster>().First(m => m.MonsterClass.ClassId == 16);
            LoginUser.Instance.Bag.RemoveMonsters(new[] { material.MonsterId });
            Do("click HWShowNoticeWindow(Clone)/m_LeftButton", "wait 1", "click " + Menu + "/bottomPanel/items1", "wait 2");
            ReincarnationBag();
            // The status falls to AbleButNotEnough and the head dims to alpha 0.6.
            Assert.Equal(MonsterRebornStatus.AbleButNotEnough, top.RebornStatus);
            Assert.Equal(0.6f, Heads()[1].m_Head.color.a, 2);
            Do("click " + Row + "/m_SingleHead1", "wait 2", "click " + Menu + "/" + top.MonsterClass.ClassName + "/selectButton", "wait 2",
               "click " + Reincarnate + "/startButton", "wait 1");
            Assert.Contains("label=\"对不起，您没有足够的素材进行转生。\"", Commands.Show());
            // The refusal leaves the server's class unchanged.
            Assert.Equal(top.MonsterClass.ClassId, player.Server.Account.Monster(top.MonsterId).ClassId);
        }

        [Fact]
        public void MonsterBookShowsOwnedSeenAndUnknownClassesAndATapShowsAndPopsTheCard()
        {
            ReturningPlayerAtShenxian();
            // items5 opens the tab, and the message opens the monster book page.
            Do("click " + Menu + "/bottomPanel/items5", "wait 2", "send " + Menu + " CharactersBookMark", "wait 2");
            CharactersSingleHead[] heads = GameObject.Find(Menu + "/神仙图鉴/m_TableView").GetComponentsInChildren<CharactersSingleHead>();
            Assert.Equal(0, heads.Length % 5);
            // Numbering starts at No.1 in cell 0, so cell n shows class n + 1.
            Assert.Equal("No.1", heads[0].m_Bottom.text);
            // Held (the water starter, class 5) full, another player's leader (class 6) seen and dimmed,
            // class 1 never met.
            Assert.Equal("head_5", heads[4].m_Head.spriteName);
            Assert.Equal(1f, heads[4].m_Head.alpha);
            Assert.Equal("head_6", heads[5].m_Head.spriteName);
            // A class seen but not held shows at alpha 0.486.
            Assert.Equal(0.486f, heads[5].m_Head.alpha, 3);
            Assert.Equal("head_unknow", heads[0].m_Head.spriteName);

            // Cell 0 is the class never met; after the tap the page must still be the book.
            Do("click " + Menu + "/神仙图鉴/m_TableView/CharactersTableItem(Clone)/m_SingleHead0", "wait 2");
            Assert.Contains("navLabel [UILabel] label=\"神仙图鉴\"", Commands.Show());
            // The seen class is clicked through its own object, with the command output thrown
            // away.
            Commands.Click(heads[5].gameObject, TextWriter.Null);
            Do("wait 2");
            string screen = Commands.Show();
            Assert.Contains("label=\"No.6\"", screen);
            Assert.Contains("cp [UILabel] label=\"" + MonsterClass.GetMonsterClass(6).Cost + "\"", screen);
            // The card is found by its registered name, and a click on it closes it.
            GameObject card = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("CharacterDetails");
            Commands.Click(card, TextWriter.Null);
            Do("wait 2");
            screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"神仙图鉴\"", screen);
            Assert.DoesNotContain("CharactersDetailsLabel", screen);
        }

        [Fact]
        public void TheRevealOpensTheGourdShowsTheMonsterAndItsCardAndGoesBackWhereItCameFrom()
        {
            ReturningPlayerAtShenxian();
            // The gourd sprite's name carries the rarity: gourd0003 for MonsterRare.Three.
            Monster m = LoginUser.Instance.Bag.Items.Cast<Monster>().First(x => x.MonsterClass.Rare == MonsterRare.Three);
            // Zhuanshen decides where the reveal goes back to, the reincarnation bag checked at
            // the end.
            MainMenuGlobleValues.SharedInstance.QiuXianType = QiuXianTpye.Zhuanshen;
            OpenGourd.OpenGourdWithMonster(m);
            Do("wait 0.1");
            OpenGourd gourd = Object.FindObjectOfType<OpenGourd>();
            Assert.Equal("gourd0003", gourd.m_Gourd.spriteName);
            // The bottom panel hides while the gourd plays, and the class counts as held at once.
            Assert.False(MainMenu.Shared.bottomPanel.gameObject.activeSelf);
            Assert.Equal(MonsterClassHaveStatus.Have, m.MonsterClass.HaveStatus);

            // After two seconds the gourd object is gone and ShowMonsterTool shows the monster.
            Do("wait 2");
            Assert.Null(Object.FindObjectOfType<OpenGourd>());
            ShowMonsterTool show = Object.FindObjectOfType<ShowMonsterTool>();
            Assert.Equal("rare/rare", show.m_RareSprite.spriteName);
            Do("click " + Menu + "/MainPanel/ShowMonster(Clone)", "wait 1");
            string screen = Commands.Show();
            Assert.Contains("ShowMonsterDetail(Clone) [ShowMonsterDetailTool]", screen);
            Assert.Contains("hpLabel [UILabel] label=\"" + m.BaseHp + "\"", screen);
            Assert.Contains("label=\"" + m.MonsterClass.ClassName + "\"", screen);

            // Going back closes both the card and the reveal, and the bottom panel shows again.
            Do("click " + Menu + "/menuNav/backBtn", "wait 2");
            screen = Commands.Show();
            Assert.DoesNotContain("ShowMonsterDetail", screen);
            Assert.DoesNotContain("CharactersDetailsLabel", screen);
            Assert.True(MainMenu.Shared.bottomPanel.gameObject.activeSelf);
            Assert.Contains("navLabel [UILabel] label=\"背包\"", screen);
            Assert.Equal(BagType.Reincarnation, MainMenu.Shared.uiBag.BagType);
        }

        [Fact]
        public void SellSkipsFavouritesAndAFailedSaleKeepsTheBagAndTheCoins()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " ShowBag", "wait 2");
            Monster fav = HeadMonster(Heads()[2]);
            // Cell 2 is made a favourite through its brief before the sell page opens.
            Do("click " + Row + "/m_SingleHead2", "wait 2", "click " + Menu + "/" + fav.MonsterClass.ClassName + "/selectButton", "wait 2");
            Do("click " + Menu + "/bottomPanel/items1", "wait 2", "send " + Menu + " Sell", "wait 2");
            Do("click " + Row + "/m_SingleHead2", "click " + Row + "/m_SingleHead3", "wait 1");
            // The favourite keeps 0, and the next cell becomes 1, so a favourite uses up no
            // selection number.
            Assert.Equal(0, fav.ClickedIndex);
            Assert.Equal(1, HeadMonster(Heads()[3]).ClickedIndex);

            int coin = LoginUser.Instance.Coin;
            // The coming /monster/sell call is set to be refused.
            player.Server.FailNext("/monster/sell", GameServer.Server.Refused);
            Do("click " + Menu + "/MultiControl(Clone)/confirmButton", "wait 2");
            // The client and the server both keep the coins and all 11 monsters.
            Assert.Equal(coin, LoginUser.Instance.Coin);
            Assert.Equal(11, LoginUser.Instance.Bag.Count);
            Assert.Equal(11, player.Server.Account.Monsters.Count);
        }

        [Fact]
        public void ATeamTheServerRefusesOpensTheFormationAgain()
        {
            ReturningPlayerAtShenxian();
            Do("click " + Menu + "/神仙/UIMenuTableItem(Clone)", "wait 2", "click " + Formation + "/m_teamMembers1", "wait 2");
            Monster chosen = HeadMonster(Heads()[2]);
            Do("click " + Row + "/m_SingleHead2", "wait 2", "click " + Menu + "/" + chosen.MonsterClass.ClassName + "/selectButton", "wait 2");
            // The coming /team/update call is set to be refused.
            player.Server.FailNext("/team/update", GameServer.Server.Refused);
            Do("click " + Menu + "/bottomPanel/items0", "wait 3");
            // The server's slot stays at 0, and the client goes back to the formation page instead
            // of the tab it was leaving for.
            Assert.Equal(0, player.Server.Account.Teams[0][1]);
            Assert.Contains("navLabel [UILabel] label=\"编队\"", Commands.Show());
        }

        /// <summary>The enhance page with 烈焰狐 as the target and the 火蜥蜴 of rank 5 as its one material.</summary>
        void EnhanceWithOneMaterial()
        {
            Do("send " + Menu + " Composite", "wait 2", "click " + Row + "/m_SingleHead1", "wait 2",
               "click " + Enhance + "/materialPanel/m_MaterialSprites0", "wait 2", "click " + Row + "/m_SingleHead3", "wait 2",
               "click " + Menu + "/火蜥蜴/selectButton", "wait 2");
        }

        [Fact]
        public void AFailedEnhanceKeepsTheMaterialsAndTheCoinsAndPlaysNothing()
        {
            ReturningPlayerAtShenxian();
            EnhanceWithOneMaterial();
            // The id placed in the first material slot.
            int material = MainMenu.Shared.compositePanel.materialPanel.MaterialMonsterIds[0];
            int coin = LoginUser.Instance.Coin;
            player.Server.FailNext("/monster/enhance", GameServer.Server.Refused);
            Do("click " + Enhance + "/materialPanel/m_CompositeButton", "wait 3");
            Assert.NotNull(LoginUser.Instance.Bag.GetMonster(material));
            Assert.NotNull(player.Server.Account.Monster(material));
            Assert.Equal(coin, LoginUser.Instance.Coin);
            // No result animation starts, so its skip button never appears.
            Assert.DoesNotContain("OnceDoneButton", Commands.Show());
        }

        [Fact]
        public void TheSuperCompositesNormalEnhanceKeepsTheClass()
        {
            ReturningPlayerAtShenxian();
            Do("send " + Menu + " Composite", "wait 2");
            Monster target = HeadMonster(Heads()[2]);
            Do("click " + Row + "/m_SingleHead2", "wait 2", "click " + Enhance + "/materialPanel/m_AddMaterialButton", "wait 2",
               Sort, Sort, Sort, Sort, Sort, Sort, "wait 1", "click " + Row + "/m_SingleHead3", "click " + Row + "/m_SingleHead4",
               "click " + Menu + "/MultiControl(Clone)/confirmButton", "wait 2", "click " + Enhance + "/materialPanel/m_CompositeButton", "wait 2");
            // The page's preview of a normal enhance is what the server makes of it.
            int rank = target.GetEnhanceToMonster(MainMenu.Shared.superComposite.MaterialsMonster).Rank;
            // compositeBtn runs the normal enhance, unlike reincarnationBtn, which evolves.
            Do("click " + Menu + "/超级强化/compositeBtn", "wait 3");
            Assert.Equal(target.MonsterClass.ClassId, player.Server.Account.Monster(target.MonsterId).ClassId);
            // The server keeps the class and sets the rank the page previewed.
            Assert.Equal(rank, player.Server.Account.Monster(target.MonsterId).Rank);
            string screen = Commands.Show();
            Assert.Contains("navLabel [UILabel] label=\"强化\"", screen);
            // The enhance result plays, so its skip button is on screen.
            Assert.Contains("OnceDoneButton(Clone)", screen);
        }
    }
}
