/*
 * Downloads every master table with its CSV text in one reply, together with the version list
 * parsed by MessageGetMasterVersions.GetVersions. Both maps are built first and assigned together
 * at the end, so Versions and Datas come from the same reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// マスターデータを取得する
	/// </summary>
	public class MessageGetMasters : Message
	{
		/// <summary>
		/// Table name to version, each value a boxed int.
		/// </summary>
		public IDictionary Versions { get; private set; }

		/// <summary>
		/// Table name to the table's CSV text.
		/// </summary>
		public IDictionary Datas { get; private set; }

		public MessageGetMasters(Callback callback)
			: base(Command.GetMasters, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			IDictionary versions;
			if (!MessageGetMasterVersions.GetVersions(data, out versions))
			{
				return false;
			}
			IDictionary source;
			if (!GetData(data, "masters", out source) || source == null)
			{
				return false;
			}
			Dictionary<string, object> datas = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in source)
			{
				// Each entry must be a string. A number or a nested object under a table name
				// fails the whole download, not just that table.
				string csv = entry.Value as string;
				if (csv == null)
				{
					DebugTool.LogWarning("wrong master name=[" + entry.Key + "]");
					return false;
				}
				datas[entry.Key.ToString()] = csv;
			}
			Versions = versions;
			Datas = datas;
			return true;
		}
	}
}
