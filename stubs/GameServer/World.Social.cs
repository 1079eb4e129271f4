// Stand-in for the game's server: what the social commands keep in the world (greetings, activity, invitations,
// SNS spreads, friend trades with their offered players, inbox reasons and sales, and the transfer market).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Friend id → when this user last greeted them (one greeting a friend a day).</summary>
        public Dictionary<int, DateTime> GreetedAt = new Dictionary<int, DateTime>();
        /// <summary>What others did to this user (greetings, friendly matches), newest last.</summary>
        public List<Activity> Activities = new List<Activity>();
        /// <summary>The user whose invitation code this user entered (0 = none).</summary>
        public int InvitedBy;
        public DateTime? LastSpread;
    }

    public class Activity
    {
        public int Id, FromUserId;
        public string Message;
        public DateTime At;
    }

    /// <summary>A friend trade's offer beside the shared Trade record: up to three footballers each side.</summary>
    public class TradeDeal
    {
        public Trade Trade;
        /// <summary>1 request sent, 2 the receiver answered with players, 4 closed (done or cancelled).</summary>
        public int Advance = 1;
        public List<long> From = new List<long>(), To = new List<long>();
        public DateTime CreatedAt;
        public bool Done;
    }

    /// <summary>A footballer put on the transfer market: out of the seller's club until bought.</summary>
    public class Listing
    {
        public int Id, SellerId, Price, BuyerId;
        public Footballer Footballer;
        public DateTime Start;
    }

    public partial class World
    {
        public readonly List<TradeDeal> Deals = new List<TradeDeal>();
        public readonly List<Listing> Market = new List<Listing>();
        /// <summary>Inbox reason of a gift (MessageGetUserBoxItems.Reason) where it is not the default.</summary>
        public readonly Dictionary<int, int> GiftReasons = new Dictionary<int, int>();
        /// <summary>Inbox gifts sold for club money, by gift id → when.</summary>
        public readonly Dictionary<int, DateTime> SoldGifts = new Dictionary<int, DateTime>();
        /// <summary>Inbox gifts received, by gift id → when.</summary>
        public readonly Dictionary<int, DateTime> ReceivedGifts = new Dictionary<int, DateTime>();

        public TradeDeal OpenDeal(int userId)
        {
            lock (Sync) return Deals.FirstOrDefault(d => d.Trade.Open && (d.Trade.FromUserId == userId || d.Trade.ToUserId == userId));
        }

        public void Notify(int type, int from, int to)
        {
            lock (Sync) TradeNotices.Add(new TradeNotice { Id = TradeNotices.Count + 1, Type = type, FromUserId = from, ToUserId = to });
        }

        public void AddActivity(Account to, int fromUserId, string message, DateTime now)
        {
            lock (Sync) to.Activities.Add(new Activity { Id = Accounts.Sum(a => a.Activities.Count) + 1, FromUserId = fromUserId, Message = message, At = now });
        }

        /// <summary>Ends a friendship or request between two users, both sides.</summary>
        public void Unlink(Account a, Account b)
        {
            lock (Sync)
            {
                a.Friends.Remove(b.User.id); b.Friends.Remove(a.User.id);
                a.Inviting.Remove(b.User.id); b.Invited.Remove(a.User.id);
                a.Invited.Remove(b.User.id); b.Inviting.Remove(a.User.id);
            }
        }
    }
}
