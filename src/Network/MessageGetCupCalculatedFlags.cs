/*
 * Fetches the calculated flags for one cup number and turns the response's "flags" array of
 * numbers into booleans, padded to at least four entries.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupCalculatedFlags : Message
	{
		public int CupNumber { get; private set; }
		public bool[] Flags { get; private set; }


		public MessageGetCupCalculatedFlags(int _cup_number, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetCupCalculatedFlags, callback, callbackErrorDialog)
		{
			CupNumber = _cup_number;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += string.Format("&cup_number={0}", CupNumber);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<bool> list = new List<bool>();

			List<object> dataFlags;
			if (!GetData(data, "flags", out dataFlags))
			{
				return false;
			}

			if (dataFlags != null)
			{
				foreach (var item in dataFlags)
				{
					// Each item is unboxed as long, so the numbers must arrive boxed as long, or
					// the cast throws InvalidCastException. Nonzero means true; for example [1, 0]
					// becomes true, false.
					list.Add((long)item != 0);
				}
			}

			// Pads with false up to four entries, so [1, 0] becomes [true, false, false, false]. A
			// list longer than four is kept whole.
			for (int i = list.Count; i < 4; i++)
			{
				list.Add(false);
			}

			Flags = list.ToArray();

			return true;
		}
	}
}
