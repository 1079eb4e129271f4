/*
 * Sends a uniform change to the server and keeps the user data it returns. The constructor stores
 * the set id and both item sets. SendContent then posts the set id as a number and each item set,
 * serialized with JsonHelper.ToJson, under its own key. CallbackNetworkContent reads the reply
 * back through MessageGetUser.GetUserData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ユニフォームを着替える
	/// </summary>
	public class MessageSaveUserUniform : Message
	{
		/// <summary>
		/// The uniform set worn as a whole, 0 when the parts are chosen one by one.
		/// </summary>
		public int UniformSetId { get; private set; }

		public UniformItemSet FieldUniformItems { get; private set; }

		public UniformItemSet KeeperUniformItems { get; private set; }

		/// <summary>
		/// Stays null until a successful reply has been parsed; a failed request or unreadable user
		/// data leaves it unset.
		/// </summary>
		public UserData UserData { get; private set; }

		public MessageSaveUserUniform(Callback callback, int uniformSetId, UniformItemSet fieldUniformItems, UniformItemSet keeperUniformItems)
			: base(Command.SaveUserUniform, callback)
		{
			UniformSetId = uniformSetId;
			FieldUniformItems = fieldUniformItems;
			KeeperUniformItems = keeperUniformItems;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("uniform_set_id", UniformSetId);
			data.Add("field_uniform_items", JsonHelper.ToJson(FieldUniformItems));
			data.Add("keeper_uniform_items", JsonHelper.ToJson(KeeperUniformItems));
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			UserData = userData;
			return true;
		}
	}
}
