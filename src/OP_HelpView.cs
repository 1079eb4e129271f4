/*
 * Shows help with a menu list and a body list. Opening masks the screen, fills the menu from every
 * help menu entry and builds the body for the first entry; choosing another menu row rebuilds the
 * body from that entry's help_id. The body is an OP_HelpDataView handed to the body list's
 * OP_HelpListGenerator. CloseWindow reports result 0 and, through isPushButton, runs only once per
 * opening and stops menu clicks afterwards.
 */
using UnityEngine;

public class OP_HelpView : MonoBehaviour
{

	public delegate void Callback( int _result );

	public ScrollList HelpMenuList;
	public ScrollList HelpList;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	public OP_HelpDataView helpDataPrefab;
	private OP_HelpDataView helpDataObject;

	private Callback callback;

	private HelpMenuData[] menuList;
	private HelpTextData[] textList;

	private int selectIndex = 0;
	
	bool isPushButton = false;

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
	
		//Screen Mask
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
				
		GameStateManager.DeactivateChildren( gameObject, true );
				
		gameObject.SetActiveRecursively(true);

				
		SetupWindow();
		callback = _callback;
		isPushButton = false;
	}

	public void CloseWindow()
	{
		// Makes CloseWindow act once per opening; OpendWindow clears the flag.
		if( isPushButton ) return;
		isPushButton = true;
		Destroy( objectScreenMask );

		GameStateManager.DeactivateChildren( gameObject, false );
		
		gameObject.SetActiveRecursively(false);
		if( callback != null ) callback( 0 );
	}

	/// <summary>
	/// ウインドウ設定
	/// </summary>
	void SetupWindow()
	{
		DebugTool.Log ( "SetupWindow" );
		selectIndex = 0;
		// The first body is built from menuList[0], so at least one menu entry is expected.
		menuList = HelpMenuDataManager.AllDataToArray; //先ずメニューデータから.
		DebugTool.Log( menuList.Length );
		// メニュー一覧作成
		OP_HelpMenuListGenerator generator = HelpMenuList.GetComponent( "OP_HelpMenuListGenerator" ) as OP_HelpMenuListGenerator;
		if( generator != null )
		{
			generator.SetList( menuList );
		}

		// ヘルプ本文作成
		OP_HelpListGenerator generator2 = HelpList.GetComponent( "OP_HelpListGenerator" ) as OP_HelpListGenerator;
		if( generator2 != null )
		{
			if( helpDataObject != null )
			{
				Destroy( helpDataObject );
			}
			textList = HelpTextDataManager.GetHelpTextDataList ( menuList[selectIndex].help_id );

			//生成してヘルプメニューに渡す.
			helpDataObject = Instantiate( helpDataPrefab ) as OP_HelpDataView;
			// Text size 0 keeps the prefab label's own size, since SetData overrides it only for
			// positive values.
			helpDataObject.SetData( textList, Label.Align.Left, 0 );

			generator2.SetList( helpDataObject );
		}
	}

	private void ClickCloseButton()
	{
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		CloseWindow();
	}
	
	//リストがクリックされた際のイベント
	private void ClickMenuPanel()
	{
		if( isPushButton ) return;
		IUIListObject item = HelpMenuList.SelectedItem;
		int idx = item.Index;
		// Selecting the row already shown does nothing, so the body is rebuilt only when the index
		// changes.
		if( idx != selectIndex )
		{
			selectIndex = idx;
			OP_HelpListGenerator generator2 = HelpList.GetComponent( "OP_HelpListGenerator" ) as OP_HelpListGenerator;
			if( generator2 != null )
			{
				textList = HelpTextDataManager.GetHelpTextDataList ( menuList[selectIndex].help_id );
				OP_HelpDataView data = Instantiate( helpDataPrefab ) as OP_HelpDataView;
				data.SetData( textList, Label.Align.Left, 0 );
				generator2.SetList( data );
			}
		}
	}
}
