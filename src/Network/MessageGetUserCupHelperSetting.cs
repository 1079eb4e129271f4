/*
 * Fetches the user's cup helper settings, sending only the standard URL parameters. The single
 * user_cup_helper_setting object is parsed straight into CupHelperSettingData, which holds the
 * user id, a manual_mode value and five helper user id slots.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetUserCupHelperSetting : Message
    {
        public MessageGetUserCupHelperSetting(
            Callback callback
            )
            : base(Command.GetUserCupHelperSetting, callback)
        {

        }

        public CupHelperSettingData cupHelperSettingData { get; private set; }

        [JsonSerializable]
        public class CupHelperSettingData
        {
           public int user_id;
           public int manual_mode;
           public int cup_helper_user_id_1;
           public int cup_helper_user_id_2;
           public int cup_helper_user_id_3;
           public int cup_helper_user_id_4;
           public int cup_helper_user_id_5;

        }

        #region Override Methods
        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);
            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // user_cup_helper_setting の値を取得

            CupHelperSettingData csData;

            // There is no test-mode branch here. A missing or mismatched object returns false, and
            // cupHelperSettingData keeps its previous value.
            if (!JsonHelper.FromJson<CupHelperSettingData>(data, out csData, "user_cup_helper_setting"))
            {
                return false;
            }
            this.cupHelperSettingData = csData;

            return true;
        }
        #endregion
    }
}
