/*
 * Redeems a serial code. OK rejects empty input, then sends a serial message with campaign "0" and
 * the typed code, and the reply shows a success or warning dialog. On success the user data,
 * invited count and inbox count are updated from the returned data, and closing the success dialog
 * closes the window, which reports result 0. After a recognized failure the window stays open for
 * another try.
 */
using UnityEngine;

public class OP_SerialInputView : MonoBehaviour
{
	public delegate void Callback( int _result );

	private Callback callback;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	public TextField inputField;

	string inputStr = string.Empty;

	bool isPushButton = false;

	bool isCampaignNothingCheck = false;

	
	public GameObject pOnryOnce;
	private CampaignData[] pCampai;
	string strCampaignItem = string.Empty;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OpendWindow( Callback _callback )
	{
		inputStr = string.Empty; //デフォルト文字列の設定
		inputField.Text = inputStr;

		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;

		GameStateManager.DeactivateChildren( gameObject, true );

		gameObject.SetActiveRecursively(true);

		callback = _callback;
		isCampaignNothingCheck = false;
		isPushButton = false;
	}

	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		
		gameObject.SetActiveRecursively(false);
		if( callback != null ) callback( 0 );
	}

	public void OnChoicePanelCampaign()
	{
	}

	public void OnButtonClickOK()
	{
		if( isPushButton ) return;
		
		string serialstr = inputField.Text;

		// 入力チェック
		if( string.IsNullOrEmpty( serialstr ) )
		{
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(
				TextDataManager.Change("C_CAMPAIGN_WARNNING_SERIAL_INPUT"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null,
				0.0f );

			return;
		}

		// Blocks further OK and Cancel presses until the reply handler clears the flag.
		isPushButton = true;

		// Cleared for each request; when it is non-empty, the success text gets an extra line
		// formatted with it.
		strCampaignItem = string.Empty;
		
		Network.MessageSerial	message = new Network.MessageSerial(
			
			CallbackSerialMessage,
			"0", //置き換わっている項目とみなされ機能しない為、強制的に非選択とする変更
			serialstr
		);		
		
		message.Send();
	}

	/// <summary>
	/// シリアルメッセージの応答
	/// </summary>
	private bool CallbackSerialMessage( Network.Message _message )
	{
		DialogManager dialog = DialogManager.Instance;

		//成功メッセージ
		string message;
		
		SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Infomation;
		
		var message_serial = (Network.MessageSerial)_message;
		// Failure flags are checked in a fixed order, so the first true one picks the message; a
		// failure with none of them set clears the guard and returns false without showing a
		// dialog.
		if ( ! message_serial.IsSuccess )
		{						
									
			//エラーメッセージ
			string baseMessage = null;
			if( message_serial.IsDifferSerialId ) 		   { baseMessage = "C_CAMPAIGN_ERROR_SERIAL"; }	//存在しないシリアルコード
			else if( message_serial.IsOutsidePeriod )	   { baseMessage = "C_CAMPAIGN_ERROR_OUTSIDE_PERIOD"; }	//キャンペーンなし
			else if( message_serial.IsPerformed ) 		   { baseMessage = "C_CAMPAIGN_ERROR_PERFOMED"; }		//今のアカウントでシリアル済
			else if( message_serial.IsUsed ) 			   { baseMessage = "C_CAMPAIGN_ERROR_USER_ALREADY_USED"; }		//他のアカウントで使用済
			else if( message_serial.IsDifferPlatform ) 	   { baseMessage = "C_CAMPAIGN_ERROR_DIFFER_PLATFORM";	}		//プラットフォームが異なる
			else									       { isPushButton = false; return false; }
			message = TextDataManager.Change ( baseMessage );		//utf-8reload用に分離
			appearanceType = SystemDialog.AppearanceType.Warning;
			
		}
		else
		{
			// The returned user data is applied only when present; a success without it still
			// shows the success text.
			if( message_serial.MyData != null )
			{
				GameStateManager.UserData.UpdateData( message_serial.MyData );
				GameStateManager.SetInvitedNum( message_serial.MyData.friend_invited_count );
				GameStateManager.SetInboxNum( message_serial.MyData.user_box_cnt );
			}
			
			//シリアル成功
			message = TextDataManager.Change( "C_CAMPAIGN_SUCCESS" );
			if( !string.IsNullOrEmpty( strCampaignItem ) )
			{
				message += "\n" + string.Format(TextDataManager.Change( "C_CAMPAIGN_SUCCESS_ITEM_GET" ), strCampaignItem );
			}
		}
		
		// Only the success dialog carries a callback, so only success closes the window; warning
		// dialogs leave it open.
		Dialog.Callback dlgcallback = null;
		if( message_serial.IsSuccess )
		{
			dlgcallback = CallBackInformation;
		}
		
		dialog.CallAppliDialog(message, appearanceType, SystemDialog.ButtonType.Ok, dlgcallback, 0 );

		// Cleared for both outcomes so the player can submit again or cancel.
		isPushButton = false;

		return true;
	}

	private void CallBackInformation( Dialog _dialog, int _result )
	{
		CloseWindow();
	}
	public void OnButtonClickCancel()
	{
		if( isPushButton ) return;
		
		isPushButton = true;
		CloseWindow();
	}
	public void OnryOneText()
	{

	}
}
