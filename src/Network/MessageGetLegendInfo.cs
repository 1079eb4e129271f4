/*
 * Fetches the legend state and builds a LegendInfo from three schedule IDs and four numbered
 * result sets: current and previous, for circles and for missions. Every part is read before the
 * object is filled and published, so any failed read leaves InfoData unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド情報を取得する
	/// </summary>
	public class MessageGetLegendInfo : Message
	{
		public LegendInfo InfoData { get; private set; }

		public MessageGetLegendInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetLegendInfo, callback, callbackErrorDialog)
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
			LegendInfo info = new LegendInfo();
			if (!GetData(data, "legend_schedule_id", out info.legend_schedule_id)
				|| !GetData(data, "previous_legend_schedule_id", out info.previous_legend_schedule_id)
				|| !GetData(data, "next_legend_schedule_id", out info.next_legend_schedule_id))
			{
				return false;
			}
			Dictionary<int, ResLegendCircleResult> circles;
			Dictionary<int, ResLegendMissionResult> missions;
			Dictionary<int, ResLegendCircleResult> previousCircles;
			Dictionary<int, ResLegendMissionResult> previousMissions;
			// A missing key fails the message, but a key holding null yields an empty set, so a
			// schedule without results still parses.
			if (!GetResults(data, "legend_circle_result", out circles)
				|| !GetResults(data, "legend_mission_result", out missions)
				|| !GetResults(data, "previous_legend_circle_result", out previousCircles)
				|| !GetResults(data, "previous_legend_mission_result", out previousMissions))
			{
				return false;
			}
			info.CircleDataSet(circles);
			info.MissionDataSet(missions);
			info.PreCircleDataSet(previousCircles);
			info.PreMissionDataSet(previousMissions);
			// Assigned last, after all reads and setters have run, so callers never see a
			// half-built info.
			InfoData = info;
			return true;
		}

		/// <summary>
		/// Reads an object of records keyed by number ("1", "2", ...); null gives an empty set.
		/// </summary>
		private static bool GetResults<T>(IDictionary data, string key, out Dictionary<int, T> results)
		{
			results = new Dictionary<int, T>();
			IDictionary source;
			if (!GetData(data, key, out source))
			{
				return false;
			}
			if (source == null)
			{
				return true;
			}
			foreach (DictionaryEntry entry in source)
			{
				int number;
				T record;
				// Key "3" with a readable record becomes entry 3. A key like "x", or an unreadable
				// record, logs a warning and fails the whole set. Keys that parse to the same
				// number, such as "1" and "01", make Add throw.
				if (!int.TryParse(entry.Key.ToString(), out number)
					|| !JsonHelper.FromJson<T>(source, out record, entry.Key.ToString()))
				{
					DebugTool.LogWarning("wrong " + key + " key=[" + entry.Key + "]");
					return false;
				}
				results.Add(number, record);
			}
			return true;
		}
	}
}
