// Stand-in for the game's server: billing. Every order and receipt is unpaid unless a test marks it paid
// through World.MarkOrderPaid; then the first query credits the money once.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        void RegisterBilling()
        {
            // Stored store receipts resent at game start: verified only when marked paid.
            Add("purchase_money", (r, o) =>
            {
                bool already;
                Account acc = World.CreditOrder(r.Str("receipt"), r.Account.User.id, out already);
                if (acc == null) { Write("purchase_money: receipt not paid"); return Code.AndroidVerificationError; }
                o["money"] = acc.User.money;
                return already ? Code.AlreadyPurchased : Code.Success;
            });
        }

        /// <summary>paynotify?order_id=: the payment query. Unpaid answers a code the client polls again on without a dialog.</summary>
        string PayNotify(string orderId, DateTime now)
        {
            var reply = new Dictionary<string, object>();
            bool already;
            Account acc = World.CreditOrder(orderId, 0, out already);
            reply["payresult"] = acc == null ? "unpaid" : "paid";
            if (acc == null)
            {
                Write("paynotify " + orderId + ": unpaid");
                return Envelope(Code.NotYet, now, reply);
            }
            reply["money"] = acc.User.money;
            Write("paynotify " + orderId + ": paid, money " + acc.User.money);
            return Envelope(already ? Code.AlreadyPurchased : Code.Success, now, reply);
        }
    }
}
