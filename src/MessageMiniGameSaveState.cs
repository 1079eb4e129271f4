/*
 * Saves the result of an individual-training mini game. The send parameter (transaction id,
 * footballer id and experience) is serialized as the request body. The reply is parsed into the
 * updated owned footballer and the user's data. A TRANSACTION_ALREADY_COMMITTED status is handled
 * as success, so a repeated save for the same transaction still parses the payload, and
 * TRANSACTION_NOT_FOUND is exposed through IsInvalidTransaction.
 */
using Network;
using System.Collections;

public class MessageMiniGameSaveState : global::Network.Message
{
    public MessageMiniGameSaveState(SendParameter parameter, global::Network.Message.Callback callback, global::Network.Message.CallbackErrorDialog callbackErrorDialog = null)
        : base(Command.SaveIndividualTraining, callback, callbackErrorDialog)
    {
        Parameter = parameter;
    }

    public SendParameter Parameter { get; private set; }
    public bool IsInvalidTransaction { get; private set; }
    public OwnedFootballerData OwnedFootballer { get; private set; }
    public UserData MyData { get; private set; }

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
                // Overrides the failed result both locally and on IsSuccess, so the parsing below
                // runs for an already-committed transaction.
                success = true;
                IsSuccess = success;
                break;
        }

        // Set before the success check, so the flag can be read even when this callback returns
        // false.
        IsInvalidTransaction = statusCode == global::Network.StatusCode.TRANSACTION_NOT_FOUND;

        if (!success)
        {
            return false;
        }

        OwnedFootballerData ownedFootballer;
        if (!GetOwnedFootballerData(data, out ownedFootballer))
        {
            return false;
        }
        this.OwnedFootballer = ownedFootballer;

        UserData userData;
        // Read from the "user" key even in test mode, unlike the footballer, which test mode
        // skips.
        if (!JsonHelper.FromJson<UserData>(data, out userData, "user"))
        {
            return false;
        }
        MyData = userData;
        return true;
    }

    public bool GetOwnedFootballerData(IDictionary data, out OwnedFootballerData footballer)
    {
        footballer = null;
        // In test mode nothing is read and true is returned with footballer still null, so
        // OwnedFootballer becomes null.
        if (!global::Network.NetworkTest.IsTest)
        {
            IDictionary footballerSource;
            if (!GetData(data, "user_footballer", out footballerSource))
            {
                return false;
            }
            if (footballerSource == null)
            {
                DebugTool.LogWarning("wrong footballerSource");
                return false;
            }
            if (!JsonHelper.FromJson(footballerSource, out footballer))
            {
                return false;
            }
        }
        return true;
    }

    [JsonSerializable]
    public struct SendParameter
    {
        public string transaction_id;
        public int user_footballer_id;
        public int experience;
    }
}
