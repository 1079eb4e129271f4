/*
 * Runs one gacha draw and reads the footballer obtained along with updated team and user data.
 * SendContent posts the group id, the my-ticket value and the cost, and clears TeamData and
 * OwnedFootballer before the request. On failure, CallbackNetworkContent turns the status into
 * flags for the caller. On success it parses five parts of the reply in order and stops at the
 * first one that is missing. Under NetworkTest.IsTest it skips parsing and fills fixed values.
 */
#pragma warning disable 1591
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessagePlayGacha : Message
	{
		/// <summary>
		/// gacha_result is cast straight to this enum, so values follow declaration order: 0 is
		/// NONE, 1 JOINED_TEAM, 2 EXCHANGED_MONEY, 3 SEND_TO_BOX and 4 LEVEL_UP.
		/// </summary>
		public enum Status
		{
			NONE,
			JOINED_TEAM,
			EXCHANGED_MONEY,
			SEND_TO_BOX,
			LEVEL_UP,
		}

		public int GachaGroupId { get; private set; }

		public int MyTicket { get; private set; }

		public int Cost { get; private set; }

		public int GachaPcFootballerId { get; private set; }

		public Status GachaPcFootballerStatus { get; private set; }

		public TeamData TeamData { get; private set; }

		public OwnedFootballerData OwnedFootballer { get; private set; }

		public UserData MyData { get; private set; }

		public bool IsNotEnoughMoney { get; private set; }

		public bool IsNotEnoughGamePoint { get; private set; }

		public bool IsInvalidPaymentMethod { get; private set; }

		public bool IsNgDiffPoint { get; private set; }

		public StatusCode StatusCode { get; private set; }

		public MessagePlayGacha(Callback callback, int gachaGroupId, int myticket, int cost) : base(Command.PlayGacha, callback)
		{
			GachaGroupId = gachaGroupId;
            // Starting at NONE means a failed or unparsed reply leaves a neutral status rather
            // than a draw result.
            GachaPcFootballerStatus = Status.NONE;
            this.MyTicket = myticket;
            this.Cost = cost;
            DebugTool.Log("MessagePlayGacha:" + GachaGroupId);
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
            url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("gacha_group_id", GachaGroupId);
            data.Add("is_my_ticket", MyTicket);
            data.Add("cost", Cost);
            DebugTool.Log("gacha_group_id:" + data["gacha_group_id"]);
            int i = 0;
            while (data["gacha_group_id"] == null)
            {
                data.Add("gacha_group_id", GachaGroupId);
                i++;
                if (i > 10) break;
            }
           
			this.TeamData = null;
			this.OwnedFootballer = null;

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The raw status is kept before the success check, so callers can read it after a
			// failure as well.
			StatusCode = statusCode;
			if (!success)
			{
                // These three flags are reassigned on every failed reply, so a later failure with
                // another code resets them to false.
                IsInvalidPaymentMethod = (statusCode == StatusCode.INVALID_PAYMENT_METHOD);
                IsNotEnoughMoney = (statusCode == StatusCode.NOT_ENOUGH_MONEY);
                IsNotEnoughGamePoint = (statusCode == StatusCode.NOT_ENOUGH_GAME_POINT);
                // Any of the three GACHA_NG_DIFF codes sets IsNgDiffPoint. Unlike the flags above,
                // it is not assigned false for other codes.
                if(statusCode == StatusCode.GACHA_NG_DIFF_SOLMELOR_POINT || statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY || statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT)
                   IsNgDiffPoint = true;
				return false;
			}

			if (!NetworkTest.IsTest)
			{
				int _id;
				if (!GetData(data, "pc_footballer_id", out _id))
				{
					return false;
				}
				GachaPcFootballerId = _id;

				int _status;
				if (!GetData(data, "gacha_result", out _status))
				{
					return false;
				}
				// The cast does not check the range. A value such as 7 still produces a Status
				// that matches no named member.
				GachaPcFootballerStatus = (Status)_status;

				TeamData _team;
				if (!MessageGetUserTeam.GetTeamData(data, out _team))
				{
					return false;
				}
				this.TeamData = _team;
				
				OwnedFootballerData _footballer;
				if (!JsonHelper.FromJson(data, out _footballer, "user_footballer"))
				{
					return false;
				}
				OwnedFootballer = _footballer;

				UserData _my;
				if (!JsonHelper.FromJson(data, out _my, "user"))
				{
					return false;
				}
				MyData = _my;
			}
			else
			{
				// Test mode returns fixed values: footballer 1001, joined to the team. TeamData,
				// OwnedFootballer and MyData stay as SendContent left them.
				GachaPcFootballerId = 1001;
				GachaPcFootballerStatus = Status.JOINED_TEAM;
			}
			return true;
		}
	}
}
#pragma warning restore 1591
