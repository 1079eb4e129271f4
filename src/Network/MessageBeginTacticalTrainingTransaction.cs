/*
 * Asks the server to open a tactical training transaction. The request is the standard URL with no
 * body. On success the "transaction_id" string is stored in TransactionId; a reply without a
 * readable id fails the message and leaves TransactionId unset.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageBeginTacticalTrainingTransaction : Message
	{
		public string TransactionId { get; private set; }

		public MessageBeginTacticalTrainingTransaction( Message.Callback callback ) : base( Command.BeginTacticalTrainingTransaction, callback )
		{
		}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithStandardParam( this.Command );

			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;

			string transactionId;
			if( !GetData( data, "transaction_id", out transactionId ) ) return false;
			TransactionId = transactionId;

			return true;
		}
	}
}
