/*
 * Starts an individual-training mini game under a transaction id and sends the game and training
 * points. It reads back the player's current game points, training points, their maximum, and the
 * seconds until training points recover. TRANSACTION_ALREADY_COMMITTED is handled as success and
 * TRANSACTION_NOT_FOUND is flagged, in the same way as the save and transaction messages.
 */
using Network;
using System.Collections;

public class MessageMiniGameStartState : global::Network.Message
{
    public MessageMiniGameStartState(global::Network.Message.Callback callback, SendParameter parameter)
        : base(Command.StartIndividualTraining, callback)
    {
        Parameter = parameter;
    }

    public SendParameter Parameter { get; private set; }
    public bool IsInvalidTransaction { get; private set; }
    public int GamePoint { get; private set; }
    public int TrainingPoint { get; private set; }
    public int MaxTrainingPoint { get; private set; }
    public int SecondsToRecoverTrainingPoint { get; private set; }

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
                // Forces success, so a repeated start for an already committed transaction still
                // reads the point values.
                success = true;
                IsSuccess = success;
                break;
        }

        // Computed before the success check, so callers can read it after a failed start.
        IsInvalidTransaction = statusCode == global::Network.StatusCode.TRANSACTION_NOT_FOUND;
        if (!success)
        {
            return false;
        }

        // In test mode the four point properties keep their default of 0 and the callback still
        // succeeds.
        if (!global::Network.NetworkTest.IsTest)
        {
            int gamePoint = 0;
            int trainingPoint = 0;
            int maxTrainingPoint = 0;
            int secondsToRecoverTrainingPoint = 0;

            if (!GetData(data, @"game_point", out gamePoint))
            {
                return false;
            }

            if (!GetData(data, @"training_point", out trainingPoint))
            {
                return false;
            }

            if (!GetData(data, @"max_training_point", out maxTrainingPoint))
            {
                return false;
            }

            if (!GetData(data, @"seconds_to_recover_training_point", out secondsToRecoverTrainingPoint))
            {
                return false;
            }

            // Assigned only after all four keys were read, so a reply missing any one of them
            // leaves every property at its previous value.
            this.GamePoint = gamePoint;
            this.TrainingPoint = trainingPoint;
            this.MaxTrainingPoint = maxTrainingPoint;
            this.SecondsToRecoverTrainingPoint = secondsToRecoverTrainingPoint;
        }
        return true;
    }

    [JsonSerializable]
    public struct SendParameter
    {
        public string transaction_id;
        public int game_point;
        public int training_point;
    }
}
