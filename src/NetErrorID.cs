/// <summary>
/// Integer result codes that NetManager passes as the first argument of a request callback.
/// </summary>
public class NetErrorID
{
    public const int SUCCESS = 0;               // 通信成功
    public const int CONNECT = 1;               // 通信失敗
    public const int TIME_OUT = 2;              // タイムアウト
}
