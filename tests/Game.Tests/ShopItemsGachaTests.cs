/*
 * Drives the game through the harness to check the shop, the inventory and the gacha against the
 * in-process server. Club wraps a harness whose server account each test adjusts before login, and
 * Open goes through the menu bar to a scene and returns its main component. Helpers act as a
 * player would: Buy works through the shop's cover flows, Pick and UseOnFirstRow through the
 * inventory tabs, and Drawn through the gacha's recorded plays. Tests then compare the server's
 * account, the game's cached state in GameStateManager and the texts on screen. Every wait is a
 * bounded RunUntil, so an action that never finishes fails an assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Shop, inventory and gacha as a club past its tutorial reaches them from the menu bar on Top.
    public class ShopItemsGachaTests
    {
        // A club past its tutorial whose server record the test sets up before its second start (so the game loads it at login).
        sealed class Club : IDisposable
        {
            /// <summary>
            /// The harness of this club; Dispose disposes it.
            /// </summary>
            public GameHarness G;
            /// <summary>
            /// Looked up on each access, so the latest server state is read; Single fails if the
            /// world holds more than one account.
            /// </summary>
            public GameServer.Account Acc { get { return G.Server.World.Accounts.Single(); } }
            public Club(Action<GameServer.Account> setup) { G = GameHarness.Club((s, a) => setup(a)); }
            public void Dispose() { G.Dispose(); }

            public T Open<T>(string menuItem, string scene) where T : Component
            {
                // Settling and ten frames let the menu bar accept the click; once the scene loads,
                // ten more frames let it build before its component is looked up.
                G.Settle();
                G.Run("frames 10", "click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/" + menuItem);
                Assert.True(G.RunUntilScene(scene, 600));
                G.Run("frames 10");
                // The first object of type T that is found, or null when the scene has none.
                return (T)Object.FindObjectOfType(typeof(T));
            }

            // The text the open dialog shows.
            public string DialogText(SystemDialog d) { return string.Join("|", d.GetComponentsInChildren<Label>(true).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))); }
            /// <summary>
            /// Polls up to 60 for a dialog and returns the first one found, or null if none appears
            /// in time.
            /// </summary>
            public SystemDialog Dialog() { SystemDialog d = null; G.RunUntil(() => (d = (SystemDialog)Object.FindObjectOfType(typeof(SystemDialog))) != null, 60); return d; }
        }

        /// <summary>
        /// Expected texts are fetched by key through TextDataManager, so assertions follow whatever
        /// the game shows for that key.
        /// </summary>
        static string Text(string key) { return TextDataManager.Change(key); }

        // Picks entry i of the shop's current list (the player swipes the cover flow) and buys count of it: an item's count is
        // tapped in the number picker (its rows share one name).
        static void Buy(Club c, ShopScene shop, CoverFlowList list, int i, int count = 1)
        {
            // Setting SelectIndex takes the place of the swipe; three frames let the shop update
            // its detail pane for the new entry.
            list.SelectIndex = i;
            c.G.Run("frames 3");
            // The number picker is shown only for items bought in a count. The bracket picks the
            // count-th of its same-named rows, e.g. count 3 leaves 3 in the picker, as the first
            // test checks.
            if (shop.m_NumSelect.gameObject.activeInHierarchy)
                Assert.Equal("", c.G.Run("click SceneState/m_NumSelect", "frames 2", "click SceneState/m_NumSelect/m_List/NumberListItem(Clone)[" + count + "]", "frames 2"));
            // OnClickBuy opens the confirmation and OnClickBuyOk accepts it; refusals made before
            // anything is sent appear as dialogs after this.
            c.G.Run("send SceneState OnClickBuy", "frames 3", "send SceneState OnClickBuyOk");
        }

        [Fact]
        public void ShopSellsItemsByTheNumberSelectorAndTheBoughtItemOpensInTheInventory()
        {
            // Three Match Drinks at 100 premium points each take 1000 down to 700; in these tests
            // money holds premium points and game_point holds club money.
            using (var c = new Club(a => a.User.money = 1000))
            {
                var shop = c.Open<ShopScene>("Shop", "Shop");
                Assert.Equal("Match Drink", shop.m_labelName.Text);
                Buy(c, shop, shop.m_ItemCoverFlowList, 0, 3);
                Assert.Equal("3", shop.m_NumSelect.m_Number.Text);
                Assert.True(c.G.RunUntil(() => shop.m_labelResult.Text != "", 300));
                Assert.Equal(Text("C_SHOP_TEXT_BUY_SUCCESS"), shop.m_labelResult.Text);
                Assert.Equal(700, c.Acc.User.money);
                // Item 2 is the Match Drink, and both the server and the game's cache hold three.
                Assert.Equal(3, c.Acc.Have(2));
                Assert.Equal(700, GameStateManager.UserData.Value.money);
                Assert.Equal(3, GameStateManager.HaveItemStack(2));
                // Using the item from the result opens the inventory scene, where the bought item
                // is listed.
                c.G.Run("send SceneState OnClickUseItem");
                Assert.True(c.G.RunUntilScene("Inventory", 600));
                c.G.Run("frames 20");
                var sc = (ItemScene)Object.FindObjectOfType(typeof(ItemScene));
                Assert.Contains("Match Drink", c.G.Tree());
            }
        }

        [Fact]
        public void ShopRefusesAFullStackAndShortMoneyBeforeSendingAndOffersPointsForShortPremiumPoints()
        {
            // The 998 of item 2 and the 50 premium points set up all three refusals below.
            using (var c = new Club(a => { a.User.money = 50; a.AddItem(2, 998); }))
            {
                var shop = c.Open<ShopScene>("Shop", "Shop");
                Buy(c, shop, shop.m_ItemCoverFlowList, 0, 2);   // 998 + 2 > MAX_ITEM_STACK 999
                var d = c.Dialog();
                // The over-limit message is formatted with the stack maximum, 999.
                Assert.Equal(string.Format(Text("C_SHOP_TEXT_OVER_LIMIT"), 999), c.DialogText(d));
                Assert.Equal("", c.G.Answer("Ok"));
                // Cancelling the confirmation returns to the list before the next entry is picked.
                c.G.Run("frames 10", "send SceneState OnClickBuyCancel", "frames 5");
                Buy(c, shop, shop.m_ItemCoverFlowList, 1);      // Training Drink: 500 club money, the club has none
                d = c.Dialog();
                Assert.Equal(Text("C_SHOP_TEXT_NOT_ENOUGH_MONEY"), c.DialogText(d));
                Assert.Equal("", c.G.Answer("Ok"));
                c.G.Run("frames 10", "send SceneState OnClickBuyCancel", "frames 5");
                Buy(c, shop, shop.m_ItemCoverFlowList, 0);      // Match Drink: 100 premium points, the club has 50
                d = c.Dialog();
                Assert.Equal(Text("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"), c.DialogText(d));
                // Yes on the short-points dialog switches the shop to its point tab.
                Assert.Equal("", c.G.Answer("Yes"));   // → the point tab
                c.G.Run("frames 10");
                // The name label may still be blank after the switch, and then the first point
                // entry's Name is read instead.
                Assert.Equal("Premium Point x100", shop.m_labelName.Text == "" ? ((System.Collections.Hashtable)shop.m_SOLMELORPointCoverFlowList.GetItem(0))["Name"] : shop.m_labelName.Text);
                Assert.Equal("Premium Point x300", ((System.Collections.Hashtable)shop.m_SOLMELORPointCoverFlowList.GetItem(2))["Name"]);   // listed for both platforms
                // None of the three attempts sent a purchase, and money and stock are as set up.
                Assert.DoesNotContain("purchase_shop_item", c.G.Server.Received);
                Assert.Equal(50, c.Acc.User.money);
                Assert.Equal(998, c.Acc.Have(2));
            }
        }

        [Fact]
        public void ShopSellsAUniformSetAndAnEmblemOnceAndTheBoughtUniformIsWorn()
        {
            // The 1000 club money pays for the uniform set and the 10 friend points pay for the
            // emblem, leaving both at 0.
            using (var c = new Club(a => { a.User.game_point = 1000; a.User.invitation_point = 10; }))
            {
                var shop = c.Open<ShopScene>("Shop", "Shop");
                c.G.Run("send SceneState OnClickAvaterTab", "frames 3");
                Buy(c, shop, shop.m_AvaterCoverFlowList, 0);     // Uniform Set 2 for 1000 club money
                Assert.True(c.G.RunUntil(() => shop.m_labelResult.Text == Text("C_SHOP_TEXT_BUY_SUCCESS"), 300));
                Assert.Equal(0, c.Acc.User.game_point);
                Assert.Equal(1, c.Acc.Have(141));
                c.G.Run("send SceneState OnClickUseItem");
                // Using the uniform set wears it: the field shirt becomes 141 in the game's data
                // and on the server, and the keeper shirt becomes 151, so one set covers both
                // kits.
                Assert.True(c.G.RunUntil(() => GameStateManager.UserData.Value.field_uniform_items.shirt_item_id == 141, 300));
                Assert.Equal(141, c.Acc.User.field_uniform_items.shirt_item_id);
                Assert.Equal(151, c.Acc.User.keeper_uniform_items.shirt_item_id);
                c.G.Run("frames 10");
                Buy(c, shop, shop.m_AvaterCoverFlowList, 0);     // owned already: the confirmation says so and the buy is refused
                // The confirmation marks the item as already owned, and a dialog refuses the buy.
                Assert.True(shop.m_labelConfAlreadyHave.gameObject.activeSelf);
                Assert.Equal(Text("C_SHOP_TEXT_ALREADY_HAVE"), c.DialogText(c.Dialog()));
                Assert.Equal("", c.G.Answer("Ok"));
                c.G.Run("frames 5", "send SceneState OnClickEmblemTab", "frames 3");
                Buy(c, shop, shop.m_EmblemCoverFlowList, 0);     // Emblem 6 for 10 friend points
                Assert.True(c.G.RunUntil(() => c.Acc.Emblems.Contains(6), 300));
                Assert.Equal(0, c.Acc.User.invitation_point);
                // Exactly two purchase requests reach the server, one for the uniform and one for
                // the emblem; the second uniform attempt sends none.
                Assert.Equal(1, c.G.Server.Received.Count(x => x == "purchase_shop_item") - 1);
            }
        }

        // (The unpaid answer of the billing is ChannelSdkTests.AnUnpaidPaymentLeavesTheShopUnpaid.)
        [Fact]
        public void PremiumPointsPaidThroughTheBillingAreCreditedOnlyOnceThePaymentQuerySaysPaid()
        {
            using (var c = new Club(a => { }))
            {
                var shop = c.Open<ShopScene>("Shop", "Shop");
                // Opens the premium point tab.
                c.G.Run("send SceneState OnClickSOLMELORPointButton", "frames 3");
                // The billing is told to treat the next payment as paid.
                AndroidStandIn.BillingStandIn.MakeNextPaymentPaid();
                // Keeping the current order id lets the test see when the purchase creates a new
                // one.
                string before = Zalrarel.ZalrarelCore.PaymentOrder;
                Buy(c, shop, shop.m_SOLMELORPointCoverFlowList, 0);   // Premium Point x100: the channel SDK pays
                Assert.True(c.G.RunUntil(() => Zalrarel.ZalrarelCore.PaymentOrder != before, 60));
                // Three seconds give the game time for its first payment query; the server has no
                // notice of the order yet, so nothing is credited.
                c.G.Run("wait 3");                                     // the first query: the server has no notice of the order yet
                Assert.Contains("GET /paynotify", c.G.Server.Received);
                Assert.Equal(0, GameStateManager.UserData.Value.money);
                // Marks the order as paid for this user with 100 points on the server, as the
                // payment platform's notice would.
                c.G.Server.World.MarkOrderPaid(Zalrarel.ZalrarelCore.PaymentOrder, c.Acc.User.id, 100);   // the payment platform's notice
                // The game's later query finds the order paid and credits the points once, as the
                // success text shows.
                Assert.True(c.G.RunUntil(() => shop.m_labelResult.Text == Text("C_SHOP_TEXT_BUY_SUCCESS"), 600));
                Assert.Equal(100, c.Acc.User.money);
                Assert.Equal(100, GameStateManager.UserData.Value.money);
            }
        }

        [Fact]
        public void AReceiptLeftFromAnEarlierPurchaseIsSentAgainAtTheNextLoginAndCreditedOncePaid()
        {
            using (var c = new Club(a => { }))
            {
                // A purchase the game could not report: its receipt stays in the save data for the next start.
                SaveDataManager.Data.shopReceipt = "receipt-1";
                SaveDataManager.Save();
                c.G.Server.World.MarkOrderPaid("receipt-1", c.Acc.User.id, 300);
                // Restarting to Top sends the receipt with purchase_money; the server credits the
                // 300 the order was marked with, and the saved receipt is cleared.
                Assert.True(c.G.StartToTop());
                Assert.Contains("purchase_money", c.G.Server.Received);
                Assert.Equal(300, c.Acc.User.money);
                Assert.Equal(300, GameStateManager.UserData.Value.money);
                Assert.Null(SaveDataManager.Data.shopReceipt);
            }
        }

        // Swipes a tab's cover flow to entry i and taps it: its detail pane opens on that item.
        static void Pick(Club c, ItemTabPanel tab, int i, string name)
        {
            tab.mCoverFlow.SelectIndex = i;
            c.G.Run("frames 3");
            // The onSelectedItem message takes the place of the tap on the chosen entry.
            tab.gameObject.SendMessage("onSelectedItem");
            // Waits until the detail pane is active and shows the named item, so the next message
            // goes to the right item.
            Assert.True(c.G.RunUntil(() => tab.mItemTabPanelChildActivator.CurrentItemData != null && tab.mItemTabPanelChildActivator.CurrentItemData.name == name
                && tab.mItemTabPanelChildActivator.gameObject.activeInHierarchy, 60));
        }

        [Fact]
        public void InventoryUsesSellsAndWearsItems()
        {
            // Holdings for the three uses below: one Match Drink (2), two Level Up Tickets (5),
            // item 202, emblem 2, one match point and nickname 3.
            using (var c = new Club(a => { a.AddItem(2, 1); a.AddItem(5, 2); a.AddItem(202, 1); a.Emblems.Add(2); a.Match.Value = 1; a.User.user_nickname_id = 3; }))
            {
                var inv = c.Open<ItemScene>("Inventory", "Inventory");
                // The match point maximum, which the drink restores.
                int max = c.Acc.Match.Max;
                Pick(c, inv.mItemTabPanelItem, 0, "Match Drink");
                c.G.Run("send ItemScene/ItemDetail onCLickOk");
                Assert.True(c.G.RunUntil(() => c.Acc.Have(2) == 0, 300));
                Assert.Equal(max, c.Acc.Match.Value);
                Assert.Contains("Item message used ok: Match Drink", c.DialogText(c.Dialog()));
                Assert.Equal("", c.G.Answer("Ok"));
                c.G.Run("frames 10");
                Assert.Equal(max, GameStateManager.UserData.Value.match_point);

                // With the drink gone, the Level Up Ticket is the first entry in the tab.
                Pick(c, inv.mItemTabPanelItem, 0, "Level Up Ticket");   // sold for 10 club money
                Assert.Equal("Item label owned count: 2", ((ItemTabPanelChildItemDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildItemDetail))).mItemCount.Text);
                c.G.Run("send ItemScene/ItemDetail onCLickSale");
                Assert.Equal("", c.G.Answer("Yes"));
                Assert.True(c.G.RunUntil(() => c.Acc.Have(5) == 1, 300));
                // Selling one ticket gives 10 club money to a club that had none.
                Assert.Equal(10, c.Acc.User.game_point);
                c.G.Run("frames 5");
                Assert.Contains("Item message sold ok: Level Up Ticket", c.DialogText(c.Dialog()));
                Assert.Equal("", c.G.Answer("Ok"));

                // Switches to the emblem tab before picking emblem 2.
                c.G.Run("frames 10", "send ItemScene onSelectedTabEmblem", "frames 3");
                Pick(c, inv.mItemTabPanelEmblem, 0, "Emblem 2");
                c.G.Run("send ItemScene/EmblemDetail onCLickOk");
                Assert.True(c.G.RunUntil(() => c.Acc.User.emblem_id == 2, 300));
                // Setting the emblem saves the whole club record, so the nickname set up earlier
                // survives.
                Assert.Equal(3, c.Acc.User.user_nickname_id);   // the club saved whole, its nickname too
            }
        }

        // Level-up, status-reset and skill items open the player-select window; a row's select button uses the item on that footballer.
        static GameServer.Footballer UseOnFirstRow(Club c, ItemScene inv, int index, string item)
        {
            Pick(c, inv.mItemTabPanelItem, index, item);
            c.G.Run("send ItemScene/ItemDetail onCLickOk", "frames 5");
            // Read before the click because the select window's first row is this footballer; the
            // method returns his server record after the window closes.
            var chosen = GameStateManager.OwnedFootballerData.Value.Values.First();   // the window lists the owned footballers in this order
            c.G.Run("click SelectPlayerWindow(Clone)/playerList/SelectPlayerListGeneratorRow(Clone)/buttonSelect");
            // The window closes once the item has been used.
            Assert.True(c.G.RunUntil(() => Object.FindObjectOfType(typeof(SelectPlayerWindow)) == null, 300));
            return c.Acc.Footballers.Single(f => f.id == chosen.id);
        }

        [Fact]
        public void ItemsForOneFootballerAreUsedOnTheFootballerChosenInTheSelectWindowAndClosingItUsesNone()
        {
            // Two Level Up Tickets (5), a Skill Ball (301), a Status Reset (6) and a Skill Spoit
            // (7). Every footballer gets three skill slots, and the first footballer gets 4
            // allocated kick for the reset.
            using (var c = new Club(a => { a.AddItem(5, 2); a.AddItem(301, 1); a.AddItem(6, 1); a.AddItem(7, 1); a.Footballers.ForEach(f => f.skill_slot_number = 3); a.Footballers[0].kick = 4; }))
            {
                var inv = c.Open<ItemScene>("Inventory", "Inventory");
                Pick(c, inv.mItemTabPanelItem, 0, "Level Up Ticket");
                c.G.Run("send ItemScene/ItemDetail onCLickOk", "frames 5");
                // The select window lists its rows before anything is used.
                Assert.Contains("SelectPlayerListGeneratorRow(Clone)", c.G.Tree());
                c.G.Run("send SelectPlayerWindow(Clone) OnClickClose", "frames 5");
                Assert.Null(Object.FindObjectOfType(typeof(SelectPlayerWindow)));
                // Closing the window used no ticket.
                Assert.Equal(2, c.Acc.Have(5));

                var f = UseOnFirstRow(c, inv, 0, "Level Up Ticket");
                // One ticket raises the chosen footballer to level 2, on the server and in the
                // game's cache, and leaves one ticket.
                Assert.Equal(2, f.level);
                Assert.Equal(1, c.Acc.Have(5));
                Assert.Equal(1, GameStateManager.HaveItemStack(5));
                Assert.Equal(2, GameStateManager.OwnedFootballerData.Value[f.id].level);

                c.G.Run("frames 10");
                f = UseOnFirstRow(c, inv, 3, "Skill Ball: Intercept");
                // The ball is used up.
                Assert.Contains(11, new[] { f.skill_id1, f.skill_id2, f.skill_id3 });   // an empty slot gets the ball's skill
                Assert.Equal(0, c.Acc.Have(301));
                c.G.Run("frames 10");
                f = UseOnFirstRow(c, inv, 2, "Skill Spoit");   // the spoit takes the last skill back out
                Assert.DoesNotContain(11, new[] { f.skill_id1, f.skill_id2, f.skill_id3 });
                // The spoit is used up as well.
                Assert.Equal(0, c.Acc.Have(7));

                // Only a footballer with allocated points is offered the status reset; they go back to bonus points.
                c.G.Run("frames 10");
                Pick(c, inv.mItemTabPanelItem, 1, "Status Reset");
                c.G.Run("send ItemScene/ItemDetail onCLickOk", "frames 5");
                // Only one row's select button is active: the footballer with allocated points.
                Assert.Single(Object.FindObjectsOfType(typeof(SelectPlayerPanel)).Cast<SelectPlayerPanel>(), p => p.buttonSelect.gameObject.activeSelf);
                f = c.Acc.Footballers[0];
                int bonus = f.bonus_point;
                c.G.Run("click SelectPlayerWindow(Clone)/playerList/SelectPlayerListGeneratorRow(Clone)/buttonSelect");
                Assert.True(c.G.RunUntil(() => f.kick == 0, 300));
                // The four kick points go back as bonus points, so kick drops to 0 and the bonus
                // rises by 4.
                Assert.Equal(bonus + 4, f.bonus_point);
            }
        }

        [Fact]
        public void AnExperienceItemIsRefusedWhileItsDoubleTimeRuns()
        {
            // Two Player Exp Up items (24): the first starts the double time, and the second must
            // be refused while it runs.
            using (var c = new Club(a => a.AddItem(24, 2)))
            {
                var inv = c.Open<ItemScene>("Inventory", "Inventory");
                Pick(c, inv.mItemTabPanelItem, 0, "Player Exp Up");
                c.G.Run("send ItemScene/ItemDetail onCLickOk");
                Assert.True(c.G.RunUntil(() => c.Acc.Have(24) == 1, 300));
                // The server records an end time for the double time that lies in the future.
                Assert.True(c.Acc.PlayerExpUntil > DateTime.Now);
                Assert.Equal("", c.G.Answer("Ok"));
                c.G.Run("frames 10");

                Pick(c, inv.mItemTabPanelItem, 0, "Player Exp Up");
                c.G.Run("send ItemScene/ItemDetail onCLickOk");
                // The second use asks the server for the spec status again (the second
                // get_spec_status request) before refusing.
                Assert.True(c.G.RunUntil(() => c.G.Server.Received.Count(x => x == "get_spec_status") == 2, 300));
                c.G.Run("frames 10");
                Assert.Contains("请在双倍时间结束后再使用该物品", c.DialogText(c.Dialog()));
                // The refusal leaves the second item in stock.
                Assert.Equal(1, c.Acc.Have(24));
            }
        }

        static GachaScene OpenGacha(Club c)
        {
            var gacha = c.Open<GachaScene>("Gachapon", "Gachapon");
            Assert.True(c.G.RunUntil(() => c.G.Server.Received.Contains("get_gacha_free_time"), 300));   // the free draw's clock is known
            // Thirty frames let the banners finish building.
            c.G.Run("frames 30");
            return gacha;
        }

        // The draws the server has recorded (each joins the team, levels up an owned footballer, or is exchanged).
        static int Drawn(Club c, int before, int count) { Assert.True(c.G.RunUntil(() => Draws(c).Count == before + count, 600)); c.G.Run("wait 3"); return before + count; }
        /// <summary>
        /// Only plays with a positive Id count as recorded draws, each yielding its pc footballer
        /// id.
        /// </summary>
        static System.Collections.Generic.List<int> Draws(Club c) { return c.Acc.GachaPlays.Where(p => p.Id > 0).Select(p => p.PcFootballerId).ToList(); }

        [Fact]
        public void GachaDrawsOneFreeThenForPointsAndElevenAtOnceAndListsTheHistory()
        {
            // The 5000 premium points cover one paid draw (300) and an eleven draw (2700), leaving
            // 2000.
            using (var c = new Club(a => a.User.money = 5000))
            {
                var gacha = OpenGacha(c);
                int n = Draws(c).Count;
                Assert.Equal("可免费抽取一次", gacha.TimeLabel.Text);           // the premium gacha's free draw is ready
                c.G.Run("send GachaScene onClick_Category01", "frames 5", "send GachaScene onClick_GachaStart");
                n = Drawn(c, n, 1);
                // The free draw costs nothing.
                Assert.Equal(5000, c.Acc.User.money);
                Assert.Contains(PcFootballerDataManager.Get(Draws(c).Last()).name, c.G.Tree());   // the drawn player is presented
                Assert.StartsWith("剩余:", gacha.TimeLabel.Text);                // the next free draw counts down

                c.G.Run("send GachaScene onClick_GachaRestart");                 // again, now for 300 points
                n = Drawn(c, n, 1);
                Assert.Equal(4700, c.Acc.User.money);
                c.G.Run("click GachaScene/backButtonGacha", "frames 5", "send GachaScene onClick_Category02", "frames 5", "send GachaScene onClick_GachaStart");
                n = Drawn(c, n, 11);                                             // eleven at once: 2700 points the first time
                Assert.Equal(2000, c.Acc.User.money);
                var lineUp = c.G.Server.Masters.Rows("gachas").Where(r => GameServer.MasterData.Int(r, "gacha_group_id") <= 2).Select(r => GameServer.MasterData.Int(r, "pc_footballer_id"));
                // The last thirteen draws (one free, one paid and eleven) all come from
                // footballers listed in gacha groups 1 and 2.
                Assert.All(Draws(c).Skip(n - 13), id => Assert.Contains(id, lineUp));   // from the gachas' line-ups
                // A footballer drawn again is not owned twice: the owned one levels up, on the server and in the game.
                Assert.Equal(c.Acc.Footballers.Count, c.Acc.Footballers.Select(f => f.footballer_id).Distinct().Count());
                Assert.Contains(c.Acc.Footballers, f => f.level > 1);
                // Ids and levels match between the server's footballers and the game's cache.
                Assert.Equal(c.Acc.Footballers.OrderBy(f => f.id).Select(f => f.id + ":" + f.level),
                    GameStateManager.OwnedFootballerData.Value.Values.OrderBy(d => d.id).Select(d => d.id + ":" + d.level));
                c.G.Run("send GachaScene ClickHistoryTab", "frames 30");
                // The history tab asks the server for the draw histories.
                Assert.Contains("get_gacha_footballer_histories", c.G.Server.Received);
            }
        }

        [Fact]
        public void GachaRevealsPlayToTheirEndAKeepersResultShowsHisStatsAndTheBannersComeBackUpdated()
        {
            using (var c = new Club(a => a.User.money = 5000))
            {
                var gacha = OpenGacha(c);
                c.G.Run("send GachaScene onClick_Category01", "frames 5", "send GachaScene onClick_GachaStart");
                // Premium draws until a goalkeeper comes (the server's draws are seeded): each reveal plays to its end by
                // itself, where a tap on the screen shows the result.
                PcFootballerData drawn = null;
                // At most eight premium draws are made; the loop stops at the first goalkeeper,
                // and the assertion after it fails if none came.
                for (int n = Draws(c).Count, i = 0; i < 8 && (drawn == null || drawn.position_id != FootballerPositionType.GK); i++)
                {
                    if (i > 0) c.G.Run("send GachaScene onClick_GachaRestart");
                    n = Drawn(c, n, 1);
                    // Ten seconds let the reveal play to its end before the tap on the screen
                    // shows the result.
                    c.G.Run("wait 10");
                    Assert.Equal("", c.G.Run("click GachaScene/mGachaponPanel/PlayerGetScene(Clone)/screenButton", "wait 2"));
                    drawn = PcFootballerDataManager.Get(Draws(c).Last());
                }
                Assert.Equal(FootballerPositionType.GK, drawn.position_id);
                // His keeper stats are shown (jump, toughness, saving, stamina, defense); the five rows below are hidden, the
                // scene is not.
                var rows = gacha.GetComponent<GachaResultPanel>().mPlayerParams;
                // The first five parameter rows show a keeper's five stats in this order.
                Assert.Equal(new[] { drawn.jump, drawn.toughness, drawn.saving, drawn.stamina, drawn.defense }.Select(x => x.ToString()), rows.Take(5).Select(l => l.Text));
                // Of the first ten rows, the last five are hidden for a keeper.
                Assert.Equal(new[] { true, true, true, true, true, false, false, false, false, false }, rows.Take(10).Select(l => l.gameObject.activeInHierarchy));
                // Back to the banners: the premium banner shows the points now left.
                c.G.Run("click GachaScene/backButtonGacha", "frames 5");
                // The banner text, formatted with the server's remaining money, appears in the
                // tree as a quoted string.
                Assert.Contains("\"" + string.Format(Text("C_GACHA_LABEL_OWN_POINT"), c.Acc.User.money) + "\"", c.G.Tree());
                Assert.True(c.Acc.User.money < 5000);
            }
        }

        [Fact]
        public void GachaWithoutEnoughPointsDrawsNothingAndOffersTheShopsPointTab()
        {
            // The free draw is an hour away and the club has no premium points, so a premium draw
            // cannot be paid for.
            using (var c = new Club(a => a.FreeGachaAt = DateTime.Now.AddHours(1)))
            {
                OpenGacha(c);
                c.G.Run("send GachaScene onClick_Category01", "frames 5", "send GachaScene onClick_GachaStart");
                var d = c.Dialog();
                Assert.Equal(Text("C_GACHA_MESSAGE_LESS_SOLMELOR_POINT"), c.DialogText(d));   // not enough premium points
                Assert.Equal("", c.G.Answer("Ok"));
                // The short-points message is followed by an offer of the shop; No declines it and
                // leaves no dialog open.
                Assert.Equal("", c.G.Answer("No"));                     // not now: the banners again
                Assert.Null(Object.FindObjectOfType(typeof(SystemDialog)));
                c.G.Run("frames 5", "send GachaScene onClick_Category01", "frames 5", "send GachaScene onClick_GachaStart");
                Assert.Equal("", c.G.Answer("Ok"));
                // Yes on the offer goes to the shop, opened on its premium point panel.
                Assert.Equal("", c.G.Answer("Yes"));                    // go and buy some
                Assert.True(c.G.RunUntilScene("Shop", 600));
                c.G.Run("frames 10");
                var shop = (ShopScene)Object.FindObjectOfType(typeof(ShopScene));
                Assert.Equal("SOLMELORPointPanel", shop.m_uiPanelManager.CurrentPanel.name);
                // No draw was ever requested from the server.
                Assert.DoesNotContain("play_gacha", c.G.Server.Received);
            }
        }
    }
}
