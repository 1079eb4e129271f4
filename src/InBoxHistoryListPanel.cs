/*
 * Shows one page of the inbox history in a scroll list, fetching each page from the server and
 * paging with advance and back buttons. initialize must be called first: it stores the scene and
 * registers this panel as the generator's listener, and setup returns early without it. setup
 * resets the labels and page state and requests page 1. Each response goes to
 * CallbackMessageGetHistoryData, which stores the items, sets the row count for the page labels,
 * rebuilds the list in SetupList and then writes the labels in SetPage. isPushButton blocks button
 * clicks and is cleared on a failed response or once the list is rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InBoxHistoryListPanel : MonoBehaviour, InBoxHistoryListGenerator.IOnInBoxHistoryListGeneratorListener
{
    public ScrollList mInBoxScrollList;

    private InBoxScene mInBoxScene;
    private InBoxHistoryListGenerator mInBoxHistoryListGenerator = null;

    public bool isPushButton = false;

    public Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData gdata;

    private List<Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData> ownedList = new List<Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
    private Dictionary<int, Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData> itemList = new Dictionary<int, Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();


    public UIButton buttonAdvance;
    public UIButton buttonBack;

    public Label labelpage;
    public Label labelpage2;
    public Label labelpage3;
    public Label labelpage4;


    public int max_page = 0;
    public int now_page = 1;
    public int panel_Num = 0;

    //*************************************************************************
    //  Mono
    //*************************************************************************
    public void Start()
    {

        // Lets the two buttons invoke the click handlers on this panel.
        buttonAdvance.scriptWithMethodToInvoke = this;
        buttonBack.scriptWithMethodToInvoke = this;

        ownedList.Clear();
    }



    //*************************************************************************
    //  Public method
    //*************************************************************************
    public void initialize(InBoxScene inBoxScene)
    {
        mInBoxScene = inBoxScene;

        mInBoxHistoryListGenerator = (InBoxHistoryListGenerator)mInBoxScrollList.GetComponent(typeof(InBoxHistoryListGenerator));
        mInBoxHistoryListGenerator.setOnInBoxHistoryListGeneratorListener(this);
    }

    public void setup(bool isInvalidate)
    {
        if (mInBoxScene == null)
        {
            return;
        }

        ownedList.Clear();

        mInBoxHistoryListGenerator.ClearALL();

        labelpage.Text = string.Empty;
        labelpage2.Text = string.Empty;
        labelpage3.Text = string.Empty;
        labelpage4.Text = string.Empty;

        now_page = 1;
        max_page = 0;


        new Network.MessageGetUserBoxHistoryItems(CallbackMessageGetHistoryData, now_page).Send();


        labelpage.Text =  string.Empty;

    }



    public bool reSetup(Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        mInBoxHistoryListGenerator.removeItem(itemData);
        // Returns true when removing this entry leaves the list empty.
        return (mInBoxHistoryListGenerator.getItemCount() == 0);
    }

    public int GetListNum()
    {
        if (mInBoxHistoryListGenerator != null)
        {
            return mInBoxHistoryListGenerator.getItemCount();
        }

        return 0;
    }



    //*************************************************************************
    //  Event handing
    //*************************************************************************
        // InBoxHistoryListGenerator.IOnInBoxHistoryListGeneratorListener
    public void onSelectedListItem(Network.MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
       
    }

        
    public void onRequestNextList()
    {
        mInBoxScene.getNextInBoxItemList();
    }


    //*************************************************************************
    //  Private method
    //*************************************************************************

    #region  HistoryList BUTTON -----------------------

    private void ClickAdvanceButton()
    {
        DebugTool.Log("ClickAdvanceButton");
        if (isPushButton) return;

        ListUpdate(1);
    }


    private void ClickBackButton()
    {
        DebugTool.Log("ClickBackButton");
        if (isPushButton) return;

        ListUpdate(-1);
    }

    #endregion ------------------------------------
    private bool CallbackMessageGetHistoryData(Network.Message _message)
    {
        // A failed response unblocks the buttons and leaves the current rows and labels as they
        // are.
        if (!_message.IsSuccess)
        {
            isPushButton = false;
            return false;
        }

        ownedList.Clear();
     
        Network.MessageGetUserBoxHistoryItems m = (Network.MessageGetUserBoxHistoryItems)_message;

        max_page = m.max_page;
    


        int ListCount = m.InBoxHistoryItemList.Count;
        DebugTool.Log("CallbackMessageGetHistoryData" + ListCount);

        // Both collections are taken from the response itself, replacing the earlier ones; the
        // rows are built from the dictionary values.
        ownedList = m.listInBoxHistoryItemList;
        itemList = m.InBoxHistoryItemList;

        DebugTool.Log("ownedList.Count " + ownedList.Count);

        // 30 items per page; the last page holds the rest
        panel_Num = 30;
        // The response's own page numbers decide the last page, so with max_page 3 and now_page 3
        // holding 12 items, panel_Num becomes 12.
        if (m.max_page == m.now_page)
            panel_Num = ownedList.Count;


        // Started before SetPage; the coroutine runs up to its only yield at once, so the rows are
        // rebuilt by the time the labels are set. The 1f argument is only logged.
        StartCoroutine(SetupList(1f));

        SetPage();

        return true;
    }

    


    private void ListUpdate(int _Add)
    {
        // No paging before a page has loaded, since max_page stays 0 until then.
        if (max_page == 0 )
        {
            return;
        }

        if (_Add < 0)
        {
            if (now_page == 1)
            {
                return;
            }
        }
        else
        {
            // Forward moves stop at page 999 and at max_page; backward moves stop at page 1.
            if ((now_page + _Add) > 999)
            {
                return;
            }
            if ((now_page + _Add) > max_page)
            {
                return;
            }
        }

        // The page number is advanced before the request is sent, and the request's callback
        // redraws the list.
        now_page += _Add;
        new Network.MessageGetUserBoxHistoryItems(CallbackMessageGetHistoryData, now_page).Send();
    }

    private void SetPage()
    {
        // The labels show the range of item numbers on the page: page 2 with 30 rows shows 31 to
        // 60, and page 3 with 12 rows shows 61 to 72.
        labelpage.Text = "" + (1 + (now_page - 1) * 30);
        labelpage2.Text = "" + (1 + (now_page - 1) * 30 + panel_Num - 1);
        labelpage3.Text = "" + now_page;
        labelpage4.Text = "" + max_page;
    }



    IEnumerator SetupList(float _scrollPos)
    {

        DebugTool.Log("GachaListScene.SetupList() S _scrollPos:" + _scrollPos);
        // Clears the old rows before adding the new page's rows, so the generator's indexes start
        // from zero.
        mInBoxHistoryListGenerator.ClearALL();

        mInBoxHistoryListGenerator.addItems(itemList.Values);

        mInBoxHistoryListGenerator.SetupList();

        isPushButton = false;
        yield return true;
    }

}
