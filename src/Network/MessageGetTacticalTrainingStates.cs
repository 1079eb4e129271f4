/*
 * Fetches the user's tactical training states and returns them as a dictionary keyed by integer
 * team ID. The public static GetTrainingTeamStates does the parsing and works on any response that
 * holds a "user_tactical_training_states" object. It walks the IDs known to
 * TacticalTrainingDataManager rather than the keys the server sent.
 */
namespace Network
{
    /// <summary>
    /// 戦術練習のパラメーターを取得する
    /// </summary>
    public class MessageGetTacticalTrainingStates : Message
    {
        public MessageGetTacticalTrainingStates(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
            : base(Command.GetTacticalTrainingStates, callback, callbackErrorDialog)
        {
        }

        public System.Collections.Generic.Dictionary<int, TrainingTeamState> States { get; private set; }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            //------------------------------------------------------------------
            System.Collections.Generic.Dictionary<int, TrainingTeamState> states;
            if (!GetTrainingTeamStates(data, out states))
            {
                return false;
            }
            //------------------------------------------------------------------
            States = states;
            return true;
        }
        public static bool GetTrainingTeamStates(System.Collections.IDictionary data, out System.Collections.Generic.Dictionary<int, TrainingTeamState> states)
        {
            states = null;
            //------------------------------------------------------------------
            System.Collections.IDictionary userStatesData;
            if (!GetData(data, "user_tactical_training_states", out userStatesData))
            {
                return false;
            }
            //------------------------------------------------------------------
            System.Collections.Generic.Dictionary<int, TrainingTeamState> userStates = new System.Collections.Generic.Dictionary<int, TrainingTeamState>();
            // Each ID from the master data gets an entry: one the server omitted gets a new
            // TrainingTeamState built from its ID, and server keys that match no master ID are
            // ignored.
            foreach (var idnt in DataBase.ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>.AllIdnt)
            {
                // The ID is a string key in the response but an int key in the result; int.Parse
                // throws if an ID is not numeric, and Add throws if two IDs parse to the same
                // number.
                int teamIdnt = int.Parse(idnt);
                TrainingTeamState state;
                if (!userStatesData.Contains(idnt))
                {
                    state = new TrainingTeamState(teamIdnt);
                }
                else
                {
                    if (!JsonHelper.FromJson<TrainingTeamState>(userStatesData, out state, idnt))
                    {
                        return false;
                    }
                }
                userStates.Add(teamIdnt, state);
            }
            states = userStates;
            return true;
        }
    }
}
