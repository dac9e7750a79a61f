// Friends, mail, gifts, the gem shop and the gourd lottery from the main menu, through the start's
// builder, its typed commands and the in-process server stand-in: a registered player whose beginner
// guide is over comes back in, and the server account holds friends, mails, a request and a gift.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test signs in through SignIn with a change to the server account, moves through the
    /// menus with Open, TapRow and TapInRow, then checks both the client's state in LoginUser and
    /// MainMenu and what the server account recorded.
    /// </summary>
    public class SocialTests : GameTest
    {
        /// <summary>
        /// Menu is the root path of the main menu's objects, and Notice is the name of the
        /// single-button notice window's clone.
        /// </summary>
        const string Menu = "UI Root/Camera/MainMenu";
        const string Notice = "HWShowNoticeWindow(Clone)";

        /// <summary>Registers a player, ends the guide, and signs in again with the account as the test sets it.</summary>
        void SignIn(Action<Account> change = null)
        {
            RegisterNewPlayer();
            // The guide is marked finished before the restart so the second start goes straight to
            // the main menu.
            HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
            StartAgain(change);
            // The longer final wait gives the main menu and any sign-in notices (unread mail,
            // gifts) time to appear before the test looks.
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 5");
        }

        /// <summary>Taps the active object of that type whose label (at that child path) reads the text.</summary>
        static void TapRow<T>(string label, string text) where T : Component
        {
            // First throws when no active row matches, and every active T must have a child at the
            // label path, because a missing child makes the GetComponent call fail.
            T row = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().First(r => r.gameObject.activeInHierarchy
                && r.transform.Find(label).GetComponent<UILabel>().text == text);
            // Clicks the row itself and discards the command's output.
            Commands.Click(row.gameObject, TextWriter.Null);
        }

        static void Open(string tab, string entry)
        {
            // The tab is the suffix of a bottom bar item, so "4" clicks bottomPanel/items4; the
            // title of the entry is then tapped.
            Do("click " + Menu + "/bottomPanel/items" + tab, "wait 1");
            TapRow<UIMenuTableItem>("m_Title", entry);
            Do("wait 2");
        }

        static string Screen()
        {
            // The screen is the text dump of the live UI that the assertions search for labels.
            return Commands.Show();
        }

        [Fact]
        public void MyFriendsListsEachFriendWithTheCountAndTheSortButtonCyclesTheOrder()
        {
            SignIn(Quiet);
            Open("4", "我的好友");
            string screen = Screen();
            Assert.Contains("infoLabel [UILabel] label=\"最近登录：30分钟前\"", screen);
            Assert.Contains("infoLabel [UILabel] label=\"最近登录：5分钟前\"", screen);
            // Two friends are listed against a limit of 20.
            Assert.Contains("m_ValueLabel [UILabel] label=\"2/20\"", screen);
            // One press of the sort button switches the friends table to login order.
            Do("click " + Menu + "/SortButton(Clone)", "wait 1");
            Assert.Equal(MonsterOrder.Login, LoginUser.Instance.FriendsTable.MonsterOrder);
            screen = Screen();
            Assert.Contains("sortTypeLable [UILabel] label=\"登录\"", screen);
            // The friend seen last comes first.
            Assert.True(screen.IndexOf("label=\"小火\"") < screen.IndexOf("label=\"星辰\""));
        }

        [Fact]
        public void NoFriendsSaysSoAndPopsBack()
        {
            // Clearing the account's friends makes the list empty; after the notice is confirmed,
            // the nav title is back on the friends menu.
            SignIn(a => { Quiet(a); a.Friends.Clear(); });
            Open("4", "我的好友");
            Assert.Contains("m_Content [UILabel] label=\"您还没有添加任何好友。\"", Screen());
            Do("click " + Notice + "/m_LeftButton", "wait 1");
            Assert.Equal("好友", MainMenu.Shared.menuNav.Title);
        }

        [Fact]
        public void FriendCardFavouritesRemovesAndShowsTheLeader()
        {
            SignIn(Quiet);
            Open("4", "我的好友");
            TapRow<UIUserItem>("userName", "星辰");
            // Tapping a friend opens their card, and its favourite button updates both the
            // server's FavFriends and the client's friend entry.
            Do("wait 1", "click " + Menu + "/我的好友/addFavoriteBtn", "wait 2");
            Assert.Contains(1004, player.Server.Account.FavFriends);
            Assert.True(LoginUser.Instance.FriendsTable.FindFriendItem(1004).User.Fav);
            TapRow<UIUserItem>("userName", "星辰");
            Do("wait 1");
            // On the second tap the same button now offers removal, and pressing it empties the
            // favourites again.
            Assert.Contains("titleLabel [UILabel] label=\"移除收藏\"", Screen());
            Do("click " + Menu + "/我的好友/addFavoriteBtn", "wait 2");
            Assert.Empty(player.Server.Account.FavFriends);

            TapRow<UIUserItem>("userName", "小火");
            // Deleting removes the friend from the server, from the client table and from the list
            // shown.
            Do("wait 1", "click " + Menu + "/我的好友/deleteBtn", "wait 2");
            Assert.DoesNotContain(1001, player.Server.Account.Friends);
            Assert.Null(LoginUser.Instance.FriendsTable.FindFriendItem(1001));
            Assert.DoesNotContain("label=\"小火\"", Screen());

            TapRow<UIUserItem>("userName", "星辰");
            Do("wait 1", "click " + Menu + "/我的好友/showDetailBtn", "wait 2");
            // The details button opens the friend's leading monster, class 13.
            Assert.Equal(13, MainMenu.Shared.detailPanel.GetComponent<UIDetail>().CurMonster.MonsterClass.ClassId);
        }

        [Fact]
        public void SearchFindsANineDigitIdSendsTheRequestAndAnUnknownIdBringsTheSearchBack()
        {
            SignIn(Quiet);
            Open("4", "搜索好友");
            UISearchPanel search = MainMenu.Shared.searchPanel;
            // Eight digits are too few: the search button's collider stays disabled.
            Do("type " + Menu + "/searchPanel/searchUserIdInput 00000100", "wait 1");
            Assert.False(search.searchBtn.GetComponent<BoxCollider>().enabled);
            // Nine digits with leading zeros are accepted and read as id 1003.
            Do("type " + Menu + "/searchPanel/searchUserIdInput 000001003", "wait 1", "click " + Menu + "/searchPanel/searchBtn", "wait 2");
            Assert.Equal("青木", search.userItem.userName.text);
            Assert.Equal("ID:1003", search.userIdLabel.text);
            Do("click " + Menu + "/searchPanel/resultPanel/okBtn", "wait 2");
            Assert.Contains("m_Content [UILabel] label=\"已成功发送好友请求。\"", Screen());
            // After the request is sent, the server account's Friends list holds 1003.
            Assert.Contains(1003, player.Server.Account.Friends);
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            Assert.Equal("好友", MainMenu.Shared.menuNav.Title);

            Open("4", "搜索好友");
            Do("type " + Menu + "/searchPanel/searchUserIdInput 000009999", "wait 1", "click " + Menu + "/searchPanel/searchBtn", "wait 2");
            Assert.Contains("m_Content [UILabel] label=\"该玩家不存在。\"", Screen());
            Do("click " + Notice + "/m_LeftButton", "wait 1");
            // After an unknown id, the search panel slides back to x 0 and the result panel sits
            // off to the side at x 800.
            Assert.Equal(0f, search.searchPanel.transform.localPosition.x);
            Assert.Equal(800f, search.resultPanel.transform.localPosition.x);
        }

        /// <summary>Taps a button of the inbox row from that sender.</summary>
        static void TapInRow(string sender, string button)
        {
            // Only rows two levels under the message panel count, so a same-named row in the
            // friends list is not tapped.
            UIUserItem row = UnityEngine.Object.FindObjectsOfType(typeof(UIUserItem)).Cast<UIUserItem>()
                .First(r => r.gameObject.activeInHierarchy && r.userName.text == sender && r.transform.parent.parent == MainMenu.Shared.messagePanel.transform);
            Commands.Click(row.transform.Find(button).gameObject, TextWriter.Null);
        }

        [Fact]
        public void FailedGiftReceiveShowsTheGiftAgain()
        {
            // With the mails read and the requests cleared, the gift notice is the only thing
            // shown at sign-in; the failure is queued for the gift receive it opens.
            SignIn(a => { a.Mails.ForEach(m => m.Read = true); a.FriendRequests.Clear(); });
            player.Server.FailNext("/gift/recv", Server.UnknowError);
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            Assert.Contains("m_Content [UILabel] label=\"星辰送给你一份礼物。\"", Screen());
            // After the failed receive, the gift notice comes back and the server still holds the
            // one gift.
            Assert.Single(player.Server.Account.Gifts);
        }

        [Fact]
        public void UnreadMailNoticeOpensTheInboxAndTheTabBadgeCountsIt()
        {
            SignIn(a => a.Gifts.Clear());
            Assert.Contains("m_Content [UILabel] label=\"你的邮箱中有3条未阅读的消息，请查看。\"", Screen());
            // The three unread mails also show as 3 on the badge of bottom bar item 4.
            Assert.Equal(3, MainMenu.Shared.bottomPanel.items[4].badge.BadgeNum);
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            string screen = Screen();
            Assert.Contains("infoLabel [UILabel] label=\"欢迎\"", screen);
            Assert.Contains("userName [UILabel] label=\"小火\"", screen);
            Assert.Contains("userName [UILabel] label=\"水月\"", screen);
        }

        [Fact]
        public void EmptyInboxSaysSoAndGoesBackToTheFriendsMenu()
        {
            SignIn(a => { Quiet(a); a.Mails.Clear(); });
            Open("4", "邮件/好友请求");
            Assert.Contains("m_Content [UILabel] label=\"您的收件箱是空的。\"", Screen());
            Do("click " + Notice + "/m_LeftButton", "wait 1");
            Assert.Equal("好友", MainMenu.Shared.menuNav.Title);
        }

        [Fact]
        public void AcceptingARequestMakesAFriendAndDecliningDropsIt()
        {
            // A request from 1003 is added to the account's existing one from 1002, so the inbox
            // holds two requests.
            SignIn(a => { a.Gifts.Clear(); a.FriendRequests.Add(1003); });
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            TapInRow("水月", "acceptBtn");
            Do("wait 2");
            Assert.Contains(1002, player.Server.Account.Friends);
            // Accepting 水月 adds 1002 on the server and brings the client's friends table to 3.
            Assert.Equal(3, LoginUser.Instance.FriendsTable.Items.Count);
            TapInRow("青木", "declineBtn");
            Do("wait 2");
            Assert.Empty(player.Server.Account.FriendRequests);
            Assert.DoesNotContain(1003, player.Server.Account.Friends);
            // Declining 青木 removes the request without making a friend, which leaves two entries
            // in the message table.
            Assert.Equal(2, LoginUser.Instance.MessageTable.Items.Count);
            Assert.DoesNotContain("label=\"水月\"", Screen());
        }

        [Fact]
        public void ReadingTheOperatorsMailShowsItPaysItsGemsAndClearsItsMark()
        {
            SignIn(a => a.Gifts.Clear());
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            TapInRow("系统", "readBtn");
            Do("wait 2");
            string screen = Screen();
            Assert.Contains("contentLabel [UILabel] label=\"欢迎加入，送上5个仙石。\"", screen);
            // Reading the operator's mail pays 5 gems: 10 becomes 15.
            Assert.Contains("goldLabel [UILabel] label=\"15\"", screen);
            // The unread count drops from 3 to 2, and replying is disabled for this sender.
            Assert.Equal(2, LoginUser.Instance.MessageNum);
            Assert.False(MainMenu.Shared.msgPanel.replyBtn.Enable);
        }

        [Fact]
        public void ReplyingSendsWithTheMailIdAndDeletingAsksFirst()
        {
            SignIn(a => a.Gifts.Clear());
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            TapInRow("小火", "readBtn");
            Do("wait 2", "click " + Menu + "/小火/replyBtn", "wait 1",
               "type " + Menu + "/回复/msgInput 好的，明天见", "wait 1", "click " + Menu + "/回复/submitBtn", "wait 2");
            Mail sent = player.Server.Account.SentMails.Single();
            Assert.Equal(1001, sent.ToUserId);
            Assert.Equal("好的，明天见", sent.Content);
            // The reply's form carries r_mail_id 1, which ties it to the mail being answered;
            // afterwards the inbox is back on top of the panel stack.
            Assert.Equal(1, player.Server.LastForm("/mail/send").Int("r_mail_id"));
            Assert.Same(MainMenu.Shared.messagePanel.gameObject, MainMenu.Shared.mStack.Last());

            TapInRow("小火", "readBtn");
            Do("wait 2", "click " + Menu + "/小火/deleteBtn", "wait 1");
            Assert.Contains("contentLabel [UILabel] label=\"您是否要删除这封邮件？\"", Screen());
            // Nothing is deleted until the confirm panel's button is pressed; then every mail from
            // 1001 is gone and the inbox is on top again.
            Do("click " + Menu + "/小火/ConfirmPanel(Clone)/confirmBtn", "wait 2");
            Assert.DoesNotContain(player.Server.Account.Mails, m => m.FromUserId == 1001);
            Assert.DoesNotContain("label=\"明天一起去炎之森吧！\"", Screen());
            Assert.Same(MainMenu.Shared.messagePanel.gameObject, MainMenu.Shared.mStack.Last());
        }

        [Fact]
        public void SendMailChoosesAFriendAndSends()
        {
            SignIn(Quiet);
            Open("4", "发送邮件");
            TapRow<UIUserItem>("userName", "星辰");
            Do("wait 1", "type " + Menu + "/邮件/msgInput 你好", "wait 1", "click " + Menu + "/邮件/submitBtn", "wait 2");
            Mail sent = player.Server.Account.SentMails.Single();
            Assert.Equal(1004, sent.ToUserId);
            Assert.Equal("你好", sent.Content);
        }

        [Fact]
        public void GiftGoesToAChosenFriendRevealsTheSendersMonsterAndItsRowIsGone()
        {
            SignIn(Quiet);
            Open("4", "赠送礼物");
            // Opening the gift entry first shows a notice, which is dismissed before a friend is
            // chosen.
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            TapRow<UIUserItem>("userName", "小火");
            // The stove lid is dragged up from y 0 to 100, the stove is tapped, and the revealed
            // monster and its detail are clicked through.
            Do("wait 2", "touch 0 0", "press " + Menu + "/好礼相送/stoveTop", "touch 0 100", "release", "wait 8",
               "click " + Menu + "/好礼相送", "wait 6", "click ShowMonster(Clone)", "wait 2", "click ShowMonsterDetail(Clone)", "wait 2");
            // The monster revealed to the giver lands in the bag as class 15, and the gift entry
            // disappears from the friends menu.
            Assert.Single(LoginUser.Instance.Bag.GetMonstersByClassId(15));
            Assert.Equal("好友", MainMenu.Shared.menuNav.Title);
            Assert.DoesNotContain("label=\"赠送礼物\"", Screen());
        }

        static BuyProductScript[] ShopRows()
        {
            // Only active rows are taken, sorted by productIndex, so the array follows the
            // catalogue order.
            return UnityEngine.Object.FindObjectsOfType(typeof(BuyProductScript)).Cast<BuyProductScript>()
                .Where(r => r.gameObject.activeInHierarchy).OrderBy(r => r.productIndex).ToArray();
        }

        [Fact]
        public void GemShopShowsARowAProduct()
        {
            // AppleAppStoreOpen is set on the server catalogue inside the change, before sign-in,
            // so the gem shop is offered.
            SignIn(a => { Quiet(a); player.Server.Catalogue.AppleAppStoreOpen = 1; });
            Open("3", "仙石商城");
            Assert.Equal("仙石商城", MainMenu.Shared.menuNav.Title);
            Assert.Equal(new[] { 0, 1, 2 }, ShopRows().Select(r => r.productIndex));
            Assert.Equal(new[] { "6仙石", "33仙石", "115仙石" }, ShopRows().Select(r => r.m_NameLabel.text));
            Assert.Equal(new[] { "6元", "30元", "98元" }, ShopRows().Select(r => r.m_PriceLabel.text));
        }

        [Fact]
        public void ShopWaitsForItsProductsAndOffersATryAgainThatStaysInTheMainMenu()
        {
            // One product fetch failure is queued during sign-in; ClearProducts then empties the
            // client's cached products, so opening the shop has to fetch again.
            SignIn(a => { Quiet(a); player.Server.Catalogue.AppleAppStoreOpen = 1; player.Server.FailNext("/iap/products", Server.UnknowError); });
            ShangCheng.ClearProducts();
            player.Server.FailNext("/iap/products", Server.UnknowError);
            Open("3", "仙石商城");
            Assert.Contains("label=\"正在获取商城信息...\"", Screen());
            player.Server.FailNext("/iap/products", Server.UnknowError);
            // With a further failure queued, 21 seconds of waiting bring up the two-button notice
            // that offers a try again.
            Do("wait 21");
            Assert.Contains("label=\"再次尝试\"", Screen());
            Do("click HWShowNoticeWindowTwoButtonSmall(Clone)/m_LeftButton", "wait 1");
            // Not the battle's shop, which would wait for the products again.
            Assert.DoesNotContain("label=\"正在获取商城信息...\"", Screen());
            // After its left button, the nav title is the shop menu's.
            Assert.Equal("商城", MainMenu.Shared.menuNav.Title);
        }

        [Fact]
        public void BuyingGemsIsUnpaidUnlessTheTestPaysAndThenThePollSendsTheMail()
        {
            SignIn(a => { Quiet(a); player.Server.Catalogue.AppleAppStoreOpen = 1; });
            Open("3", "仙石商城");
            Commands.Click(ShopRows()[0].gameObject, TextWriter.Null);
            // The phone was asked to pay, but nothing was paid, so the gold stays at 10 and no
            // purchase mail is sent.
            Do("wait 12");
            Assert.Contains("TestNdUniPayForProduct", player.Phone.Called);
            Assert.Equal(10, player.Server.Account.Gold);
            Assert.DoesNotContain(player.Server.Account.Mails, m => m.Title == "购买成功");

            player.Phone.Paid = true;
            // Both the phone and the server now treat the purchase as paid.
            player.Server.PurchasesPaid = true;
            Commands.Click(ShopRows()[0].gameObject, TextWriter.Null);
            Do("wait 12");
            Assert.Contains("label=\"您已成功购买仙石，详情请查看您的邮件。\"", Screen());
            Mail mail = player.Server.Account.Mails.Single(m => m.Title == "购买成功");
            // The purchase mail carries 6 gems as its attachment, the amount of product 0.
            Assert.Equal(6, mail.AttachNum);
            // Confirming the notice opens the inbox, where the purchase mail is listed.
            Do("click " + Notice + "/m_LeftButton", "wait 2");
            Assert.Contains("infoLabel [UILabel] label=\"购买成功\"", Screen());
        }

        [Fact]
        public void APaidCheckWhoseProductListIsEmptyStillTellsThePlayer()
        {
            SignIn(Quiet);
            Dictionary<string, object> data = new Dictionary<string, object> { { "status", 1L }, { "req_interval", 10L },
                { "product_info", new Dictionary<string, object> { { "products", new List<object>() } } } };
            // Constructing the check response is enough to act on it: a second later the success
            // notice shows even though its product list is empty.
            new NetDragTradeCheckResponse(new Dictionary<string, object> { { "ret_code", 1L }, { "ret_msg", "ok" }, { "data", data } },
                NetDragTradeCheckRequest.Request("trade"));
            Do("wait 1");
            Assert.Contains("label=\"您已成功购买仙石，详情请查看您的邮件。\"", Screen());
        }

        /// <summary>Drags the stove's lid up, taps the gourds and each reveal.</summary>
        static void OpenTheStove(string panel, int monsters)
        {
            // Dragging stoveTop from y 0 to 100 lifts the lid; there should be one active gourd
            // for each monster drawn.
            Do("wait 2", "touch 0 0", "press " + Menu + "/" + panel + "/stoveTop", "touch 0 100", "release", "wait 8");
            Assert.Equal(monsters, UnityEngine.Object.FindObjectsOfType(typeof(UISprite)).Cast<UISprite>()
                .Count(g => g.name == "gourd(Clone)" && g.gameObject.activeInHierarchy));
            Do("click " + Menu + "/" + panel, "wait 6");
            // Each monster's reveal and then its detail view is clicked through in turn.
            for (int i = 0; i < monsters; i++)
            {
                Do("click ShowMonster(Clone)", "wait 2", "click ShowMonsterDetail(Clone)", "wait 6");
            }
        }

        [Fact]
        public void AidPointLotteryDrawsTwoWithTheAidPointsAndRevealsThemIntoTheBag()
        {
            SignIn(a => { Quiet(a); a.AidPoint = 500; });
            Open("2", "友情点求仙");
            Do("click " + Menu + "/友情点求仙/m_LeftButton", "wait 1");
            Form sent = player.Server.LastForm("/lottery/aidpoint");
            // The form sends the balance of 500 and asks for two draws.
            Assert.Equal(500, sent.Int("aidpoint_balance"));
            Assert.Equal(2, sent.Int("lottery_num"));
            OpenTheStove("友情点求仙", 2);
            // The two draws leave 100 of the 500 aid points, so each one costs 200.
            Assert.Equal(100, LoginUser.Instance.AidPoint);
            Assert.Single(LoginUser.Instance.Bag.GetMonstersByClassId(3));
            Assert.Single(LoginUser.Instance.Bag.GetMonstersByClassId(7));
            Assert.Equal("求仙", MainMenu.Shared.menuNav.Title);
        }

        [Fact]
        public void GemLotteryTakesItsGemsAndShortGemsLeadToTheShop()
        {
            SignIn(Quiet);
            Open("2", "仙石求仙");
            Do("click " + Menu + "/仙石求仙/m_RightButton");
            OpenTheStove("仙石求仙", 1);
            // A single gem draw costs 5 gems, taking the account from 10 to 5.
            Assert.Equal(5, player.Server.Account.Gold);
            Assert.Contains("goldLabel [UILabel] label=\"5\"", Screen());

            player.Server.Account.Gold = 3;
            // Both the server and the client are set to 3 gems, fewer than one draw needs.
            LoginUser.Instance.Gold = 3;
            // Leaving for tab 0 and opening the draw again makes the menu read the new balance.
            Do("click " + Menu + "/bottomPanel/items0", "wait 1");
            Open("2", "仙石求仙");
            Assert.Contains("label=\"前往商城\"", Screen());
            // With too few gems, the notice's left button goes to the gem shop.
            Do("click HWShowNoticeWindowTwoButtonSmall(Clone)/m_LeftButton", "wait 2");
            Assert.Equal("仙石商城", MainMenu.Shared.menuNav.Title);
        }

        [Fact]
        public void LoginGiftIsReceivedRevealedInTheBagAndTheChainGoesOn()
        {
            SignIn(a =>
            {
                a.Mails.ForEach(m => m.Read = true);
                a.FriendRequests.Clear();
            });
            // Once the mail and request notices are out of the way, the gift notice is shown first
            // at sign-in.
            Assert.Contains("m_Content [UILabel] label=\"星辰送给你一份礼物。\"", Screen());
            Do("click " + Notice + "/m_LeftButton", "wait 3",
               "touch 0 0", "press " + Menu + "/收礼/stoveTop", "touch 0 100", "release", "wait 8",
               "click " + Menu + "/收礼", "wait 6");
            // Opening the stove receives the gift, so the server holds no gifts and the bag gains
            // a class 15 monster.
            Assert.Empty(player.Server.Account.Gifts);
            Assert.Single(LoginUser.Instance.Bag.GetMonstersByClassId(15));
            Do("click ShowMonster(Clone)", "wait 2", "click ShowMonsterDetail(Clone)", "wait 2");
            Assert.Null(LoginUser.Instance.GiftItem);
            // After the reveal, the client's gift item is cleared and the menu moves on to the
            // battle title.
            Assert.Equal("普通战场", MainMenu.Shared.menuNav.Title);
        }
    }
}
