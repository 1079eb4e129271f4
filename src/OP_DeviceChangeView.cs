/*
 * Lets the player register a password for moving the account to another device. Opening resets the
 * input, masks the screen and shows the invitation id. OK checks the input locally, then calls the
 * save_user_password API, and the reply decides between a success dialog that shows the password
 * and an error dialog. Both dialogs close the window, which reports result 0 to the stored
 * callback. isPushButton blocks further OK or Cancel presses from the moment a request is sent or
 * cancel is pressed until the window is opened again.
 */
using UnityEngine;

public class OP_DeviceChangeView : MonoBehaviour
{
	public delegate void Callback( int _result );

	private Callback callback;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	public TextField inputField;

	string inputStr = string.Empty;

	bool isPushButton = false;

	/// <summary>
	/// Keeps the submitted password so the success dialog can show it after the asynchronous reply.
	/// </summary>
	private string m_strPassword = string.Empty;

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

		// The invitation label is looked up by name across the scene, and it keeps whatever text
		// it had when the user has no invitation id.
		GameObject InviteText = GameObject.Find( "Label_InviteValue" );
		if( InviteText != null )
		{
			Label InviteTextLabel = InviteText.GetComponent<Label>();
			if( InviteTextLabel != null )
			{
				UserData user = GameStateManager.UserData.Value;
				if( user != null )
				{
					if( !string.IsNullOrEmpty(user.invitation_id) )
					{
						InviteTextLabel.text = user.invitation_id;
					}
				}
			}
		}

		callback = _callback;
		isPushButton = false;
	}

	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		
		gameObject.SetActiveRecursively(false);
		if( callback != null ) callback( 0 );
	}

	/// <summary>
	/// パスワード使用の妥当性チェック
	/// </summary>
	private bool isEnablePassword( string strPassword )
	{
		// Returns true only when at least one lowercase letter, one uppercase letter and one digit
		// occur; other characters are ignored here, so "abcDEF12" passes and "abcdefgh1" fails.
		bool bLower = false;
		bool bUpper = false;
		bool bNumber = false;

		for( int i = 0; i < strPassword.Length; i++ )
		{
			if( 'a' <= strPassword[i] && strPassword[i] <= 'z' )
			{
				bLower = true;
			}
			else if( 'A' <= strPassword[i] && strPassword[i] <= 'Z' )
			{
				bUpper = true;
			}
			else if( '0' <= strPassword[i] && strPassword[i] <= '9' )
			{
				bNumber = true;
			}
		}

		return ( bLower && bUpper && bNumber )? true : false;
	}
	/// <summary>
	/// Flags any character outside ASCII a-z, A-Z and 0-9, so "abcDEF1!" is rejected even though it
	/// passes the mix check.
	/// </summary>
	private bool isInvalidWord( string strPassword )
	{
		bool bInvalid = false;
		for( int i = 0; i < strPassword.Length; i++ )
		{
			if( ( 'a' <= strPassword[i] && strPassword[i] <= 'z' ) || ( 'A' <= strPassword[i] && strPassword[i] <= 'Z' ) || ( '0' <= strPassword[i] && strPassword[i] <= '9' ) )
			{
				continue;
			}
			else
			{
				bInvalid = true;
			}
		}
		return bInvalid;
	}

	/// <summary>
	/// Checks run in a fixed order, each showing its own warning and stopping: empty input, length
	/// outside 8 to 16, missing lowercase, uppercase or digit, then forbidden characters.
	/// </summary>
	public void OnButtonClickOK()
	{
		if( isPushButton ) return;
		
		DialogManager dialogMgr = DialogManager.Instance;
		string strPassword = inputField.Text;

		//未入力チェック
		if( string.IsNullOrEmpty(strPassword) )
		{
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_NO_INPUT"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null,
				0.0f
				);
			return;
		}

		//文字数チェック
		if( strPassword.Length < 8 || 16 < strPassword.Length )
		{
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_LENGTH"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null,
				0.0f
				);
			return;
		}

		//パスワードルールのチェック
		if( !isEnablePassword(strPassword) )
		{
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_SHORTAGE"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null,
				0.0f
				);
			return;
		}

		//不正な文字列のチェック
		if( isInvalidWord(strPassword) )
		{
			dialogMgr.CallAppliDialog(
				TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_INVALID"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null,
				0.0f
				);
			return;
		}

		// Set before the request so repeated taps cannot send it twice; it is not cleared here
		// because both reply dialogs close the window.
		isPushButton = true;

		NetManager.WWWParam param = new NetManager.WWWParam();
		param.strApiName = "save_user_password";
		param.pList.Add(new NetManager.KeyValue( "password", strPassword, 0 ));
		param.callback = saveUserPasswordCallback;
		NetManager.getInstance().connect( param );
		m_strPassword = strPassword;
	}
	/// <summary>
	/// 端末機種変更画面時にパスワードを保存するAPIコール直後のコールバック
	/// </summary>
	public void saveUserPasswordCallback( int nErrorID, string strText )
	{
		DebugTool.Log( "nErrorID = " + nErrorID.ToString() );
		DebugTool.Log( "strText = " + strText );

		bool bSuccess = false;
		// Defaults to the connection error text, which is what the player sees for a transport
		// error or any result code not handled below.
		string strErrorText = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_CONNECT" );
		
		if( nErrorID == 0 )
		{
			long result_code = JsonUtility.getLongValue ( strText, "result_code" );
			switch( result_code )
			{	
				// Codes 0 and 302 are both handled as success.
				case 0:
				case 302: //上書きする前のタイムスタンプと送られてきたタイムスタンプが一致していない。
					bSuccess = true;
					break;
				// For 303 the server's message is parsed as a date, the TERMINAL_CHANGE_BAN_SEC
				// constant is added in seconds, and the resulting year, month, day, hour and
				// minute fill the error text.
				case 303: //パスワード使用不可(送られてきたタイムスタンプの日時 + terminal_change_ban_sec)
					string stime = JsonUtility.getStringValue ( strText, "message" );
					System.DateTime time = System.DateTime.Parse( stime );
					int ban = GameConstantDataManager.Get( "TERMINAL_CHANGE_BAN_SEC" ).intValue;
					time = time.AddSeconds( ban ); //秒を足せる
					strErrorText = string.Format(TextDataManager.Change("C_DEVICE_CHANGE_NEW_USER_ERROR_MESSAGE"), time.Year, time.Month, time.Day, time.Hour, time.Minute );
					break;
				case 317: //秘匿の処理の中で違反リストにあるパスワードをDBに保存しようとしてエラー
					strErrorText = TextDataManager.Change("C_DEVICE_CHANGE_OPTION_BLACK_LIST_ERROR");
					break;
			}
		}

		DialogManager dialogMgr = DialogManager.Instance;

		if( bSuccess == true )
		{
			dialogMgr.CallAppliDialog(
				m_strPassword + "\n" + TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_REGIST"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				saveSuccessDialogCallback,
				0.0f
				);
		}
		else
		{
			dialogMgr.CallSystemDialog(
				strErrorText,
				SystemDialog.AppearanceType.Error,
				SystemDialog.ButtonType.Ok,
				saveErrorDialogCallback,
				0.0f );
		}
		
	}
	void saveSuccessDialogCallback( Dialog _dialog, int _result )
	{
		CloseWindow();
	}
	void saveErrorDialogCallback( Dialog _dialog, int _result )
	{
		CloseWindow();
	}
	public void OnButtonClickCancel()
	{
		if( isPushButton ) return;
		
		isPushButton = true;
		CloseWindow();
	}
}
