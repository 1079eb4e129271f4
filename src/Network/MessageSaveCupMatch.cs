/*
 * Saves a cup match result by sending the whole SendParameter as the body, then reads the updated
 * user and the owned footballers. A TRANSACTION_ALREADY_COMMITTED status counts as success, so
 * resending the same transaction_id still goes on to parse the reply. IsInvalidTransaction and
 * IsNotOpen are set from the status before the success check, with the not-open rule taken from
 * MessageStartCupMatch.CheckNotOpen.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Collections;

namespace Network
{
	/// <summary>
	/// カップ試合結果を保存する
	/// </summary>
    public class MessageSaveCupMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int cup_schedule_id;
			public int opponent_id;
			public int user_score;
			public int opponent_score;
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			public OwnedFootballerExperienceData[] experiences;
			public HelperFootballerResultData[] helpers;
		}

        public SendParameter Parameter { get; private set; }

        public bool IsInvalidTransaction { get; private set; }

        public bool IsNotOpen { get; private set; }

        public UserData UserData { get; private set; }

		/// <summary>
		/// Keyed by a long id and filled through MessageGetUserTeam.GetOwnedFootballerData from the
		/// reply.
		/// </summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveCupMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveCupMatch, callback)
		{
			Parameter = parameter;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = JsonHelper.ToJson(Parameter);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
            switch (statusCode)
            {
                case StatusCode.TRANSACTION_ALREADY_COMMITTED:
                    // 二重処理対策のためすでに進捗済みの場合は抜けてもいい
                    success = true;
                    // IsSuccess is updated as well, so callers see the already-committed save as
                    // completed.
                    IsSuccess = success;
                    break;
            }
            IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
            // Sharing CheckNotOpen keeps the not-open status codes the same for starting and
            // saving a cup match.
            IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);
            if (!success)
			{
				return false;
			}

			UserData _userData;
			if (!MessageGetUser.GetUserData(data, out _userData))
			{
				return false;
			}
            // UserData is stored before the footballers are read. A reply missing the footballers
            // therefore returns false with UserData already updated.
            UserData = _userData;

			Dictionary<long, OwnedFootballerData> _footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out _footballers))
			{
				return false;
			}
			OwnedFootballers = _footballers;

			return true;
		}
	}
}
#pragma warning restore 1591
