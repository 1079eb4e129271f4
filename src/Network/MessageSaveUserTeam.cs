/*
 * Saves a team formation, or a cup deck when a cup number is given, and reads back the updated
 * user. The raw status code is kept for the caller.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// チーム編成を保存する。cup_number を付けるとカップ戦用デッキの登録になる
	/// </summary>
	public class MessageSaveUserTeam : Message
	{
		public TeamData SendTeamData { get; private set; }

		/// <summary>
		/// 0 saves the ordinary team.
		/// </summary>
		public int CupNumber { get; private set; }

		public StatusCode status_Code { get; private set; }

		public UserData UserData { get; private set; }

		public MessageSaveUserTeam(Callback callback, TeamData teamData, int cupNumber = 0)
			: base(Command.SaveUserTeam, callback)
		{
			SendTeamData = teamData;
			CupNumber = cupNumber;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("user_team", JsonHelper.ToJson(SendTeamData));
			// Only a nonzero value goes into the body; for example, CupNumber 2 adds cup_number 2
			// next to user_team.
			if (CupNumber != 0)
			{
				data.Add("cup_number", CupNumber);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Stored before the success check, so it can be read after a failed save.
			status_Code = statusCode;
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
