/*
 * Feeds a list with a leading select entry followed by one row per campaign, loading the campaign
 * array lazily the first time the row count is asked for.
 */
using UnityEngine;
using System;

public class CreateCampaignListGenerator : ListGenerator
{
	private CampaignData[]	dataList	= null;

	public CreateCampaignListGenerator()
		: base( false )
	{
		;
	}

	/// <summary>
	/// The campaign array is loaded only while it is still null, so a null result is retried on the
	/// next call; the extra one counts the select row, giving 1 for no campaigns and 4 for three.
	/// </summary>
	protected override int GetListCount()
	{
		int num = 0;
		if ( dataList == null )
		{
			dataList = CampaignDataManager.MakeList();
		}
		if ( dataList != null )
		{
			num = dataList.Length;
		}

		num ++;

		return num;
	}


	protected override void SetListItem( ref IUIListObject item )
	{
		int idx = item.Index;

		// Row 0 is the select entry with Data -1, so campaign rows read dataList at Index minus
		// one.
		if ( idx == 0 )
		{
			item.Text = TextDataManager.Change("C_CAMPAIGN_LABEL_SELECT");
			item.Data = -1;

			GameObject onetext = item.gameObject.transform.FindChild( "ViewOnryOne" ).gameObject;
			if(onetext != null)
			{
				Label nomask = onetext.GetComponent<Label>();
				nomask.textId = null;
			}
			return;
		}

		if ( dataList != null )
		{
			CampaignData data = dataList[ idx - 1 ];
			item.Text = data.name;
			item.Data = data.id;
			
			GameObject onetext = item.gameObject.transform.FindChild( "ViewOnryOne" ).gameObject;
			if(onetext != null)
			{
				Label nomask = onetext.GetComponent<Label>();
				// The ViewOnryOne label's textId is cleared only for campaigns whose
				// is_multiple_serial is nonzero; for other campaigns it keeps its prefab value.
				if ( nomask != null && data.is_multiple_serial != 0 )
				{
					nomask.textId = null;
				}
			}
		}
	}
}
