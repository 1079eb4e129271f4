/*
 * Registers the legend deck by sending the team serialized under "user_team" and keeps the reply's
 * raw status code for the caller.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド用デッキを登録する
	/// </summary>
	public class MessageSaveLegendUserTeam : Message
	{
		public TeamData SendTeamData { get; private set; }

		public StatusCode status_Code { get; private set; }

		public MessageSaveLegendUserTeam(Callback callback, TeamData teamData)
			: base(Command.SaveLegendUserTeam, callback)
		{
			SendTeamData = teamData;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("user_team", JsonHelper.ToJson(SendTeamData));
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Recorded before success is returned, so the code is also available after a failed
			// save.
			status_Code = statusCode;
			return success;
		}
	}
}
