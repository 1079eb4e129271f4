/*
 * Sends the fields of a store purchase record to the Android money purchase command and reads back
 * the club money gained. SendContent builds the body by hand, one string entry per field, instead
 * of serializing the struct. The reply is handled in two steps: an ALREADY_PURCHASED status is
 * first turned into success, and then an integer money field is required.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サーバから手持ち資金を購入する(BFBポイント版)
/// </summary>
public class MessagePurchaseShopSOLMELORPointStateAndroid : Network.Message
{
    /// <summary>
    /// The fields reach the request only through the explicit Add calls in SendContent. A field
    /// added here is not sent unless a matching entry is added there.
    /// </summary>
    public struct SendParameter
    {
        public string signature;
        public string package_name;
        public string order_id;
        public string product_id;
        public string developer_payload;
        public string purchase_time;
        public string purchase_state;
        public string purchase_token;
    }
    /// <summary> 送信用構造体 </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>クラブ資金増加数</summary>
    public int Money { get; private set; }

    /// <summary>
    /// This is the Android-receipt variant of the club money purchase. It has the same success
    /// rules and the same retry behaviour as the SOLMELOR point version.
    /// </summary>
    public MessagePurchaseShopSOLMELORPointStateAndroid(Callback callback, SendParameter parameter)
        : base(Network.Command.PurchaseMoneyAndroid, callback, null)
    {
        this.Parameter = parameter;

        this.OnErrorDialog = OnCallbackErrorDialog;

    }

    // -------------------------------------------------
    // Network.Message の実装部分

    protected override bool SendContent(ref string url, ref IDictionary _data)
    {
        url = GetUrlWithStandardParam(this.Command);
        // A fresh dictionary is created on every send. A resend through OnCallbackErrorDialog
        // therefore builds the same eight entries again without hitting duplicate keys in Add.
        _data = new Dictionary<string, object>();
        // Each key is the struct field's own name, so the server sees the same names as the
        // struct. A null field value is added as null rather than being skipped.
        _data.Add("signature", Parameter.signature);
        _data.Add("package_name", Parameter.package_name);
        _data.Add("order_id" , Parameter.order_id);
        _data.Add("product_id", Parameter.product_id);
        _data.Add("developer_payload", Parameter.developer_payload);
        _data.Add("purchase_time", Parameter.purchase_time);
        _data.Add("purchase_state", Parameter.purchase_state);
        _data.Add("purchase_token", Parameter.purchase_token);
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
    {
        switch (statusCode)
        {

            case Network.StatusCode.ALREADY_PURCHASED:
                // 二重処理対策のためすでに進捗済みの場合は抜けてもいい

                DebugTool.Log("MessagePurchaseShopSOLMELORPointState result=" + statusCode);
                // Marking the duplicate as successful lets a repeated order reach the money read
                // below. IsSuccess is updated to match.
                success = true;
                IsSuccess = success;
                break;

        }
        // 成功以外はエラー
        if (!success)
        {
            return false;
        }
        //クラブ資金
        int _money = 0;
        //成功　クラブ資金
        if (!JsonUtility.GetData<int>(data, "money", out _money))
        {
            //クラブ資金読み込みに失敗したとき
            return false;
        }
        // Money is set only once the money field has been read. A failed read returns false and
        // leaves the earlier value.
        Money = _money;
        // 完了
        return true;
    }

    /// <summary>
    /// 通信リトライ
    /// </summary>
    private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        // リトライ判定
        bool retry = false;
        // 通信エラーはリトライする
        retry |= (error == Network.ErrorType.Connect);
        //タイムアウト時はリトライ
        retry |= (status == Network.StatusCode.REQUEST_TIMEOUT);
        // リトライ
        if (retry)
        {
            DebugTool.Log("MessagePurchaseShopSOLMELORPointState retry send");
            // The resend reuses the same Parameter, so the identical purchase record goes out
            // again.
            message.Send();
            return true;
        }
        return false;
    }
}
