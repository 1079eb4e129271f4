/*
 * Requests the table version list with the base URL parameters and exposes it as Versions. The
 * static GetVersions does the parsing and is shared with MessageGetMasters, which reads the same
 * "versions" object alongside the tables.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// マスターのバージョン一覧を取得する
	/// </summary>
	public class MessageGetMasterVersions : Message
	{
		/// <summary>
		/// Table name to version, each value a boxed int.
		/// </summary>
		public IDictionary Versions { get; private set; }

		public MessageGetMasterVersions(Callback callback)
			: base(Command.GetMasterVersions, callback)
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
			if (!GetVersions(data, out versions))
			{
				return false;
			}
			Versions = versions;
			return true;
		}

		/// <summary>
		/// Reads "versions" and turns every number (MiniJSON gives long) into an int.
		/// </summary>
		public static bool GetVersions(IDictionary data, out IDictionary versions)
		{
			versions = null;
			IDictionary source;
			// A missing or null "versions" object fails the whole read, while an empty object
			// gives an empty map.
			if (!GetData(data, "versions", out source) || source == null)
			{
				return false;
			}
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in source)
			{
				try
				{
					// Convert.ToInt32 accepts a boxed number or numeric text. A value beyond int
					// range or non-numeric text throws, the whole list is rejected, and versions
					// stays null.
					result[entry.Key.ToString()] = System.Convert.ToInt32(entry.Value);
				}
				catch (System.Exception e)
				{
					DebugTool.LogWarning("wrong version name=[" + entry.Key + "] e=" + e);
					return false;
				}
			}
			versions = result;
			return true;
		}
	}
}
