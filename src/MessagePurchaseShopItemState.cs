/*
 * Sends a shop item purchase and reads back how the player's balances changed. The constructor
 * stores the SendParameter. SendContent serializes it as the request body on the standard-param
 * URL. CallbackNetworkContent reads three numeric fields from the reply into Money, GamePoint and
 * InvitePoint.
 */
using System.Collections;
using Zalrarel;

/// <summary>
/// アイテムショップの購入状態
/// </summary>
public class MessagePurchaseShopItemState : Network.Message
{
    /// <summary> 送信用構造体 </summary>
    [JsonSerializable]
    public struct SendParameter
    {
        /// <summary>購入するアイテム</summary>
        public int shop_item_id;

        /// <summary>アイテムの購入数(0の場合はすべて)</summary>
        public int count;

        /// <summary>Payment Methodタイプ（Point = 0, Gem = 1, Money = 2）</summary>
        public int payment_method;
    }

    /// <summary>送信用構造体</summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>クラブ資金増加数</summary>
    public int Money { get; private set; }

    /// <summary>ゲームポイント消費数</summary>
    public long GamePoint { get; private set; }

    /// <summary>友人ポイント消費数</summary>
    public int InvitePoint { get; private set; }

    public MessagePurchaseShopItemState(Callback callback, SendParameter parameter)
        : base(Network.Command.PurchaseShopItem, callback, null)
    {
        this.Parameter = parameter;
    }

    // -------------------------------------------------
    // Network.Message の実装部分

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);
        // The whole struct goes out as the JSON body, including count, where 0 asks for all, and
        // payment_method as its plain integer code.
        data = JsonHelper.ToJson(this.Parameter);
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
    {
        // 成功以外はエラー
        if (!success)
        {
            return false;
        }

        int _money = 0;
        // game_point is read as a long, while money and invitation_point are read as int, matching
        // the property types.
        long _gamPoint = 0;
        int _invitePoint = 0;
        //クラブ資金変動値
        if (!JsonUtility.GetData<int>(data, "money", out _money))
        {
            //クラブ資金変動の値読めない時
            return false;
        }

        // ----ゲームポイント変動値------
        if (!JsonUtility.GetData<long>(data, "game_point", out _gamPoint))
        {
            return false;
        }


        // 招待ポイント消費数
        if (!JsonUtility.GetData<int>(data, "invitation_point", out _invitePoint))
        {
            return false;
        }
        // The properties are assigned only after all three reads pass. A reply missing, say,
        // invitation_point returns false without touching Money or GamePoint, which keep their
        // earlier values.
        Money = _money;
        GamePoint = _gamPoint;
        InvitePoint = _invitePoint;


        // 完了
        return true;
    }
}
