/*
 * Saves accumulated tactical training progress (experience, game points, supporters and recovery
 * time) under a transaction ID. It returns the new training state, the user and the owned
 * footballers. After the transaction status handling, the training state is parsed first, and then
 * the shared user and footballer parsers run.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 戦術トレーニングの成果をまとめて保存する
	/// </summary>
	public class MessageSaveTacticalTrainingState : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int tactical_training_id;
			public int experience;
			public int game_point;
			public int supporter_cnt;
			public int seconds_to_recover_training_point;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsInvalidTransaction { get; private set; }

		public TrainingTeamState State { get; private set; }

		public UserData UserData { get; private set; }

		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveTacticalTrainingState(Callback callback, SendParameter parameter)
			: base(Command.SaveTacticalTrainingState, callback)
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
			// A resent transaction that the server already committed still carries the result.
			if (statusCode == StatusCode.TRANSACTION_ALREADY_COMMITTED)
			{
				success = true;
				// IsSuccess is set alongside, so the reported outcome matches the parse below.
				IsSuccess = success;
			}
			// Computed before the success check, so the caller can read it after a failed save.
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			if (!success)
			{
				return false;
			}
			TrainingTeamState state;
			if (!JsonHelper.FromJson<TrainingTeamState>(data, out state, "user_tactical_training_state"))
			{
				return false;
			}
			// State is assigned before the user reads, so it keeps the new value even if a later
			// read fails.
			State = state;
			UserData userData;
			if (!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			Dictionary<long, OwnedFootballerData> footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out footballers))
			{
				return false;
			}
			UserData = userData;
			OwnedFootballers = footballers;
			return true;
		}
	}
}
