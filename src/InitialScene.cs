/*
 * Boots the app: Awake sets up debugging, push notifications, data managers and the camera, and
 * Start creates singletons and records the rooted flag. Update counts frames as a step machine. It
 * starts the full data load on frame 10 and waits on frame 11 until that finishes. After frame 12
 * it copies any needed config or resource zip, one at a time, before loading nextScene.
 */
using UnityEngine;

public class InitialScene : MonoBehaviour {

	/// <summary>
	/// Scene loaded once no zip copy is pending or running; editable in the inspector.
	/// </summary>
	public string nextScene = "Login";
	
	public void Awake()
	{
		DebugTool.Log ("InitialScene#Awake");
		DebugTool.SetUp ();
		Utility.StartPushNotification();

		Utility.ResetPushBadge();

		// GameTotalDataManagerに触ってロード準備
		GameTotalDataManager.GetInstance();		

		DataBase.ManagerBase<TextDataManager, TextData>.Instance.LocalSetup();
		
		CameraUtility.setupCamera();
	}

	public static bool isRooted() {
		if (Application.platform == RuntimePlatform.Android) {
			// On Android this returns the boolean from a static Java method called through JNI
			// with the current activity; on other platforms it returns false.
			using(AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				var activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
				System.IntPtr clsPtr = AndroidJNI.FindClass("jp/co/cybird/app/android/lib/utils/a");  // 呼びたいStaticメソッドが実装されているJavaのクラスを取得する
				var mi = AndroidJNI.GetStaticMethodID(clsPtr, "b", "(Landroid/content/Context;)Z");    // 呼びたいStaticメソッドを取得する
				jvalue[] jargs = AndroidJNIHelper.CreateJNIArgArray(new System.Object[] {activity});  // 呼びたいStaticメソッドの引数を用意する
				var ret = AndroidJNI.CallStaticBooleanMethod(clsPtr, mi, jargs);  // Staticメソッドを呼ぶ
				return ret;
			}
		}
		return false;
	}

	// Use this for initialization
	public void Start ()
	{
		Sound.GetInstance();
		SaveDataManager.GetInstance();
		
		CameraUtility.setupCamera();
		
		if (isRooted()) {
			Debug.Log("root");
			GameTotalDataManager.Instance.setRootBreak(true);
		} else {
			Debug.Log("not root");
			GameTotalDataManager.Instance.setRootBreak(false);
		}
		
	}
	// Update is called once per frame
	private int step = 0;
	public void Update ()
	{
		switch(step++) {
			case 0:
				DebugTool.Log("InitScene initial update");
				break;
			case 10:
				if (!DataBase.DataDefine.IsUseLocal) {
					GameTotalDataManager.Instance.LoadAll();
				}
				break;
			case 11:
				if (GameTotalDataManager.Instance.IsLoading) {
					// Undoing the post-increment holds the machine on step 11 each frame until
					// loading ends, so the managers below are created only after data is ready.
					step--;
					break;
				}
				DialogManager.GetInstance();
				NetworkManager.GetInstance();
				GameStateManager.GetInstance();
				break;
			case 12:
				break;
		}

		if (step > 12) {
			// データファイルチェック。
			if( ZipInfo.bNeedDownloadResCfg && !ZipInfo.bDownloading )
			{
				StartCoroutine( ZipInfo.ICopyZipFile( ZipInfo.CfgtargetPath ) );
			}else if( ZipInfo.bNeedDownloadResData && !ZipInfo.bDownloading )
			{
				StartCoroutine( ZipInfo.ICopyZipFile( ZipInfo.targetPath ) );
			}
			// The config zip is copied before the resource data; the scene changes only when
			// neither needs copying and no copy is running.
			if(!ZipInfo.bNeedDownloadResCfg && !ZipInfo.bNeedDownloadResData && !ZipInfo.bDownloading)
			{
				Application.LoadLevel(nextScene);
			}
		}
	}
}
