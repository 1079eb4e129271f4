/*
 * Shows the terms-confirmation window, with buttons to view the full terms, accept or decline.
 * Viewing opens the scroll-view window passed to OpendWindow and locks the buttons until that
 * window reports back through CallbackScrollViewWindow. Accepting closes this window and calls the
 * stored callback with 0; declining shows a warning dialog and leaves the window open.
 */
using System.Security.Cryptography;
using UnityEngine;

//----------------------------------------
// 規約確認画面
//----------------------------------------
public class Login_UserPolicyWindow : MonoBehaviour {
	private Callback callback; 
	
	public GameObject		 prefabScreenMask;
	private GameObject 		 objectScreenMask;
	private bool 			 isPushButton;
	/// <summary>
	/// Supplied by OpendWindow; if it is null, the view-terms button does nothing.
	/// </summary>
	private Login_UserPolicyScrollViewWindow	m_pScrollWindow;
	//----------------------------------
	// ライフサイクル
	//--------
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
	public void OpendWindow(Callback _callback,Login_UserPolicyScrollViewWindow pScrollWindow) {
		m_pScrollWindow = pScrollWindow;
		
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
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		
		//--------
		this.callback 	  = _callback;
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
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
		
		//--------
		if( callback != null ) { callback(0); }
	}
	//----------------------------------
	// 利用規約表示ボタンクリック
	//--------
	public void OnButtonClickUserPolicy() 
	{
	    if(this.isPushButton) { return; }
		// The lock is set only when a scroll window exists, so a null reference leaves the other
		// buttons usable.
		if( m_pScrollWindow != null )
		{
			this.isPushButton = true;
			m_pScrollWindow.OpendWindow( CallbackScrollViewWindow );
		}
	}
	
	/// <summary>
	/// Called by the scroll window when it closes; it clears the lock so the buttons respond again.
	/// </summary>
	public void CallbackScrollViewWindow(int _result)
	{
		this.isPushButton = false;
	}
	
	//----------------------------------
	// 規約承諾ボタンクリック
	//--------
	public void OnButtonClickAgreement() 
	{
	   if(this.isPushButton) { return; }
		this.isPushButton = true;
		CloseWindow();
	}
	
	private void CallbackAgreementYesNo(Dialog _dialog, int _result)
	{
		// Closes only when the dialog result is 1, and clears the lock in either case.
		if(_result == 1)
		{
			CloseWindow();
		}
		this.isPushButton = false;	
	}
	
	//----------------------------------
	// 規約拒否ボタンクリック
	//--------
	public void OnButtonClickNotAgreement() 
	{
	    if(this.isPushButton) { return; }
			this.isPushButton = true;
		DialogManager dialogManager = DialogManager.Instance;
		// Declining does not close the window; the lock is cleared in CallbackNotAgreementOk once
		// the warning is acknowledged.
		dialogManager.CallAppliDialog(TextDataManager.Change ("C_LOGIN_USER_POLICY_DIALOG_WARNING"),
									  SystemDialog.AppearanceType.Warning, 
		                                SystemDialog.ButtonType.Ok,
		                                this.CallbackNotAgreementOk);
	}
	
	private void CallbackNotAgreementOk(Dialog _dialog, int _result)
	{
		this.isPushButton = false;	
	}
	//--------------------------
	// デリゲート定義
	//----
	public delegate void Callback(int _result);
}
