/*
 * Shows a single OP_HelpDataView as the only list item, sizing the item prefab to the view's
 * computed height before building the list, so SetData must run before SetList; a null view yields
 * an empty list.
 */
using UnityEngine;

public class OP_HelpListGenerator : ListGenerator
{
	OP_HelpDataView data;

	public OP_HelpListGenerator()
		: base( false )
	{
		;
	}

	public void SetList( OP_HelpDataView _data )
	{
		data = _data;
		if( data != null )
		{
			UIListItem item = itemPrefab.gameObject.GetComponent( "UIListItem" ) as UIListItem;
			item.height = data.height;
			SetupList();
		}
	}
	
	protected override int GetListCount()
	{
		if( data != null )
		{
			return 1;
		}
		return 0;
	}

	protected override void SetListItem( ref IUIListObject _item )
	{
		if( data != null )
		{
			data.transform.parent = _item.gameObject.transform;
			data.transform.position = _item.gameObject.transform.position;
		}
	}
}
