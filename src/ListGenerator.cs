/*
 * Base for components that fill a ScrollList. Subclasses supply the item count, per-item setup and
 * the initial selection. SetupList clears the list, creates one item per entry from itemPrefab and
 * selects GetSelectIndex. Start builds the list only when it is empty and, if callSelected is set,
 * routes the list's select callback to OnListSelect.
 */
using System;
using UnityEngine;

// -----------------------------------------
// クラス ListGenerator
// ListGeneratorコンポーネント付きのオブジェクトに向かって
// SelectedItem変更時の方法指定の設定をinvoke
// -----------------------------------------
[RequireComponent( typeof( ScrollList ) )]
public abstract class ListGenerator : MonoBehaviour
{
	protected ScrollList list;
	// リストに生成するアイテムのプレハブ
	public GameObject itemPrefab;
	public bool callSelected;

	public ListGenerator( bool callSelected = false ) {
		this.callSelected = callSelected;
	}

	public ScrollList List {
		get {
			return list;
		}
	}

	// プロパティ取得
	public virtual void Awake()
	{
		list = GetComponent< ScrollList >();
		if( list == null ) {
			DebugTool.LogError( "ListGenerator#Awake not found list." );
		}
	}

	// Use this for initialization
	public virtual void Start()
	{
		// Only an empty list is built, so items added before Start are kept.
		if( list.Count <= 0 ) {
			SetupList();
		}
		if( callSelected ) {
			// 選択時の方法を設定する
			list.scriptWithMethodToInvoke = this;
			list.methodToInvokeOnSelect = "OnListSelect";
		}
	}

	public virtual void OnListSelect()
	{
		IUIListObject item = list.SelectedItem;
		DebugTool.Log( "ListGenerator#OnListSelect item index=" + item.Index + " data=[" + item.Data + "]" );
	}

	// リストをセットアップする
	public void SetupList()
	{
		if( list == null ) {
			list = GetComponent< ScrollList >();
		}

		// Existing items are cleared first, so repeated calls rebuild rather than append.
		list.ClearList( true );

		int count = GetListCount();
		for( int i = 0; i < count; ++i ) {
			// Each new item is handed to SetListItem by ref, in index order.
			IUIListObject item = list.CreateItem( itemPrefab );

			// リストの項目を設定
			SetListItem( ref item );
		}

		// With zero items no selection is made.
		if( count > 0 ) {
			// 最初の選択項目を設定する
			int idx = GetSelectIndex();
			list.SetSelectedItem( idx );
		}
	}

	// 項目数取得
	protected abstract int GetListCount();

	// 項目設定
	protected abstract void SetListItem( ref IUIListObject item );

	// 最初に選択する項目Index取得
	protected virtual int GetSelectIndex()
	{
		return 0;
	}

	// 選択中項目取得
	public IUIListObject SelectedItem {
		get {
			if( list == null ) {
				return null;
			}
			return list.SelectedItem;
		}
		set {
			if( list == null ) {
				return;
			}
			list.SelectedItem = value;
		}
	}

	// 選択項目設定
	public void SetSelectedItem( int index )
	{
		if( list == null ) {
			return;
		}
		list.SetSelectedItem( index );
	}

	// データで選択項目を設定
	public void SetSelectedItemWithData( object data )
	{
		if( list == null ) {
			return;
		}
		list.SetSelectedItemWithData( data );
	}
}
