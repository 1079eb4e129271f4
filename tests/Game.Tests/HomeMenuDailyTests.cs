using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Top, the menu bar, VIP, Daily and the lottery, as a club past its tutorial plays them.</summary>
    public class HomeMenuDailyTests
    {
        const string Menu = "GameStateManager(Clone)/GameMenuBar(Clone)/menuList/";

        static string Label(string path) { return HostWorld.Find(path, false).GetComponent<NGUILabel>().text; }

        static bool DialogShown(string text)
        {
            return OKDialog.Instance != null && OKDialog.Instance.transform.localPosition.z == -300f && OKDialog.Instance.label.text.Contains(text);
        }

        /// <summary>Opens a screen from the menu bar; the game routes it through PurchaseRecoveryScene (Top and Shop directly).</summary>
        static void Open(GameHarness g, string item, string scene)
        {
            bool recovery = scene == "Top" || scene == "Shop";
            g.Settle();
            g.Run("click " + Menu + item);
            Assert.True(g.RunUntil(() => (recovery |= Application.loadedLevelName == "PurchaseRecoveryScene") && Application.loadedLevelName == scene, 600), "menu item " + item);
            g.Run("frames 20");
        }

        [Fact]
        public void TopShowsTheClubAndItsButtonsLeadToTheirScreens()
        {
            using (var g = GameHarness.Club())
            {
                var acc = g.Server.World.Accounts.Single();
                g.Run("frames 30");
                string top = g.Tree();
                Assert.Contains("clubNameView {MeshFilter, MeshRenderer, SystemFontRendererAutoBind, Label} \"" + acc.User.club_name + "\"", top);
                // the next cup's awards from cup_awards: the left one's footballer is named (this threw while the window's arrays were empty)
                Assert.NotEqual("", HostWorld.Find("Scene State/m_awardWindow/label_Name0", false).GetComponent<global::Label>().Text);
                Assert.Contains(new[] { "get_award_tips", "get_user_vip_info" }, c => g.Server.Received.Contains(c));
                // each button's screen, and back to Top the way that screen offers (cups: their back button, VIP: its close button)
                foreach (var b in new[] { "OnClickGotoCup RepresentationGame RepresentationGameScene OnClickBackButton",
                    "OnClickNightCup NightRepresentationGame NightRepresentationGameScene OnClickBackButton", "OnClickTeamInfo Vip VIPScene/MainButtonClose OnClick",
                    "OnButtonClickEmblemChange Stats", "OnButtonClickSocial FriendList" })
                {
                    var p = b.Split(' ');
                    g.Run("frames 10");   // Top takes presses once its Start has run
                    g.Run("send \"Scene State\" " + p[0]);
                    Assert.True(g.RunUntilScene(p[1], 600), b);
                    g.Run("frames 10");
                    if (p.Length > 2) { g.Run("send " + p[2] + " " + p[3]); Assert.True(g.RunUntilScene("Top", 600), b); }
                    else Open(g, "Top", "Top");
                }
            }
        }

        [Fact]
        public void MenuBarLeadsToScenesAndTheMoneyButtonOpensTheShopPointTab()
        {
            using (var g = GameHarness.Club())
            {
                foreach (var s in new[] { "Inbox", "PlayerList", "Top", "Inventory" }) Open(g, s, s);
                g.Run("back");   // the device's back key leads home
                Assert.True(g.RunUntilScene("Top", 600));
                g.Run("send GameStateManager(Clone)/GameStatusBar(Clone) OnButtonClickMoneyAdd");   // the status bar's money button
                Assert.True(g.RunUntilScene("Shop", 600));
                g.Run("frames 20");
                var shop = UnityEngine.Object.FindObjectOfType(typeof(ShopScene));
                var sub = typeof(ShopScene).GetField("m_nSubMode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Assert.Equal("BFBPOINT", Enum.GetName(typeof(ShopScene).GetNestedType("SUBMODE", System.Reflection.BindingFlags.NonPublic), sub.GetValue(shop)));
            }
        }

        [Fact]
        public void VipShowsProgressClaimsTheLevelGiftOnceAndChargeOpensTheShop()
        {
            using (var g = GameHarness.Club())
            {
                var acc = g.Server.World.Accounts.Single();
                acc.PaidTotal = 150;   // paid orders worth 150: VIP 1 (100), VIP 2 at 500
                Open(g, "Daily", "Daily");
                Open(g, "Top", "Top");   // Top asks get_user_vip_info again
                Assert.True(g.RunUntil(() => GameStateManager.VipInfo != null && GameStateManager.VipInfo.level == "1", 600));
                g.Run("send \"Scene State\" OnClickTeamInfo");
                Assert.True(g.RunUntilScene("Vip", 600));
                Assert.True(g.RunUntil(() => Label("VIPScene/labelBtnGift") == "领取VIP1礼包", 600));
                Assert.Equal("150/500", Label("VIPScene/scrollLabel"));
                Assert.True(HostWorld.Find("VIPScene/ButtonGift", false).GetComponent<NGUIButton>().isEnabled);
                g.Run("click VIPScene/ButtonGift");
                Assert.True(g.RunUntil(() => DialogShown("x1"), 600));
                Assert.Equal(1, acc.Items[1]);
                Assert.Equal(1, acc.Items[2]);   // level 1 gift of C_VIP_LEVEL_ITEMS: item 2 x1, item 1 x1
                Assert.Equal("领取VIP2礼包", Label("VIPScene/labelBtnGift"));   // nothing left to claim: next level's preview, disabled
                Assert.False(HostWorld.Find("VIPScene/ButtonGift", false).GetComponent<NGUIButton>().isEnabled);
                g.Run("click VIPScene/ButtonGift", "frames 20");   // a disabled button takes no tap: nothing is sent
                Assert.Equal(1, g.Server.Received.Count(c => c == "save_vip_award"));
                Assert.Equal("Vip", Application.loadedLevelName);
                g.Run("click VIPScene/ButtonCharge");
                Assert.True(g.RunUntilScene("Shop", 600));
            }
        }

        [Fact]
        public void DailyTabsTasksSignInLoginRewardHolidayAndInfo()
        {
            using (var g = GameHarness.Club())
            {
                var w = g.Server.World;
                var acc = w.Accounts.Single();
                DateTime now = DateTime.Now;
                w.Holidays.Add(new GameServer.Holiday { Id = 9, Name = "Test Day", Month = now.Month, Day = now.Day, Days = 1, Award = new[] { new[] { 12, 1 } } });
                Open(g, "Daily", "Daily");
                Func<DailyMissionTemplate[]> rows = () => UnityEngine.Object.FindObjectsOfType(typeof(DailyMissionTemplate)).Cast<DailyMissionTemplate>()
                    .Where(t => t.name.EndsWith("(Clone)") && t.gameObject.activeInHierarchy).ToArray();
                var tasks = new[] { "Log in today", "Sign in today", "Play a league match" };   // the server's daily tasks, in order
                Func<int, string> state = i => rows().Single(t => t.MissionInfo.text.StartsWith(tasks[i])).Button.GetComponent<NGUILabel>().text;
                Assert.True(g.RunUntil(() => rows().Length == 3, 600));
                // logged in: claimable; sign in: the first unfinished task, it jumps; the league match: locked behind it
                Assert.Equal(new[] { "[i][b]领取奖励!", "[i][b]去完成任务!", "[i][b][666666]未开启任务" }, Enumerable.Range(0, 3).Select(state).ToArray());
                Assert.Equal("", g.Run("click DailyScene/tabDaily.grid/tabDaily.template(Clone)[1]/Button"));   // the first row: logged in
                Assert.True(g.RunUntil(() => DialogShown("礼物盒") && state(0) == "[i][b]已领取", 600), state(0) + "|" + (OKDialog.Instance == null ? "no dialog" : OKDialog.Instance.label.text + OKDialog.Instance.transform.localPosition) + "|" + string.Join(",", g.Server.Received.Skip(g.Server.Received.Count - 4)));
                Assert.Contains(w.Gifts, x => x.ToUserId == acc.User.id && x.ItemId == 1 && !x.Received);

                g.Run("click DailyScene/1");   // 30-day sign-in
                Assert.True(g.RunUntil(() => Label("DailyScene/tab30Day.button") == "[i][b]签到!", 600));
                g.Run("click DailyScene/tab30Day.button");
                Assert.True(g.RunUntil(() => Label("DailyScene/tab30Day.button") == "[i][b]已签到", 600));
                Assert.Equal(1 << (now.Day - 1), acc.SigninMask);
                int gifts = w.Gifts.Count;
                g.Run("click DailyScene/tab30Day.button", "frames 60");   // signed in today already: refused, nothing given
                Assert.Equal(gifts, w.Gifts.Count);

                g.Run("click DailyScene/0");   // the sign-in task is done now
                Assert.True(g.RunUntil(() => rows().Length == 3 && state(1) == "[i][b]领取奖励!", 600));

                g.Run("click DailyScene/2");   // login reward: one day signed, the 3-day award not yet
                Assert.True(g.RunUntil(() => Label("DailyScene/tabLogin.labelDays") == "1", 600));

                g.Run("click DailyScene/3");   // holiday gift: today's holiday can be taken once
                Assert.True(g.RunUntil(() => Label("DailyScene/tabHoliday.GiftName").Contains("Test Day"), 600));
                g.Run("click DailyScene/tabHoliday.button");
                Assert.True(g.RunUntil(() => !Label("DailyScene/tabHoliday.GiftName").Contains("Test Day"), 600));   // the next holiday is shown
                Assert.Contains(w.Gifts, x => x.ToUserId == acc.User.id && x.ItemId == 12);

                g.Run("click DailyScene/4", "frames 5");
                Assert.Equal(TextDataManager.Change("C_DAILY_INFO"), Label("DailyScene/tabInfo.label"));

                DailyScene.Instance.SetTabByFlag(DailyScene.Tabs.HOLIDAY);   // a tab delivered by another scene
                g.Run("frames 5");
                Assert.True(DailyScene.Instance.tabHoliday.root.activeSelf && !DailyScene.Instance.tabLogin.root.activeSelf);
            }
        }

        [Fact]
        public void LotteryFreeThenPaidSpinsGiveTheCellAndNoMoneyIsRefused()
        {
            using (var g = GameHarness.Club())
            {
                var w = g.Server.World;
                var acc = w.Accounts.Single();
                acc.User.money = 60;
                Open(g, "Lottery", "Lottery");
                Assert.True(g.RunUntil(() => Label("LotteryScene/ButtonLottery") == "[b]免费抽选", 600));
                g.Run("click LotteryScene/ButtonLottery");
                Assert.True(g.RunUntil(() => DialogShown("恭喜您获得"), 900));
                var cell = acc.Lottery.Cells[int.Parse(g.Server.Log.Last(l => l.Contains("save_lottery")).Split(new[] { "\"pos\":\"" }, StringSplitOptions.None)[1].Split('"')[0])];
                Assert.Contains(w.Gifts, x => x.ToUserId == acc.User.id && x.ItemId == cell[0] && x.Count == cell[1]);
                g.Run("click OKDialog/BtnOK");
                Assert.True(g.RunUntil(() => Label("LotteryScene/ButtonLottery") == "[b]50金币抽选", 600));   // the free draw is used: a paid one costs 50
                g.Run("click LotteryScene/ButtonLottery");
                Assert.True(g.RunUntil(() => acc.User.money == 10 && DialogShown("恭喜您获得"), 900));
                g.Run("click OKDialog/BtnOK", "frames 30");
                int draws = g.Server.Received.Count(c => c == "save_lottery");
                g.Run("click LotteryScene/ButtonLottery", "frames 20");   // 10 left: refused on the device, nothing sent
                Assert.True(DialogShown("BFB金币不足"));
                Assert.Equal(draws, g.Server.Received.Count(c => c == "save_lottery"));
            }
        }

        [Fact]
        public void ChallengeBoardSavesItsStartAndJumpsToTheMissionSceneThroughChallengeBlank()
        {
            var menuErrors = new System.Collections.Generic.List<string>();
            Action<LogType, string> log = (t, m) => { if (t == LogType.Exception && m.Contains("GameMenuBar")) menuErrors.Add(m); };
            using (var g = GameHarness.Club())
            {
                HostWorld.LogMessage += log;
                var acc = g.Server.World.Accounts.Single();
                const string board = "Tutorial2Manager(Clone)";
                Assert.True(g.RunUntil(() => HostWorld.Find(board, false) != null, 300));   // a club that has not started its challenges gets the board on Top
                // the start window: a touch once it has faded in marks the intro seen (progress 1) on the server
                Assert.True(g.RunUntil(() => { g.Run("send " + board + " OnClickScreenButton", "frames 5"); return acc.User.tutorial2.progress == 1; }, 300));
                g.Run("frames 10", "send " + board + " OnClick_Panel1", "frames 10");
                Assert.Contains("labelMissionName {MeshFilter, MeshRenderer, SystemFontRendererAutoBind, Label} \"Login Bonus\"", g.Tree());
                g.Run("send " + board + " OnClickChallengeButton");
                Assert.True(g.RunUntilScene("Inbox", 600));   // mission 1's target
                // from the target scene itself (the menu bar's challenge item), the jump goes through ChallengeBlank
                g.Run("frames 20", "send GameStateManager(Clone)/GameMenuBar(Clone) StartT2Scene", "frames 30", "send " + board + " OnClick_Panel1", "frames 10",
                    "send " + board + " OnClickChallengeButton");
                Assert.True(g.RunUntilScene("ChallengeBlank", 300));
                Assert.True(g.RunUntilScene("Inbox", 600));
                HostWorld.LogMessage -= log;
                Assert.Empty(menuErrors);   // the menu's challenge item blinks while a challenge is under way
                GameStateManager.RequestChallengeGuidance = ChallengeGuidanceId.NONE;   // a static the next test's world would inherit (the guidance was not played out)
            }
        }

        const string Board = "Tutorial2Manager(Clone)";

        /// <summary>Plays a mission's clear (and the board's completion) as a player taps through it: the screen, each award's OK.</summary>
        static void TapThrough(GameHarness g, Func<bool> done)
        {
            Assert.True(g.RunUntil(() =>
            {
                g.Run("send " + Board + " OnClickScreenButton", "frames 20");
                g.Run("click SystemDialog(Clone)/buttonOk/LabelButton(Clone)");
                return done();
            }, 1500));
        }

        [Fact]
        public void AChallengeMissionClearsFromPlay_ItsClearPlaysAndItsAwardWaitsInTheInbox()
        {
            using (var g = GameHarness.Club())
            {
                var w = g.Server.World;
                var acc = w.Accounts.Single();
                Assert.True(g.RunUntil(() => HostWorld.Find(Board, false) != null, 300));
                Assert.True(g.RunUntil(() => { g.Run("send " + Board + " OnClickScreenButton", "frames 5"); return acc.User.tutorial2.progress == 1; }, 300));
                // Mission 1 (login bonus): its go button leads to the inbox, where the first login's bonus waits; receiving it clears the mission.
                g.Run("frames 10", "send " + Board + " OnClick_Panel1", "frames 10", "send " + Board + " OnClickChallengeButton");
                Assert.True(g.RunUntilScene("Inbox", 600));
                g.Settle();
                Assert.Contains("Inbox label reason 3", string.Join("|", GameObject.Find("InBoxScene/mInBoxScrollList").GetComponentsInChildren<Label>().Select(l => l.Text)));
                g.Run("click InBoxScene/mInBoxScrollList/InBoxListGeneratorRow(Clone)/mButton");
                Assert.True(g.RunUntil(() => acc.User.tutorial2.status == 1, 300));
                Assert.Equal(1, acc.Have(2));   // the bonus: a match drink
                // Its clear plays over the inbox; its award (challenge_event_awards: a match drink) is shown and waits in the box as a reward.
                Assert.True(g.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(T2_MissionClear)) != null, 600));
                TapThrough(g, () => acc.User.tutorial2.effect_status == 1);
                Assert.Contains(w.Gifts, x => x.ToUserId == acc.User.id && x.ItemId == 2 && !x.Received && w.GiftReasons[x.Id] == 1);
                // Done once: receiving the award clears nothing more.
                g.Settle();
                g.Run("click InBoxScene/mInBoxScrollList/InBoxListGeneratorRow(Clone)/mButton");
                Assert.True(g.RunUntil(() => acc.Have(2) == 2, 300));
                Assert.Equal(1, acc.User.tutorial2.status);
            }
        }

        [Fact]
        public void TheLastChallengeMissionCompletesTheBoard_ItsAwardWaitsAndTheChallengeEnds()
        {
            // The other eight missions done before (a league win and a won training match take longer than a test).
            using (var g = GameHarness.Club((s, a) => a.User.tutorial2 = new GameServer.Tutorial2 { progress = 1, status = 511 & ~1, effect_status = 511 & ~1 }))
            {
                var w = g.Server.World;
                var acc = w.Accounts.Single();
                Open(g, "Inbox", "Inbox");
                g.Settle();
                g.Run("click InBoxScene/mInBoxScrollList/InBoxListGeneratorRow(Clone)/mButton");
                Assert.True(g.RunUntil(() => acc.User.tutorial2.status == 511, 300));
                // Mission 1's clear, then the board's completion and its award (challenge_awards: a gold ticket, in the box);
                // the challenge ends (progress 2) and the daily tasks open.
                Assert.Contains(w.Gifts, x => x.ToUserId == acc.User.id && x.ItemId == 12 && w.GiftReasons[x.Id] == 1);
                TapThrough(g, () => Application.loadedLevelName == "Daily");
                Assert.Equal(new[] { 2, 511, 511 }, new[] { acc.User.tutorial2.progress, acc.User.tutorial2.status, acc.User.tutorial2.effect_status });
                Assert.Contains("get_user_challenge_status", g.Server.Received);
            }
        }

        [Fact]
        public void NewDayLoginBonusDialogsShowWhatTheServerGave()
        {
            int points = 0;
            // The last login was yesterday: today's first login has a bonus.
            using (var g = GameHarness.Club((s, acc) => { acc.LastLogin = DateTime.Now.AddDays(-1); points = acc.User.greeting_point; }))
            {
                var acc = g.Server.World.Accounts.Single();
                Assert.Equal(1, acc.Items[1]);   // login day 2: login_bonus_items level 2, item 1 x1
                Assert.Equal(points + 10, acc.User.greeting_point);   // LOGIN_BONUS_FRIEND_POINT
                foreach (var text in new[] { "Loginbonus get friend point: 10", "Loginbonus get item: Training Drink 1" })
                {
                    Assert.True(g.RunUntil(() => g.Tree().Contains(text), 300), text);
                    Assert.Equal("", g.Answer("Ok"));
                    g.Run("frames 5");
                }
            }
        }
    }
}
