/*
 * Fetches the friend footballers that can be called as legend-mode helpers. Each entry of the
 * reply's "helpers" list is read field by field into a new LegendHelper. Its type integer is cast
 * to OwnedFootballerType, and Setup runs on the filled helper before it is added. The list
 * replaces LegendHelperList only once every entry has parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド戦で助っ人に呼べるフレンドの選手を取得する
	/// </summary>
	public class MessageGetLegendHelpers : Message
	{
		public List<LegendHelper> LegendHelperList { get; private set; }

		public MessageGetLegendHelpers(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetLegendHelpers, callback, callbackErrorDialog)
		{
		}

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
			List<object> sources;
			if (!GetData(data, "helpers", out sources))
			{
				return false;
			}
			List<LegendHelper> helpers = new List<LegendHelper>();
			// A null list gives an empty LegendHelperList.
			if (sources != null)
			{
				foreach (object source in sources)
				{
					IDictionary helperData = source as IDictionary;
					LegendHelper helper = new LegendHelper();
					int footballerType;
					// The fields are read in a short-circuit chain, so the first missing or bad
					// field fails the whole reply and the fields after it are not read.
					if (helperData == null
						|| !JsonHelper.FromJson(helperData, out helper.user, "user")
						|| !JsonHelper.FromJson(helperData, out helper.user_footballer, "user_footballer")
						|| !GetData(helperData, "footballer_type", out footballerType)
						|| !GetData(helperData, "footballer_id", out helper.footballer_id)
						|| !JsonHelper.FromJson(helperData, out helper.footballer, "footballer"))
					{
						return false;
					}
					helper.footballer_type = (OwnedFootballerType)footballerType;
					// Setup runs only after every field, including the cast type, has been set.
					helper.Setup();
					helpers.Add(helper);
				}
			}
			LegendHelperList = helpers;
			return true;
		}
	}
}
