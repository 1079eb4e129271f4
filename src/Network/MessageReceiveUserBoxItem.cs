/*
 * Claims one item from the user box by id and reads back team, footballer, barcode footballer and
 * user data. SendContent clears earlier results and the two sale flags before sending. The reply
 * handler derives three flags from the status. A USER_BOX_RAISED_LEVEL status is handled like
 * success, so all four data parts are still parsed and must be present.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageReceiveUserBoxItem : Message
	{
        public int ReceivedId { get; private set; }

		public TeamData TeamData { get; private set; }

		public OwnedFootballerData OwnedFootballer { get; private set; }

		public BarcodeFootballerData BarcodeFootballer { get; private set; }

		public bool IsRequestPlayerSale { get; private set; }

		public bool IsSamePlayerExist { get; private set; }

		public bool IsRaisedLevel { get; private set; }

		public UserData MyData { get; private set; }

		public MessageReceiveUserBoxItem(Callback callback, int receivedId) : base(Command.ReceiveUserBoxItem, callback)
		{
			ReceivedId = receivedId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
            url = GetUrlWithStandardParam(Command);
            data = new Dictionary<string, object>();
            data.Add("id", ReceivedId);
			// Cleared here so that a failed reply cannot leave results from an earlier claim in
			// place.
			this.TeamData = null;
			this.OwnedFootballer = null;
			this.BarcodeFootballer = null;
			this.IsRequestPlayerSale = false;
			this.IsSamePlayerExist = false;

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
            IsSamePlayerExist = (statusCode == StatusCode.HAS_SAME_FOOTBALLER);
            // HAS_SAME_FOOTBALLER sets both flags. TOO_MANY_USER_FOOTBALLERS sets only
            // IsRequestPlayerSale.
            IsRequestPlayerSale = (statusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS || IsSamePlayerExist);
            IsRaisedLevel = (statusCode == StatusCode.USER_BOX_RAISED_LEVEL);

            // Any other failure returns before parsing, leaving the fields SendContent cleared at
            // null.
            if (!success && !IsRaisedLevel)
			{
				return false;
			}

			// There is no NetworkTest branch, so all four parts are required in every mode, and
			// the first missing one stops the parse.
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

			BarcodeFootballerData _barcode;
			if (!JsonHelper.FromJson(data, out _barcode, "barcode_footballer"))
			{
				return false;
			}
			BarcodeFootballer = _barcode;

			UserData _my;
			if (!JsonHelper.FromJson(data, out _my, "user"))
			{
				return false;
			}
			MyData = _my;

			return true;
		}
	}
}
#pragma warning restore 1591
