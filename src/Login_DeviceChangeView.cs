/*
 * Shows the device-transfer window, where the user enters a transfer ID and a password that are
 * sent to the change_user_terminal API. OpendWindow resets the fields, creates a background mask
 * and hides sibling content. CloseWindow reverses these steps and calls the stored callback with
 * 0. The OK handler validates the input, hashes the password with a fixed suffix and sends the
 * request. The response is mapped by result code to a success or error dialog, and both dialogs
 * close the window, so the caller gets 0 whatever the outcome.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

///
/// 引継ぎ情報入力画面
/// 
//----------------------------------------
public class Login_DeviceChangeView : MonoBehaviour {
	
	/// <summary>
	/// Set by OpendWindow; CloseWindow calls it with 0 on success, error and cancel alike.
	/// </summary>
	private Callback callback; 
	
	public GameObject			prefabScreenMask;
	/// <summary>
	/// Created in OpendWindow and destroyed in CloseWindow, so each open must be matched by one
	/// close.
	/// </summary>
	private GameObject 			objectScreenMask;
	
	//----
	// UI関係
	//--------
	
	public TextField  inputField;
	public TextField  inputField2;
	
	/// <summary>
	/// Blocks repeated OK or Cancel presses; after a request is sent it stays set until the next
	/// OpendWindow clears it.
	/// </summary>
	private bool isPushButton;
	
	public Label description;
	public Label invite;
	public Label input;
	
	/// <summary>
	/// Both input strings are cleared and written to the fields on each open, so old input is never
	/// shown again.
	/// </summary>
	private string inputStr = string.Empty;
	private string inputStr2 = string.Empty;
	
	//--------------------------------
	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//----------------------------------
	// ウインドウを表示
	//--------
	public void OpendWindow(Callback _callback) {
		
		//--------
		// 画面更新
		//--------
		
		// 表示文字
		inputStr = string.Empty;
		inputField.Text = inputStr;
		inputStr2 = string.Empty;
		inputField2.Text = inputStr2;
		
		description.text = TextDataManager.Change("C_DEVICE_CHANGE_WINDOW_MESSAGE");
		invite.text = TextDataManager.Change("C_DEVICE_CHANGE_WINDOW_LABEL_INVITE_ID");
		input.text = TextDataManager.Change("C_DEVICE_CHANGE_WINDOW_LABEL_PASSWORD");
		
		//--------
		// オブジェクトの表示のため、背景用にマスクを生成
		//--------
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = this.transform;
		objectScreenMask.transform.position = this.transform.position;
		
		//--------
		// 自身以外の子供のアクティブを一時的に無効
		// 今回表示させたいウインドウのアクティブを有効
		//--------
		GameStateManager.DeactivateChildren(gameObject, true);
		// DeactivateChildren is called with true here and with false in CloseWindow, so the two
		// calls work as a pair around the window's lifetime.
		gameObject.SetActiveRecursively(true);
		
		//--------
		this.callback = _callback;
		
		this.isPushButton = false;
	}
	
	//----------------------------------
	// ウインドウを閉じる
	//--------
	public void CloseWindow() {
		Destroy(objectScreenMask);
		
		//--------
		// 自身以外の子供のアクティブを有効
		// 自身のアクティブを無効
		//--------
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
		
		//--------
		if(callback != null) {
			callback(0);
		}
	}
	
	/// <summary>
	/// Returns true only if the string has at least one ASCII lowercase letter, one uppercase
	/// letter and one digit; other characters are ignored. For example, "Abc1" gives true, "abc1"
	/// gives false and an empty string gives false.
	/// </summary>
	bool isEnablePassword(string strPassword) {
		bool bLow = false;
		bool bUpp = false;
		bool bNum = false;
		
		for(int i=0; i<strPassword.Length; i++){
			if('a' <= strPassword[i] && strPassword[i] <= 'z') {	// 英字小文字
				bLow = true;
			} else if('A' <= strPassword[i] && strPassword[i] <= 'Z') {	// 英字大文字
				bUpp = true;
			} else if('0' <= strPassword[i] && strPassword[i] <= '9') {	// 数字
				bNum = true;
			}
		}
		
		bool ret = ((bLow == true) && (bUpp == true) && (bNum == true)) ? true : false;
		return ret;
	}
	
	/// <summary>
	/// Returns true if any character is outside ASCII a-z, A-Z and 0-9, so "abc1!" gives true and
	/// an empty string gives false.
	/// </summary>
	bool isInvalidWord(string strPassword) {
		bool bInvalidWord = false;
		
		for(int i=0; i<strPassword.Length; i++){
			if(('a' <= strPassword[i] && strPassword[i] <= 'z') ||
				('A' <= strPassword[i] && strPassword[i] <= 'Z') ||
				('0' <= strPassword[i] && strPassword[i] <= '9')) {
			continue;
			}
			
			bInvalidWord = true;
		}
		
		return bInvalidWord;
	}
	
	//----------------------------------
	// ＯＫボタンクリック
	//--------
	public void OnButtonClickOK() {
		
		// ボタン押下後は反応させない
		if(isPushButton == true) {
			return;
		}
		
		// ダイアログマネージャー
		DialogManager dialogManager = DialogManager.Instance;
		
		// ID入力チェック
		string invitationId = inputField.Text;
		// The checks run in order (empty ID, empty password, bad characters), and only the first
		// failure is reported before returning.
		if(string.IsNullOrEmpty(invitationId) == true) {
			// ダイアログ表示
			dialogManager.CallAppliDialog(TextDataManager.Change ("C_DIALOG_MESSAGE_INVITE_NO_INPUT"),
										  SystemDialog.AppearanceType.Warning,
										  SystemDialog.ButtonType.Ok,
										  null);
			return;
		}
		
		
		// 暗証番号入力チェック
		string password = inputField2.Text;
		if(string.IsNullOrEmpty(password) == true) {
			// ダイアログ表示
			dialogManager.CallAppliDialog(TextDataManager.Change ("C_DIALOG_MESSAGE_PASSWORD_NO_INPUT"),
										  SystemDialog.AppearanceType.Warning,
										  SystemDialog.ButtonType.Ok,
										  null);
			return;
		}
		
		
		// 暗証番号不正単語チェック
		if(isInvalidWord(password) == true) {
			// ダイアログ表示
			
			dialogManager.CallAppliDialog(TextDataManager.Change ("C_DIALOG_MESSAGE_PASSWORD_INVALID"), 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok,
			                              null, 0.0f);
			return;
		}
		
		
		//----------------------------------
		// 引継ぎ情報登録
		//--------
		this.isPushButton = true;
		
		// 暗証番号をハッシュ値に変換する
		byte[] passwordBuf = Utility.CalcSha256(UTF8Encoding.UTF8.GetBytes((password + "<PASSWORD_SALT>")));
		string passwordConv = Utility.BytesToHexString(passwordBuf);
		
		NetManager.WWWParam param	= new NetManager.WWWParam();
		param.strApiName			= "change_user_terminal";
		param.pList.Add(new NetManager.KeyValue("uuid", NetworkManager.Instance.Uiid));
		param.pList.Add(new NetManager.KeyValue("invitation_id", invitationId));		//引継ぎID
		param.pList.Add(new NetManager.KeyValue("password", passwordConv));				//暗号パスワード
		param.callback				= changeUserTerminalCallback;
		// The reply arrives in changeUserTerminalCallback.
		NetManager.getInstance().connect(param);
	}
	
	//----------------------------------------
	// 通信結果のコールバック
	//--------
	public void changeUserTerminalCallback(int nErrorID, string strText)
	{
		DebugTool.Log("nErrorID = " + nErrorID.ToString()); 
		DebugTool.Log("strText = " + strText);
		
		//--------
		// 通信の結果判定
		//--------
		bool   bs       = false;
		// Starts at 1 so that a transport error (a nonzero nErrorID) falls through to the default
		// connection-error message.
		long   result   = 1;
		string strMessage = string.Empty;
		
		if(nErrorID == 0) {
			result = JsonUtility.getLongValue(strText , "result_code");
			
			if(result == 0) {	// 成功
				// 処理の成功
				bs = true;
			}
			else if(result == 314) {	// BAN　ユーザー
				string message = JsonUtility.getStringValue(strText, "message");
				// For codes 314 and 315, the server message is parsed as a date and its year,
				// month, day, hour and minute are formatted into the banned-text template.
				DateTime dateTime = DateTime.Parse( message );
				strMessage = string.Format(TextDataManager.Change ("C_DIALOG_MESSAGE_DEVICE_CHANGE_USER_BANNED"), 
				                           dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			}
			else if(result == 315) {	// BAN パスワード
				string message = JsonUtility.getStringValue(strText, "message");
				DateTime dateTime = DateTime.Parse( message );
				 strMessage = string.Format(TextDataManager.Change ("C_DIALOG_MESSAGE_DEVICE_CHANGE_PASSWORD_BANNED"), 
				                            dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			}
		}
		
		// ダイアログマネージャー
		DialogManager dialogManager = DialogManager.Instance;
		
		//-------------------------------
		// 通信結果から表示判定
		//--------
		if(bs == true) {
			string success = TextDataManager.Change ("C_DIALOG_MESSAGE_DEVICE_CHANGE_SUCCESS");
			dialogManager.CallAppliDialog(success,
										  SystemDialog.AppearanceType.Warning,
										  SystemDialog.ButtonType.Ok,
										  changeUserTerminalSuccessDialogCallback, 0.0f);
		}
		else {
			string message = string.Empty;
			// Maps result codes to text keys; 314 and 315 use the message built above, and any
			// unlisted code, including 1 from a transport error, shows the generic connection
			// error.
			switch(result) {
			case 311:
				message = TextDataManager.Change ("C_DIALOG_MESSAGE_DEVICE_CHANGE_DISABLE");
				break;
			case 312:
				message = TextDataManager.Change ("C_DIALOG_MESSAGE_DEVICE_CHANGE_DOUBLE_ACCOUNT");
				break;
			case 313:
				message = TextDataManager.Change ("C_DIALOG_MESSAGE_PASSWORD_NO_REGIST");
				break;
			case 314:
				message = strMessage;
				break;
			case 315:
				message = strMessage;
				break;
			case 316:
				message = TextDataManager.Change ("C_DIALOG_MESSAGE_PASSWORD_ERROR");
				break;
			case 6:
				message = TextDataManager.Change ("C_DEVICE_CHANGE_INVITE_ERROR");
				break;
			case 317:
				message = TextDataManager.Change ("C_DEVICE_CHANGE_LOGIN_BLACK_LIST_ERROR");
				break;
			default:
				message = TextDataManager.Change ("C_NETWORK_MESSGE_ERROR_CONNECT");
				break;
			}
			
			dialogManager.CallSystemDialog(message,
									 SystemDialog.AppearanceType.Error,
									 SystemDialog.ButtonType.Ok,
									 changeUserTerminalErrorDialogCallback, 0.0f);
		}
	}
	
	//----------------------------
	// 選択されたダイアログ
	// 成功
	//--------
	private void changeUserTerminalSuccessDialogCallback(Dialog _dialog, int _result) {
		// The success and error dialogs both close the window, so the caller cannot tell them
		// apart from the callback value.
		CloseWindow();
	}
	
	//----
	// 選択されたダイアログ
	// 失敗
	//--------
	private void changeUserTerminalErrorDialogCallback(Dialog _dialog, int _result) {
		CloseWindow();
	}
	//----------------------------------
	// キャンセルボタンクリック
	//--------
	public void OnButtonClickCancel() {
		// ボタン押下後は反応させない
		if(isPushButton == true) {
			return;
		}
		
		this.isPushButton = true;
		
		CloseWindow();
	}
	
	//--------------------------
	// デリゲート定義
	//----
	public delegate void Callback(int _result);
}
