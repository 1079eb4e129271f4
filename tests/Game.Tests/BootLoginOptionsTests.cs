/*
 * Drives the game through GameHarness as a player would, then checks what the screen shows, what
 * the server received and what the server's world holds. Each test starts from either a new
 * harness or GameHarness.Club, which has already finished a first start and the tutorial. It sends
 * host commands ("send", "click", "text", "frames") and waits for a scene or a label before
 * answering the system dialog. Several tests press Start or return to Top more than once on the
 * same harness, so the second pass sees the server and PlayerPrefs state left by the first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Login screen, its error paths, the club creation screens and the option screen, as a player reaches them.
    public class BootLoginOptionsTests
    {
        /// <summary>From Logo to the Login screen with the server picked, then Start pressed (on the network given).</summary>
        static void PressStart(GameHarness g, NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            g.Start();
            Assert.True(g.RunUntilScene("Login"));
            // ShowList fetches the server list; "Server 1" appearing as a label means the list
            // arrived, and only then is Start meaningful.
            g.Run("send NGUILogin ShowList");
            Assert.True(Shows(g, "Server 1", 300));   // the list came (NLogin.hasServer is static: it may be left from an earlier run)
            // The network state is set only after the list has shown, so the list request ran with
            // the value already there and only the Start press sees the one given.
            Application.internetReachability = network;
            g.Run("send LoginScene OnButtonClickStart");
        }

        static bool Shows(GameHarness g, string text, int frames = 600)
        {
            // The text is wrapped in quotes because the tree dump prints each label in quotes, so
            // only a label equal to the whole text matches ("Server 1" does not match "Server
            // 10").
            return g.RunUntil(() => g.Tree().Contains("\"" + text + "\""), frames);
        }

        [Fact]
        public void WithoutANetworkStartAsksForOneAndOffersTheServerListAndStartAgain()
        {
            using (var g = new GameHarness())
            {
                // With NotReachable the game must stop before sending any request, which the check
                // on Received below confirms.
                PressStart(g, NetworkReachability.NotReachable);
                Assert.True(Shows(g, "请您在连接网络的环境下进行游戏。"));
                // Answer returns "" when the button was found and clicked, so a non-empty result
                // means the dialog or its button was missing.
                Assert.Equal("", g.Answer("Ok"));
                // Both the Start and Login panels staying active is what lets the player press
                // Start again.
                Assert.True(NStart.Instance.gameObject.activeSelf && NLogin.Instance.gameObject.activeSelf);
                Assert.DoesNotContain("login", g.Server.Received);
            }
        }

        [Fact]
        public void AWrongClientVersionOffersTheUpdateAndMaintenanceStopsAtTheFirstRequest()
        {
            using (var g = new GameHarness())
            {
                // 32 is not the version the game accepts; 31, set below on the same harness, is.
                g.Server.ClientVersion = 32;
                PressStart(g);
                Assert.True(Shows(g, "Network message error version"));
                Assert.Equal("", g.Answer("Ok"));
                // The update link the game opens is the server's base address with a trailing
                // slash, recorded in HostWorld.OpenedUrls.
                Assert.Contains(g.Server.BaseUrl + "/", HostWorld.OpenedUrls);
                Assert.DoesNotContain("login", g.Server.Received);

                // The same harness presses Start again, now with the right version, so only
                // maintenance can stop it.
                g.Server.ClientVersion = 31;
                g.Server.Maintenance = true;
                PressStart(g);
                // The first request after Start is the device's id change (MessageUiidSend); refused, the game offers
                // a retry and the Login screen's server list and Start again; nothing was sent past it.
                Assert.True(Shows(g, "重试", 1500));
                Assert.Equal("", g.Answer("Ok"));
                Assert.True(NStart.Instance.gameObject.activeSelf && NLogin.Instance.gameObject.activeSelf);
                // After OK no system dialog may remain, or the next Start press would sit behind
                // it.
                Assert.False(DialogManager.Instance.IsExistSystemDialog);
                Assert.DoesNotContain("login", g.Server.Received);
            }
        }

        [Fact]
        public void ABlacklistedUserIsStoppedAtLoginAndARestrictedOneWarnedOnTopNewsShowsTheLoginPage()
        {
            using (var g = GameHarness.Club())
            {
                // Single holds because Club signs up exactly one account on its own server.
                var acc = g.Server.World.Accounts.Single();
                acc.Banned = true;
                // Cleared so the checks below see only this start's requests and not the ones Club
                // made.
                g.Server.Received.Clear();
                PressStart(g);
                Assert.True(Shows(g, "Black list login blocked user"));
                Assert.Equal("Login", Application.loadedLevelName);
                // The ban stops the game before the user data request.
                Assert.DoesNotContain("get_user", g.Server.Received);
                // The news button shows the login_before page of url_web_view (stage address in this debug build).
                Assert.Equal("", g.Answer("Ok"));
                g.Run("send LoginScene OnButtonClickNews");
                var web = NewsView.Instance.GetComponentInChildren<WebViewObject>();
                Assert.True(NewsView.Instance.IsOpen() && web.visible);
                Assert.Equal("https://web.example/sta/login_before", web.url);

                acc.Banned = false;
                // A restriction without a ban lets the login through and only warns, which is why
                // StartToTop must still reach Top.
                acc.BlacklistType = 1;
                acc.User.tutorial2.status = (int)ShortTutorial.Tutorial2.ID.END;   // past the challenge board, which comes first
                Assert.True(g.StartToTop());
                Assert.True(Shows(g, "Black list limit message"));
            }
        }

        [Fact]
        public void ASessionTheServerNoLongerKnowsEndsInTheSessionDialogAndLogin()
        {
            using (var g = GameHarness.Club())
            {
                // The game still holds its old session id, so its next request is refused with the
                // session error.
                g.Server.World.Accounts.Single().SessionId = "expired";
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Config");
                Assert.True(g.RunUntilScene("Option"));
                g.Run("send OptionScene OnButtonClickSerial", "text OptionScene/serialView/inputField WELCOME", "send OptionScene/serialView OnButtonClickOK");
                Assert.True(Shows(g, "Network message error session"));
                Assert.Equal("", g.Answer("Ok"));
                Assert.True(g.RunUntilScene("Login", 300));
                // The refused request consumed no serial.
                Assert.Empty(g.Server.World.UsedSerials);
            }
        }

        [Fact]
        public void MasterDataIsDownloadedOnlyWhenTheServersVersionChanged()
        {
            using (var g = GameHarness.Club())
            {
                // Unchanged: checkVersion.php's text equals the saved "check" (and the table versions match), so no get_masters.
                g.Server.Received.Clear();
                Assert.True(g.StartToTop());
                Assert.DoesNotContain("get_masters", g.Server.Received);
                Assert.Contains("GET /api/checkVersion.php", g.Server.Received);

                // Raising one table's version is enough to make the start fetch masters again.
                g.Server.Masters.Versions["texts"]++;
                g.Server.Received.Clear();
                Assert.True(g.StartToTop());
                Assert.Contains("get_masters", g.Server.Received);
            }
        }

        [Fact]
        public void TheCreateClubScreenRefusesAnEmptyNameAnNgWordAndCutsALongNameThenSignsUp()
        {
            using (var g = new GameHarness())
            {
                Assert.True(g.StartToTop());
                // Stops at CREATECLUB, so the empty club name is never typed.
                g.PlayTutorial("", ShortTutorialState.CREATECLUB);
                var user = g.Server.World.Accounts.Single().User;
                const string Scene = "CreateClub(Clone)";
                g.Run("send " + Scene + " OnButtonClickPanelNameDecide");
                Assert.True(Shows(g, "Createclub message error nothing clubname"));
                Assert.Equal("", g.Answer("Ok"));   // a warning's red OK closes it
                // A closed warning is destroyed, not hidden, so no SystemDialog object is left.
                Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(SystemDialog)));
                // OnFieldInputPanelName is what takes the typed text into the screen; the text
                // command alone does not submit it.
                g.Run("text " + Scene + "/nameInputField Forbidden FC", "send " + Scene + " OnFieldInputPanelName", "send " + Scene + " OnButtonClickPanelNameDecide");
                Assert.True(Shows(g, "Createclub message error wrong clubname"));
                Assert.Equal("", g.Answer("Ok"));
                g.Run("text " + Scene + "/nameInputField Harbour Athletic", "send " + Scene + " OnFieldInputPanelName");
                // "Harbour Athletic" has 16 characters; the cut keeps the first 12, "Harbour
                // Athl".
                Assert.True(Shows(g, "Createclub message inputname max over: 12"));
                Assert.Contains("\"Harbour Athl\"", g.Tree());
                // With a name and a town (area, then town, from the choice lists: their rows share one name, the first is the
                // prompt) the club is signed up with the preset kit and emblem.
                Assert.Equal("", g.Answer("Ok"));
                // Pick returns "" when every tap hit. Town row [3] sits after the prompt row, so
                // it is the second town, which "Hometown 2" and hometown_id 2 below confirm.
                Assert.Equal("", Pick(g, Scene + "/areaChoice", Scene + "/areaChoice/list", 2) + Pick(g, Scene + "/townChoice", Scene + "/townChoice/list", 3));
                Assert.Contains("townChoice {LabelButton, Choice, MeshRenderer} \"Hometown 2\"", g.Tree());
                g.Run("text " + Scene + "/nameInputField Harbour FC", "send " + Scene + " OnFieldInputPanelName", "send " + Scene + " OnButtonClickPanelNameDecide");
                // "Harbour FC" is 10 characters, within the 12 limit, so it is signed up
                // unchanged.
                Assert.True(g.RunUntil(() => user.club_name == "Harbour FC", 300));
                Assert.Equal(2, user.hometown_id);
            }
        }

        [Fact]
        public void LoginsAvatarEditorButtonOpensCharaMakeWhichStepsThroughTheBarcodeParts()
        {
            using (var g = GameHarness.Club())
            {
                // Club has already started twice, so the player bundle and barcode parts are on
                // the device when CharaMake opens.
                g.Start();
                Assert.True(g.RunUntilScene("Login"));
                g.Run("send LoginScene OnButtonClickCMake");
                Assert.True(g.RunUntilScene("CharaMake", 30));
                // It needs the player bundle and the barcode parts on the device: after a first start, as here.
                Assert.True(Shows(g, "Hair:1", 5));
                g.Run("send CharaMakeScene OnClickBarcodeHair_Inc");
                // The label changes within two frames of the press, with no request in between.
                Assert.True(Shows(g, "Hair:2", 2));
            }
        }

        /// <summary>Opens a Choice's list and taps its nth row; what the taps printed.</summary>
        static string Pick(GameHarness g, string choice, string list, int n)
        {
            // The two frames after each click let the list open and close before the next tap. The
            // outputs are joined, so "" means all taps found their targets.
            return g.Run("click " + choice, "frames 2", "click " + list + "/ListItem(Clone)[" + n + "]", "frames 2");
        }

        [Fact]
        public void TheOptionScreenSavesSoundOpensSupportShowsHelpAndChangesTheClubPhrase()
        {
            using (var g = GameHarness.Club())
            {
                var acc = g.Server.World.Accounts.Single();
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Config");
                Assert.True(g.RunUntilScene("Option"));
                // The BGM toggle is written to SaveDataManager.Data at once, before any Cancel.
                g.Run("send OptionScene OnButtonClickSound", "send OptionScene/soundView OnButtonClickBGM", "frames 2");
                Assert.False(SaveDataManager.Data.soundBgmEnable);
                Assert.Contains("\"背景音乐: 关\"", g.Tree());
                // Opening and closing the sound view twice checks that masks do not pile up across
                // openings.
                g.Run("send OptionScene/soundView OnButtonClickCancel", "send OptionScene OnButtonClickSound", "send OptionScene/soundView OnButtonClickCancel", "frames 2");
                var sound = ((OptionScene)UnityEngine.Object.FindObjectOfType(typeof(OptionScene))).soundView;
                Assert.DoesNotContain(sound.transform.Cast<Transform>(), c => c.name == sound.prefabScreenMask.name + "(Clone)");   // each closing takes its mask
                g.Run("send OptionScene OnButtonClickSupport");
                // The support address carries the account's uuid encoded by CY_Encoder; StartsWith
                // allows more parameters after it.
                Assert.Contains(HostWorld.OpenedUrls, u => u.StartsWith("https://web.example/sta/support?id=" + CY_Encoder.GetEncodedString(acc.Uuid)));
                g.Run("send OptionScene OnButtonClickHelp", "frames 2");
                Assert.Contains("{UIListItem} \"Matches\"", g.Tree());   // help_menus
                g.Run("send OptionScene/helpView ClickCloseButton", "send OptionScene OnButtonClickClubPhraseChange", "frames 2");
                const string Phrases = "TP_ChangeCommentView(Clone)";
                Assert.Equal("", Pick(g, Phrases + "/phraseChoice1", Phrases + "/phraseList1", 4));   // "Welcome"
                g.Run("send " + Phrases + " OnClickButtonOK");
                // Row 4 of the first phrase list stores id 14; the second choice, left untouched,
                // must read 21.
                Assert.True(g.RunUntil(() => acc.User.club_phrases_id1 == 14, 300));
                Assert.Equal(21, acc.User.club_phrases_id2);
                g.Run("send OptionScene OnButtonClickBack_Option");
                // Back from the Option screen leads to the Login scene.
                Assert.True(g.RunUntilScene("Login", 300));
            }
        }

        [Fact]
        public void CreditsShowTheirTextTheFrameRateIsSavedAndARecheckRestoresAMissingBundleAtTheNextStart()
        {
            using (var g = GameHarness.Club())
            {
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Config");
                Assert.True(g.RunUntilScene("Option"));
                g.Run("send OptionScene OnButtonClickCredits", "frames 3");
                Assert.Contains("\"Credits: the people who made this game.\"", g.Tree());   // help_texts of help id -1
                g.Run("send OptionScene/creditView OnButtonClickCancel", "send OptionScene OnButtonClickFPS", "frames 3", "send OptionScene/fpsView/fps30 OnClick", "frames 2");
                // The 30 fps choice is both saved under "fps" and applied to
                // Application.targetFrameRate.
                Assert.Equal(30, PlayerPrefs.GetInt("fps"));
                Assert.Equal(30, Application.targetFrameRate);

                // A bundle lost from the cache stays lost while the saved check matches the server's...
                string bundle = System.IO.Path.Combine(g.RunDir, "cache", "stadium9.unity3d");
                // The bundle is removed from the run folder's cache behind the game's back.
                System.IO.File.Delete(bundle);
                Assert.True(g.StartToTop());
                Assert.False(System.IO.File.Exists(bundle));
                // ...and the recheck clears the saved check, so the next start checks every bundle again.
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Config");
                Assert.True(g.RunUntilScene("Option"));
                g.Run("send OptionScene OnButtonClickRecheck", "frames 2");
                Assert.Equal("", g.Answer("Yes"));
                // The recheck empties the saved "check", so the next start's version text no
                // longer matches it.
                Assert.Equal("", PlayerPrefs.GetString("check"));
                Assert.True(g.StartToTop());
                // That start checks every bundle and downloads the missing one again.
                Assert.True(System.IO.File.Exists(bundle));
            }
        }

        [Fact]
        public void ASerialCodeGivesItsItemsOnceAndUnknownOrEmptyCodesAreRefused()
        {
            using (var g = GameHarness.Club())
            {
                var acc = g.Server.World.Accounts.Single();
                // An item id the account lacks counts as 0, so the +3 check below holds either
                // way.
                int drinks = acc.Items.ContainsKey(2) ? acc.Items[2] : 0;
                g.Run("click GameStateManager(Clone)/GameMenuBar(Clone)/menuList/Config");
                Assert.True(g.RunUntilScene("Option"));
                // OK on an empty field warns on the device without a server request.
                g.Run("send OptionScene OnButtonClickSerial", "send OptionScene/serialView OnButtonClickOK");
                Assert.True(Shows(g, "Campaign warnning serial input", 5));
                Assert.Equal("", g.Answer("Ok"));
                g.Run("text OptionScene/serialView/inputField NOSUCHCODE", "send OptionScene/serialView OnButtonClickOK");
                Assert.True(Shows(g, "Campaign error serial"));
                Assert.Equal("", g.Answer("Ok"));
                g.Run("text OptionScene/serialView/inputField WELCOME", "send OptionScene/serialView OnButtonClickOK");
                Assert.True(Shows(g, "Campaign success"));
                // WELCOME gives 3 of item 2.
                Assert.Equal(drinks + 3, acc.Items[2]);
                Assert.Equal("", g.Answer("Ok"));
                g.Run("send OptionScene OnButtonClickSerial", "text OptionScene/serialView/inputField WELCOME", "send OptionScene/serialView OnButtonClickOK");
                Assert.True(Shows(g, "Campaign error performed"));
                // The second use of the same code is refused and the count stays at drinks + 3.
                Assert.Equal(drinks + 3, acc.Items[2]);
            }
        }
    }
}
