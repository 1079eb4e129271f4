/*
 * Fetches a team: the team data, the owned footballers keyed by id, and the formation ids. Three
 * constructors choose the target: no user (id 0), a given user, or a given user in a night cup.
 * SendContent adds user_id and cup_number only when they are nonzero. The callback runs three
 * public static parsers in order and stops at the first failure, so earlier properties may already
 * be set when a later one fails. In test mode each parser returns a placeholder instead of reading
 * the reply.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	/// <summary>
	/// Class that represents the message to get team of user
	/// </summary>
	public class MessageGetUserTeam : Message {
		public int Cup_Number;
		/// <summary>
		/// Passes 0 as the target, which SendContent then leaves out of the URL.
		/// </summary>
		public MessageGetUserTeam (Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: this (callback, 0, callbackErrorDialog)
		{
		}

		public MessageGetUserTeam (Callback callback, int targetUserId, CallbackErrorDialog callbackErrorDialog = null)
			: base (Command.GetUserTeam, callback, callbackErrorDialog)
		{
			this.TargetUserId = targetUserId;
			Cup_Number = 0; // NightCup에서 요청하지 않는 Message이기에.

		}

		public MessageGetUserTeam (Callback callback, int targetUserId, int cup_number, CallbackErrorDialog callbackErrorDialog = null)
			: base (Command.GetUserTeam, callback, callbackErrorDialog)
		{
			this.TargetUserId = targetUserId;
			Cup_Number = cup_number;
		}

		public int TargetUserId { get; private set; }

		public TeamData TeamData {
			get;
			private set;
		}

		public Dictionary<long, OwnedFootballerData> OwnedFootballers {
			get;
			private set;
		}

		public List<int> Formations {
			get;
			private set;
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			// A zero target sends no user_id parameter.
			if (TargetUserId != 0)
				url += string.Format ("&user_id={0}", TargetUserId);

			if (Cup_Number != 0)
				url += string.Format ("&cup_number={0}", Cup_Number);	// NightCup에서 요청하지 않는 경우, 채우지 않는다.
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}

			TeamData team_data;
			if (!GetTeamData (data, out team_data))
				return false;
			TeamData = team_data;

			Dictionary<long, OwnedFootballerData> owned_footballers;
			if (!GetOwnedFootballerData (data, out owned_footballers))
				return false;
			OwnedFootballers = owned_footballers;

			List<int> formationIds;
			if (!GetFormationData (data, out formationIds))
				return false;
			this.Formations = formationIds;

			return true;
		}

		/// <summary>
		/// Reads the "user_team" object; in test mode returns a team built by SetTest instead.
		/// </summary>
		public static bool GetTeamData (IDictionary data, out TeamData team)
		{
			team = null;
			if (!NetworkTest.IsTest) {
				if (!JsonHelper.FromJson (data, out team, @"user_team")) {
					return false;
				} 
			} else
				team = new TeamData ().SetTest ();
			return true;
		}

		public static bool GetOwnedFootballerData (IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			if (!NetworkTest.IsTest) {
				List<object> footballerSources;
				if (!GetData (data, @"user_footballers", out footballerSources)) {
					return false;
				}
				// Keyed by each footballer's id. A repeated id makes Dictionary.Add throw, and
				// nothing here catches it.
				Dictionary<long, OwnedFootballerData> footballerDatas = new Dictionary<long, OwnedFootballerData> ();
				foreach (var footballerSource in  footballerSources) {
					var footballerData = footballerSource as IDictionary;
					if (footballerData == null) {
						DebugTool.LogWarning (@"wrong footballerSource");
						return false;
					}
					OwnedFootballerData ownedFootballerData;
					if (!JsonHelper.FromJson (footballerData, out ownedFootballerData)) {
						return false;
					}

					footballerDatas.Add (ownedFootballerData.id, ownedFootballerData);
				}

				footballers = footballerDatas;
			} else
				footballers = new Dictionary<long, OwnedFootballerData> ();
			
			return true;
		}

		public static bool GetFormationData (IDictionary data, out List<int> formations)
		{
			formations = null;
			if (!NetworkTest.IsTest) {
				List<object> formationIds;
				if (!GetData (data, @"formation_ids", out formationIds)) {
					return false;
				}
				List<int> formationIdList = new List<int> ();
				// Convert.ToInt32 accepts numeric values and numeric strings. Anything it cannot
				// convert throws, is caught and logged with the raw list, and gives a false result
				// with formations left null.
				try {
					foreach (var formationId in formationIds) {
						formationIdList.Add (Convert.ToInt32 (formationId));
					}
				} catch (Exception e) {
					DebugTool.LogWarning (@"wrong formation_ids idnt=[" + formationIds + @"] e=" + e);
					return false;
				}
				formations = formationIdList;
			}
			else
				formations = new List<int>();
			return true;
		}
	}
}
