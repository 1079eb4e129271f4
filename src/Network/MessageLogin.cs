/*
 * Logs the device in by posting the uuid from the manager, the device token and the device model.
 * It then reads the session id and user id, the login bonus (flag, friend points and item list)
 * and the blacklist type. Values are read in turn, and the callback returns false at the first
 * missing one, so properties set before that point keep their new values. The unknown-user and
 * blacklisted-login statuses are exposed as flags whatever the outcome.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageLogin : Message
    {
        public MessageLogin(Callback callback)
            : base(Command.Login, callback)
        {
        }

        public bool IsUserNotFound { get; private set; }
        public bool IsUserLoginNg { get; private set; }
        public string SessionId { get; private set; }
        public int UserId { get; private set; }
        public LoginBonus BonusData { get; private set; }
        public int BlackListType { get; private set; }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithBaseParam(Command);

            data = new Dictionary<string, object>();
            data.Add(@"uuid", manager.Uiid);
            data.Add(@"device_token", Utility.GetDeviceToken());
            data.Add(@"device_model", GameStateManager.GetDeviceModel());
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Both flags are set before the success check, so they are valid after a failed login.
            IsUserNotFound = (statusCode == StatusCode.USER_NOT_FOUND);
            IsUserLoginNg = (statusCode == StatusCode.LOGIN_BLACKLIST);

            if (!success)
            {
                return false;
            }

            LoginData loginData;
            // LoginData is parsed from the top level of the reply, not from a nested key.
            if (!JsonHelper.FromJson<LoginData>(data, out loginData))
            {
                return false;
            }

            SessionId = loginData.session_id;
            UserId = loginData.user_id;

            LoginBonus loginbonus = new LoginBonus();

            int bonusData = 0;
            if (!GetData(data, @"login_bonus", out bonusData))
            {
                return false;
            }
            // Any nonzero value means a bonus was given.
            loginbonus.isBonus = bonusData == 0 ? false : true;

            int friendPointData = 0;
            if (!GetData(data, @"login_bonus_friend_point", out friendPointData))
            {
                return false;
            }
            loginbonus.friendPoint = friendPointData;

            List<object> loginItemList = null;
            if (!GetData(data, @"login_bonus_items", out loginItemList))
            {
                return false;
            }

            if ( loginItemList != null )
            {
                // Each entry must have item_id and amount; footballer_id is optional.
                foreach (var item in loginItemList)
                {
                    var dicData = item as IDictionary;
                    if (dicData == null)
                    {
                        DebugTool.LogWarning(@"wrong ItemData");
                        return false;
                    }

                    int itemData = 0;
                    if (!GetData(dicData, @"item_id", out itemData))
                    {
                        return false;
                    }

                    int itemAmount = 0;
                    if (!GetData(dicData, @"amount", out itemAmount))
                    {
                        return false;
                    }

                    int footballerId = 0;
                    if (GetData(dicData, @"footballer_id", out footballerId))
                    {
                        // Only positive footballer ids are recorded, so footballer_id is not
                        // index-aligned with the item lists.
                        if (footballerId > 0)
                        {
                            loginbonus.footballer_id.Add(footballerId);
                        }
                    }

                    // Items with item_id 0 or below are dropped together with their amount, which
                    // keeps item_id and item_amount aligned by index. For entries {item_id 5,
                    // amount 2} and {item_id 0, amount 1, footballer_id 30}, the result is item_id
                    // [5], item_amount [2] and footballer_id [30].
                    if (itemData > 0)
                    {
                        loginbonus.item_id.Add(itemData);
                        loginbonus.item_amount.Add(itemAmount);
                    }
                }
            }

            // Assigned before blacklist_type is read, so a reply missing that key leaves BonusData
            // set while the callback returns false.
            BonusData = loginbonus;

            int blacklistType = 0;
            if (!GetData(data, @"blacklist_type", out blacklistType))
            {
                return false;
            }
            BlackListType = blacklistType;

            return true;
        }
    }
}
