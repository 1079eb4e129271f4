/*
 * Fetches a payload string used for purchasing. The request is the standard URL with no body. On
 * success the reply's "payload" string is kept for getPayload.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 課金するためのペイロードを作る
	/// </summary>
	public class MessageCreatePayload : Message
	{
		private String             m_strPayload;
		
		public MessageCreatePayload(Message.Callback callback ,Message.CallbackErrorDialog callbackErrorDialog = null) : base( Command.CreatePayload, callback ,callbackErrorDialog)
		{
		}

		// payload取得
		public String getPayload()
		{
			// Null until a reply with a readable "payload" has been handled.
			return m_strPayload;
		}

		protected override bool SendContent(ref string url,ref IDictionary data)
		{
			url = GetUrlWithStandardParam( this.Command );

			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;

			// The value is read straight into the field; without a readable "payload" the message
			// fails.
			if( !GetData( data, "payload", out m_strPayload ) ) return false;

			return true;
		}

	}
}
