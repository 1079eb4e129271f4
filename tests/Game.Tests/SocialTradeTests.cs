/*
 * Drives the game through its own screens against an in-process server, covering friend requests
 * and greetings, invitation codes, inbox paging and receiving, market buying, listing and
 * searching, friend trades and friendly matches. Every test gets a played club and a second club
 * from TwoClubs; its optional setup callback changes the server's World before the client starts.
 * The tests then press buttons with Menu, Press, Ok and Yes and wait with Shows or RunUntil.
 * Assertions check both what the screen shows (the Tree dump or Texts) and what the World records:
 * accounts, gifts, listings, trade deals and matches. AsClub lets the second club act through the
 * same HTTP API the client uses.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Friends, friendly match, inbox, friend trade and transfer market, each run from Top as a player does, with a
    // second club in the server stand-in (the test's own call on the world) as the other side.
    public class SocialTradeTests
    {
        /// <summary>A club past its tutorial ("Home FC", this device's account, made by playing) and a second club ("Rival FC")
        /// in the server stand-in's world; setup runs on both before the game starts again from Logo to Top.</summary>
        static GameHarness TwoClubs(out Account me, out Account rival, Action<Server, Account, Account> setup = null)
        {
            // An out parameter cannot be assigned inside a lambda, so the rival is caught in this
            // local and copied out once GameHarness.Club has run the callback.
            Account other = null;
            // The rival is created before the caller's setup runs, so setup can already change
            // both accounts, for example by making them friends or listing the rival's players.
            var g = GameHarness.Club((s, a) => { other = Club(s.World, "rival-device", "Rival FC"); if (setup != null) setup(s, a, other); });
            // Index 0 holds only while the played club is the first account in the World; the
            // rival and any clubs created later come after it.
            me = g.Server.World.Accounts[0];
            rival = other;
            return g;
        }

        /// <summary>
        /// Creates a club directly in the World rather than by playing, with fixed uniform item
        /// ids; every club made here gets the same set. The tutorial and use_agreement values match
        /// the finished state the played club reaches.
        /// </summary>
        static Account Club(World w, string device, string name)
        {
            var field = new UniformItems { shirt_item_id = 121, pants_item_id = 122, socks_item_id = 123, shoes_item_id = 124, gloves_item_id = 125 };
            var keeper = new UniformItems { shirt_item_id = 131, pants_item_id = 132, socks_item_id = 133, shoes_item_id = 134, gloves_item_id = 135 };
            var a = w.CreateUser(device, new User { club_name = name, emblem_id = 1, hometown_id = 1, field_uniform_items = field, keeper_uniform_items = keeper }, DateTime.Now);
            a.User.tutorial = -1;
            a.User.use_agreement = 1;
            return a;
        }

        /// <summary>
        /// Fails the test at once if the scene is not reached within 600 frames, so a later
        /// assertion never runs on the wrong screen.
        /// </summary>
        static void Menu(GameHarness g, string item, string scene)
        {
            g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/" + item);
            Assert.True(g.RunUntilScene(scene, 600));
        }

        /// <summary>
        /// The text is searched with quotes around it, so a label must hold exactly this text. A
        /// label with more text around it does not match, which is why longer messages are checked
        /// in full.
        /// </summary>
        static bool Shows(GameHarness g, string text, int frames = 600)
        {
            return g.RunUntil(() => g.Tree().Contains("\"" + text + "\""), frames);
        }

        /// <summary>The texts of the labels at and under a path (active ones), joined by "|".</summary>
        static string Texts(string path)
        {
            // GameObject.Find only returns active objects, and GetComponentsInChildren without its
            // flag skips inactive ones. A hidden row or label therefore gives "" or a shorter
            // string, and the callers' Contains fails.
            var go = GameObject.Find(path);
            if (go == null) return "";
            // All Label texts come first, then all NGUILabel texts, each in hierarchy order;
            // callers that take Split('|')[0] rely on this order.
            return string.Join("|", go.GetComponentsInChildren<Label>().Select(l => l.Text).Concat(go.GetComponentsInChildren<NGUILabel>().Select(l => l.text)));
        }

        /// <summary>
        /// Dismisses the current dialog; Answer must return an empty string, or the test fails
        /// before the game settles.
        /// </summary>
        static void Ok(GameHarness g) { Assert.Equal("", g.Answer("Ok")); g.Settle(); }

        /// <summary>
        /// Settles first so the confirmation dialog is up before the answer, then settles again so
        /// the request it starts can finish.
        /// </summary>
        static void Yes(GameHarness g) { g.Settle(); Assert.Equal("", g.Answer("Yes")); g.Settle(); }

        /// <summary>Presses (click or send) once the game is idle, then lets it answer.</summary>
        static void Press(GameHarness g, string command) { g.Settle(); g.Run(command); g.Settle(); }

        [Fact]
        public void FriendsAcceptARequestGreetAndEarnPoints()
        {
            Account me, rival;
            using (var g = TwoClubs(out me, out rival))
            {
                // A pending request must be on both sides, the rival's Inviting and this club's
                // Invited, for the row to offer acceptance.
                rival.Inviting.Add(me.User.id); me.Invited.Add(rival.User.id);
                Menu(g, "Friends", "FriendList");
                const string Row = "FriendScene/friendList/FD_FriendListGeneratorRow(Clone)";
                Assert.True(Shows(g, "Rival FC"));
                // With a request pending, the row's button accepts it, and both Friends lists are
                // updated on the server.
                Press(g, "click " + Row + "/button");
                Assert.True(Shows(g, "Friend message complete invited accept: Rival FC"));
                Assert.Contains(rival.User.id, me.Friends);
                Assert.Contains(me.User.id, rival.Friends);
                Ok(g);
                // Waits for the friend counter label to read exactly 1 once the list is refreshed
                // after the dialog closes.
                Assert.True(g.RunUntil(() => g.Tree().Contains("labelFriendCount {MeshFilter, MeshRenderer, SystemFontRendererAutoBind, Label} \"1\"")));

                // The same row, now a friend, opens the greeting view; OnClickSend sends it.
                Press(g, "click " + Row + "/button");
                Press(g, "send FD_GreetingView(Clone) OnClickSend");
                // Waits on the server-side account rather than on the screen, because the points
                // are credited by the server.
                Assert.True(g.RunUntil(() => me.User.greeting_point == g.Server.GreetingPoint, 300));
                Assert.Equal("Hello!", rival.Activities.Single().Message);
                Assert.True(Shows(g, "Friend message complete greeting2: 0 10"));
                // Greeted today (the user's greeted_list): the row shows so instead of the greet button; a second greeting is refused (70).
                Assert.Equal(rival.User.id.ToString(), GameStateManager.UserData.Value.greeted_list);
                Ok(g);
                Assert.True(g.RunUntil(() => Texts(Row).Contains("Friend label greeted"), 300));
                Assert.False(GameObject.Find(Row + "/button") != null && GameObject.Find(Row + "/button").activeInHierarchy);
                // The greet button is gone, so a second greeting is sent straight through the
                // network message to the same friend. The test checks both the reply flag and that
                // no second activity was recorded.
                var again = new Network.MessageGreeting(x => true, rival.User.id, 1);
                again.Send();
                Assert.True(g.RunUntil(() => again.IsDone, 300));
                Assert.True(again.IsAlreadySend);
                Assert.Single(rival.Activities);
                // In the friendly-match list his row has no button left that day: a tap on the row challenges him.
                Menu(g, "FriendMatchList", "FriendMatchList");
                const string Match = "FriendMatchScene/friendList/FM_FriendListGeneratorRow(Clone)";
                Assert.True(Shows(g, "Rival FC"));
                Assert.False(GameObject.Find(Match + "/button") != null && GameObject.Find(Match + "/button").activeInHierarchy);
                // With no button to press, the click goes to the row object itself, and the
                // competition view is the proof that it challenged.
                Press(g, "click " + Match);
                Assert.True(g.RunUntil(() => GameObject.Find("FM_CompetitionView(Clone)") != null, 300));
            }
        }

        [Fact]
        public void FriendsSearchProposeWithdrawDeclineCancelAndHistory()
        {
            Account me, rival;
            using (var g = TwoClubs(out me, out rival))
            {
                var third = Club(g.Server.World, "third-device", "Third FC");
                // Third FC's request is placed on both sides, and an activity entry is added for
                // this club that names Third FC, so the history tab has a "Hello!" row to show.
                third.Inviting.Add(me.User.id); me.Invited.Add(third.User.id);
                g.Server.World.AddActivity(me, third.User.id, "Hello!", DateTime.Now);
                Menu(g, "Friends", "FriendList");
                const string Row = "FriendScene/friendList/FD_FriendListGeneratorRow(Clone)";
                Assert.True(Shows(g, "Third FC"));
                // button2 is the row's decline button; declining empties both request lists, as
                // the next assertions check.
                Press(g, "click " + Row + "/button2");
                Assert.True(Shows(g, "Friend message complete invited decline: Third FC"));
                Assert.Empty(me.Invited); Assert.Empty(third.Inviting);
                Ok(g);

                Press(g, "send FriendScene ClickHistoryTab");
                Assert.True(Shows(g, "Hello!"));
                Assert.Contains("Third FC", Texts("FriendScene/historyList"));

                Press(g, "send FriendScene ClickSearchTab");
                Press(g, "send FriendScene ClickSearchButtonName");
                // Only part of the name is typed, so the search must match on a prefix or
                // substring to find "Rival FC".
                g.Run("text FD_UserSearchView(Clone)/inputField Rival");
                Press(g, "send FD_UserSearchView(Clone) OnClickOKButton");
                Assert.True(Shows(g, "Rival FC"));
                // The row's invite button calls OnClickButton by name (as the prefab wires it).
                Press(g, "send FriendScene/searchList/FD_SearchListGeneratorRow(Clone) OnClickButton");
                Assert.True(Shows(g, "Friend message complete inviting: Rival FC"));
                Assert.Contains(me.User.id, rival.Invited);
                Ok(g);
                Press(g, "send FriendScene ClickFriendTab");
                // After the invite, the rival appears in the friend tab as a pending request; the
                // same row's button now withdraws it.
                Assert.Contains("Rival FC", Texts("FriendScene/friendList"));
                Press(g, "click " + Row + "/button");
                Assert.True(Shows(g, "Friend message complete inviting cancel: Rival FC"));
                Assert.Empty(me.Inviting); Assert.Empty(rival.Invited);
                Ok(g);

                // Friends on both sides (the other club's own doing), then ended from the club's detail window.
                me.Friends.Add(rival.User.id); rival.Friends.Add(me.User.id);
                // Going to Top and back into Friends reloads the friend list with the new
                // friendship.
                Menu(g, "Top", "Top");
                Menu(g, "Friends", "FriendList");
                // A click on the row itself, not its button, opens the club's detail window, where
                // the friendship can be ended.
                Press(g, "click " + Row);
                Press(g, "send FD_UserDetailedInfoView(Clone) OnClickFriendCancelButton");
                // Removal asks for confirmation; after Yes, both Friends lists must be empty.
                Yes(g);
                Assert.True(Shows(g, "Friend message complete remove: Rival FC"));
                Assert.Empty(me.Friends); Assert.Empty(rival.Friends);
            }
        }

        [Fact]
        public void AnInvitationCodeIsCheckedThenAwardsBothClubsAndSendsARequest()
        {
            Account me, rival;
            using (var g = TwoClubs(out me, out rival))
            {
                Menu(g, "Friends", "FriendList");
                const string Window = "FD_InviteInputWindow(Clone)";
                Press(g, "send FriendScene OnButtonClickInputInviteID");
                // 999999 must not be any club's invitation_id for this step to hit the not-found
                // path; was_invited must stay 0 after the refusal.
                g.Run("text " + Window + "/inputField 999999");
                Press(g, "send " + Window + " OnClickOKButton");
                Assert.True(Shows(g, "Option error invitation id not found"));
                Assert.Equal(0, me.User.was_invited);
                Ok(g);

                // The input window is still open after Ok, so the rival's real code is typed into
                // the same field.
                g.Run("text " + Window + "/inputField " + rival.User.invitation_id);
                Press(g, "send " + Window + " OnClickOKButton");
                Assert.True(Shows(g, "Option success inviting"));
                Assert.Equal(1, me.User.was_invited);
                Assert.Equal(1, rival.User.invitation_count);
                // invite_awards: type 2 (3 of item 1) to the new player (beside its first login bonus), type 1 (3 of item 2) to the inviter, in their inboxes.
                Assert.Equal(new[] { 1, 3 }, g.Server.World.Gifts.Where(x => x.ToUserId == me.User.id).Skip(1).Select(x => new[] { x.ItemId, x.Count }).Single());
                Assert.Equal(new[] { 2, 3 }, g.Server.World.Gifts.Where(x => x.ToUserId == rival.User.id).Select(x => new[] { x.ItemId, x.Count }).Single());
                // Using a code also leaves a friend request to the inviter, seen in the rival's
                // Invited list.
                Assert.Contains(me.User.id, rival.Invited);
            }
        }

        [Fact]
        public void InboxPagesFiftyAtATime()
        {
            Account me, rival;
            // 50 gifts with times one minute apart, plus the login bonus, make 51 rows, one more
            // than a page holds.
            using (var g = TwoClubs(out me, out rival, (h, a, b) => { for (int i = 0; i < 50; i++) h.World.GiveToBox(a, 1, 0, 1, DateTime.Now.AddMinutes(-i)); }))   // and the first login's bonus
            {
                Menu(g, "Inbox", "Inbox");
                g.Settle();
                // The panel is looked up by type, because its page labels and scroll list are read
                // directly rather than through the tree dump.
                var panel = (InBoxListPanel)UnityEngine.Object.FindObjectOfType(typeof(InBoxListPanel));
                Func<string> pages = () => string.Join(" ", new[] { panel.labelpage, panel.labelpage2, panel.labelpage3, panel.labelpage4 }.Select(l => l.Text));
                // Counts the item components under the scroll list, which equals the rows built
                // for the current page.
                Func<int> rows = () => panel.mInBoxScrollList.GetComponentsInChildren<InBoxListItem>().Length;
                Assert.Equal("1 50 1 2", pages());   // rows 1-50, page 1 of 2
                Assert.Equal(50, rows());
                // The list's own advance and back buttons (the history tabs have theirs): the next page holds the 51st.
                var press = typeof(InBoxListPanel).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                press.Single(m => m.Name == "ClickAdvanceButton").Invoke(panel, null);
                g.Settle();
                // Page 2 runs from row 51 to row 51, and one row is built for it.
                Assert.Equal("51 51 2 2", pages());
                Assert.Equal(1, rows());
                press.Single(m => m.Name == "ClickAdvanceButton").Invoke(panel, null);   // no page 3
                g.Settle();
                // Advancing past the last page leaves every label unchanged.
                Assert.Equal("51 51 2 2", pages());
                press.Single(m => m.Name == "ClickBackButton").Invoke(panel, null);
                g.Settle();
                Assert.Equal("1 50 1 2", pages());
            }
        }

        [Fact]
        public void InboxReceivesAnItemSellsAPresentAndShowsHistories()
        {
            Account me, rival;
            using (var g = TwoClubs(out me, out rival))
            {
                var world = g.Server.World;
                // Three gifts are put in boxes: an item stack for this club, a footballer present
                // from the rival, and one in the rival's box marked as coming from this club,
                // which feeds this club's send history.
                var item = world.GiveToBox(me, 1, 0, 3, DateTime.Now);
                var present = world.GiveToBox(me, 0, 30, 1, DateTime.Now);
                present.FromUserId = rival.User.id;
                var sent = world.GiveToBox(rival, 0, 2, 1, DateTime.Now);
                sent.FromUserId = me.User.id;
                var m = g.Server.Masters;
                // The expected sale price is looked up the way the test reads the masters: the
                // rarity of pc_footballers row 30, then the footballers_present_costs row for
                // footballer_type 1 with that rarity.
                int rarity = MasterData.Int(m.Rows("pc_footballers").Single(r => MasterData.Int(r, "id") == 30), "rarity_id");
                int price = MasterData.Int(m.Rows("footballers_present_costs").Single(r => MasterData.Int(r, "footballer_type") == 1 && MasterData.Int(r, "rarity_id") == rarity), "present_sale_price");
                Menu(g, "Inbox", "Inbox");
                const string Row = "InBoxScene/mInBoxScrollList/InBoxListGeneratorRow(Clone)";
                Assert.True(Shows(g, "Legend Player 30"));
                Assert.True(Shows(g, "Training Drink x3"));

                // The present (newest first) sold for club money at its present_sale_price.
                Press(g, "click " + Row + "/mSaleButton");
                Yes(g);
                // game_point must equal the price exactly, which needs it to be 0 before the sale.
                // The gift must also be flagged Received, so it leaves the list.
                Assert.True(g.RunUntil(() => me.User.game_point == price && present.Received, 300));
                g.Settle();
                Assert.DoesNotContain("Legend Player 30", Texts("InBoxScene/mInBoxScrollList"));

                // The item goes to the club's stacks.
                Press(g, "click " + Row + "/mButton");
                Assert.True(g.RunUntil(() => me.Items.ContainsKey(1) && me.Items[1] == 3, 300));
                g.Settle();

                Press(g, "send InBoxScene ClickHistoryTab");
                Assert.True(Shows(g, "Present sale recevied"));
                Press(g, "send InBoxScene ClickSendHistoryTab");
                // The send history lists the gift placed in the rival's box, showing the rival's
                // club name as its receiver.
                Assert.True(Shows(g, "Inbox label send user: Rival FC"));
            }
        }

        [Fact]
        public void MarketBuyAnotherClubsPlayerAndListAnOwnOne()
        {
            Account me, rival;
            // Club level 5+ (the market's buy and list levels), club money to buy, money for the listing deposit.
            using (var g = TwoClubs(out me, out rival, (h, a, b) =>
            {
                a.SupporterTotal = b.SupporterTotal = 100000;
                a.User.game_point = 5000;
                a.User.money = 1000;
                // Footballer 20 is added outside the starting team, so it can appear in the second
                // tab's listable players.
                h.World.AddFootballer(a, h.Masters.Rows("pc_footballers").Single(r => MasterData.Int(r, "id") == 20));   // outside the team
            }))
            {
                var world = g.Server.World;
                // The rival's last footballer is taken off the club before it is listed, so the
                // listing is its only owner until bought.
                Footballer sold = rival.Footballers.Last();
                world.RemoveFootballer(rival, sold);
                // Listed at 300 with Id 1; it is the only listing, so it fills row0 of the first
                // tab.
                world.Market.Add(new Listing { Id = 1, SellerId = rival.User.id, Price = 300, Footballer = sold, Start = DateTime.Now });
                string name = MasterData.Cell(g.Server.Masters.Rows("pc_footballers").Single(r => MasterData.Int(r, "id") == sold.footballer_id), "name");
                Menu(g, "Trade", "Market");
                const string T = "NGUITransfer/";
                g.Settle();
                Assert.Contains(name, Texts(T + "tab1.panel(Clone)/wrap/row0"));

                // Buying takes three presses: the row's button opens the player's info, its OK
                // opens the contract dialog, and that OK sends the purchase.
                Press(g, "click " + T + "tab1.panel(Clone)/wrap/row0/button");
                Press(g, "click " + T + "info.BtnOK");
                Press(g, "click " + T + "qianyueDialog.BtnOK");
                Assert.True(g.RunUntil(() => sold.user_id == me.User.id, 300));
                Assert.Contains(sold, me.Footballers);
                // 5000 - 300 = 4700 for the buyer; the seller's game_point becomes exactly 300, so
                // it must have started at 0.
                Assert.Equal(4700, me.User.game_point);
                Assert.Equal(300, rival.User.game_point);
                Assert.Contains("Market contract success: 3 " + name, Texts(T + "guapaiDialog.label"));
                Press(g, "click " + T + "guapaiDialog.BtnOK");

                // Own players outside the team are listed on the second tab; one goes on sale at a price within its stars' range.
                Press(g, "click " + T + "tab2.BtnSearch");
                string own = MasterData.Cell(g.Server.Masters.Rows("pc_footballers").Single(r => MasterData.Int(r, "id") == 20), "name");
                // The owned player's row is searched among the first four rows, because its place
                // in the list is not fixed.
                int row = Enumerable.Range(0, 4).First(i => Texts(T + "tab2.panel(Clone)/wrap/row" + i).Contains(own));
                Press(g, "click " + T + "tab2.panel(Clone)/wrap/row" + row + "/ownedFootballerItem/button");
                // His window: his skills and the listing deposit by his stars (the window's nested label groups are there).
                var his = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.footballer_id == 20);
                Assert.Equal(SkillDataManager.Get(his.skill_id1).name, Texts(T + "info.skills.skill1"));
                // The deposit text must hold 400, the same amount later taken from money.
                Assert.Equal("挂牌保证金：400BFB点", Texts(T + "info.other"));
                Press(g, "click " + T + "info.BtnOK");
                g.Run("text " + T + "guapaiInputDialog.input 500");
                Press(g, "click " + T + "guapaiInputDialog.BtnOK");
                Assert.Contains("Market listing success", Texts(T + "guapaiDialog.label"));
                // Exactly one listing by this club must exist, with the typed price of 500, and
                // the footballer must have left the club.
                Listing listed = world.Market.Single(l => l.SellerId == me.User.id);
                Assert.Equal(new[] { 20, 500 }, new[] { listed.Footballer.footballer_id, listed.Price });
                Assert.DoesNotContain(listed.Footballer, me.Footballers);
                // 1000 - 400 = 600 left after the deposit; the price of 500 is not taken.
                Assert.Equal(1000 - 400, me.User.money);   // the 4-star deposit, C_MARKET_GUA_S4
            }
        }

        /// <summary>The other club's own request to the server stand-in (its session, the command as the client sends it).</summary>
        static string AsClub(Server server, Account club, string command)
        {
            using (var http = new System.Net.Http.HttpClient())
            {
                var req = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, server.BaseUrl + "/api/v1/" + command);
                // The session header is how the server tells which account makes the request.
                req.Headers.Add("X-SOLMELOR-SessionId", server.World.NewSession(club));
                return http.SendAsync(req).Result.Content.ReadAsStringAsync().Result;
            }
        }

        [Fact]
        public void FriendTradeRequestShowsTheIconAndTheNoticeAndIsCancelledOnTheOtherSide()
        {
            Account me, rival;
            Footballer offered = null;
            using (var g = TwoClubs(out me, out rival, (h, a, b) =>
            {
                a.SupporterTotal = b.SupporterTotal = 100000;   // PRESENT_LIMIT_CLUB_LEVEL and PRESENT_LIMIT_LOGIN_DAY
                a.TotalLoginCount = b.TotalLoginCount = 5;
                a.Friends.Add(b.User.id); b.Friends.Add(a.User.id);
                // Only a footballer outside the starting eleven is offered.
                offered = b.Footballers.First(f => !World.InEleven(b.Team, f.id));
                // Both proposals are made during setup, before the client starts. The first must
                // answer 0 and the repeated one 141, so only one deal stays open.
                Assert.Contains("\"result_code\":0", AsClub(h, b, "propose_trade?to_user_id=" + a.User.id + "&user_footballer_id1=" + offered.id));
                Assert.Contains("\"result_code\":141", AsClub(h, b, "propose_trade?to_user_id=" + a.User.id + "&user_footballer_id1=" + offered.id));
            }))
            {
                // notify_trade in the start chain lights the trade icon on the menu bar.
                Assert.True(GameObject.Find("GameStateManager(Clone)/GameMenuBar(Clone)/labelTrade/windowObject").GetComponent<Renderer>().enabled);
                g.Settle();
                // The Trade scene is loaded directly, not through the menu bar.
                Application.LoadLevel("Trade");
                Assert.True(g.RunUntilScene("Trade"));
                Assert.True(Shows(g, "Trade request reception message"));
                Ok(g);
                // The rival's trade notice must be marked Read once its popup is dismissed, and
                // the scene waits for a reply to it.
                Assert.True(g.Server.World.TradeNotices.Single().Read);
                var scene = (TradeScene)UnityEngine.Object.FindObjectOfType(typeof(TradeScene));
                Assert.Equal(TradeScene.CONFIRM_TYPE.REPLY, scene.currentConfirmType);

                // Cancelling from the reply side asks for confirmation. It then closes the open
                // deal, clears the offered player's trade value to 0 and leaves the proposer a
                // notice of Type 5.
                Press(g, "send TradeScene OnClickConfirmCancel");
                Yes(g);
                Assert.True(Shows(g, "Trade to stop popup message"));
                Assert.Null(g.Server.World.OpenDeal(me.User.id));
                Assert.Equal(0, offered.trade);
                Assert.Equal(5, g.Server.World.TradeNotices.Last(n => n.ToUserId == rival.User.id).Type);   // "stopped" for the proposer
            }
        }

        [Fact]
        public void FriendTradeOffersTheCheckedReservesAndSwapsThemOnceTheFriendAnswers()
        {
            Account me, rival;
            Footballer r1 = null, r2 = null;
            using (var g = TwoClubs(out me, out rival, (h, a, b) =>
            {
                a.SupporterTotal = b.SupporterTotal = 100000;
                a.TotalLoginCount = b.TotalLoginCount = 5;
                a.Friends.Add(b.User.id); b.Friends.Add(a.User.id);
                // Two new footballers made for this club; the existing comment calls them the
                // reserves.
                r1 = h.World.NewFootballer(a, 1, 30); r2 = h.World.NewFootballer(a, 1, 31);   // two reserves
            }))
            {
                const string Request = "click TradeScene/friendList/TradeListGeneratorRow(Clone)/LabelButton(Clone)";
                Application.LoadLevel("Trade");
                Assert.True(g.RunUntilScene("Trade"));
                g.Settle();
                Press(g, Request);
                // Only reserves can be checked: the starters and the bench are not offered.
                var checkable = UnityEngine.Object.FindObjectsOfType(typeof(TradePlayerListPanel)).Cast<TradePlayerListPanel>().Where(p => p.currentCheckType == TradePlayerListPanel.CHECK_TYPE.CHECK).ToList();
                Assert.Equal(new[] { r1.id, r2.id }, checkable.Select(p => p.data.id).OrderBy(x => x).ToArray());
                // onClickCheckBox is sent to each checkable panel, so both reserves are offered.
                foreach (var p in checkable) p.gameObject.SendMessage("onClickCheckBox");
                // onClickPlayerDeci closes the choice; OnClickConfirmOk and Yes send the proposal.
                Press(g, "send TradeScene onClickPlayerDeci");
                Press(g, "send TradeScene OnClickConfirmOk");
                Yes(g);
                Assert.True(Shows(g, "Trade request success message"));
                var deal = g.Server.World.OpenDeal(me.User.id);
                // The open deal's From list holds both offered reserve ids.
                Assert.Equal(new[] { r1.id, r2.id }, deal.From.OrderBy(x => x).ToArray());

                // The friend answers with one of theirs; the proposer sees the answer and accepts: the players change clubs.
                var theirs = rival.Footballers.First(f => !World.InEleven(rival.Team, f.id));
                // The rival answers through the API with one of its own players outside its
                // eleven, using the deal's trade id.
                Assert.Contains("\"result_code\":0", AsClub(g.Server, rival, "accept_trade?trade_id=" + deal.Trade.Id + "&user_footballer_id1=" + theirs.id));
                Ok(g);
                Application.LoadLevel("Trade");
                Assert.True(g.RunUntilScene("Trade"));
                Assert.True(Shows(g, "Trade reception popup message"));
                Ok(g);
                Press(g, Request);
                // After the answer, the same request button leads to the DECI confirmation, not
                // REPLY, so OK now completes the trade.
                Assert.Equal(TradeScene.CONFIRM_TYPE.DECI, ((TradeScene)UnityEngine.Object.FindObjectOfType(typeof(TradeScene))).currentConfirmType);
                Press(g, "send TradeScene OnClickConfirmOk");
                Yes(g);
                Assert.True(Shows(g, "Trade complete message"));
                // Both reserves must now belong to the rival and the rival's player to this club.
                Assert.True(new[] { r1.id, r2.id }.All(id => rival.Footballers.Any(f => f.id == id)));
                Assert.Contains(me.Footballers, f => f.id == theirs.id);
            }
        }

        [Fact]
        public void FriendlyMatchAgainstAFriendsTeamIsPlayedAndSaved()
        {
            Account me, rival;
            // The two clubs are made friends in setup, so the friendly-match list has the rival's
            // row from the start.
            using (var g = TwoClubs(out me, out rival, (h, a, b) => { a.Friends.Add(b.User.id); b.Friends.Add(a.User.id); }))
            {
                Menu(g, "FriendMatchList", "FriendMatchList");
                Assert.True(Shows(g, "Rival FC"));
                // The row's button opens the competition view; OnClickGotoGame starts the match
                // and leads to the Team scene.
                Press(g, "click FriendMatchScene/friendList/FM_FriendListGeneratorRow(Clone)/button");
                Press(g, "send FM_CompetitionView(Clone) OnClickGotoGame");
                Assert.True(g.RunUntilScene("Team"));
                // The opponent is the friend's own team, fetched from the server (get_user_team&user_id=).
                Assert.Contains("get_user_team", g.Server.Received);
                // Two halves as the match jobs play them, then the result and FriendMatchList.
                g.PlayBothHalves();
                Assert.Equal(me.Match.Max - 1, me.Match.Value);   // start_friend_match: friend_matches.match_point_cost
                Assert.True(g.RunUntilScene("FriendMatchList", 1500));
                var match = g.Server.World.Matches.Single(x => x.Kind == "friend");
                // The saved friend match must name the rival as opponent and carry the scores
                // GameResult shows on the client.
                Assert.Equal(new[] { rival.User.id, GameResult.playerTeamScore, GameResult.opposingTeamScore }, new[] { match.OpponentId, match.UserScore, match.OpponentScore });
                Assert.Equal(match.UserScore + "-" + match.OpponentScore, rival.Activities.Single().Message);   // in the friend's history
            }
        }

        [Fact]
        public void MarketPagesSearchesByStarsAndPositionAndRefusesASoldPlayer()
        {
            Account me, rival;
            // Filled inside setup, then read again in the test body to work out the expected
            // search result.
            var pcs = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();
            using (var g = TwoClubs(out me, out rival, (h, a, b) =>
            {
                a.SupporterTotal = 100000;
                a.User.game_point = 100000;
                pcs.AddRange(h.Masters.Rows("pc_footballers"));
                // 21 players of the other club on sale (20 a page): ids 1..21 of pc_footballers.
                for (int i = 0; i < 21; i++)
                    h.World.Market.Add(new Listing { Id = i + 1, SellerId = b.User.id, Price = 100, Start = DateTime.Now,
                        Footballer = new Footballer { id = 1000 + i, user_id = b.User.id, footballer_type = 1, footballer_id = MasterData.Int(pcs[i], "id"), level = 1 } });
            }))
            {
                const string T = "NGUITransfer/";
                Menu(g, "Trade", "Market");
                g.Settle();
                // 21 listings at 20 a page give 2 pages; BtnR moves to the second, where a single
                // listing is left.
                Assert.Equal("2", Texts(T + "tab1.totalPage"));
                Assert.Contains("Player 21", Texts(T + "tab1.panel(Clone)/wrap/row0"));   // newest first
                Press(g, "click " + T + "tab1.BtnR");
                Assert.Equal("2", Texts(T + "tab1.currentPage"));
                // Only the first label of row0 is compared, which Texts puts first in the row's
                // order.
                Assert.Equal("Player 1", Texts(T + "tab1.panel(Clone)/wrap/row0").Split('|')[0]);

                // Stars (rarity) and position chosen in the drop-downs, then search: only matching players, from page 1.
                var want = pcs.Take(21).Where(r => MasterData.Int(r, "rarity_id") == 3 && MasterData.Int(r, "position_id") == 2).Select(r => MasterData.Cell(r, "name")).ToList();
                // Both drop-downs are set in one Run before the search button is pressed.
                g.Run("send NGUITransfer tab1Star_onValueChange 3", "send NGUITransfer tab1Postion_onValueChange 2");
                Press(g, "click " + T + "tab1.BtnSearch");
                string rows = Texts(T + "tab1.panel(Clone)/wrap");
                // The screen shows newest first, so the expected names, in master order, are
                // compared reversed; labels not starting with "Player" are dropped.
                Assert.Equal(want, rows.Split('|').Where(n => n.StartsWith("Player")).Reverse());
                Assert.Equal("1", Texts(T + "tab1.currentPage"));

                // A player bought by another club meanwhile: the market refuses and nothing is paid.
                foreach (var l in g.Server.World.Market) l.BuyerId = 99;
                Press(g, "click " + T + "tab1.panel(Clone)/wrap/row0/button");
                Press(g, "click " + T + "info.BtnOK");
                Press(g, "click " + T + "qianyueDialog.BtnOK");
                Assert.Contains("Market have buy", Texts(T + "guapaiDialog.label"));
                // game_point stays 100000: the refused purchase takes no money.
                Assert.Equal(100000, me.User.game_point);
            }
        }

        [Fact]
        public void ARequestToAClubWithNoRoomForFriendsIsRefused()
        {
            Account me, rival;
            // club_levels.max_friend_cnt at level 1 is 11: friends and open requests both count.
            using (var g = TwoClubs(out me, out rival, (h, a, b) => { for (int i = 0; i < 11; i++) b.Invited.Add(100 + i); }))
            {
                Menu(g, "Friends", "FriendList");
                Press(g, "send FriendScene ClickSearchTab");
                Press(g, "send FriendScene ClickSearchButtonName");
                g.Run("text FD_UserSearchView(Clone)/inputField Rival");
                Press(g, "send FD_UserSearchView(Clone) OnClickOKButton");
                // The invite is sent from the search row, and the error dialog must name the
                // rival.
                Press(g, "send FriendScene/searchList/FD_SearchListGeneratorRow(Clone) OnClickButton");
                Assert.True(Shows(g, "Friend message error target over: Rival FC"));
                // Nothing is recorded on either side: this club's Inviting stays empty and the
                // rival's Invited does not gain this club.
                Assert.Empty(me.Inviting);
                Assert.DoesNotContain(me.User.id, rival.Invited);
            }
        }
    }
}
