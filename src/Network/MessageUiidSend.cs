/*
 * Moves the device's registration from an old UUID to a new one by posting both, serialized from
 * SendParameter, at the base-parameter URL. Besides the callback passed to the constructor, each
 * reply raises the static onUIIDCallBack event with the success flag, so any subscriber hears
 * about it.
 */
using Network;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チャネルSDKでログインした後、端末の旧UUIDを新UUIDへ付け替える
/// </summary>
public class MessageUiidSend : global::Network.Message
{
    [JsonSerializable]
    public struct SendParameter
    {
        public string old_uuid;
        public string new_uuid;
    }

    public delegate void UIIDCallBack(bool isSuccess);

    /// <summary>
    /// Raised with the outcome of every change_uuid reply, whichever object sent it.
    /// </summary>
    public static event UIIDCallBack onUIIDCallBack;

    public SendParameter Parameter { get; private set; }

    public MessageUiidSend(global::Network.Message.Callback callback, SendParameter parameter)
        : base(Command.GetChange_uuid, callback)
    {
        Parameter = parameter;
    }

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithBaseParam(Command);
        data = JsonHelper.ToJson(Parameter);
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        // The event is raised before returning, so listeners run on a failed request too and
        // receive false.
        if (onUIIDCallBack != null)
        {
            onUIIDCallBack(success);
        }
        return success;
    }
}
