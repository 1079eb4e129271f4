/*
 * Fetches the activity feed and turns each entry of the response's "activity" array into an
 * ActivityData. The result is exposed through Activities only after every entry has parsed.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetActivity : Message
	{
		public List<ActivityData> Activities { get; private set; }


		public MessageGetActivity(Callback callback)
			: base (Command.GetActivity, callback)
		{
			// Activities stays null until a successful callback, so null means there has been no
			// successful response yet.
			Activities = null;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url    = GetUrlWithStandardParam(Command);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<ActivityData> activities = new List<ActivityData>();

			// In test mode the response is skipped and Activities becomes an empty list.
			if (!NetworkTest.IsTest)
			{
				List<object> dataActivities;
				if (!GetData(data, "activity", out dataActivities))
				{
					return false;
				}

				// A null "activity" value yields an empty list rather than a failure.
				if (dataActivities != null)
				{
					foreach (var item in dataActivities)
					{
						// A single non-object entry, or a single entry that fails to deserialize,
						// aborts the whole parse and leaves Activities unchanged.
						var itemData = item as System.Collections.IDictionary;
						if (itemData == null)
						{
							DebugTool.LogWarning("wrong ActivityData");
							return false;
						}

						ActivityData activity;
						if (!JsonHelper.FromJson(itemData, out activity))
						{
							DebugTool.Log("error");
							return false;
						}
						
						activities.Add(activity);
					}
				}
			}

			Activities = activities;

			return true;
		}

	}
}
