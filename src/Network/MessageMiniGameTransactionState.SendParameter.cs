/// <summary>
/// The begin-transaction request of the self-training mini game carries no values of its own.
/// </summary>
public partial class MessageMiniGameTransactionState
{
    [JsonSerializable]
    public struct SendParameter
    {
    }
}
