/*
 * Fills one footballer row from an auction record. It takes the name and position from footballer
 * data looked up by id, shows one star per rarity level, computes the hours left in a three-day
 * window from the start time, and shows the asking price with a suffix chosen by rarity. Clicking
 * the row hands the stored listing id, price, remaining hours and footballer data to NGUITransfer.
 * An Init overload must run before a click so that these fields are set.
 */
using System;
using UnityEngine;

public class NGUIFootballerItem : MonoBehaviour
{
    public NGUILabel name;
    public NGUILabel prise;
    public NGUILabel time;
    public NGUISprite position;
    public GameObject[] stars;
    public GameObject button;

    /// <summary>
    /// id, price and days are kept only to pass on when the row is clicked.
    /// </summary>
    private string id;
    private string price;
    private string days;
    private PcFootballerData data;

    void Start()
    {
        NGUIEventListener nel = NGUIEventListener.Get(button);
        nel.onClick += OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        NGUITransfer.Instance.ShowMarketPlayerInfo(id, price, days,data);
    }

    void Update()
    {

    }

    public void Init(MarketItem item)
    {
        // int.Parse throws if footballer_id is not an integer string.
        data = PcFootballerDataManager.GetPcFootBaller(int.Parse(item.footballer_id));
        id = item.id;
        name.text = data.name;
        DateTime time1 = new DateTime();
        if (DateTime.TryParse(item.start_time, out time1))
        {
            time1 = time1.AddDays(3);
            // Hours until start time plus three days, truncated toward zero by the cast. A listing
            // started 2 days 5 hours ago shows 19, and an expired one shows a negative count.
            int hours = (int)time1.Subtract(DateTime.Now).TotalHours;
            time.text = string.Format("剩余时间：{0}小时", hours);
            days = hours.ToString();
        }
        else
        {
            // On an unparsable start time, the time label and days keep their previous values.
            Debug.LogError("TimeError:" + item.start_time);
        }
        string posStr = string.Empty;
        switch (data.position_id)
        {
            case FootballerPositionType.FW:
                posStr = "FW";
                break;
            case FootballerPositionType.MF:
                posStr = "MF";
                break;
            case FootballerPositionType.DF:
                posStr = "DF";
                break;
            case FootballerPositionType.GK:
                posStr = "GK";
                break;
            case FootballerPositionType.Non:
                // Non and unlisted positions leave the sprite name empty.
                break;
            default:
                break;
        }
        position.spriteName = posStr;
        int length = data.rarity_id;
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < length)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        // Rarity below 5 uses the first currency suffix; 5 and above uses the second.
        string str2 = length < 5 ? "资金" : "BFB点";
        prise.text = string.Format("{0}"+str2, item.auction_price);
        price = item.auction_price;
    }

    public void Init(MarketSelfItem item)
    {
        // This overload fills the display fields and price but leaves id and days as they were.
        data = PcFootballerDataManager.GetPcFootBaller(int.Parse(item.footballer_id));
        name.text = data.name;
        DateTime time1 = new DateTime();
        if (DateTime.TryParse(item.start_time, out time1))
        {
            time1 = time1.AddDays(3);
            int hours = (int)time1.Subtract(DateTime.Now).TotalHours;
           time.text = string.Format("剩余时间：{0}小时", hours);

        }
        else
        {
            Debug.LogError("TimeError:" + item.start_time);
        }
        string posStr = string.Empty;
        switch (data.position_id)
        {
            case FootballerPositionType.FW:
                posStr = "FW";
                break;
            case FootballerPositionType.MF:
                posStr = "MF";
                break;
            case FootballerPositionType.DF:
                posStr = "DF";
                break;
            case FootballerPositionType.GK:
                posStr = "GK";
                break;
            case FootballerPositionType.Non:
                break;
            default:
                break;
        }
        position.spriteName = posStr;
        int length = data.rarity_id;
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < length)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        string str2 = length < 5 ? "资金" : "BFB点";
        prise.text = string.Format("{0}"+str2, item.auction_price);
        price = item.auction_price;
    }
}
