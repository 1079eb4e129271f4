/*
 * Shows the history of presents the player has sent as a paged list, 30 entries per server page.
 * setup resets the page labels and asks for page 1. Each successful response replaces the stored
 * entries, rebuilds the list through the generator and refreshes the range labels. The advance and
 * back buttons call ListUpdate, which requests the neighbouring page through the same callback.
 * initialize must run before setup, because setup does nothing while no scene is stored.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Network;

public class InBoxSendHistoryListPanel : MonoBehaviour, InBoxSendHistoryListGenerator.IOnInBoxSendHistoryListGeneratorListener
{
	public ScrollList mInBoxScrollList;

	private InBoxScene mInBoxScene;
	private InBoxSendHistoryListGenerator mInBoxSendHistoryListGenerator;
	/// <summary>
	/// While true, the page buttons are ignored. It is reset to false when a response fails or the
	/// list has been rebuilt.
	/// </summary>
	public bool isPushButton = false;
	
	public MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData gdata;
	private List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> ownedList = new List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
	
	// 今のページ
	public int now_page = 1;
	//	ボタン
	public UIButton buttonAdvance;
	public UIButton buttonBack;

	public Label labelpage;
	public Label labelpage2;
	public Label labelpage3;
	public Label labelpage4;
	
	// ページ数
	public int max_page;			// 要求する回数
	/// <summary>
	/// Number of entries on the current page, used to work out the last index shown.
	/// </summary>
	public int panel_Num;

	/// <summary>
	/// The generator is filled from this map's values, not from ownedList.
	/// </summary>
	private Dictionary<int,MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> itemList = new Dictionary<int,MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();


	//-----
	public void Start()
	{
		// Registers this panel as the target of the buttons' click methods.
		buttonAdvance.scriptWithMethodToInvoke = this;
		buttonBack.scriptWithMethodToInvoke = this;
		ownedList.Clear();
	}
	
	public void initialize(InBoxScene inBoxScene)
	{
		mInBoxScene = inBoxScene;
		
		// The generator lives on the scroll list's object and reports back to this panel as its
		// listener.
		mInBoxSendHistoryListGenerator = (InBoxSendHistoryListGenerator)mInBoxScrollList.GetComponent(typeof(InBoxSendHistoryListGenerator));
		mInBoxSendHistoryListGenerator.setOnInBoxSendHistoryListGeneratorListener(this);
	}
	
	public void setup(bool isInvalidate)
	{
		if (null == mInBoxScene)
		{
			return;
		}
		ownedList.Clear();
		mInBoxSendHistoryListGenerator.ClearALL();

		labelpage.Text = string.Empty;
		labelpage2.Text = string.Empty;
		labelpage3.Text = string.Empty;
		labelpage4.Text = string.Empty;
		
		now_page = 1;
		max_page = 0;
		// The reply arrives in CallbackMessageGetHistoryData, which fills the list and the page
		// labels.
		new MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, now_page).Send();
		labelpage.Text = string.Empty;
	}
	
	public bool reSetup(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData) {
		mInBoxSendHistoryListGenerator.removeItem(itemData);
		// Returns true when removing this entry left the list empty.
		return (mInBoxSendHistoryListGenerator.getItemCount() == 0);
	}
	
	public int GetListNum() {
		if (null != mInBoxSendHistoryListGenerator) {
			return mInBoxSendHistoryListGenerator.getItemCount();
		}
		return 0;
	}
	
	public void onSelectedListItem(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
	{

	}

	public void onRequestNextList()
	{
		mInBoxScene.getNextInBoxItemList();
	}

	private void ClickAdvanceButton(){
		DebugTool.Log("ClickAdvanceButton");

		if(isPushButton){
			return;
		}

		ListUpdate(1);
	}
	
	private void ClickBackButton(){
		DebugTool.Log("ClickBackButton");

		if(isPushButton){
			return;
		}

		ListUpdate(-1);
	}

	// 送ったプレゼントのリスト取得
	private bool CallbackMessageGetHistoryData(Message _message)
	{
		// On failure the current list and labels stay as they were, and the buttons work again.
		if(!_message.IsSuccess){
			isPushButton = false;
			return false;
		}

		ownedList.Clear();
		MessageGetUserBoxSendHistoryItems getUserBoxSendHistoryItems = (MessageGetUserBoxSendHistoryItems)_message;
		max_page = getUserBoxSendHistoryItems.max_page;
				
		int test = getUserBoxSendHistoryItems.InBoxSendHistoryItemList.Count;
		DebugTool.Log ("CallbackMessageGetHistoryData" + test);
		ownedList = getUserBoxSendHistoryItems.listInBoxSendHistoryItemList;
		itemList  = getUserBoxSendHistoryItems.InBoxSendHistoryItemList;
				
		DebugTool.Log("ownedList.Count " + ownedList.Count);
		
		// ページ数の算出
		panel_Num =  30;

		// Every page except the last is assumed full. On the last page the real count is used, so
		// the range label shows the true last index.
		if(getUserBoxSendHistoryItems.max_page == getUserBoxSendHistoryItems.now_page)
		{
			panel_Num = ownedList.Count;
		}

		StartCoroutine(SetupList(1.0f));
		SetPage();
		
		return true;
	}
	
	// ページの更新
	private void ListUpdate(int _Add)
	{
		// 一件も持ってない時
		if(max_page == 0){return;}

		// マイナス押した時1ページ目か
		// プラスは999し999件以上押せない様にしておく（置いておく）
		if(_Add < 0)
		{ if(now_page == 1){return;}
		}
		else
		{
			// Moving forward stops at page 999 and at max_page, whichever comes first.
			if(now_page + _Add > 999){return;}
			if(now_page + _Add > max_page){return;}
		}
		
		now_page += _Add;
		
		// now_page is advanced before the reply arrives, so the labels and the request stay on the
		// same page number.
		new MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, now_page).Send();
	}

	//--
	// リスト表示
	void SetPage()
	{		
		int last_page = max_page;
		
		// Shows the range of entries on this page. Page 2 with 30 entries shows 31 to 60; a last
		// page 3 with 12 entries shows 61 to 72.
		labelpage.Text = string.Empty + (1+((now_page-1) * 30));
		labelpage2.Text = string.Empty + (1+((now_page-1) * 30) + panel_Num - 1);
		labelpage3.Text = string.Empty + (now_page);
		labelpage4.Text = string.Empty + last_page;
		
		// With no pages at all the labels read 0 to 0 on page 1 of 1.
		if(last_page <= 0){
			labelpage.Text = "0";
			labelpage2.Text = "0";
			labelpage3.Text = "1";
			labelpage4.Text = "1";
		}

	}

	// 順番にやっていかないとバグるのでコルーチンしておく
	private IEnumerator SetupList(float _scrollPos)
	{
		DebugTool.Log("GachaListScene.SetupList() S _scrollPos:" + _scrollPos);
		// All work here runs before the first yield, so the list is already rebuilt when
		// StartCoroutine returns. _scrollPos is only written to the log.
		mInBoxSendHistoryListGenerator.ClearALL();
		
		mInBoxSendHistoryListGenerator.addItems(itemList.Values);
		mInBoxSendHistoryListGenerator.SetupList();
	
		isPushButton = false;

		yield return true;
	}
}
