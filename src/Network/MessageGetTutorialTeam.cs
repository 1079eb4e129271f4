/*
 * Requests the tutorial team from the server and turns the response into typed data. SendContent
 * builds a URL from the base parameters alone. CallbackNetworkContent parses user_team,
 * user_footballers, formation_ids and the two uniform sets in that order through the static Get
 * helpers, and stops at the first one that fails. Each helper except GetUniformData returns
 * placeholder data when NetworkTest.IsTest is set, instead of reading the dictionary. When both
 * uniform sets were parsed, they are applied to the FieldUniform and KeeperUniform working
 * objects. Properties set before a failing step keep their new values, so a false return can leave
 * the message partly filled.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetTutorialTeam : Message
    {
        public MessageGetTutorialTeam(
            Callback callback
            , CallbackErrorDialog callbackErrorDialog = null
            )
            : base(Command.GetTutorialTeam, callback, callbackErrorDialog) {}

        /// <summary>
        /// Working uniforms for outfield players and the goalkeeper. They are created up front so
        /// UpdateWorkUniform can pass them by ref to SetupUniform, and they are left out of JSON
        /// serialization.
        /// </summary>
        [JsonNonSerializedAttribute] public UniformAvatarInfomation FieldUniform    = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);
        [JsonNonSerializedAttribute] public UniformAvatarInfomation KeeperUniform   = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

        public TutorialTeamData TeamData { get; private set; }

        public Dictionary<long, TutorialFootballerData> OwnedFootballers { get; private set; }

        public List<int> Formations { get; private set; }

        public UniformItemSet field_uniform_items { get; private set; }
        public UniformItemSet keeper_uniform_items { get; private set; }

        #region Override Methods

        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data) {
            // No request body is set; the command and base parameters in the URL are all that is
            // sent.
            url = GetUrlWithBaseParam( Command);

            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode) {
            // On a failed request nothing is parsed, and every property keeps whatever value it
            // had before.
            if( ! success) {
                return false;
            }

            // user_team の値を取得
            TutorialTeamData team;
            if( ! MessageGetTutorialTeam.GetTeamData( data, out team)) {
                return false;
            }
            TeamData = team;

            // user_footballers
            Dictionary<long, TutorialFootballerData> footballers;
            if( ! MessageGetTutorialTeam.GetOwnedFootballerData( data, out footballers)) {
                return false;
            }
            OwnedFootballers = footballers;

            // formation_ids
            List<int> formations;
            if( ! MessageGetTutorialTeam.GetFormationData( data, out formations)) {
                return false;
            }
            Formations = formations;

            // field_uniform_items
            UniformItemSet field_uniform_items;
            if( ! GetUniformData( data, out field_uniform_items, "field_uniform_items")) {
                return false;
            }
			this.field_uniform_items = field_uniform_items;

            // keeper_uniform_items
            UniformItemSet keeper_uniform_items;
            if( ! GetUniformData( data, out keeper_uniform_items, "keeper_uniform_items")) {
                return false;
            }
			this.keeper_uniform_items = keeper_uniform_items;

            // 作業用ユニフォームを更新
            if( this.field_uniform_items != null && this.keeper_uniform_items != null) {
                UpdateWorkUniform();
            }

            return true;
        }

        /// <summary>
        /// Reads the user_team object; in test mode it ignores data and returns a SetTest
        /// placeholder. The out value is null whenever this returns false.
        /// </summary>
        public static bool GetTeamData( IDictionary data, out TutorialTeamData team) {
            team = null;
            if( ! NetworkTest.IsTest) {
                if( ! JsonHelper.FromJson<TutorialTeamData>( data, out team, "user_team")) {
                    return false;
                }
            } else {
                team = new TutorialTeamData().SetTest();
            }
            return true;
        }

        /// <summary>
        /// Turns the user_footballers array into a dictionary keyed by each footballer's id. Any
        /// element that is not a dictionary, or that fails to convert, makes the whole call return
        /// false with footballers null.
        /// </summary>
        public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, TutorialFootballerData> footballers) {
            footballers = null;
            if( ! NetworkTest.IsTest) {
                List<object> idnt;
                // user_footballers の値を辞書型で取得
                if( ! Message.GetData( data, "user_footballers", out idnt)) {
                    return false;
                }

                Dictionary<long, TutorialFootballerData> dic = new Dictionary<long, TutorialFootballerData>();
                foreach( var footballerSource in idnt) {
                    IDictionary data2 = footballerSource as IDictionary;
                    if( data2 == null) {
                        DebugTool.LogWarning( "wrong footballerSource");
                        return false;
                    }
                    TutorialFootballerData footballer;
                    if( ! JsonHelper.FromJson<TutorialFootballerData>( data2, out footballer)) {
                        return false;
                    }
                    // Dictionary.Add throws on a repeated key, so two entries with the same id
                    // raise an exception rather than returning false.
                    dic.Add( footballer.id, footballer);
                }
                footballers = dic;
            } else {
                // Test mode yields an empty dictionary, not null.
                footballers = new Dictionary<long, TutorialFootballerData>();
            }
            return true;
        }

        /// <summary>
        /// Converts each formation_ids element with Convert.ToInt32, so a numeric 3 and the string
        /// "3" both become 3. A value that cannot be converted, or that falls outside the int
        /// range, throws. The exception is logged here, and the call returns false with formations
        /// null.
        /// </summary>
        public static bool GetFormationData( IDictionary data, out List<int> formations) {
            formations = null;
            if( ! NetworkTest.IsTest) {
                List<object> idnts;
                // formation_ids の値を取得
                if( ! Message.GetData( data, "formation_ids", out idnts)) {
                    return false;
                }

                List<int> list = new List<int>();
                try {
                    foreach( object id in idnts) {
                        list.Add( System.Convert.ToInt32( id));
                    }
                } catch( System.Exception e) {
                    DebugTool.LogWarning( "wrong formation_ids idnt=[" + idnts + "] e=" + e);
                    return false;
                }
                formations = list;
            } else {
                formations = new List<int>();
            }
            return true;
        }

        /// <summary>
        /// Dereferences both uniform sets, so both must be non-null; CallbackNetworkContent checks
        /// this before calling.
        /// </summary>
        private void UpdateWorkUniform() {
            field_uniform_items.SetupUniform(ref FieldUniform);
            keeper_uniform_items.SetupUniform(ref KeeperUniform);
        }

        /// <summary>
        /// Reads the object stored under fieldName. In test mode it returns true but leaves uniform
        /// null, while the other helpers return placeholders.
        /// </summary>
        public static bool GetUniformData(IDictionary data, out UniformItemSet uniform, string fieldName) {
            uniform = null;
            if (!NetworkTest.IsTest) {
                // fieldName の値を取得
                if (!JsonHelper.FromJson<UniformItemSet>(data, out uniform, fieldName)) {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
