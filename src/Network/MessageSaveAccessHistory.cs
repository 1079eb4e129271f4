/*
 * Records a visit to another user from a given scene and reads back the updated user record. Both
 * ids go into the body, and a successful reply without a user entry counts as failure.
 */
#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アクセス履歴を記録する
	/// </summary>
    public class MessageSaveAccessHistory : Message
	{
		/// <summary>訪問相手のID</summary>
        public int ToID { get; private set; }

		/// <summary>来訪シーンのID</summary>
        public int SceneID { get; private set; }

        public UserData MyData { get; private set; }

		public MessageSaveAccessHistory(int to_id, int scene_id, Callback callback)
			: base(Command.SaveAccessHistory, callback)
		{
			ToID = to_id;
			SceneID = scene_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
            data = new Dictionary<string, object>();
			// ToString sends the ids as text, so to_id 12 arrives as "12" rather than as a number.
			data.Add("to_id", ToID.ToString());
			data.Add("scene_id", SceneID.ToString());
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

            UserData _myData = null;
            // The user entry is required even when the status is success. If it is missing, MyData
            // keeps its old value and false is returned.
            if (!JsonHelper.FromJson(data, out _myData, "user"))
            {
                return false;
            }
            MyData = _myData;

            return true;
		}
	}
}
