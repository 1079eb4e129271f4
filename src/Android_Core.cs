/*
 * Static Android helpers for the Escape (back) key, plus the shared uuid and token strings that
 * the 360 login callback fills in. The two check methods behave the same way except for the action
 * they take: one asks to quit the app, the other returns to the Top scene. Both do nothing while a
 * tutorial or campaign manager object exists in the scene, or while a dialog is active.
 */
using UnityEngine;
using Zalrarel;
using Network;

public class Android_Core
{
    public static AndroidJavaObject MainActivity;

	public static string uuid = string.Empty;
	public static string token = string.Empty;

	public enum eAndroid_Pkg_Resource_Type
	{
		None = 0,
		Complete = 1,
		Guide = 2,

	}

	/// <summary>
	/// GetKeyDown is true only on the frame the key goes down, so this must be polled every frame.
	/// The prompt opens if there is no DialogManager instance, or if one exists but is not active.
	/// </summary>
	public static void Android_CheckQuitApp(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Is_NoSceneStateActive()) {
				return ;
			}
			
			if (!DialogManager.IsExistInstance) {
				Android_AskQuitApp();
			}
			else if (!DialogManager.Instance.isDialogManagerActive) {
				Android_AskQuitApp();
			}
		}
	}

    public static void Android_AskQuitApp() {
        // The union channel exits through UnionSDK.doExit with no prompt. Other channels first
        // show a Yes/No dialog and exit only when the result is 1.
        if (ZalrarelCore.isChannelSDK == ZalrarelChannelDefine.CHANNEL_8008_UNION)
        {
            Debug.Log(".....................UnionSDK.doExit................");
            UnionSDK.doExit();
        }
        else
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_EXITGAME_MESSAGE_CONFIRM_CANCEL"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                (dialog, result) =>
                {
                    if (result == 1)
                    {
                        Debug.Log(".....................UnionSDK.doExit................");
                        UnionSDK.doExit();
                    }
                    else
                    {
                        return;
                    }
                }
                    );
        }
    }

	public static void Android_CheckBackToTopScene() {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Is_NoSceneStateActive()) {
				return ;
			}
			
			if (!DialogManager.IsExistInstance) {
				GameStateManager.GotoSceneFromMenuBar(GameScene.Top, null);
			}
			else if (!DialogManager.Instance.isDialogManagerActive) {
				GameStateManager.GotoSceneFromMenuBar(GameScene.Top, null);
			}
		}
	}
	
	/// <summary>
	/// Finds blocking states by the names that instantiated prefabs get, so a renamed prefab would
	/// no longer match here.
	/// </summary>
	public static bool Is_NoSceneStateActive(){

        if (null != GameObject.Find("Tutorial2Manager(Clone)"))
            return true;
        

        if (null != GameObject.Find("NCampaignManager(Clone)"))
            return true;

		return false;
	}
}
