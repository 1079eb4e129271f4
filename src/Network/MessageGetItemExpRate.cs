/*
 * Sends a request with only the standard parameters and turns the reply's two integer fields into
 * the player and team experience-item flags in GameStateManager. Both fields are read before
 * either flag is written.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 経験値2倍アイテムの効果中かどうかを取得し、GameStateManager に反映する
	/// </summary>
	public class MessageGetItemExpRate : Message
	{
		public MessageGetItemExpRate(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetItemExpRate, callback, callbackErrorDialog)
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
			int playerExpItem;
			int teamExpItem;
			// If either field is missing, both flags keep their previous values.
			if (!GetData(data, "player_exp_item", out playerExpItem) || !GetData(data, "team_exp_item", out teamExpItem))
			{
				return false;
			}
			// Any nonzero value counts as active. For example, 2 gives true and 0 gives false.
			GameStateManager.bPlayerExpItem = playerExpItem != 0;
			GameStateManager.bTeamExpItem = teamExpItem != 0;
			return true;
		}
	}
}
