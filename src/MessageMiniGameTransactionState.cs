/*
 * Opens an individual-training transaction: it posts the send parameter and reads the
 * "transaction_id" from the reply into TransactionId. The start and save messages carry a
 * transaction_id field in their own parameters.
 */
using Network;
using System.Collections;

public partial class MessageMiniGameTransactionState : global::Network.Message
{
    public MessageMiniGameTransactionState(global::Network.Message.Callback callback, SendParameter parameter)
        : base(Command.BeginIndividualTraining, callback)
    {
        Parameter = parameter;
    }

    public SendParameter Parameter { get; private set; }
    public bool IsInvalidTransaction { get; private set; }
    public string TransactionId { get; private set; }

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);
        data = JsonHelper.ToJson(Parameter);
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        switch (statusCode)
        {
            case global::Network.StatusCode.TRANSACTION_ALREADY_COMMITTED:
                // An already-committed transaction counts as success, so the id is still read from
                // the reply.
                success = true;
                IsSuccess = success;
                break;
        }

        // Set before the success check, so it is available even when the callback returns false.
        IsInvalidTransaction = statusCode == global::Network.StatusCode.TRANSACTION_NOT_FOUND;
        if (!success)
        {
            return false;
        }

        string transactionId;
        if (!GetTramsactionId(data, out transactionId))
        {
            return false;
        }
        TransactionId = transactionId;
        return true;
    }

    /// <summary>
    /// Static, so any caller holding a reply dictionary can extract the id. In test mode it returns
    /// true with transactionId left null.
    /// </summary>
    public static bool GetTramsactionId(IDictionary data, out string transactionId)
    {
        transactionId = null;
        if (!global::Network.NetworkTest.IsTest)
        {
            if (!GetData(data, "transaction_id", out transactionId))
            {
                return false;
            }
        }
        return true;
    }
}
