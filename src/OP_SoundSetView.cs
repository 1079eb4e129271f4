/*
 * Lets the player switch background music and sound effects on or off: each button flips the
 * matching Sound flag, refreshes both button labels and writes the new value into save data.
 * Opening masks the screen and shows the current settings; closing plays the click sound, removes
 * the mask, hides the window and reports result 0.
 */
using UnityEngine;

public class OP_SoundSetView : MonoBehaviour
{
	public delegate void Callback( int _result );

	public LabelButtonWrapper buttonBGM;
	public LabelButtonWrapper buttonSE;
	
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	private Callback callback;

	bool isPushButton = false;

	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Each label is a fixed prefix plus one of two suffixes chosen by the current Sound flag, and
	/// UpdatePart redraws the button.
	/// </summary>
	void SetupButton()
	{
		string viewString = string.Empty;

		viewString = "背景音乐: ";
		if( Sound.EnableBgm )
		{
			viewString += "开";
		}
		else
		{
			viewString += "关";
		}
		buttonBGM.text = viewString;
		buttonBGM.UpdatePart();

		viewString = "音效: ";
		if( Sound.EnableSe )
		{
			viewString += "开";
		}
		else
		{
			viewString += "关";
		}
		buttonSE.text = viewString;
		buttonSE.UpdatePart();
	}

	public void OpendWindow( Callback _callback )
	{
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		
		gameObject.SetActiveRecursively(true);
	
		SetupWindow();
		callback = _callback;

		isPushButton = false;
	}
	
	public void CloseWindow()
	{
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );

		// The click sound plays before this guard, so a repeated close still makes the sound but
		// does nothing else; OpendWindow resets the flag.
		if( isPushButton ) return;
		
		isPushButton = true;

		if( objectScreenMask != null ) Destroy( objectScreenMask );

		GameStateManager.DeactivateChildren( gameObject, false );
		
		gameObject.SetActiveRecursively(false);
		if( callback != null ) callback( 0 );
	}

	void SetupWindow()
	{
		//表示更新
		SetupButton();
	}

	public void OnButtonClickBGM()
	{
		if( isPushButton ) return;
		
		isPushButton = true;

		//音量値を反転して上書き保存
		Sound.EnableBgm = !Sound.EnableBgm;
		SetupButton();
		SaveDataManager.Data.soundBgmEnable = Sound.EnableBgm;
		SaveDataManager.Save();
		
		// While a game is running, the default track is started again after the toggle.
		if( GameStateManager.IsInGame )
		{
			Sound.PlayBgm( GameStateManager.DEFAULT_BGM_PLAY );
		}
		
		isPushButton = false;
		
		DebugTool.Log( "OnButtonClickBGM_Option:" + Sound.EnableBgm );
	}

	public void OnButtonClickSE()
	{
		if( isPushButton ) return;
		
		isPushButton = true;

		//音量値を反転して上書き保存
		Sound.EnableSe = !Sound.EnableSe;
		SetupButton();
		SaveDataManager.Data.soundSeEnable = Sound.EnableSe;
		SaveDataManager.Save();
		
		isPushButton = false;

		DebugTool.Log( "OnButtonClickSE_Option:" + Sound.EnableSe );
		
	}
	
	public void OnButtonClickCancel()
	{
		CloseWindow();
	}
}
