/*
 * Creates a footballer from a barcode. The body is either the given footballer data as JSON or
 * just the barcode under "code", and "award" is added in both cases. On success the reply yields
 * the created flag, user, team, owned footballer and barcode footballer. Error flags come from the
 * status code; for a duplicate barcode the id of the existing footballer is also read, even though
 * that status fails the message.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// バーコードから選手を作る
	/// </summary>
	public class MessageCreateBarcodeFootballer : Message
	{
		public string SendBarcode { get; private set; }
		public bool SendAward { get; private set; }
		/// <summary>
		/// When set, this replaces the plain barcode in the request.
		/// </summary>
		public BarcodeFootballerData SendBarcodeFootballerData { get; private set; }
		// 返却データ
		public bool IsCreated { get; private set; }
		
		// エラーコード対応分
		public bool IsHasSameBarcodeFootballer { get; private set; }
		public long SameFootballerId { get; private set; }
		public bool IsNotEnoughGamePoint { get; private set; }
		public bool IsNotSupportedCharacter { get; private set; }
		public bool IsTooManyUserFootballers { get; private set; }
		
		public UserData UserData { get; private set; }
		public TeamData TeamData { get; private set; }
		public OwnedFootballerData OwnedFootballer { get; private set; }
		public BarcodeFootballerData BarcodeFootballer { get; private set; }
		
		public MessageCreateBarcodeFootballer( Message.Callback callback, string barcode, bool award, BarcodeFootballerData footballerData, Message.CallbackErrorDialog callbackErrorDialog = null ) : base( Command.CreateBarcodeFootballer, callback, callbackErrorDialog )
		{
			this.SendBarcode = barcode;
			this.SendAward = award;
			this.SendBarcodeFootballerData = footballerData;
		}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// ヘッダのデータを送る。
			url = GetUrlWithStandardParam( this.Command );
			
			// With footballer data the body is JsonHelper.ToJson's dictionary and no "code" key is
			// added.
			if( this.SendBarcodeFootballerData != null )
			{
				data = JsonHelper.ToJson( this.SendBarcodeFootballerData );
			}
			else
			{
				data = new Dictionary<string, object>();
				data.Add( "code", this.SendBarcode );
			}
			
			data.Add( "award", this.SendAward );
			
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Each flag matches one status code, so at most one is true.
			this.IsHasSameBarcodeFootballer = statusCode == StatusCode.HAS_SAME_BARCODE_FOOTBALLER;
			this.IsNotEnoughGamePoint = statusCode == StatusCode.NOT_ENOUGH_GAME_POINT;
			this.IsTooManyUserFootballers = statusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS;
			this.IsNotSupportedCharacter = statusCode == StatusCode.NOT_SUPPORTED_CHARACTER;
			
			// This runs while success is false, since any status other than Success fails the
			// message; the reply was parsed to read that status, so the existing footballer's id
			// can still be taken from "user_footballer_id" as a long.
			if( this.IsHasSameBarcodeFootballer )
			{
				long footballerId;
				if( !JsonUtility.GetData<long>( data, "user_footballer_id", out footballerId ) )
				{
					DebugTool.LogWarning( "nothing SameFootballerId" );
					// A duplicate status without the id returns false, so the message counts as
					// failed here too.
					return false;
				}
				this.SameFootballerId = footballerId;
			}
			
			// サーバと通信がうまくいかなかったら失敗。
			if( !success ) return false;
			
			bool isCreated;
			// Every part below must be present; the first one missing fails the message, and
			// properties set before it keep their new values.
			if( !GetData( data, "created", out isCreated ) ) return false;
			this.IsCreated = isCreated;
			
			UserData userData;
			// User and team data are read through the MessageGetUser and MessageGetUserTeam
			// helpers.
			if( !MessageGetUser.GetUserData( data, out userData ) ) return false;
			this.UserData = userData;
			
			TeamData teamData;
			if( !MessageGetUserTeam.GetTeamData( data, out teamData ) ) return false;
			this.TeamData = teamData;
			
			OwnedFootballerData ownedFootballer;
			if( !JsonHelper.FromJson<OwnedFootballerData>( data, out ownedFootballer, "user_footballer" ) ) return false;
			this.OwnedFootballer = ownedFootballer;
			
			BarcodeFootballerData barcodeFootballer;
			if( !JsonHelper.FromJson<BarcodeFootballerData>( data, out barcodeFootballer, "barcode_footballer" ) ) return false;
			this.BarcodeFootballer = barcodeFootballer;
			
			return true;
		}
	}
}
