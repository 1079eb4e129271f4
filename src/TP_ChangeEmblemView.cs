/*
 * Lets the player choose one of their owned emblems from a cover-flow list. OpenWindow starts from
 * the user's current emblem_id, fills the list through Setup, adds a screen mask and activates the
 * window. Update keeps the name label in step with the item shown, OK reports the chosen emblem id
 * and Cancel reports -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エンブレム一時作成クラス
/// </summary>
public class TP_ChangeEmblemView : MonoBehaviour 
{
	public delegate void Callback( int _result );
	
	public CoverFlowList emblemList;
	public Label emblemName;
	private List<EmblemData> list = new List<EmblemData>();
	private int itemNum;
	private int selectID = -1;
	private int oldIndex = -1;
	private Callback callback;
	
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	public void Awake()
	{
		// The first CoverFlowList found in the scene gets the default GUI camera if it has none.
		CoverFlowList script = (CoverFlowList)GameObject.FindObjectOfType(typeof(CoverFlowList));
		if(script.m_Camera == null)
		{
			script.m_Camera = GameObject.Find("GUI Camera Default").camera;
		}

		CameraUtility.setupCamera();
	}
	
	public void Start()
	{	
	}

	public void Update()
	{
		// Names are read by the shown index from the owned-emblem list the carousel is built from.
		int index = emblemList.SelectIndex;
		if ( index != oldIndex && index >= 0 )
		{
			emblemName.Text = list[index].name;
			oldIndex = index;
		}
	}

	public void Setup( int _id )
	{
		emblemList.Clear();

		//エンブレムのアイテムリスト取得
		list.Clear();
		ItemStack[] stacks = new List<ItemStack>(GameStateManager.ItemStack.Value.Values).ToArray();
		for ( int i = 0; i < stacks.Length; i++ )
		{
			DebugTool.Log(i + ":" + stacks[i].item_id);
			ItemData item = ItemDataManager.Get(stacks[i].item_id);
			// Only stacks whose item is in the EMBLEM category and has emblem data are kept, so
			// list indices match the carousel items built next.
			if ( item.category_id == ItemCategoryId.EMBLEM )
			{
				EmblemData emblem = EmblemDataManager.GetData(item);
				if ( emblem != null )
				{
					list.Add(emblem);
				}
			}
		}
		itemNum = list.Count;
		Hashtable[] hashtable = new Hashtable[itemNum];
		for ( int i = 0; i < itemNum; i++ )
		{
			EmblemData data = list[i];

			hashtable[i] = new Hashtable();
			hashtable[i].Add( "Image", EmblemData.RESOURCE_TEXTURE_PATH+data.icon );
			hashtable[i].Add( "Name", data.name );
			hashtable[i].Add( "Id", data.id );
			hashtable[i].Add( "Type", CoverFlowListItem.LIST_TYPE_ITEM );
			hashtable[i].Add( "SetItemID", data.item_id );
		}
		System.Type type = typeof(CoverFlowListItem);
		emblemList.SetItem(type, hashtable);
		//選択状態を指定
		selectID = _id;
		int selectIndex = -1;
		for ( int i = 0; i < list.Count; i++ )
		{
			if ( list[i].id == _id )
			{
				selectIndex = i;
				break;
			}
		}
		// Reset runs before the selection is set; when the current emblem is not owned the middle
		// item is chosen, so 5 items select index 2.
		emblemList.Reset();
		if ( selectIndex >= 0 )
		{
			emblemList.SelectIndex = selectIndex;
		}
		else
		{
			emblemList.SelectIndex = itemNum / 2;
		}
	}	

	public void OpenWindow( Callback _callback )
	{
		UserData userData = GameStateManager.UserData.Value;
		Setup(userData.emblem_id);
		objectScreenMask = (GameObject)GameObject.Instantiate( prefabScreenMask );
		objectScreenMask.transform.parent = this.transform;
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively(true);
		callback = _callback;
	}
		
	public void CloseWindow()
	{
		GameObject.Destroy( objectScreenMask );
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively(false);
	}
		
	public void OnClickButtonOK()
	{
		DebugTool.Log("OnClickButtonOK:" + emblemList.SelectIndex);
		// With no emblems owned the result is -1; with a negative selection index, selectID keeps
		// the id that Setup started from.
		if ( itemNum <= 0 )
		{
			selectID = -1;
		}
		else if ( emblemList.SelectIndex >= 0 )
		{
			int index = emblemList.SelectIndex;
			selectID = list[index].id;
		}
		if( callback != null )
		{ 
			callback( selectID );
		}
	}

	public void OnClickButtonCancel()
	{
		DebugTool.Log("OnClickButtonCancel");
		if( callback != null )
		{ 
			callback( -1 );
		}
	}
	
}
