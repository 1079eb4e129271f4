/*
 * Sends a purchase receipt and pay channel to the money purchase command and reads the club money
 * gained. The constructor installs OnCallbackErrorDialog as the error handler, so connection
 * errors and timeouts resend this same message rather than failing at once. CallbackNetworkContent
 * treats an ALREADY_PURCHASED status as success, so submitting the same receipt again still goes
 * on to read money from the reply.
 */
using System.Collections;

/// <summary>
/// サーバから手持ち資金を購入する(BFBポイント版)
/// </summary>
public class MessagePurchaseShopSOLMELORPointState : Network.Message
{
    /// <summary> 送信用構造体 </summary>
    [JsonSerializable]
    public struct SendParameter
    {
        public string receipt;
        public string paychannel;
    }

    /// <summary> 送信用構造体 </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>クラブ資金増加数</summary>
    public int Money { get; private set; }

    public MessagePurchaseShopSOLMELORPointState(Callback callback, SendParameter parameter)
        : base(Network.Command.PurchaseMoney, callback, null)
    {
        this.Parameter = parameter;

        // Without this handler, a dropped connection during a purchase would not be resent.
        this.OnErrorDialog = OnCallbackErrorDialog;

    }

    // -------------------------------------------------
    // Network.Message の実装部分

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(this.Command);
        data = JsonHelper.ToJson(this.Parameter);
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
    {
        switch (statusCode)
        {

            case Network.StatusCode.ALREADY_PURCHASED:
                // 二重処理対策のためすでに進捗済みの場合は抜けてもいい

                DebugTool.Log("MessagePurchaseShopSOLMELORPointState result=" + statusCode);
                // Forcing success also sets IsSuccess on the base message, so callers checking it
                // see the duplicate as completed. The reply must still carry money, or false is
                // returned.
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
            // Send runs this same message again, so SendContent rebuilds the URL and body from the
            // unchanged Parameter. The handler returns true after starting a resend and false for
            // every other error.
            message.Send();
            return true;
        }
        return false;
    }
}
