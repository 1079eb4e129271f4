/*
 * Asks the server to use an item, identified by its id, and on success keeps the returned user
 * record. SendContent serializes the item id into the request body. CallbackNetworkContent then
 * reads the "user" entry through GetUserData, which substitutes a test record when
 * NetworkTest.IsTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;

namespace Network
{
    public class MessageUseItem : Message
    {
        public UserData UserData{ get; private set; }


        private ItemSendData itemSendData;
		

        [Serializable]
        [JsonSerializable]
        public class ItemSendData : DataBasis
        {
            public readonly int item_id;
            public ItemSendData( int itemId ){ item_id = itemId; }
        }

        public MessageUseItem( Message.Callback callback, int itemId) : base(Command.UseItem, callback )
		{
            itemSendData = new ItemSendData( itemId );
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = this.GetUrlWithStandardParam(this.Command);
            if (itemSendData != null)
            {
                data = JsonHelper.ToJson(itemSendData);
            }
            return true;
        }

        /// <summary>
        /// Returns false on a failed response or when the user entry can't be read. In either case
        /// UserData keeps its previous value.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (success == false)
            {
                return false;
            }

            UserData userData;
            if (!GetUserData(data, out userData))
            {
                return false;
            }
            this.UserData = userData;
            return true;
        }

        /// <summary>
        /// In test mode it ignores data and returns a generated test user. Otherwise success
        /// depends on parsing the "user" key.
        /// </summary>
        public static bool GetUserData(IDictionary data, out UserData user)
        {
            if (NetworkTest.IsTest == false)
            {
                if (!JsonHelper.FromJson<UserData>(data, out user, "user"))
                {
                    return false;
                }
            }
            else
            {
                user = new UserData().SetTest();
            }
            return true;
        }
    }
}
