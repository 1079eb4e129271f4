/*
 * Shows one page of the current inbox, up to 50 entries, with page labels, advance and back
 * buttons, a type filter and a search button. Page state lives in static fields, so it is shared
 * by all instances, and max_count is also written from outside when an inbox response arrives.
 * initialize must run before setup, which otherwise returns early; setup receives a page's items
 * from the scene, rebuilds the rows and refreshes the labels. Paging and search call ListUpdate,
 * which checks the bounds and asks the scene to load the page for the selected type.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBoxListPanel : MonoBehaviour, InBoxListGenerator.IOnInBoxListGeneratorListener
{
    public const int Page_Count = 50;

    public ScrollList mInBoxScrollList;

    private InBoxScene mInBoxScene;
    private InBoxListGenerator mInBoxListGenerator = null;

    public Label labelpage;
    public Label labelpage2;
    public Label labelpage3;
    public Label labelpage4;


    public static int tid = 0;
    public static int max_page = 0;
    public static int max_count = 0;
    public static int now_page = 1;
    public static int panel_Num = 0;

    public UIButton buttonAdvance;
    public UIButton buttonBack;



    //*************************************************************************
    //  Mono
    //*************************************************************************
    void Start()
    {
        buttonAdvance.scriptWithMethodToInvoke = this;
        buttonBack.scriptWithMethodToInvoke = this;

    }



    //*************************************************************************
    //  Public method
    //*************************************************************************
    public void initialize(InBoxScene inBoxScene)
    {
        mInBoxScene = inBoxScene;
        // initialize always restarts at page 1.
        now_page = 1;

        mInBoxListGenerator = (InBoxListGenerator)mInBoxScrollList.GetComponent(typeof(InBoxListGenerator));
        mInBoxListGenerator.setOnInBoxListGeneratorListener(this);
    }



    public void setup(Dictionary<int, Network.MessageGetUserBoxItems.InBoxItemData> itemList, bool isInvalidate)
    {
        if (mInBoxScene == null)
        {
            return;
        }

        // Rounds up: 120 entries give 2 full pages plus 1, so max_page is 3, while 100 entries
        // give exactly 2.
        max_page = max_count / Page_Count + ((max_count % Page_Count == 0)?0:1) ;
        panel_Num = itemList.Count;

        mInBoxListGenerator.ClearALL();
        mInBoxListGenerator.addItems(itemList.Values);

        // The rows are added in any case; SetupList is called only when isInvalidate is true.
        if (isInvalidate)
        {
            mInBoxListGenerator.SetupList();
        }

        SetPage();
    }



    public bool reSetup(Network.MessageGetUserBoxItems.InBoxItemData itemData)
    {
        mInBoxListGenerator.removeItem(itemData);
        return (mInBoxListGenerator.getItemCount() == 0);
    }


    public int GetListNum()
    {
        if (mInBoxListGenerator != null)
        {
            return mInBoxListGenerator.getItemCount();
        }

        return 0;
    }

    //*************************************************************************
    //  Event handing
    //*************************************************************************
    // InBoxListGenerator.IOnInBoxListGeneratorListener
    public void onSelectedListItem(Network.MessageGetUserBoxItems.InBoxItemData itemData)
    {
        mInBoxScene.receiveInBox(itemData);
    }

    public void onSelectedSaleListItem(Network.MessageGetUserBoxItems.InBoxItemData itemData)
    {
        mInBoxScene.saleInBox(itemData);
    }

    public void onRequestNextList()
    {
        mInBoxScene.getNextInBoxItemList();
    }


    //*************************************************************************
    //  Private method
    //*************************************************************************
    public void SetPage()
    {

        labelpage.Text   = "" + (1 + (now_page - 1) * Page_Count);
        labelpage2.Text  = "" + (1 + (now_page - 1) * Page_Count + panel_Num - 1);
        labelpage3.Text  = "" + now_page;
        labelpage4.Text  = "" + max_page;

        // With no pages, the labels fall back to items 0 to 0 on page 1 of 1, overriding the
        // values above.
        if (max_page <= 0)
        {
            labelpage.Text  = "0";
            labelpage2.Text = "0";
            labelpage3.Text = "1";
            labelpage4.Text = "1";
        }

    }

    private void ClickAdvanceButton()
    {
        ListUpdate(1);
    }


    private void ClickBackButton()
    {
        ListUpdate(-1);
    }

    public void OnTypeListChange()
    {
        if (NGUIPopupList.current != null)
        {
            
            string ActiveTypeName = NGUIPopupList.current.isLocalized ? NGUILocalization.Get(NGUIPopupList.current.value) : NGUIPopupList.current.value;

            // Any other popup value leaves tid unchanged; the new filter takes effect on the next
            // ListUpdate.
            switch (ActiveTypeName)
            {
                case "全部":
                    tid = 0;
                    break;
                case "道具":
                    tid = 1;
                    break;
                case "球员":
                    tid = 2;
                    break;
                default:
                    break;
            }

        }
    }

    public void ClickSearch()
    {
        Sound.PlaySe("13_button");
        // A step of 0 reloads the current page with the selected type filter, through the same
        // checks as paging.
        ListUpdate(0);
    }


    private void ListUpdate(int _Add)
    {
        // Paging is ignored while a dialog is active and when the inbox count is 0.
        if (DialogManager.IsExistInstance && DialogManager.Instance.isDialogManagerActive) return;

        if (max_count == 0)
        {
            return;
        }


        int mNow_page = now_page + _Add;

        if (mNow_page < 1)
        {
            return;
        }

        // Pages stay within 1 to 100 and within max_page.
        if (mNow_page > 100)
        {
            return;
        }

        if (mNow_page > max_page)
        {
            return;
        }

        now_page = mNow_page;

        if (mInBoxScene != null)
        {
            // The offset is counted in entries: page 3 starts at entry 100 and asks for 50.
            StartCoroutine(mInBoxScene.sendGetUserRegionBoxItems(tid, (now_page - 1) * Page_Count, Page_Count));
        }
    }


}
