/*
 * Runs a multi-draw gacha and collects one ElevenData entry per footballer in the reply.
 * SendContent posts the group id and cost. CallbackNetworkContent records the status and failure
 * flags, then, outside test mode, fills ElevenDataList through GetGachaPlayer before reading team
 * and user data. Each step returns false at the first missing or malformed part. ElevenDataList is
 * assigned before TeamData and MyData, so a later failure can leave the list updated while the
 * other two keep their earlier values.
 */
#pragma warning disable 1591
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace Network
{
    public class MessagePlayGachaEleven : Message
    {
        /// <summary>
        /// ElevenData.gacha_result keeps the raw integer. Casting it gives these members in
        /// declaration order, 0 for NONE up to 4 for LEVEL_UP.
        /// </summary>
        public enum Status
        {
            NONE,
            JOINED_TEAM,
            EXCHANGED_MONEY,
            SEND_TO_BOX,
            LEVEL_UP,
        }

        public int GachaGroupId { get; private set; }

        public int Cost { get; private set; }
        public TeamData TeamData { get; private set; }

        public UserData MyData { get; private set; }

        public bool IsNotEnoughMoney { get; private set; }

        public bool IsNotEnoughGamePoint { get; private set; }

        public bool IsInvalidPaymentMethod { get; private set; }

        public bool IsNgDiffPoint { get; private set; }

        public StatusCode StatusCode { get; private set; }

        /// <summary>
        /// Null until a successful non-test reply. In test mode it is never assigned, so callers
        /// need to allow for null.
        /// </summary>
        public List<ElevenData> ElevenDataList;

        [JsonSerializable]
        public class ElevenData
        {
            public int gacha_result;
            public int pc_footballer_id;
            public OwnedFootballerData user_footballer;
        }

        public MessagePlayGachaEleven(Callback callback, int gachaGroupId, int cost) : base(Command.PlayGachaEleven, callback)
        {
            GachaGroupId = gachaGroupId;
            this.Cost = cost;
            DebugTool.Log("MessagePlayGachaEleven:" + GachaGroupId);
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            data = new Dictionary<string, object>();
            data.Add("gacha_group_id", GachaGroupId);
            data.Add("cost", Cost);
            DebugTool.Log("gacha_group_id:" + data["gacha_group_id"]);
            int i = 0;
            while (data["gacha_group_id"] == null)
            {
                data.Add("gacha_group_id", GachaGroupId);
                i++;
                if (i > 10) break;
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Stored first so that failed replies still expose their status code.
            StatusCode = statusCode;
            if (!success)
            {
                IsInvalidPaymentMethod = (statusCode == StatusCode.INVALID_PAYMENT_METHOD);
                IsNotEnoughMoney = (statusCode == StatusCode.NOT_ENOUGH_MONEY);
                IsNotEnoughGamePoint = (statusCode == StatusCode.NOT_ENOUGH_GAME_POINT);
                // Any of the three GACHA_NG_DIFF codes sets IsNgDiffPoint, but nothing here resets
                // it to false.
                if (statusCode == StatusCode.GACHA_NG_DIFF_SOLMELOR_POINT || statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY || statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT)
                    IsNgDiffPoint = true;
                return false;
            }

            if (!NetworkTest.IsTest)
            {
                // A new list is built for each reply, so a parse that fails midway never places
                // partial entries into ElevenDataList.
                List<ElevenData> _elevendata = new List<ElevenData>();
                if(!GetGachaPlayer(data,_elevendata))
                {
                    return false;
                }
                ElevenDataList =_elevendata;

                TeamData _team;
                if (!MessageGetUserTeam.GetTeamData(data, out _team))
                {
                    return false;
                }
                TeamData = _team;

                UserData _my;
                if (!JsonHelper.FromJson(data, out _my, "user"))
                {
                    return false;
                }
                MyData = _my;
            }
            return true;
        }

        /// <summary>
        /// Appends one entry per element of user_footballers to the caller's list and returns false
        /// at the first bad element. Entries already appended stay in the list. A null
        /// user_footballers value counts as success with nothing added.
        /// </summary>
        protected bool GetGachaPlayer(IDictionary _data,List<ElevenData> _list)
        {
            List<object> _footballers;
            if (!GetData(_data, "user_footballers", out _footballers))
            {
                return false;
            }
            if (_footballers != null)
            {
                foreach (object itemSource in _footballers)
                {
                    // Each element must itself be a dictionary. A number or string here fails the
                    // whole parse.
                    IDictionary _dicData = itemSource as IDictionary;
                    if (_dicData == null)
                    {
                        DebugTool.LogWarning("wrong dicData");
                        return false;
                    }
                    IDictionary _footballer = null;
                    // Nullable so that a JSON null can be read without failing. The HasValue
                    // checks below turn null into 0.
                    int? _num = 0;
                    if(!GetData(_dicData,"user_footballer",out _footballer))
                    {
                        DebugTool.Log("error user_footballer");
                        return false;
                    }
                    OwnedFootballerData _ownfootball = null;
                    // The nested user_footballer dictionary is deserialized on its own, separately
                    // from the two integer fields read next.
                    if(!JsonHelper.FromJson<OwnedFootballerData>(_footballer,out _ownfootball))
                    {
                        DebugTool.Log("error");
                        return false;
                    }

                    // Reset before each read so that no value carries over from a previous field.
                    _num = 0;
                    if(!JsonUtility.GetData<int?>(_dicData, "pc_footballer_id", out _num))
                    {
                        DebugTool.Log("error pc_footballer_id");
                        return false;
                    }
                    // A null pc_footballer_id gives 0, and 1001 gives 1001.
                    int _gachaid = (_num.HasValue ?_num.Value:0);


                    _num = 0;
                    if(!JsonUtility.GetData<int?>(_dicData, "gacha_result", out _num))
                    {
                        DebugTool.Log("error gacha_result");
                        return false;
                    }
                    int _gachaResult = (_num.HasValue ? _num.Value : 0);

                    ElevenData eldata = new ElevenData();
                    eldata.pc_footballer_id = _gachaid;
                    eldata.gacha_result = _gachaResult;
                    eldata.user_footballer = _ownfootball;

                    // Entries are added in reply order, so the list index matches the position in
                    // user_footballers.
                    _list.Add(eldata);

                }
            }


            return true;
        }
    }
}
#pragma warning restore 1591
