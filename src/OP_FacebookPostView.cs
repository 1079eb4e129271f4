/*
 * Collects a message for a Facebook post. Opening clears the field and masks the screen, typing
 * copies the field text into postStr, and the OK and Cancel buttons close the window before
 * passing result 1 or 0 with that text to the stored callback. CloseWindow itself does not call
 * the callback, so closing it directly reports nothing.
 */
using UnityEngine;

/// <summary>
/// OP_FacebookPostView
/// </summary>
public class OP_FacebookPostView : MonoBehaviour
{
	public delegate void Callback( int _result, string _message );

	public TextField InputMessageField;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	private Callback callback;

	private string postStr = string.Empty;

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
		postStr = string.Empty;
		InputMessageField.Text = postStr;
		
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		
		gameObject.SetActiveRecursively(true);

		SetupWindow();
		callback = _callback;
	}

	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// ウインドウ設定
	/// </summary>
	void SetupWindow()
	{

	}

	/// <summary>
	/// 投稿文字列入力
	/// </summary>
	public void OnFieldInputPostStr()
	{
		// postStr is refreshed only through this handler, so the callback receives the text as of
		// the last input event.
		postStr = InputMessageField.Text;
		DebugTool.Log("Input:" + postStr);
	}

	/// <summary>
	/// 投稿ボタン
	/// </summary>
	public void ClickPostButton_OK()
	{
		// 投稿プロセスへ.
		CloseWindow();
		if( callback != null ) callback( 1, postStr);
	}
	
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void ClickPostButton_Cancel()
	{
		// Faceboook投稿プロセスから抜ける.
		CloseWindow();
		if( callback != null ) callback( 0, postStr);
	}
}
