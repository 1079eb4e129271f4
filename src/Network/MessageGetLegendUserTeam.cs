/*
 * Requests the deck registered for legend matches and hands the reply to
 * MessageGetUserTeam.GetTeamData, the shared team parser. TeamData is published only when that
 * parse succeeds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド用デッキを取得する
	/// </summary>
	public class MessageGetLegendUserTeam : Message
	{
		/// <summary>
		/// Null while no legend deck is registered.
		/// </summary>
		public TeamData TeamData { get; private set; }

		public MessageGetLegendUserTeam(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetLegendUserTeam, callback, callbackErrorDialog)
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
			TeamData teamData;
			if (!MessageGetUserTeam.GetTeamData(data, out teamData))
			{
				return false;
			}
			// Set only after GetTeamData reports success, so a failed parse keeps the previous
			// value.
			TeamData = teamData;
			return true;
		}
	}
}
