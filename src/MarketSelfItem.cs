/*
 * Same fields as a market listing but without its id; every field is a string.
 */
using UnityEngine;
using Network;


[JsonSerializable]
public class MarketSelfItem
{
    public string footballer_id;
    public string auction_price;
    public string start_time;
}
