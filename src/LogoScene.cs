/*
 * Shows a start-up logo and then loads the "Initial" scene. Start schedules ChangeLogo for two
 * seconds later, and ChangeLogo schedules LoadMain 0.1 seconds after that. GotoMain, or the static
 * bLogined flag that Update polls, also schedule LoadMain.
 */
using UnityEngine;

public class LogoScene : MonoBehaviour
{
    public static LogoScene Instance;
	
	public static bool	bInited = false;
	public static bool	bLogined = false;
	
	public GameObject AndroidUtil;

    public GameObject Logo1;
    public GameObject Logo_UC;
    public GameObject Logo_Dangle;
    public GameObject Logo_Anzhi;
    public GameObject Logo_Duoku;

    public static float timer = 0.001f;
    void Awake()
    {
        AndroidUtil.AddComponent<Android_Utils>();
    }
    // Use this for initialization
    void Start()
    {
        Instance = this;
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", Zalrarel.ZalrarelCore.isChannelSDK.ToString());
        Logo1.gameObject.SetActive(true);
        Logo_UC.gameObject.SetActive(false);
        Logo_Dangle.gameObject.SetActive(false);
        Logo_Anzhi.gameObject.SetActive(false);
        Logo_Duoku.gameObject.SetActive(false);
        ZipInfo.GetFreeSpace();
        Invoke("ChangeLogo", 2);
    }
    void ChangeLogo()
    {
        CancelInvoke("ChangeLogo");
        Logo1.gameObject.SetActive(false);
        // Turning Logo1 off and then on again in the same frame makes Unity run its OnDisable and
        // OnEnable handlers again.
        Logo1.gameObject.SetActive(true);

        Invoke("LoadMain", 0.1f);
    }

    void InitAndroidSDK()
    {
        CancelInvoke("InitAndroidSDK");
        Android_PaymentUtils.Login();
    }
    public void GotoMain()
    {
        Invoke("LoadMain", 0.1f);
    }
    void LoadMain()
    {
        CancelInvoke("LoadMain");
        Application.LoadLevel("Initial");
    }

	// Update is called once per frame
	void Update () {
		// bLogined is static, so other code can set it. Clearing it right after scheduling stops
		// LoadMain from being queued again on every frame.
		if(bLogined){
		    Invoke("LoadMain", 0.1f);
			bLogined = false;
			Debug.LogError("w4e Goto Initial");
        }
		
	}
	
	public static void	Reset(){

    }

    
}
