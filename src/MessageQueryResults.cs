/*
 * Asks the payment query endpoint about one order and reads the club money gained. SendContent
 * puts order_id directly into the query string of ZalrarelCore.PaymentQuery instead of a command
 * URL, and sends no body. Reply handling accepts ALREADY_PURCHASED as success and then requires an
 * integer money field. The constructor's error handler resends on connection errors or timeouts.
 */
using System.Collections;

/// <summary>
/// 決済問い合わせする(Query API)
/// </summary>
public class MessageQueryResults : Network.Message
{
    /// <summary> 送信用構造体 </summary>
    [JsonSerializable]
    public struct SendParameter
    {
        /// <summary>サーバーから取得したジェムのorder_id</summary>
        public string order_id;
    }

    /// <summary> 送信用構造体 </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>クラブ資金増加数</summary>
    public int Money { get; private set; }

    /// <summary>
    /// The base command is PurchaseMoney. SendContent replaces the URL entirely, so the command
    /// value does not shape the address used.
    /// </summary>
    public MessageQueryResults(Callback callback, SendParameter parameter)
        : base(Network.Command.PurchaseMoney, callback, null)
    {
        this.Parameter = parameter;

        this.OnErrorDialog = OnCallbackErrorDialog;

    }

    // -------------------------------------------------
    // Network.Message の実装部分

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        // For order_id "A1" the URL ends in "?order_id=A1". The value is concatenated as given.
        // data is not assigned, so whatever the ref held is kept.
        url = Zalrarel.ZalrarelCore.PaymentQuery + "?order_id="+Parameter.order_id;
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
    {
        // Every status is logged before the switch, including failures that return false just
        // below.
        UnityEngine.Debug.Log("MessagePurchaseShopSOLMELORPointState=" + statusCode);

        switch (statusCode)
        {

            case Network.StatusCode.ALREADY_PURCHASED:
                // 二重処理対策のためすでに進捗済みの場合は抜けてもいい
                success = true;
                // The duplicate is treated as a completed order, and IsSuccess is updated so
                // callers see success too.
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
            // Resending runs SendContent again with the same order_id, repeating the identical
            // query.
            message.Send();
            return true;
        }
        return false;
    }
}
