/*
 * Fetches the user's cup results. Each cup_results entry is parsed as a ResCupResultInfo, passed
 * to a new CupResultInfo's Convert, and added to the list in server order. The list is published
 * only after every entry succeeds, and its count is logged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network{

	///====================================================================
	/// <summary>
	/// ユーザのカップ結果を取得要求
	/// </summary>
	public class MessageGetUserCupResults : Message
	{
		public MessageGetUserCupResults(
			Callback callback
			, CallbackErrorDialog callbackErrorDialog = null
			)
			: base(Command.GetUserCupResults, callback, callbackErrorDialog)
		{
		}

		public List<CupResultInfo> UserCupResultList { get;  private set; }

		#region Override Methods

		// URL作成
		protected override bool SendContent(ref string url, ref IDictionary data){
			url = GetUrlWithStandardParam( this.Command);
			return true;
		}

		// 通信のコールバック
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if( ! success) {
				return false;
			}

			List< CupResultInfo > result;

			// Built locally so that UserCupResultList is untouched when any step fails.
			result = new List<CupResultInfo>();


			List<object> resultSourceList;

			// cup_results の値を取得
			if (!Message.GetData(data, "cup_results", out resultSourceList))
			{
				return false;
			}

			// A null cup_results array gives an empty list.
			if (resultSourceList != null)
			{
				foreach (object source in resultSourceList)
				{
					IDictionary dicData = source as IDictionary;
					if (dicData == null)
					{
						DebugTool.LogWarning("wrong CupResultInfo");
						return false;
					}

					CupResultInfo resultInfo = new CupResultInfo();

					// A mismatch in any one entry fails the whole request, and results parsed so
					// far are dropped.
					ResCupResultInfo baseinfo;
					//パラメータが合わないエラー
					if (!JsonHelper.FromJson<ResCupResultInfo>(dicData, out baseinfo))
					{
						DebugTool.Log("error");
						return false;
					}

					resultInfo.Convert(baseinfo);
					result.Add(resultInfo);

				}
			}

			this.UserCupResultList = result;

			DebugTool.Log("UserCupResultList:" + UserCupResultList.Count);

			return true;
		}
#endregion
	}
}
