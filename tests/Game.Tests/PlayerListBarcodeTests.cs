/*
 * Drives the game through a harness against an in-process server to check the player list and
 * barcode footballers end to end. Each test builds a club with GameHarness.Club, adjusting its
 * server account before the game logs in, then opens scenes through the menu bar with Menu. It
 * acts by sending Unity messages to objects (Send, Tap) or by running harness commands. Results
 * are read both from the scene's components (Rows, All, Answer) and from the server's account and
 * the request names it received, so each step checks that client and server agree. Every wait is a
 * bounded RunUntil, so a step that never happens fails its assertion instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The player list (owned footballers, sorting, information, bonus points, selling) and barcode footballers
    // (typed or scanned code → named footballer → player list), reached from Top through the menu bar.
    public class PlayerListBarcodeTests
    {
        const string Code = "4901234567894";   // a valid EAN-13

        /// <summary>A club past its tutorial on Top; its server record set up by the test before the second start.</summary>
        static GameHarness Club(Action<Account> setup) { return GameHarness.Club((s, a) => setup(a)); }

        /// <summary>
        /// Settles the harness first so the menu bar is in place before the click; the scene must
        /// then load within the bound of 900 or the test fails.
        /// </summary>
        static void Menu(GameHarness g, string item, string scene)
        {
            g.Settle();
            g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/" + item);
            Assert.True(g.RunUntilScene(scene, 900));
        }

        /// <summary>Menu → Barcode; the device model check answered, the guidance's first dialog closed.</summary>
        static void EnterBarcode(GameHarness g)
        {
            Menu(g, "Barcode", "Barcode");
            // The scene first asks the server for the device's model info; waiting for that
            // request keeps the later steps from racing the reply.
            Assert.True(g.RunUntil(() => g.Server.Received.Contains("get_device_model_info"), 120));
            g.Run("frames 30");
            // The guidance opens with a dialog that has to be closed with Ok before the scene's
            // buttons can be reached; Answer waits for it to appear.
            Answer(g, "Ok");
        }

        static T[] All<T>() where T : Component
        {
            // Keeps only components whose object is active in the hierarchy, so hidden or closed
            // windows left in the scene are not counted; an empty array means none is showing.
            return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>The rows of the list in their order.</summary>
        static List<PlayerListPanel> Rows()
        {
            var list = UnityEngine.Object.FindObjectOfType(typeof(PlayerListScene)) as PlayerListScene;
            // Returns an empty list while no player list scene exists, so polling predicates such
            // as Rows().Count == n can run from the first frame without a null check.
            return list == null ? new List<PlayerListPanel>() : list.playerList.GetComponentsInChildren<PlayerListPanel>().ToList();
        }

        /// <summary>
        /// Single fails the test when no row, or more than one row, carries the name.
        /// </summary>
        static PlayerListPanel Row(string name) { return Rows().Single(r => r.nameLabel.Text == name); }

        /// <summary>
        /// Own footballers are labelled by their master id, e.g. footballer_id 12 shows as "Player
        /// 12"; the master-column dictionary in the list test builds its keys the same way.
        /// </summary>
        static string Name(Footballer f) { return "Player " + f.footballer_id; }

        /// <summary>Taps a button ("Ok", "Yes") of the open dialog; returns its message (null when none is open).</summary>
        static string Answer(GameHarness g, string button)
        {
            // Waits up to 150 for any active dialog; if none comes, FirstOrDefault yields null and
            // the method returns without tapping.
            g.RunUntil(() => All<SystemDialog>().Length > 0, 150);
            var d = All<SystemDialog>().FirstOrDefault();
            if (d == null) return null;
            // The message is the first non-empty text among the dialog's message labels, skipping
            // null entries, so a dialog with a blank first line still reports its text.
            string m = d.listMessage.Where(l => l != null).Select(l => l.Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            // Any non-empty reply from the harness fails the test here.
            Assert.Equal("", g.Answer(button));
            // Twenty frames let the dialog close and the scene react before the caller asserts on
            // the next state.
            g.Run("frames 20");
            return m;
        }

        static void Send(GameHarness g, Component c, string method, string arg = null)
        {
            // The rows share one name, so the message goes to the object itself (what its button does).
            if (arg == null) c.gameObject.SendMessage(method); else c.gameObject.SendMessage(method, arg);
            // Each Send is followed by twenty frames, so the message's effects (windows opening,
            // requests sent) are visible to the next assertion.
            g.Run("frames 20");
        }

        [Fact]
        public void PlayerList_ShowsOwnedFootballers_SortedByRarityPositionAndLevel()
        {
            // Levels are spread over 1 to 5 from each footballer's id, e.g. id 3 gives 21 % 5 = 1
            // and so level 2, giving the level sort at the end distinct values to order.
            using (var g = Club(a => { foreach (var f in a.Footballers) f.level = 1 + (int)(f.id * 7 % 5); }))
            {
                Account acc = g.Server.World.Accounts.Single();
                Menu(g, "PlayerList", "PlayerList");
                // The list is complete once there is one row per footballer the server says the
                // club owns.
                Assert.True(g.RunUntil(() => Rows().Count == acc.Footballers.Count, 300));
                g.Run("frames 5");
                // Opening the list also asks the server for gifts.
                Assert.Contains("get_gifts", g.Server.Received);
                var byName = acc.Footballers.ToDictionary(Name);
                // Both sides are sorted by name, so this checks that the two sets of names are
                // equal without depending on the list's order.
                Assert.Equal(byName.Keys.OrderBy(n => n), Rows().Select(r => r.nameLabel.Text).OrderBy(n => n));
                // Starting members carry the "start member" mark and no sell button; bench players can be sold.
                foreach (var r in Rows())
                {
                    bool eleven = World.InEleven(acc.Team, byName[r.nameLabel.Text].id);
                        Assert.Equal(eleven ? "Present state start member" : "", r.signUpLabel.Text);
                    // A starting member's row holds one label button and a bench player's row
                    // holds two; the second is the sale button.
                    Assert.Equal(eleven ? 1 : 2, r.GetComponentsInChildren<LabelButton>().Length);
                }
                // Master rows of pc_footballers, keyed the way row names are, so col(name, column)
                // reads one master column for a row.
                var pc = g.Server.Masters.Rows("pc_footballers").ToDictionary(p => "Player " + p["id"]);
                Func<string, string, int> col = (n, c) => MasterData.Int(pc[n], c);

                var rarity = Rows().Select(r => col(r.nameLabel.Text, "rarity_id")).ToList();
                // The default order is rarity from highest to lowest.
                Assert.Equal(rarity.OrderByDescending(x => x), rarity);

                g.Run("send PlayerListScene OnClickSortPositionButton", "frames 10");
                var pos = Rows().Select(r => new { p = col(r.nameLabel.Text, "position_id"), r = col(r.nameLabel.Text, "rarity_id") }).ToList();
                // After the position sort, rows go by position ascending, then by rarity
                // descending within a position. Each pair is encoded as p*10+r, e.g. position 2
                // with rarity 3 gives 23, which keeps pairs distinct while rarity ids stay below
                // 10.
                Assert.Equal(pos.OrderBy(x => x.p).ThenByDescending(x => x.r).Select(x => x.p * 10 + x.r), pos.Select(x => x.p * 10 + x.r));

                g.Run("send PlayerListScene OnClickSortLevelButton", "frames 10");
                // The level label's first three characters are dropped to leave the number, which
                // must match the server's level for that footballer.
                var levels = Rows().Select(r => int.Parse(r.lebelLabel.Text.Substring(3))).ToList();
                Assert.Equal(Rows().Select(r => byName[r.nameLabel.Text].level), levels);
                Assert.Equal(levels.OrderByDescending(x => x), levels);
                // The levels set up at the start must differ, because a descending check would
                // also pass on equal values in any order.
                Assert.True(levels.Distinct().Count() > 1);
            }
        }

        /// <summary>A tap on a row's button (a clone of the row's button prefab), as `click` makes it.</summary>
        static void Tap(GameHarness g, PlayerListPanel row, string button) { Send(g, row.transform.Find(button + "(Clone)"), "OnClick"); }

        [Fact]
        public void PlayerInformation_ShowsFootballer_AndStatusPointsAreSaved()
        {
            Footballer bonus = null;
            // The first bench footballer gets three bonus points to place and is kept in bonus, so
            // later checks can compare it with the server's record.
            using (var g = Club(a => { bonus = a.Footballers.First(f => f.id == a.Team.user_footballer_id_bench1); bonus.bonus_point = 3; }))
            {
                Menu(g, "PlayerList", "PlayerList");
                // More than eleven rows means the bench footballers are listed too.
                Assert.True(g.RunUntil(() => Rows().Count > 11, 300));
                Tap(g, Row(Name(bonus)), "InfoButton");
                var info = All<PlayerInformationWindow>().Single();
                Assert.Equal(Name(bonus), info.theName.GetComponent<Label>().Text);
                // Each number label shows its own parameter (the master's kick and speed, nothing allocated yet).
                Func<PlayerParameterRenderer, string> shown = r => r.GetComponent<Label>().Text;
                var master = PcFootballerDataManager.Get(bonus.footballer_id);
                // With nothing allocated yet, kick and speed on screen equal the master's values,
                // and the allocatable label shows the three bonus points.
                Assert.Equal(new[] { bonus.level.ToString(), "3", master.kick.ToString(), master.speed.ToString() },
                    new[] { shown(info.parametersLevel), shown(info.allocatablePt), shown(info.FieldPlayerParameters[0]), shown(info.FieldPlayerParameters[4]) });
                // An own footballer has no club affiliation to show.
                Assert.True(info.affiliationButton == null && info.allocateButton != null);

                // These are the server's kick and speed before allocation; the expected values are
                // these plus the points placed.
                int kick = bonus.kick, speed = bonus.speed;
                Send(g, info, "OnClickStatusSetupButton");
                var setup = All<PlayerStatusSetup>().Single();
                Send(g, setup, "AddPoint", "0");
                Send(g, setup, "AddPoint", "0");
                // AddPoint takes the parameter index as a string: two points go to index 0 and one
                // to index 2, which become kick and speed in the check below.
                Send(g, setup, "AddPoint", "2");
                Send(g, setup, "AddPoint", "2");   // only three points to place: refused
                // The remaining-points label must read 0 after the fourth point is refused.
                Assert.Equal("0", setup.pointLabel.Text);
                Send(g, setup, "OnClickDecide");
                // Deciding closes the setup window once the server has taken the points.
                Assert.True(g.RunUntil(() => All<PlayerStatusSetup>().Length == 0, 120));
                Assert.Contains("assign_bonus_points", g.Server.Received);
                Assert.Equal(new[] { kick + 2, speed + 1, 0 }, new[] { bonus.kick, bonus.speed, bonus.bonus_point });
                var owned = GameStateManager.OwnedFootballerData.Value[bonus.id];
                // The game's cached copy of the footballer must carry the same values as the
                // server, with its bonus points back at 0.
                Assert.Equal(new[] { kick + 2, speed + 1, 0 }, new[] { owned.kick, owned.speed, owned.bonus_point });
                // With no points left, the info window no longer has an allocate button.
                Assert.True(info.allocateButton == null);
            }
        }

        [Fact]
        public void SellPlayer_AddsClubMoney_AndServerRefusalKeepsHim()
        {
            using (var g = Club(a => { }))
            {
                Account acc = g.Server.World.Accounts.Single();
                Menu(g, "PlayerList", "PlayerList");
                Assert.True(g.RunUntil(() => Rows().Count == acc.Footballers.Count, 300));
                Footballer sold = acc.Footballers.First(f => f.id == acc.Team.user_footballer_id_bench1);
                Footballer cup = acc.Footballers.First(f => f.id == acc.Team.user_footballer_id_bench2);
                // The expected sale amount is the sell_price column of the sold footballer's
                // master row.
                int price = MasterData.Int(g.Server.Masters.Rows("pc_footballers").First(p => MasterData.Int(p, "id") == sold.footballer_id), "sell_price");

                // Entered in a cup meanwhile: the server refuses, the footballer stays.
                acc.CupDecks[1] = new GameServer.Team { user_footballer_id1 = cup.id };
                Tap(g, Row(Name(cup)), "SaleButton");
                Send(g, All<PlayerSaleWindow>().Single().saleButton.transform, "OnClick");
                // The confirmation starts with the sell prompt followed by the price, so only the
                // prefix is checked for this footballer.
                Assert.StartsWith("Playerlist message confirm sell", Answer(g, "Yes"));
                Assert.Equal("Playerlist message not sell this player", Answer(g, "Ok"));
                Assert.Contains(cup, acc.Footballers);
                // The sale window stays open after the refusal and is closed before the next row
                // is tapped.
                Send(g, All<PlayerSaleWindow>().Single(), "CloseTheWindow");

                Tap(g, Row(Name(sold)), "SaleButton");
                Send(g, All<PlayerSaleWindow>().Single().saleButton.transform, "OnClick");
                Assert.Equal("Playerlist message confirm sell: " + price, Answer(g, "Yes"));
                Assert.Equal("Playerlist message sucess sell", Answer(g, "Ok"));
                int owned = acc.Footballers.Count;
                // The list refreshes to the new number of owned footballers.
                Assert.True(g.RunUntil(() => Rows().Count == owned, 120));
                Assert.DoesNotContain(sold, acc.Footballers);
                // Selling the footballer also empties his bench slot on the server.
                Assert.Null(acc.Team.user_footballer_id_bench1);
                // The club starts with no club money here, so after one sale its total equals the
                // price, both on the server and in the game's user data.
                Assert.Equal(price, acc.User.game_point);
                Assert.Equal(price, GameStateManager.UserData.Value.game_point);
                Assert.DoesNotContain(Name(sold), Rows().Select(r => r.nameLabel.Text));
            }
        }

        [Fact]
        public void SellPlayer_RefusedWhenElevenWouldNotRemain_OrForTheOnlyKeeper()
        {
            Footballer field = null, keeper = null;
            using (var g = Club(a =>
            {
                // Eleven footballers; the keeper and one field player out of the eleven, so both show a sell button.
                foreach (var f in a.Footballers.Where(f => !World.InEleven(a.Team, f.id)).ToList()) a.Footballers.Remove(f);
                // Only nine field slots keep their footballers, so the tenth field player drops
                // out of the eleven; with the keeper slot emptied below, both rows get a sale
                // button.
                a.Team.SetSlots(new long?[] { a.Team.user_footballer_id1, a.Team.user_footballer_id2, a.Team.user_footballer_id3, a.Team.user_footballer_id4,
                    a.Team.user_footballer_id5, a.Team.user_footballer_id6, a.Team.user_footballer_id7, a.Team.user_footballer_id8, a.Team.user_footballer_id9,
                    null, null, null, null, null, null });
                field = a.Footballers.Single(f => !World.InEleven(a.Team, f.id));
                // The keeper is looked up before his slot is cleared, because the lookup matches
                // on that slot's id.
                keeper = a.Footballers.Single(f => f.id == a.Team.user_footballer_id_keeper);
                a.Team.user_footballer_id_keeper = null;
            }))
            {
                Menu(g, "PlayerList", "PlayerList");
                Assert.True(g.RunUntil(() => Rows().Count == 11, 300));
                Tap(g, Row(Name(field)), "SaleButton");
                Send(g, All<PlayerSaleWindow>().Single().saleButton.transform, "OnClick");
                // Selling the field player would leave ten, so the client refuses with the
                // eleven-members message.
                Assert.Equal("Playerlist message not sell member11", Answer(g, "Ok"));
                Send(g, All<PlayerSaleWindow>().Single(), "CloseTheWindow");
                Tap(g, Row(Name(keeper)), "SaleButton");
                Send(g, All<PlayerSaleWindow>().Single().saleButton.transform, "OnClick");
                // The keeper is the only goalkeeper the club owns, so his sale is refused too.
                Assert.Equal("Playerlist message not sell keeper", Answer(g, "Ok"));
                // Both refusals happen on the device: no sell request reaches the server and all
                // eleven footballers remain.
                Assert.DoesNotContain("sell_item", g.Server.Received);
                Assert.Equal(11, g.Server.World.Accounts.Single().Footballers.Count);
            }
        }

        [Fact]
        public void Barcode_TypedCode_NamedFootballerJoinsThePlayerList()
        {
            // A thousand club money covers the 100 that the barcode footballer costs, leaving the
            // 900 checked after creation.
            using (var g = Club(a => a.User.game_point = 1000))
            {
                Account acc = g.Server.World.Accounts.Single();
                EnterBarcode(g);
                // Opens the input window, types the code into its field and confirms it, as a
                // player typing the code would.
                g.Run("send BarcodeScene OnButtonClickInput", "text BarcodeScene/m_pBarcodeInputWindow/inputField " + Code,
                    "send BarcodeScene/m_pBarcodeInputWindow OnButtonClickOK", "frames 10");
                Assert.Equal("Barcode message confirm create: 100", Answer(g, "Yes"));
                // The rename window appears only after the server has checked the code.
                Assert.True(g.RunUntil(() => GameObject.Find("BarcodeScene/windowRename") != null, 120));
                Assert.Contains("check_barcode_id", g.Server.Received);

                // An empty name and an NG word are refused on the device; nothing is sent.
                g.Run("text BarcodeScene/fieldName \" \"", "send BarcodeScene OnFieldInputName", "send BarcodeScene OnButtonClickConfirm");
                Assert.Equal("Barcode message error nothing name", Answer(g, "Ok"));
                g.Run("text BarcodeScene/fieldName MYbadword", "send BarcodeScene OnFieldInputName", "send BarcodeScene OnButtonClickConfirm");
                Assert.Equal("Barcode message error wrong name", Answer(g, "Ok"));
                // Neither refused name produced a create request.
                Assert.DoesNotContain("create_barcode_footballer", g.Server.Received);

                g.Run("text BarcodeScene/fieldName Taro", "send BarcodeScene OnFieldInputName", "send BarcodeScene OnButtonClickConfirm");
                Assert.Equal("Barcode message confirm name final check: Taro", Answer(g, "Yes"));
                // The test treats footballer_type 2 as the kind a barcode creates, so one
                // appearing on the server marks the creation as done.
                Assert.True(g.RunUntil(() => acc.Footballers.Any(f => f.footballer_type == 2), 300));
                var record = g.Server.World.Barcodes.Values.Single();
                // The server's barcode record keeps the typed code and the chosen name.
                Assert.Equal(new object[] { Code, "Taro" }, new[] { record["code"], record["name"] });
                Assert.Equal(900, acc.User.game_point);
                // The scene then shows the new footballer's name.
                Assert.True(g.RunUntil(() => GameObject.Find("BarcodeScene/labelParamName") != null
                    && GameObject.Find("BarcodeScene/labelParamName").GetComponent<Label>().Text == "Taro", 60));

                Menu(g, "PlayerList", "PlayerList");
                Assert.True(g.RunUntil(() => Rows().Any(r => r.nameLabel.Text == "Taro"), 300));
                // The new footballer adds one row, matching the server's count.
                Assert.Equal(acc.Footballers.Count, Rows().Count);
            }
        }

        [Fact]
        public void Barcode_ScannedCode_OfAKnownFootballer_OncePerClub()
        {
            using (var g = Club(a => a.User.game_point = 1000))
            {
                Account acc = g.Server.World.Accounts.Single();
                // The device's camera reads barcodes; the code was made into a footballer by another club before.
                g.Server.World.DeviceInputTypes[SystemInfo.deviceModel] = 1;
                // The known record is the stored data from Known with id 7 added.
                g.Server.World.Barcodes[7] = new Dictionary<string, object>(Known) { { "id", 7 } };
                EnterBarcode(g);
                // Confirm starts the scanner and the harness's scan command hands it the code; the
                // empty reply means the commands ran.
                Assert.Equal("", g.Run("send BarcodeScene OnButtonClickConfirm", "frames 5", "scan " + Code, "frames 5"));   // the camera reads the code
                Assert.Equal("Barcode message confirm create: 100", Answer(g, "Yes"));
                Assert.True(g.RunUntil(() => acc.Footballers.Any(f => f.footballer_type == 2), 300));
                // A known code gives the club the existing footballer, whose id is the record's 7,
                // instead of creating a new one.
                Assert.Equal(7, acc.Footballers.Single(f => f.footballer_type == 2).footballer_id);
                Assert.Equal(900, acc.User.game_point);
                // The name shown comes from the stored record; nothing was typed.
                Assert.True(g.RunUntil(() => GameObject.Find("BarcodeScene/labelParamName") != null
                    && GameObject.Find("BarcodeScene/labelParamName").GetComponent<Label>().Text == "Hanako", 120));

                // The same code again: the club has him already, nothing is charged.
                Assert.Equal("", g.Run("send BarcodeScene OnButtonClickConfirm", "frames 5", "scan " + Code, "frames 5"));   // the camera reads the code
                Assert.Equal("Barcode message confirm create: 100", Answer(g, "Yes"));
                // The server refuses the second creation after the confirmation, and neither the
                // number of barcode footballers nor the club money changes.
                Assert.Equal("Barcode message error same footballer", Answer(g, "Ok"));
                Assert.Equal(1, acc.Footballers.Count(f => f.footballer_type == 2));
                Assert.Equal(900, acc.User.game_point);
            }
        }

        /// <summary>
        /// The fields of a barcode record as the server stores it. Appearance sets every instance
        /// field of PersonAvatarInfomation to 0 by reflection, so the record has one entry per
        /// avatar field.
        /// </summary>
        static readonly Dictionary<string, object> Known = new Dictionary<string, object>
        {
            { "code", Code }, { "user_id", 99 }, { "region_id", 1 }, { "status", 1 }, { "sell_price", 50 }, { "can_gift", 1 },
            { "appearance", typeof(PersonAvatarInfomation).GetFields().Where(f => !f.IsStatic).ToDictionary(f => f.Name, f => (object)0) }, { "rarity_id", 2 }, { "position_id", 1 }, { "nationality_id", 1 }, { "name", "Hanako" },
            { "kick", 50 }, { "heading", 50 }, { "speed", 50 }, { "toughness", 50 }, { "finish", 60 }, { "assist", 50 }, { "control", 50 },
            { "defense", 50 }, { "strategy", 50 }, { "stamina", 50 }, { "jump", 0 }, { "saving", 0 }, { "skill_id1", 0 }, { "skill_id2", 0 }, { "skill_id3", 0 },
        };

        [Fact]
        public void Barcode_DeviceWithoutCameraReading_TypedCodesChecked()
        {
            // The server's setting names this device as one whose camera cannot read barcodes.
            Environment.SetEnvironmentVariable("GAME_SERVER_BARCODE_INPUT", "Other Device=1;" + SystemInfo.deviceModel + "=2");
            // The variable is cleared in finally, so later tests start the server without it even
            // when Typed fails.
            try { Typed(); } finally { Environment.SetEnvironmentVariable("GAME_SERVER_BARCODE_INPUT", null); }
        }

        static void Typed()
        {
            using (var g = Club(a => a.User.game_point = 100))
            {
                // The server recorded this device's model for the account at login, and that is
                // how the setting applies to it.
                Assert.Equal(SystemInfo.deviceModel, g.Server.World.Accounts.Single().DeviceModel);
                EnterBarcode(g);
                g.Run("send BarcodeScene OnButtonClickConfirm");
                Assert.Equal("Barcode input barcode read error device", Answer(g, "Ok"));
                // After the read error, the camera scanner is not running.
                Assert.False(EasyCodeScanner.IsScanning);
                // The input window is open instead of the scanner.
                g.Run("text BarcodeScene/m_pBarcodeInputWindow/inputField 49A", "send BarcodeScene/m_pBarcodeInputWindow OnButtonClickOK");
                Assert.Equal("Barcode input invalid code error", Answer(g, "Ok"));
                // Confirming the input window with no text gives the empty-input error.
                g.Run("send BarcodeScene OnButtonClickInput", "send BarcodeScene/m_pBarcodeInputWindow OnButtonClickOK");
                Assert.Equal("Barcode input input error", Answer(g, "Ok"));
                // A wrong check digit: the server answers INVALID_BARCODE.
                g.Run("send BarcodeScene OnButtonClickInput", "text BarcodeScene/m_pBarcodeInputWindow/inputField 4901234567890",
                    "send BarcodeScene/m_pBarcodeInputWindow OnButtonClickOK", "frames 10");
                // A code of the right form passes the client and the creation is confirmed, so the
                // server is the one that judges the check digit.
                Assert.Equal("Barcode message confirm create: 100", Answer(g, "Yes"));
                Assert.Equal("Barcode input invalid barcode error", Answer(g, "Ok"));
                // The refused code leaves no barcode record, and the club's 100 club money is
                // untouched.
                Assert.Empty(g.Server.World.Barcodes);
                Assert.Equal(100, g.Server.World.Accounts.Single().User.game_point);
            }
        }
    }
}
