/*
 * Tells the server a training match is starting, posting the transaction id, training point and
 * tactical training id from SendParameter as JSON. The training point is sent as the caller gives
 * it, and the callback returns only the request's success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 練習試合の開始をサーバーに伝え、トレーニングポイントを消費する
	/// </summary>
	public class MessageStartTrainingMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int training_point;
			public int tactical_training_id;
		}

		public SendParameter Parameter { get; private set; }

		public MessageStartTrainingMatch(Callback callback, SendParameter parameter)
			: base(Command.StartTrainingMatch, callback)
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
			return success;
		}
	}
}
