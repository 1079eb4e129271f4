/*
 * Deserialized auction listing: listing id, footballer id, asking price, start time, all strings.
 */
using UnityEngine;
using Network;


[JsonSerializable]
public class MarketItem
{
    public string id;
    public string footballer_id;
    public string auction_price;
    public string start_time;
}
