/*
 * Receives JSON strings from the native Android side and routes them by their MessageType field:
 * storage-space reports are parsed here and stored on ZipInfo, and channel SDK messages go
 * unchanged to that channel's callback singleton. The component keeps its GameObject across scene
 * loads. While it is enabled, it answers LoginScene.SenduuidEvent by sending a MessageUiidSend
 * request. When destroyed, it calls UnionSDK.doDestory.
 */
using LitJson;
using UnityEngine;


public class Android_Utils : MonoBehaviour {

    MessageUiidSend.SendParameter _sendParameterPurchaseShopSOLMELORPoint;

	void Awake(){
		DontDestroyOnLoad(this);

	}    

    //--安卓回调
    public void OnAndroidUtilCallback(string jsonstr)
    {
		
		// The message is parsed here only to read MessageType. The original string is forwarded,
		// so each handler parses it again. A missing or non-string MessageType throws before any
		// handler runs.
		JsonData data1 = JsonMapper.ToObject (jsonstr);
		string tstrMessageType = (string)data1 ["MessageType"]; //MessageType
		Debug.LogError("w4e Recive Java Callback MessageType="+tstrMessageType+" jsonstr="+jsonstr);
		// Unknown types reach default and are dropped. For example,
		// {"MessageType":"CheckSpace","SpaceLeft":"1024",...} goes to CheckSpace.
		switch (tstrMessageType) {

		case "CheckSpace":
			CheckSpace(jsonstr);
			break;

		case "UCGameSDK":
			UCCallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "ZSYGameSDK":
			ZSY_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;
		
		case "AnzhiGameSDK":
			Anzhi_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "DangleGameSDK":
			Dangle_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "91GameSDK":
			S91_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "WDJGameSDK":
			WDJ_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "DuokuGameSDK":
			Duoku_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "360GameSDK":
			S360_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "MiGameSDK":
			Mi_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "OppoGameSDK":
			Oppo_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "HuaweiGameSDK":
			Huawei_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "LenovoGameSDK":
			Lenovo_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;

		case "JinliGameSDK":
			Jinli_CallbackMessage.Instance.OnGameSdkCallback (jsonstr);
			break;


		default:
			break;

		}
    }

    //--初始化检测存储空间
    private void CheckSpace(string jsonstr)
    {
        // SpaceLeft must arrive as a JSON string: "1024" becomes 1024L. A numeric JSON value fails
        // the string cast before anything is stored. A non-numeric string makes long.Parse throw
        // after SpaceType has already been set.
        JsonData data = JsonMapper.ToObject(jsonstr);
        string spaceType = (string)data["SpaceType"];        
        string spaceLeft = (string)data["SpaceLeft"];
		Debug.LogError("w4e SpaceLeft="+spaceLeft);
        ZipInfo.SpaceType = spaceType;
        ZipInfo.SpaceLeft = long.Parse(spaceLeft);
    }
    //提交uuid
    private void SenduuidMethods()
    {
        new MessageUiidSend(SenduuidCallback, _sendParameterPurchaseShopSOLMELORPoint).Send();
    }

    private bool SenduuidCallback(Network.Message message)
    {
        if (message.IsSuccess)
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>uuid提交完成_Android");
        }
        return true;
    }
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps one registration per enabled
        // component and stops uuid sends while it is disabled.
        LoginScene.SenduuidEvent += SenduuidMethods;
    }
    void OnDisable()
    {
        LoginScene.SenduuidEvent -= SenduuidMethods;
    }

    public void OnDestroy()
    {
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>UnionSDK.doDestory  begin");
        UnionSDK.doDestory();
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>UnionSDK.doDestory  end");
    }
}
