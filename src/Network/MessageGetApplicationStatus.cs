/*
 * Asks the server for the newest client version and update location, then sorts the outcome into a
 * Result code: network error, maintenance, server error, version mismatch or success. ResultCode
 * starts at Non and is set on every path through the callback, so callers can read why a false
 * return happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetApplicationStatus : Message
	{
		public Result ResultCode { get; private set; }

		public int NewClientVersion { get; private set; }

		public string UpdateLocation { get; private set; }


		public MessageGetApplicationStatus(Callback callback)
			: base(Command.GetApplicationStatus, callback)
		{
			ResultCode = Result.Non;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				// When the request fails with StatusCode.Non, no usable server status came back,
				// so it counts as a network error. MAINTAINANCE maps to maintenance, and any other
				// code counts as a server error.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;
					case StatusCode.MAINTAINANCE:
						ResultCode = Result.ErrorMaintenance;
						break;
					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				return false;
			}

			ResponseData responseData;
			if (!JsonHelper.FromJson(data, out responseData))
			{
				ResultCode = Result.ErrorServer;
				return false;
			}

			NewClientVersion = responseData.newest_client_version;
			UpdateLocation = responseData.client_update_location;

			DebugTool.Log("MessageGetApplicationStatus version new=" + NewClientVersion + " now=" + NetworkDefine.CLIENT_VERSION);
			DebugTool.Log("MessageGetApplicationStatus UpdateLocation=" + UpdateLocation);

			// Any difference counts as a version error, whether the server's number is higher or
			// lower. For example, CLIENT_VERSION 12 against newest 13 gives ErrorVersion and a
			// false return, even though parsing succeeded.
			if (NetworkDefine.CLIENT_VERSION != NewClientVersion)
			{
				ResultCode = Result.ErrorVersion;
				return false;
			}

			ResultCode = Result.Success;
			return true;
		}

		public enum Result
		{
			Non = 0,
			Success = 1,
			ErrorVersion = 2,
			ErrorMaintenance = 3,
			ErrorServer = 4,
			ErrorNetwork = 5,

			/// <summary>
			/// Kind is one past the last real result value (0 to 5).
			/// </summary>
			Kind = 6
		}

		/// <summary>
		/// Deserialized straight from the response root, so these field names are the top-level
		/// keys read.
		/// </summary>
		[JsonSerializable]
		protected class ResponseData
		{
			public int newest_client_version;
			public String client_update_location;
		}
	}
}
