// Stand-in for the game's server: the social commands — friends (requests, greetings, activity, invitation codes,
// SNS spread), the friendly match triple, the inbox (gift box, its sale and histories), friend trades and the
// transfer market — answered from the world and the master data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    /// <summary>The client's StatusCode values the social commands answer with.</summary>
    public static class SocialCode
    {
        public const int FootballerNotFound = 8, NotEnoughMatchPoint = 11, TooManyFootballers = 13, HasSameFootballer = 17,
            AlreadyFriend = 20, NotFriend = 21, AlreadyInviting = 22, AlreadyInvited = 23, TargetMaxFriends = 25, InviterMaxFriends = 26,
            InvalidFriendState = 27, NotEnoughMoney = 43, NotEnoughGamePoint = 44, BoxItemNotFound = 60, BoxItemReceived = 61,
            AlreadyGreeted = 70, InvitationNotFound = 80, InvitationReceived = 81, CannotGift = 96, AlreadySpread = 110,
            NotLevel = 125, NotContract = 126, TradeLimit = 127, ClubTeam = 128, FootballerOnTrade = 129, HaveBuy = 139, TradeOpen = 141,
            TradeCanceled = 143, TradeCompleted = 144, TradeInvalid = 146, TradeInvalidUser = 147;
    }

    public partial class Server
    {
        /// <summary>Friend points a greeting brings its sender.</summary>
        public int GreetingPoint = 10;
        /// <summary>Item the market asks for (one is used) to buy a player above 4 stars.</summary>
        public int ContractItemId = 26;

        void RegisterSocial()
        {
            // ---- friends
            Add("get_friendships", (r, o) =>
            {
                Account a = r.Account;
                o["friends"] = a.Friends.Select(id => FriendEntry(a, id, r.Now)).ToList();
                o["inviting"] = a.Inviting.Select(id => FriendEntry(a, id, r.Now)).ToList();
                o["invited"] = a.Invited.Select(id => FriendEntry(a, id, r.Now)).ToList();
                if (r.Int("filter_type") == 1)
                {
                    string head = r.Str("filter_value") ?? "";
                    o["initial"] = a.Friends.Where(id => World.ById(id).User.club_name.StartsWith(head, StringComparison.OrdinalIgnoreCase))
                        .Select(id => FriendEntry(a, id, r.Now)).ToList();
                }
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("get_friend_candidates", (r, o) =>
            {
                // type 0 club name (part), 1 hometown id, 2 club level, 3 invitation code; users already linked are left out.
                Account a = r.Account;
                int type = r.Int("type");
                string v = r.Str("value") ?? "";
                o["friend_candidates"] = World.Accounts.Where(x => x != a && !Linked(a, x.User.id)).Where(x =>
                    type == 0 ? v.Length > 0 && x.User.club_name.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0
                    : type == 1 ? x.User.hometown_id.ToString() == v
                    : type == 2 ? World.Refresh(x, r.Now).level.ToString() == v
                    : x.User.invitation_id == v).Take(20).Select(x => (object)World.Refresh(x, r.Now)).ToList();
                return Code.Success;
            });
            Add("propose_friendships", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (a.Friends.Contains(b.User.id)) return SocialCode.AlreadyFriend;
                if (a.Inviting.Contains(b.User.id)) return SocialCode.AlreadyInviting;
                if (a.Invited.Contains(b.User.id)) return SocialCode.AlreadyInvited;
                if (Links(a) >= MaxFriends(a, r.Now)) return SocialCode.InviterMaxFriends;
                if (Links(b) >= MaxFriends(b, r.Now)) return SocialCode.TargetMaxFriends;
                a.Inviting.Add(b.User.id); b.Invited.Add(a.User.id);
                return Code.Success;
            }));
            Add("withdraw_friendship_proposals", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (!a.Inviting.Contains(b.User.id)) return SocialCode.InvalidFriendState;
                World.Unlink(a, b);
                return Code.Success;
            }));
            Add("accept_friendship_proposals", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (!a.Invited.Contains(b.User.id)) return a.Friends.Contains(b.User.id) ? SocialCode.AlreadyFriend : SocialCode.InvalidFriendState;
                // A request already counts on both sides, so accepting it never goes over a limit.
                World.Unlink(a, b);
                a.Friends.Add(b.User.id); b.Friends.Add(a.User.id);
                return Code.Success;
            }));
            Add("decline_friendship_proposals", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (!a.Invited.Contains(b.User.id)) return SocialCode.InvalidFriendState;
                World.Unlink(a, b);
                return Code.Success;
            }));
            Add("cancel_friendships", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (!a.Friends.Contains(b.User.id)) return SocialCode.NotFriend;
                World.Unlink(a, b);
                return Code.Success;
            }));
            Add("greeting", (r, o) => Friendship(r, o, (a, b) =>
            {
                if (!a.Friends.Contains(b.User.id)) return SocialCode.NotFriend;
                DateTime at;
                if (a.GreetedAt.TryGetValue(b.User.id, out at) && at.Date == r.Now.Date) return SocialCode.AlreadyGreeted;
                var comment = Masters.Row("greeting_comments", r.Int("comment_id"));
                if (comment == null) return Code.InvalidParameter;
                a.GreetedAt[b.User.id] = r.Now;
                a.User.greeting_point = Math.Min(Masters.Constant("MAX_FRIEND_POINT", 99999), a.User.greeting_point + GreetingPoint);
                World.AddActivity(b, a.User.id, MasterData.Cell(comment, "comment"), r.Now);
                World.ClearMission(a, Mission.Greeting, r.Now);
                return Code.Success;
            }));
            Add("get_activity", (r, o) =>
            {
                Account a = r.Account;
                o["activity"] = a.Activities.AsEnumerable().Reverse().Select(x =>
                {
                    Account from = World.ById(x.FromUserId);
                    var games = World.Matches.Where(m => m.Kind == "friend" && m.UserId == x.FromUserId && m.OpponentId == a.User.id).ToList();
                    return (object)new Dictionary<string, object>
                    {
                        { "id", x.Id }, { "from_user_id", x.FromUserId }, { "from_user_club_name", from.User.club_name },
                        { "from_user_level", World.Refresh(from, r.Now).level }, { "from_user_emblem_id", from.User.emblem_id },
                        { "from_user_win", games.Count(m => m.UserScore > m.OpponentScore) }, { "from_user_lose", games.Count(m => m.UserScore < m.OpponentScore) },
                        { "from_user_draw", games.Count(m => m.UserScore == m.OpponentScore) }, { "message", x.Message }, { "created_at", Stamp(x.At) },
                    };
                }).ToList();
                return Code.Success;
            });
            Add("invite", (r, o) =>
            {
                // Entering a friend's invitation code: once per user; both get invite_awards (type 2 the new player,
                // type 1 the inviter when its invitation count reaches condition_cnt) in the inbox, and a friend request goes out.
                Account a = r.Account;
                string code = r.Str("invitation_id");
                Account inviter = World.Accounts.FirstOrDefault(x => x != a && x.User.invitation_id == code);
                if (inviter == null) return SocialCode.InvitationNotFound;
                if (a.User.was_invited != 0) return SocialCode.InvitationReceived;
                a.User.was_invited = 1;
                a.InvitedBy = inviter.User.id;
                inviter.User.invitation_count++;
                foreach (var row in Masters.Rows("invite_awards"))
                {
                    int type = MasterData.Int(row, "type_id");
                    Account to = type == 2 ? a : type == 1 && MasterData.Int(row, "condition_cnt") == inviter.User.invitation_count ? inviter : null;
                    if (to != null) Box(World.GiveToBox(to, MasterData.Int(row, "item_id"), MasterData.Int(row, "footballer_id"), MasterData.Int(row, "cnt"), r.Now), 7, 0);
                }
                if (!Linked(a, inviter.User.id) && Links(a) < MaxFriends(a, r.Now) && Links(inviter) < MaxFriends(inviter, r.Now))
                { a.Inviting.Add(inviter.User.id); inviter.Invited.Add(a.User.id); }
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("spread_result", (r, o) =>
            {
                // One bonus a day: SPREAD_BONUS_ITEM_AMOUNT friend points (the FRIEND_POINT_ITEM_ID item).
                Account a = r.Account;
                if (a.LastSpread.HasValue && a.LastSpread.Value.Date == r.Now.Date)
                {
                    o["release_time"] = Stamp(r.Now.Date.AddDays(1));
                    return SocialCode.AlreadySpread;
                }
                a.LastSpread = r.Now;
                int amount = Masters.Constant("SPREAD_BONUS_ITEM_AMOUNT", 1);
                a.User.greeting_point = Math.Min(Masters.Constant("MAX_FRIEND_POINT", 99999), a.User.greeting_point + amount);
                o["bonus_items"] = new List<object> { new Dictionary<string, object> { { "item_id", Masters.Constant("FRIEND_POINT_ITEM_ID", 3) }, { "amount", amount } } };
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            // ---- friendly match: match points as friend_matches says; the opponent must be a friend
            MatchTriple("friend", (r, t) =>
            {
                Account a = r.Account;
                World.Refresh(a, r.Now);
                int cost = MasterData.Int(FriendMatch(), "match_point_cost", 1);
                if (a.Match.Value < cost) return SocialCode.NotEnoughMatchPoint;
                a.Match.Value -= cost;
                return Code.Success;
            }, SaveFriendMatch);

            // ---- inbox
            Add("get_user_box_items", (r, o) =>
            {
                Account a = r.Account;
                int tid = r.Int("tid"), limit = r.Int("limit", 50), offset = r.Int("offset");
                o["items"] = World.Gifts.Where(g => g.ToUserId == a.User.id && !g.Received && (tid == 0 || (tid == 1) == (g.FootballerId == 0)))
                    .OrderByDescending(g => g.Id).Skip(offset).Take(limit <= 0 ? 50 : limit).Select(g => (object)new Dictionary<string, object>
                    {
                        { "id", g.Id }, { "reason_id", Reason(g) }, { "send_club_name", Club(g.FromUserId) }, { "target_type", g.FootballerId != 0 ? 2 : 1 },
                        { "target_id", g.FootballerId != 0 ? g.FootballerId : g.ItemId }, { "cnt", g.Count }, { "stored_at", Stamp(g.CreatedAt) }, { "name", GiftName(g) },
                    }).ToList();
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("receive_user_box_item", (r, o) =>
            {
                Account a = r.Account;
                Gift g = World.Gifts.FirstOrDefault(x => x.Id == r.Int("id") && x.ToUserId == a.User.id);
                if (g == null) return SocialCode.BoxItemNotFound;
                if (g.Received) return SocialCode.BoxItemReceived;
                Footballer got = null;
                if (g.FootballerId == 0)
                {
                    // Friend points, premium points (money) and club money are balances, not stacks.
                    int category = MasterData.Int(Masters.Row("items", g.ItemId), "category_id");
                    if (category == 3) a.User.greeting_point += g.Count;
                    else if (category == 103) a.User.money += g.Count;
                    else if (category == 104) a.User.game_point += g.Count;
                    else World.AddItem(a, g.ItemId, g.Count);
                }
                else
                {
                    // A present costs its receiver receive_cost club money; the club must have room and not own that player.
                    var pc = Pc(g.FootballerId);
                    if (pc == null) return SocialCode.BoxItemNotFound;
                    if (a.Footballers.Any(f => f.footballer_type == 1 && f.footballer_id == g.FootballerId)) return SocialCode.HasSameFootballer;
                    if (a.Footballers.Count >= World.Refresh(a, r.Now).max_footballer_cnt) return SocialCode.TooManyFootballers;
                    int cost = Reason(g) == 6 ? MasterData.Int(PresentCost(MasterData.Int(pc, "rarity_id")), "receive_cost") : 0;
                    if (a.User.game_point < cost) return SocialCode.NotEnoughGamePoint;
                    a.User.game_point -= cost;
                    got = World.AddFootballer(a, pc);
                }
                g.Received = true;
                World.ReceivedGifts[g.Id] = r.Now;
                if (Reason(g) == 3) World.ClearMission(a, Mission.LoginBonus, r.Now);
                o["user_team"] = a.Team;
                o["user_footballer"] = got;
                o["barcode_footballer"] = null;
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("sell_user_box_item", (r, o) =>
            {
                // A player in the box sold for club money: a present at present_sale_price, any other at its sell_price.
                Account a = r.Account;
                Gift g = World.Gifts.FirstOrDefault(x => x.Id == r.Int("id") && x.ToUserId == a.User.id);
                if (g == null || g.FootballerId == 0 || Pc(g.FootballerId) == null) return SocialCode.BoxItemNotFound;
                if (g.Received) return SocialCode.BoxItemReceived;
                var pc = Pc(g.FootballerId);
                int price = Reason(g) == 6 ? MasterData.Int(PresentCost(MasterData.Int(pc, "rarity_id")), "present_sale_price") : MasterData.Int(pc, "sell_price");
                a.User.game_point = Math.Min(Masters.Constant("MAX_GAME_POINT", 9999999), a.User.game_point + price);
                g.Received = true;
                World.SoldGifts[g.Id] = r.Now;
                o["game_point"] = (int)a.User.game_point;
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("get_user_box_histories", (r, o) =>
            {
                // type=2: what this user sent; else what it received or sold. 10 a page, newest first.
                Account a = r.Account;
                bool sent = r.Int("type") == 2;
                var all = World.Gifts.Where(g => sent ? g.FromUserId == a.User.id : g.ToUserId == a.User.id && g.Received).OrderByDescending(g => g.Id).ToList();
                int per = 10, pages = Math.Max(1, (all.Count + per - 1) / per), page = Math.Min(Math.Max(1, r.Int("page", 1)), pages);
                o["now_page"] = page; o["max_page"] = pages; o["count_per_page"] = per;
                o["user_box_histories"] = all.Skip((page - 1) * per).Take(per).Select(g =>
                {
                    DateTime done;
                    bool sold = World.SoldGifts.TryGetValue(g.Id, out done);
                    if (!sold && !World.ReceivedGifts.TryGetValue(g.Id, out done)) done = g.CreatedAt;
                    var d = new Dictionary<string, object>
                    {
                        { "id", g.Id.ToString() }, { "reason_id", Reason(g).ToString() }, { "target_type", g.FootballerId != 0 ? "2" : "1" },
                        { "target_id", (g.FootballerId != 0 ? g.FootballerId : g.ItemId).ToString() }, { "name", GiftName(g) }, { "cnt", g.Count.ToString() },
                        { "received", g.Received ? "1" : "0" }, { "created_at", Stamp(g.CreatedAt) }, { "updated_at", Stamp(done) },
                    };
                    if (sent) { d["receive_user_id"] = g.ToUserId.ToString(); d["receive_club_name"] = Club(g.ToUserId); }
                    else { d["send_user_id"] = g.FromUserId.ToString(); d["send_club_name"] = Club(g.FromUserId); d["sell"] = sold ? "1" : "0"; }
                    return (object)d;
                }).ToList();
                return Code.Success;
            });
            Add("send_gift", (r, o) =>
            {
                // A present to a friend: the player leaves the club for the friend's inbox; the sender pays send_cost club money.
                Account a = r.Account, b = World.ById(r.Int("to_user_id"));
                if (b == null || !a.Friends.Contains(b.User.id)) return SocialCode.NotFriend;
                Footballer f = a.Footballers.FirstOrDefault(x => x.id == r.Int("owned_footballer_id"));
                if (f == null || f.footballer_type != 1) return SocialCode.FootballerNotFound;
                if (World.GiftState(a, f) != 0) return SocialCode.CannotGift;
                int cost = MasterData.Int(PresentCost(MasterData.Int(Pc(f.footballer_id), "rarity_id")), "send_cost");
                if (a.User.game_point < cost) return SocialCode.NotEnoughGamePoint;
                a.User.game_point -= cost;
                World.RemoveFootballer(a, f);
                Gift g = World.GiveToBox(b, 0, f.footballer_id, 1, r.Now);
                g.FromUserId = a.User.id;
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });

            // ---- friend trade
            Add("get_trade_status_of_friends", (r, o) =>
            {
                Account a = r.Account;
                o["trades"] = a.Friends.Select(id =>
                {
                    TradeDeal d = World.Deals.LastOrDefault(x => x.Trade.Open && Between(x.Trade, a.User.id, id));
                    return (object)new Dictionary<string, object>
                    {
                        { "user", World.Refresh(World.ById(id), r.Now) },
                        { "status", new Dictionary<string, object> { { "alive", d != null ? 1 : 0 }, { "created_at", d != null ? Stamp(d.CreatedAt) : null } } },
                    };
                }).ToList();
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("propose_trade", (r, o) =>
            {
                Account a = r.Account, b = World.ById(r.Int("to_user_id"));
                if (b == null || !a.Friends.Contains(b.User.id)) return SocialCode.NotFriend;
                if (World.OpenDeal(a.User.id) != null || World.OpenDeal(b.User.id) != null) return SocialCode.TradeOpen;
                List<Footballer> mine;
                int code = Offer(r, a, out mine);
                if (code != Code.Success) return code;
                var t = new Trade { Id = World.Trades.Count + 1, FromUserId = a.User.id, ToUserId = b.User.id };
                World.Trades.Add(t);
                World.Deals.Add(new TradeDeal { Trade = t, From = mine.Select(f => f.id).ToList(), CreatedAt = r.Now });
                foreach (var f in mine) f.trade = 1;
                World.Notify(1, a.User.id, b.User.id);
                return Code.Success;
            });
            Add("accept_trade", (r, o) =>
            {
                // The receiver answers with its players; then the proposer's accept makes the exchange.
                Account a = r.Account;
                TradeDeal d;
                int code = Deal(r, out d);
                if (code != Code.Success) return code;
                Account from = World.ById(d.Trade.FromUserId), to = World.ById(d.Trade.ToUserId);
                if (a == to && d.Advance == 1)
                {
                    List<Footballer> mine;
                    code = Offer(r, a, out mine);
                    if (code != Code.Success) return code;
                    d.To = mine.Select(f => f.id).ToList();
                    foreach (var f in mine) f.trade = 1;
                    d.Advance = 2;
                    World.Notify(2, to.User.id, from.User.id);
                }
                else if (a == from && d.Advance == 2)
                {
                    Move(from, to, d.From);
                    Move(to, from, d.To);
                    d.Advance = 4;
                    d.Done = true;
                    d.Trade.Open = false;
                    World.Notify(3, from.User.id, to.User.id);
                }
                else return SocialCode.TradeInvalid;
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });
            Add("cancel_trade", (r, o) =>
            {
                Account a = r.Account;
                TradeDeal d;
                int code = Deal(r, out d);
                if (code != Code.Success) return code;
                foreach (var f in World.Accounts.SelectMany(x => x.Footballers).Where(f => d.From.Contains(f.id) || d.To.Contains(f.id))) f.trade = 0;
                d.Trade.Open = false;
                d.Advance = 4;
                World.Notify(5, a.User.id, d.Trade.FromUserId == a.User.id ? d.Trade.ToUserId : d.Trade.FromUserId);
                return Code.Success;
            });
            Add("get_trade", (r, o) =>
            {
                Account a = r.Account;
                int id = r.Int("trade_id");
                o["trades"] = World.Deals.Where(d => Between(d.Trade, a.User.id, 0) && (d.Trade.Open || d.Trade.Id == id)).Select(d =>
                {
                    var x = new Dictionary<string, object>
                    {
                        { "id", d.Trade.Id }, { "alive", d.Trade.Open ? 1 : 0 }, { "status_from", d.Advance }, { "status_to", d.Advance }, { "advance", d.Advance },
                        { "from_user_id", d.Trade.FromUserId }, { "from_user_notify", 0 }, { "to_user_id", d.Trade.ToUserId }, { "to_user_viewed", 0 },
                        { "to_user_notify", 0 }, { "to_game_point", 0 },
                    };
                    for (int i = 0; i < 3; i++)
                    {
                        x["from_user_footballer_id" + (i + 1)] = i < d.From.Count ? (object)d.From[i] : null;
                        x["to_user_footballer_id" + (i + 1)] = i < d.To.Count ? (object)d.To[i] : null;
                    }
                    return (object)x;
                }).ToList();
                o["user"] = World.Refresh(a, r.Now);
                return Code.Success;
            });

            // ---- transfer market
            Add("get_auction_market", (r, o) =>
            {
                // Other clubs' players on sale, filtered by stars (rarity) and position (0 = any); pages from 1.
                int size = Math.Max(1, r.Int("pagesize", 20)), page = Math.Max(1, r.Int("page", 1)), pos = r.Int("position"), stars = r.Int("rarity");
                var all = World.Market.Where(l => l.BuyerId == 0 && l.SellerId != r.Account.User.id).Where(l =>
                {
                    var pc = Pc(l.Footballer.footballer_id);
                    return (stars == 0 || MasterData.Int(pc, "rarity_id") == stars) && (pos == 0 || MasterData.Int(pc, "position_id") == pos);
                }).OrderByDescending(l => l.Id).ToList();
                o["total_number"] = all.Count.ToString();
                o["items"] = all.Skip((page - 1) * size).Take(size).Select(l => (object)new Dictionary<string, object>
                {
                    { "id", l.Id.ToString() }, { "footballer_id", l.Footballer.footballer_id.ToString() }, { "auction_price", l.Price.ToString() }, { "start_time", Stamp(l.Start) },
                }).ToList();
                return Code.Success;
            });
            Add("get_auction_user_footballer", (r, o) =>
            {
                o["items"] = World.Market.Where(l => l.BuyerId == 0 && l.SellerId == r.Account.User.id).Select(l => (object)new Dictionary<string, object>
                    { { "footballer_id", l.Footballer.footballer_id.ToString() }, { "auction_price", l.Price.ToString() }, { "start_time", Stamp(l.Start) } }).ToList();
                return Code.Success;
            });
            Add("save_auction_user_footballer", (r, o) =>
            {
                // amid: the pc footballer id of one of the club's players outside the eleven; the price within the stars'
                // C_MARKET_n_MIN..MAX (else 127, the market's limit); the deposit C_MARKET_GUA_Sn is paid in money (BFB points).
                Account a = r.Account;
                if (World.Refresh(a, r.Now).level < Text("C_MARKET_GUALEVEL")) return SocialCode.NotLevel;
                var own = a.Footballers.Where(f => f.footballer_type == 1 && f.footballer_id == r.Int("amid")).ToList();
                if (own.Count == 0) return SocialCode.FootballerNotFound;
                Footballer f0 = own.FirstOrDefault(f => World.GiftState(a, f) == 0);
                if (f0 == null) return own.Any(f => f.trade != 0) ? SocialCode.FootballerOnTrade : SocialCode.ClubTeam;
                int stars = MasterData.Int(Pc(f0.footballer_id), "rarity_id"), price = r.Int("sell_price", -1);
                if (price < Text("C_MARKET_" + stars + "_MIN") || price > Text("C_MARKET_" + stars + "_MAX")) return SocialCode.TradeLimit;
                int deposit = Text("C_MARKET_GUA_S" + stars);
                if (a.User.money < deposit) return SocialCode.NotEnoughMoney;
                a.User.money -= deposit;
                World.RemoveFootballer(a, f0);
                World.Market.Add(new Listing { Id = World.Market.Count + 1, SellerId = a.User.id, Price = price, Footballer = f0, Start = r.Now });
                return Code.Success;
            });
            Add("save_buy_auction_footballer", (r, o) =>
            {
                // Above 4 stars: paid in money and one contract item; else in club money (game points). The seller gets the price.
                Account a = r.Account;
                Listing l = World.Market.FirstOrDefault(x => x.Id == r.Int("amid"));
                if (l == null || l.BuyerId != 0) return SocialCode.HaveBuy;
                if (l.SellerId == a.User.id) return Code.InvalidParameter;
                if (World.Refresh(a, r.Now).level < Text("C_MARKET_BUYLEVEL")) return SocialCode.NotLevel;
                if (a.Footballers.Count >= a.User.max_footballer_cnt) return SocialCode.TooManyFootballers;
                Account seller = World.ById(l.SellerId);
                bool gold = MasterData.Int(Pc(l.Footballer.footballer_id), "rarity_id") > 4;
                int cards;
                a.Items.TryGetValue(ContractItemId, out cards);
                if (gold && cards <= 0) return SocialCode.NotContract;
                if (gold ? a.User.money < l.Price : a.User.game_point < l.Price) return gold ? SocialCode.NotEnoughMoney : SocialCode.NotEnoughGamePoint;
                if (gold) { a.Items[ContractItemId] = cards - 1; a.User.money -= l.Price; seller.User.money += l.Price; }
                else { a.User.game_point -= l.Price; seller.User.game_point += l.Price; }
                l.BuyerId = a.User.id;
                l.Footballer.user_id = a.User.id;
                a.Footballers.Add(l.Footballer);
                return Code.Success;
            });
        }

        // ---- helpers

        object FriendEntry(Account me, int id, DateTime now)
        {
            Account x = World.ById(id);
            DateTime at;
            return new Dictionary<string, object>
            {
                { "user", World.Refresh(x, now) }, { "time", Stamp(x.LastLogin) },
                { "is_greeting", me.GreetedAt.TryGetValue(id, out at) && at.Date == now.Date ? 1 : 0 },
            };
        }

        static bool Linked(Account a, int id) { return a.Friends.Contains(id) || a.Inviting.Contains(id) || a.Invited.Contains(id); }

        static int Links(Account a) { return a.Friends.Count + a.Inviting.Count + a.Invited.Count; }

        /// <summary>Friends plus open requests allowed at the club's level (club_levels.max_friend_cnt).</summary>
        int MaxFriends(Account a, DateTime now)
        {
            int level = World.Refresh(a, now).level;
            return MasterData.Int(Masters.Row("club_levels", level), "max_friend_cnt", 50);
        }

        /// <summary>A command on another user named by user_id: the rule runs on both accounts; the reply carries "user".</summary>
        int Friendship(Request r, Dictionary<string, object> o, Func<Account, Account, int> rule)
        {
            Account a = r.Account, b = World.ById(r.Int("user_id"));
            if (b == null || b == a) return Code.UserNotFound;
            int code = rule(a, b);
            if (code == Code.Success) o["user"] = World.Refresh(a, r.Now);
            return code;
        }

        static string Stamp(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        Dictionary<string, string> Pc(int id) { return Masters.Row("pc_footballers", id); }

        Dictionary<string, string> FriendMatch() { return Masters.Rows("friend_matches").OrderBy(x => MasterData.Int(x, "id")).FirstOrDefault(); }

        Dictionary<string, string> PresentCost(int rarity)
        {
            return Masters.Rows("footballers_present_costs").FirstOrDefault(x => MasterData.Int(x, "footballer_type") == 1 && MasterData.Int(x, "rarity_id") == rarity);
        }

        /// <summary>A number from the text table (the market's levels, price ranges and deposits live there).</summary>
        int Text(string key)
        {
            int v;
            return int.TryParse(MasterData.Cell(Masters.Rows("texts").FirstOrDefault(x => MasterData.Cell(x, "id") == key), "text"), out v) ? v : 0;
        }

        string Club(int userId) { Account x = World.ById(userId); return x == null ? "" : x.User.club_name; }

        /// <summary>The inbox reason: 6 a present from another user, else the one recorded (4 from the game by default).</summary>
        int Reason(Gift g)
        {
            int reason;
            return World.GiftReasons.TryGetValue(g.Id, out reason) ? reason : g.FromUserId != 0 ? 6 : 4;
        }

        void Box(Gift g, int reason, int from) { g.FromUserId = from; World.GiftReasons[g.Id] = reason; }

        string GiftName(Gift g)
        {
            if (g.FootballerId != 0) return MasterData.Cell(Pc(g.FootballerId), "name") ?? "";
            return MasterData.Cell(Masters.Row("items", g.ItemId), "name") ?? "";
        }

        static bool Between(Trade t, int a, int b) { return (t.FromUserId == a || t.ToUserId == a) && (b == 0 || t.FromUserId == b || t.ToUserId == b); }

        /// <summary>The offered players (user_footballer_id1..): 1 to MAX_TRADE_FOOTBALLER of the user's own, none in use.</summary>
        int Offer(Request r, Account a, out List<Footballer> mine)
        {
            mine = new List<Footballer>();
            int max = Masters.Constant("MAX_TRADE_FOOTBALLER", 3);
            for (int i = 1; i <= max; i++)
            {
                long id = r.Int("user_footballer_id" + i);
                if (id == 0) continue;
                Footballer f = a.Footballers.FirstOrDefault(x => x.id == id);
                if (f == null) return SocialCode.FootballerNotFound;
                if (World.GiftState(a, f) != 0) return SocialCode.TradeInvalid;
                mine.Add(f);
            }
            return mine.Count == 0 ? Code.InvalidParameter : Code.Success;
        }

        /// <summary>The open trade named by trade_id that the user is part of.</summary>
        int Deal(Request r, out TradeDeal d)
        {
            int id = r.Int("trade_id"), me = r.Account.User.id;
            d = World.Deals.FirstOrDefault(x => x.Trade.Id == id);
            if (d == null || !Between(d.Trade, me, 0)) return SocialCode.TradeInvalidUser;
            if (!d.Trade.Open) return d.Done ? SocialCode.TradeCompleted : SocialCode.TradeCanceled;
            return Code.Success;
        }

        void Move(Account from, Account to, List<long> ids)
        {
            foreach (var f in from.Footballers.Where(f => ids.Contains(f.id)).ToList())
            {
                World.RemoveFootballer(from, f);
                f.trade = 0;
                f.user_id = to.User.id;
                to.Footballers.Add(f);
            }
        }

        /// <summary>save_friend_match: against a friend; the result goes to the match records and the friend's activity,
        /// the rewards are friend_matches' game points and supporters by result, the experiences the client's.</summary>
        int SaveFriendMatch(Request r, MatchTransaction t, Dictionary<string, object> o)
        {
            Account a = r.Account, b = World.ById(r.Int("opponent_id"));
            int us = r.Int("user_score", -1), them = r.Int("opponent_score", -1);
            if (b == null || !a.Friends.Contains(b.User.id)) return SocialCode.NotFriend;
            if (us < 0 || them < 0) return Code.InvalidParameter;
            string result = us > them ? "win" : us < them ? "lose" : "draw";
            World.Matches.Add(new MatchRecord
            {
                Id = World.Matches.Count + 1, UserId = a.User.id, Kind = "friend", OpponentType = 2, OpponentId = b.User.id, OpponentName = b.User.club_name,
                OpponentEmblemId = b.User.emblem_id, UserScore = us, OpponentScore = them, UserScorer = r.Str("user_scorer_footballer_name"),
                OpponentScorer = r.Str("opponent_scorer_footballer_name"), CreatedAt = r.Now,
            });
            var fm = FriendMatch();
            World.AddRewards(a, MasterData.Int(fm, "award_game_point"), MasterData.Int(fm, "award_" + result + "_supporter_cnt"));
            object list;
            if (r.Body.TryGetValue("experiences", out list) && list is List<object>)
                foreach (var e in ((List<object>)list).OfType<Dictionary<string, object>>())
                {
                    object fid, exp;
                    Footballer f = e.TryGetValue("user_footballer_id", out fid) && fid != null ? a.Footballers.FirstOrDefault(x => x.id == Convert.ToInt64(fid)) : null;
                    if (f != null && e.TryGetValue("experience", out exp) && exp != null) World.AddExperience(f, Convert.ToInt32(exp));
                }
            World.AddActivity(b, a.User.id, us + "-" + them, r.Now);
            return Code.Success;
        }
    }
}
