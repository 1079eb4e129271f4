/*
 * Shows the credits window. Opening it adds a screen mask under this object, activates the window
 * and its children, prints the master data version and builds the credit text; closing it undoes
 * those steps and reports result 0 to the caller's callback. The credit text comes from help text
 * list -1 at text size 40, laid out by an OP_HelpDataView and handed to the scroll list's
 * OP_HelpListGenerator.
 */
using UnityEngine;

public class OP_CreditView : MonoBehaviour
{
	public delegate void Callback( int _result );

	public ScrollList CreditList;
	public OP_HelpDataView helpDataPrefab;
	private OP_HelpDataView helpDataObject;
	public Label labelMasterDataVersion;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	private Callback callback;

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

		labelMasterDataVersion.Text = "DataVer:" + TextDataManager.Instance.MasterVersion;
				
		SetupWindow();
		callback = _callback;
	}

	public void CloseWindow()
	{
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
		// The content view is kept after the first build, so later openings reuse it instead of
		// instantiating it again.
		if( helpDataObject == null )
		{
			// 一覧作成
			OP_HelpListGenerator generator = CreditList.GetComponent( "OP_HelpListGenerator" ) as OP_HelpListGenerator;
			if( generator != null )
			{
				if( helpDataObject != null )
				{
					Destroy( helpDataObject );
					helpDataObject = null;
				}

				helpDataObject = Instantiate( helpDataPrefab ) as OP_HelpDataView;
				helpDataObject.SetData( HelpTextDataManager.GetHelpTextDataList ( -1 ), Label.Align.Left, 40 );
				
				generator.SetList( helpDataObject );
			}
		}
	}

	public void OnButtonClickCancel()
	{
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		CloseWindow();
	}
}
