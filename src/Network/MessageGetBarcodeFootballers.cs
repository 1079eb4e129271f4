/*
 * Requests details for barcode-type footballers and collects them into a dictionary keyed by
 * footballer id. The ids come either from an explicit array or, with the first constructor, from
 * scanning the owned footballers in game state at construction time. Later changes to that state
 * therefore don't affect a message that is already built. SendContent joins the ids into a query
 * parameter, and CallbackNetworkContent deserializes each entry of the "barcode_footballers"
 * object.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetBarcodeFootballers : Message
	{
		public int[] TargetFootballersId { get; private set; }

		public Dictionary<int, BarcodeFootballerData> BarcodeFootballers { get; private set; }


		public MessageGetBarcodeFootballers(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetBarcodeFootballers, callback, callbackErrorDialog)
		{
			// This is a snapshot taken now. Only entries typed Barcode contribute their
			// footballer_id, and two owned entries with the same footballer_id would both be
			// listed.
			Dictionary<long, OwnedFootballerData> footballerList = GameStateManager.OwnedFootballerData.Value;

			List<int> barcode_footballers = new List<int>();
			foreach (var footballerData in footballerList.Values)
			{
				if (footballerData.footballer_type == OwnedFootballerType.Barcode)
				{
					barcode_footballers.Add(footballerData.footballer_id);
				}
			}

			TargetFootballersId = barcode_footballers.ToArray();
		}

		public MessageGetBarcodeFootballers(Callback callback, int[] targetFootballersId, CallbackErrorDialog callbackErrorDialog = null)
			: base (Command.GetBarcodeFootballers, callback, callbackErrorDialog)
		{
			TargetFootballersId = targetFootballersId;
		}


		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// A null array sends no ids parameter, and an empty array sends "&ids=" with nothing
			// after it. For example, ids {5, 12, 40} give "&ids=5,12,40".
			if (TargetFootballersId != null)
			{
				url += string.Format("&ids=");
				for (int i = 0; i < TargetFootballersId.Length; ++i)
				{
					if (i > 0)
					{
						url += ',';
					}
					url += TargetFootballersId[i];
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			if (!NetworkTest.IsTest)
			{
				System.Collections.IDictionary dataBarcodeFootballers;
				if (!GetData(data, "barcode_footballers", out dataBarcodeFootballers))
				{
					return false;
				}

				Dictionary<int, BarcodeFootballerData> barcode_footballers = new Dictionary<int, BarcodeFootballerData>();

				if (dataBarcodeFootballers != null)
				{
					// Each key is used only to look up its entry. The result is keyed by the
					// deserialized id instead, so two entries carrying the same id make
					// Dictionary.Add throw.
					foreach (System.Collections.DictionaryEntry info in dataBarcodeFootballers)
					{
						// The cast requires every key of the object to be a string.
						string footballerFrame = (string)info.Key;

						BarcodeFootballerData barcodeFootballerData;
						if (!JsonHelper.FromJson<BarcodeFootballerData>(dataBarcodeFootballers, out barcodeFootballerData, footballerFrame))
						{
							return false;
						}

						barcode_footballers.Add(barcodeFootballerData.id, barcodeFootballerData);
					}
				}

				BarcodeFootballers = barcode_footballers;
			}
			else
			{
				// In test mode the result is an empty dictionary and the response is not read.
				BarcodeFootballers = new Dictionary<int, BarcodeFootballerData>();
			}

			return true;
		}
	}
}
