/*
 * Fetches the user's legend helper settings. The request carries only the standard URL parameters,
 * and the "user_legend_helper_setting" object of the reply is parsed into
 * UesrLegendHelperSettingData.
 */
using System.Collections;

namespace Network
{
    public class MessageGetUserLegendHelperSetting : Message
    {
        public UesrLegendHelperSettingData legendHelperSettingData { get; private set; }

        public MessageGetUserLegendHelperSetting(Callback callback) : base(Command.GetUserLegendHelperSetting, callback, null) { }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            UesrLegendHelperSettingData settingData;
            // legendHelperSettingData stays unset if the key is missing or does not parse.
            if (!JsonHelper.FromJson<UesrLegendHelperSettingData>(data, out settingData, @"user_legend_helper_setting"))
            {
                return false;
            }
            legendHelperSettingData = settingData;
            return true;
        }
        [JsonSerializable]
        public class UesrLegendHelperSettingData
        {
            public int user_id;
            public int manual_mode;
            public int legend_helper_user_id_1;
            public int legend_helper_user_id_2;
            public int legend_helper_user_id_3;
            public int legend_helper_user_id_4;
            public int legend_helper_user_id_5;
        }
    }
}
