// Stand-in for the payment side of every channel SDK (UnionSDK doPayment, the vendor activities'
// Pay): every payment answers unpaid (failed); only a test's own call makes the next one paid.
using System.Threading;

namespace AndroidStandIn
{
    public static class BillingStandIn
    {
        static int s_nextPaid;

        /// <summary>Test hook: the next payment, and only that one, answers paid.</summary>
        public static void MakeNextPaymentPaid() { Interlocked.Exchange(ref s_nextPaid, 1); }

        /// <summary>Whether this payment is paid; uses up the test's permission.</summary>
        internal static bool TakePaid() { return Interlocked.Exchange(ref s_nextPaid, 0) == 1; }
    }
}
