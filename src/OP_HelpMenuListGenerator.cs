/*
 * Fills a list with one row per help menu entry, using each entry's text as its label and its id
 * as its data; the list starts as an empty array, so a count taken before SetList is zero.
 */
using UnityEngine;
using System;

public class OP_HelpMenuListGenerator : ListGenerator
{
	HelpMenuData[] dataList = new HelpMenuData[0];

	public OP_HelpMenuListGenerator()
		: base( false )
	{
		;
	}

	public void SetList( HelpMenuData[] _list )
	{
		dataList = _list;
		SetupList();
	}
	
	protected override int GetListCount()
	{
		return dataList.Length;
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			int idx = item.Index;
			HelpMenuData data = dataList[idx];
			item.Text = data.text;
			item.Data = data.id;
		}
	}
}
