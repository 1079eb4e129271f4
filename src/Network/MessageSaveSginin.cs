/*
 * Saves today's sign-in stamp by adding the day to the query string; the reply is judged only by
 * success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 今日の署名(ログインスタンプ)を保存する
	/// </summary>
	public class MessageSaveSginin : Message
	{
		/// <summary>
		/// Day of the month as text.
		/// </summary>
		public string Day { get; private set; }

		public MessageSaveSginin(Callback callback, string day)
			: base(Command.SaveSginin, callback)
		{
			Day = day;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// The text is appended as given; for example, Day "15" gives "&day=15".
			url += "&day=" + Day;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
