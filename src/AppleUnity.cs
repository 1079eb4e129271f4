/*
 * Keeps this component across scene loads only when ZalrarelCore.isChannelSDK is 0, and otherwise
 * destroys its GameObject. On start it shows a dialog if the device has no network, and answering
 * that dialog quits the game.
 */
using UnityEngine;
using LitJson;

public class AppleUnity : MonoBehaviour {

    
    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 0:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

    void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
			SystemDialog dialog =
				DialogManager.Instance.CallAppliDialog(
					"请您在连接网络的环境下进行游戏。"
					, SystemDialog.AppearanceType.Infomation
					, SystemDialog.ButtonType.Ok
					, (dlg, result) => {
						GameStateManager.ExitGame (true);
					}
				);

			// Only the button text changes; pressing it still runs the ExitGame(true) callback
			// above.
			dialog.SetButtonLabel (SystemDialog.Result.Ok, "重试");
		}
	}
}
