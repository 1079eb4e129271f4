/*
 * Redeems a campaign serial code. SendContent posts the campaign id and serial id as given.
 * CallbackNetworkContent sets one flag per refusal reason from the status code before looking at
 * success, so the caller can tell why a code was refused. Only a successful reply with readable
 * user data fills MyData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// キャンペーンのシリアルコードを使う
	/// </summary>
	public class MessageSerial : Message
	{
		public string CampaignId { get; private set; }

		public string SerialId { get; private set; }

		public UserData MyData { get; private set; }

		public bool IsDifferSerialId { get; private set; }

		public bool IsOutsidePeriod { get; private set; }

		public bool IsPerformed { get; private set; }

		public bool IsUsed { get; private set; }

		public bool IsDifferPlatform { get; private set; }

		public MessageSerial(Callback callback, string campaignId, string serialId)
			: base(Command.Serial, callback)
		{
			CampaignId = campaignId;
			SerialId = serialId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("campaign_id", CampaignId);
			data.Add("serial_id", SerialId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Three status codes count as a wrong code: an unknown campaign, an unknown serial, or
			// a serial that does not match the campaign. All flags are recomputed on every reply
			// from the single status code, so at most one of them is true.
			IsDifferSerialId = (statusCode == StatusCode.CAMPAIGN_ID_IS_NOT_FOUND
				|| statusCode == StatusCode.CAMPAIGN_ID_AND_SERIAL_NOT_MATCH
				|| statusCode == StatusCode.CAMPAING_SERIAL_IS_NOT_FOUND);
			IsOutsidePeriod = (statusCode == StatusCode.CAMPAIGN_EXPIRED);
			IsPerformed = (statusCode == StatusCode.CAMPAIGN_ALREADY_USED || statusCode == StatusCode.CAMPAIGN_USER_ALREADY_USED);
			IsUsed = (statusCode == StatusCode.CAMPAIGN_SERIAL_ALREADY_USED);
			IsDifferPlatform = (statusCode == StatusCode.CAMPAIGN_SERIAL_DIFFER_PLATFORM);
			if (!success)
			{
				return false;
			}
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			MyData = userData;
			return true;
		}
	}
}
