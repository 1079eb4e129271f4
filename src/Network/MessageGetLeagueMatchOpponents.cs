/*
 * Sends a request with only the standard parameters. On success, each entry of the reply's
 * "opponents" list is converted to OpponentData, and the finished list replaces Opponents only
 * after every entry has converted.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 今のリーグの対戦相手候補を取得する
	/// </summary>
	public class MessageGetLeagueMatchOpponents : Message
	{
		/// <summary>
		/// Candidates for a user-team match; empty when no other club plays in the league.
		/// </summary>
		public List<OpponentData> Opponents { get; private set; }

		public MessageGetLeagueMatchOpponents(Callback callback)
			: base(Command.GetLeagueMatchOpponents, callback)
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
			if (!GetData(data, "opponents", out sources))
			{
				return false;
			}
			List<OpponentData> opponents = new List<OpponentData>();
			// A null list counts as no candidates, so Opponents becomes an empty list rather than
			// null.
			if (sources != null)
			{
				foreach (object source in sources)
				{
					OpponentData opponent;
					// One entry that is not a dictionary, fails to convert or converts to null
					// fails the whole reply, and Opponents is left untouched.
					if (!JsonHelper.FromJson<OpponentData>(source as IDictionary, out opponent) || opponent == null)
					{
						return false;
					}
					opponents.Add(opponent);
				}
			}
			Opponents = opponents;
			return true;
		}
	}
}
