/*
 * Feeds an array of trade friend entries into the base list, one TradePanel per row, and passes
 * each panel's button press on to one caller-supplied callback, always with a null ActivityData
 * argument.
 */
using UnityEngine;

public class TradeListGenerator : ListGenerator
{
	new public delegate void Callback(int _index,TradeFriendData _data,ActivityData _adata, TradePanel.BUTTON_TYPE _stype);
	
	private	Callback	callback = null;
	private TradeFriendData[] 	dataList = new TradeFriendData[0];
	
	public TradeListGenerator() : base(false) {}

	/// <summary>
	/// The data and callback are replaced before SetupList, so the rebuilt rows read the new array.
	/// </summary>
	public void SetFriendList(TradeFriendData[] _list,Callback _callback)
	{
		dataList = _list;
		callback = _callback;
		
		SetupList();
	}
	
	// ダイアログ表示する項目数を取得.
	// Get the number of items to display the dialog
	protected override int GetListCount() {
		
		if(dataList != null)
		{
			return dataList.Length;
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null)
		{
			UIListItem	listItem = (UIListItem)item;
			TradePanel panel = listItem.gameObject.GetComponent<TradePanel>();
			if(panel != null)
			{
				// item.Index selects the entry, so rows follow array order.
				panel.SetData(item.Index,dataList[item.Index],CallbackFriendListGenerator);
			}
		}
	}

	private void	CallbackFriendListGenerator(int _index,TradeFriendData _data, TradePanel.BUTTON_TYPE _stype)
	{
		if(callback != null)
		{
			callback(_index,_data,null,_stype);
		}
	}
	
}
