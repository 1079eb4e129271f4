using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Spends a footballer's bonus points: the points put on each stat are sent, and the reply carries
	/// the footballer with his new growth values and the points left.
	/// </summary>
	public class MessageAssignBonusPoints : Message
	{
		public long TargetId { get; private set; }
		public Dictionary<string, int> Points { get; private set; }
		public OwnedFootballerData OwnedFootballer { get; private set; }

		/// <param name="points">stat name (kick, heading ... saving) → points put on it</param>
		public MessageAssignBonusPoints(Callback callback, long user_footballer_id, Dictionary<string, int> points)
			: base(Command.AssignBonusPoints, callback)
		{
			TargetId = user_footballer_id;
			Points = points;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("user_footballer_id", TargetId);
			foreach (KeyValuePair<string, int> point in Points)
			{
				data.Add(point.Key, point.Value);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			OwnedFootballerData footballer;
			if (!JsonHelper.FromJson<OwnedFootballerData>(data, out footballer, "user_footballer"))
			{
				return false;
			}
			OwnedFootballer = footballer;
			return true;
		}
	}
}
