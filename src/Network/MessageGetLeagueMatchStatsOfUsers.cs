/*
 * Fetches league records for other users, either one user or every friend in a list, by sending
 * their ids comma-joined in the URL. Each reply entry supplies a user id and a stats dictionary,
 * which MessageGetLeagueMatchStats.GetLeagueMatchStates expands. The ids and states go into
 * parallel lists so that index i pairs them.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 他ユーザーのリーグ戦績を取得する
	/// </summary>
	public class MessageGetLeagueMatchStatsOfUsers : Message
	{
		/// <summary>
		/// The users asked for, in request order.
		/// </summary>
		public List<int> TargetUserIds { get; private set; }

		/// <summary>
		/// The users answered; States[i] belongs to UserIDs[i].
		/// </summary>
		public List<int> UserIDs { get; private set; }

		public List<Dictionary<int, LeagueMatchState>> States { get; private set; }

		public MessageGetLeagueMatchStatsOfUsers(Callback callback, int userId)
			: base(Command.GetLeagueMatchStatsOfUsers, callback)
		{
			TargetUserIds = new List<int>();
			TargetUserIds.Add(userId);
		}

		/// <summary>
		/// Friend ids are taken in list order. An empty list sends an empty user_ids value.
		/// </summary>
		public MessageGetLeagueMatchStatsOfUsers(Callback callback, List<FriendData> friends)
			: base(Command.GetLeagueMatchStatsOfUsers, callback)
		{
			TargetUserIds = new List<int>();
			foreach (FriendData friend in friends)
			{
				TargetUserIds.Add(friend.UserData.id);
			}
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// For ids 5 and 12, this appends "&user_ids=5,12".
			url += "&user_ids=" + string.Join(",", TargetUserIds.ConvertAll(id => id.ToString()).ToArray());
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<object> sources;
			if (!GetData(data, "users_league_match_stats", out sources))
			{
				return false;
			}
			List<int> userIds = new List<int>();
			List<Dictionary<int, LeagueMatchState>> states = new List<Dictionary<int, LeagueMatchState>>();
			if (sources != null)
			{
				foreach (object source in sources)
				{
					IDictionary userData = source as IDictionary;
					int userId;
					IDictionary statsData;
					Dictionary<int, LeagueMatchState> userStates;
					// An entry that is not a dictionary, lacks its id or stats, or holds an
					// unparsable league record fails the whole reply. The lists are then never
					// published, so UserIDs and States stay as they were.
					if (userData == null
						|| !GetData(userData, "user_id", out userId)
						|| !GetData(userData, "user_league_match_stats", out statsData)
						|| !MessageGetLeagueMatchStats.GetLeagueMatchStates(statsData, out userStates))
					{
						return false;
					}
					userIds.Add(userId);
					states.Add(userStates);
				}
			}
			// Entries keep the reply's order, and nothing checks them against TargetUserIds.
			UserIDs = userIds;
			States = states;
			return true;
		}
	}
}
