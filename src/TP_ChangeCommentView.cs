/*
 * Lets the player pick three club phrases, one for each of categories 1 to 3, and reports them
 * through a callback. OpenWindow stores the current ids, adds a screen mask under the window and
 * calls Setup to preselect them; choice events then overwrite the ids. OK or Cancel passes 0 or -1
 * with the current ids to the callback. Only one button press takes effect per instance, since
 * isPushButton is never cleared here.
 */
using UnityEngine;

/// <summary>
/// コメント一時作成クラス
/// </summary>
public class TP_ChangeCommentView : MonoBehaviour
{
	/// <summary>
	/// _result is 0 for OK and -1 for Cancel; the three ids follow in category order.
	/// </summary>
	public delegate void Callback( int _result, int _id1, int _id2, int _id3 );
	
	private int phrases_id1;
	private int phrases_id2;
	private int phrases_id3;
	
	public Choice phraseChoice1;
	public Choice phraseChoice2;
	public Choice phraseChoice3;
	public ScrollList phraseList1;
	public ScrollList phraseList2;
	public ScrollList phraseList3;
	private Callback callback;
	
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private bool isPushButton = false;

	
	public void Awake()
	{
		DebugTool.Log("Tp_ChangeCommentView Awake");
		// The three scroll lists start inactive together with their children.
		GameStateManager.DeactivateChildren( phraseList1.gameObject, false );
		GameStateManager.DeactivateChildren( phraseList2.gameObject, false );
		GameStateManager.DeactivateChildren( phraseList3.gameObject, false );
		phraseList1.gameObject.SetActiveRecursively(false);
		phraseList2.gameObject.SetActiveRecursively(false);
		phraseList3.gameObject.SetActiveRecursively(false);
	}
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
	}
	
	public void Setup()
	{
		TP_PhraseListGenerator g;
		ClubPhraseData[] list;

		phraseChoice1.SetupList();
		phraseChoice2.SetupList();
		phraseChoice3.SetupList();

		g = phraseList1.GetComponent<TP_PhraseListGenerator>();
		g.Category = 1;
		// The selection index is the phrase's position in MakeList's result for the category; when
		// no entry matches the stored id, no selection is set for that choice.
		list = ClubPhraseDataManager.MakeList( g.Category );
		for ( int i = 0; i < list.Length; i++ )
		{
			if ( phrases_id1 == list[i].id )
			{
				phraseChoice1.SetSelectedItem(i);
				break;
			}
		}

		g = phraseList2.GetComponent<TP_PhraseListGenerator>();
		g.Category = 2;
		list = ClubPhraseDataManager.MakeList( g.Category );
		for ( int i = 0; i < list.Length; i++ )
		{
			if ( phrases_id2 == list[i].id )
			{
				phraseChoice2.SetSelectedItem(i);
				break;
			}
		}

		g = phraseList3.GetComponent<TP_PhraseListGenerator>();
		g.Category = 3;
		list = ClubPhraseDataManager.MakeList( g.Category );
		for ( int i = 0; i < list.Length; i++ )
		{
			if ( phrases_id3 == list[i].id )
			{
				phraseChoice3.SetSelectedItem(i);
				break;
			}
		}

	}

	public void OpenWindow( Callback _callback, int _id1, int _id2, int _id3 )
	{
		phrases_id1 = _id1;
		phrases_id2 = _id2;
		phrases_id3 = _id3;
		objectScreenMask = (GameObject)GameObject.Instantiate( prefabScreenMask );
		objectScreenMask.transform.parent = this.transform;
		Setup();
		callback = _callback;
	}
		
	public void CloseWindow()
	{
		// The mask created in OpenWindow is destroyed before the window and its children are
		// deactivated.
		GameObject.Destroy( objectScreenMask );
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickButtonOK()
	{
		// Clicks are ignored while a modal dialog is showing; the first accepted click disables
		// the three choice buttons so the ids cannot change after they are reported.
		if ( DialogManager.Instance.IsModal )
		{ return; }
		if( isPushButton == false )
		{
			isPushButton = true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if ( callback != null )
			{ 
				callback( 0, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	public void OnClickButtonCancel()
	{
		if ( DialogManager.Instance.IsModal )
		{ return; }
		if( isPushButton == false )
		{
			isPushButton = true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if ( callback != null )
			{ 
				// Cancel still passes the ids as they stand, including any changes made while the
				// window was open.
				callback( -1, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	public void OnChoicePanelPhrase1()
	{
		// The selected item's Data holds the phrase id, which is stored for the callback.
		phrases_id1 = (int)phraseChoice1.list.SelectedItem.Data;
	}

	public void OnChoicePanelPhrase2()
	{
		phrases_id2 = (int)phraseChoice2.list.SelectedItem.Data;
	}

	public void OnChoicePanelPhrase3()
	{
		phrases_id3 = (int)phraseChoice3.list.SelectedItem.Data;
	}
}
