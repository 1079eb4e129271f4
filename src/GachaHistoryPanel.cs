/*
 * Shows the player's gacha draw history one page at a time. setup works only after initialize has
 * supplied the scene: it clears the list and the page labels, then requests page 1 from the
 * server. CallbackMessageGetHistoryData stores the returned entries and the page count, starts the
 * SetupList coroutine to rebuild the scroll list, and fills the range labels. The advance and back
 * buttons go through ListUpdate, which keeps now_page within 1..max_page and requests that page,
 * so the same callback handles every page.
 */
using UnityEngine;
using System.Collections; // << IEnumerator
using System.Collections.Generic;

public class GachaHistoryPanel : MonoBehaviour
{
    public UIScrollList     historyList;
    public bool         isPushButton = false;
    public GatyaHistoryData    gdata;
    public UIButton         buttonAdvance;
    public UIButton         buttonBack;
    public Label labelpage;
    public Label labelpage2;
    public Label labelpage3;
    public Label labelpage4;
    /// <summary>
    /// now_page is 1-based. max_page stays 0 until a server reply arrives, and while it is 0
    /// ListUpdate ignores paging.
    /// </summary>
    public int now_page = 1;
    public int max_page = 0;
    /// <summary>
    /// Number of rows on the current page: 30, or the received count on the last page. SetPage uses
    /// it for the end of the range.
    /// </summary>
    public int panel_Num = 0;

    private GachaScene mGachaScene = null;
    private List<GatyaHistoryData> ownedList = new List<GatyaHistoryData>();

    public void Start()
    {
        // Lets these buttons call ClickAdvanceButton and ClickBackButton on this panel.
        buttonAdvance.scriptWithMethodToInvoke = this;
        buttonBack.scriptWithMethodToInvoke = this;

        ownedList.Clear();
    }

    public void initialize(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    public void setup(GachaGroupData groupData, int categoryItemIndex)
    {

        if (mGachaScene == null)
        {
            return;
        }

        ownedList.Clear();

        GachaPlayerListGenerator listGenerator = historyList.GetComponent<GachaPlayerListGenerator>();
        if (listGenerator != null && listGenerator.ClearALL() == true)
        {
        }

        labelpage.Text = string.Empty;
        labelpage2.Text = string.Empty;
        labelpage3.Text = string.Empty;
        labelpage4.Text = string.Empty;
        now_page = 1;
        max_page = 0;

        // The reply arrives in CallbackMessageGetHistoryData, which refills the labels that were
        // just cleared.
        new Network.MessageGetGatyaHistory(CallbackMessageGetHistoryData, now_page).Send();

        labelpage.Text = string.Empty;
    }


    public enum LIST_TYPE
    {
        NONE = 0,
        RARITY ,
        POSITION ,
        LEVEL
    }
    private void SetupPlayerList(LIST_TYPE _type, float _scrollPos = 0f)
    {
    }

    private IEnumerator SetupList(float _scrollPos)
    {
       
        DebugTool.Log("GachaListScene.SetupList() S _scrollPos:" + _scrollPos);
        GachaPlayerListGenerator listGen = this.historyList.GetComponent<GachaPlayerListGenerator>();
        // When ClearALL reports true, the coroutine yields once, so the list is filled on the next
        // frame.
        if (listGen != null && listGen.ClearALL() == true)
        {
            yield return false;
        }
        if (listGen != null)
        {
            listGen.SetList(ownedList.ToArray(), new GachaPlayerListGenerator.Callback(CallbackGachasPlayerListShortCut));
        }

        isPushButton = false;
        yield return true;
    }

    private void CallbackGachasPlayerListShortCut(int _index, GatyaHistoryData _data, int _result)
    {
        DebugTool.Log("CallbackPlayerListShortCut");
    }


    private void ClickAdvanceButton()
    {
        DebugTool.Log("ClickAdvanceButton");
        // Paging is ignored while isPushButton is set. SetupList and a failed reply clear it.
        if (isPushButton == true)
        {
            return;
        }
        ListUpdate(1);
    }
    private void ClickBackButton()
    {
        DebugTool.Log("ClickBackButton");
        if (isPushButton == true)
        {
            return;
        }
        ListUpdate(-1);
    }


    private bool CallbackMessageGetHistoryData(Network.Message _message)
    {
        if (_message.IsSuccess == false)
        {
            isPushButton = false;
            return false;
        }

        ownedList.Clear();

        Network.MessageGetGatyaHistory message = (Network.MessageGetGatyaHistory)_message;
        this.max_page = message.max_page;
        int loop_end = message.HistoryFootBaller.Count;
        DebugTool.Log("CallbackMessageGetHistoryData" + loop_end);

        ownedList = message.listHistoryFootBaller;

        DebugTool.Log("ownedList.Count " + ownedList.Count);

        // Full pages hold 30 entries. Only a reply for the last page uses the real count, e.g. 12
        // entries on page 4 of 4.
        this.panel_Num = 30;
        if (max_page == message.now_page)
        {
            panel_Num = ownedList.Count;
        }
        StartCoroutine(SetupList(0f));

        SetPage();

        return true;

    }

    private void ListUpdate(int _Add)
    {
        // Bounds: no paging before a reply, no going below page 1, and forward moves stop at
        // max_page and never pass 999.
        if (max_page == 0)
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
            if (now_page + _Add > 999)
            {
                return;
            }
            if (now_page + _Add > max_page)
            {
                return;
            }
        }

        // now_page is advanced before sending, so SetPage in the reply shows the new page.
        now_page += _Add;

        new Network.MessageGetGatyaHistory(CallbackMessageGetHistoryData, now_page).Send();
    }


    private void SetPage()
    {
        // Range labels: page 3 with 30 rows gives 61 to 90, and a last page 3 with panel_Num 12
        // gives 61 to 72.
        labelpage.Text = "" + (1 + ((now_page - 1) * 30));
        labelpage2.Text = "" + ((1 + ((now_page - 1) * 30)) + (panel_Num - 1));
        labelpage3.Text = "" + now_page;
        labelpage4.Text = "" + max_page;
    }
}
