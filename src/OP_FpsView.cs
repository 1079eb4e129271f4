/*
 * Offers 30 and 60 frame-per-second choices: each button sets Application.targetFrameRate and
 * stores the value under the fps PlayerPrefs key, and the close button hides the panel.
 */
using UnityEngine;

/// <summary>
/// OP_FpsView
/// </summary>
public class OP_FpsView : MonoBehaviour
{
	public GameObject closeBtn;
	public GameObject fps30;
	public GameObject fps60;

	// Use this for initialization
	void Start()
	{
		closeBtn.GetComponent<NGUIButton>().onClick.Add( new NGUIEventDelegate(delegate()
		{
			Sound.PlaySe( "13_button" );
			gameObject.SetActive(false);
		} ) );

		fps30.GetComponent<NGUIButton>().onClick.Add( new NGUIEventDelegate(delegate()
		{
			Sound.PlaySe( "13_button" );
			Application.targetFrameRate = 30;
			PlayerPrefs.SetInt ( "fps", 30 );
			PlayerPrefs.Save();
		} ) );

		fps60.GetComponent<NGUIButton>().onClick.Add( new NGUIEventDelegate(delegate()
		{
			Sound.PlaySe( "13_button" );
			Application.targetFrameRate = 60;
			PlayerPrefs.SetInt ( "fps", 60 );
			PlayerPrefs.Save();
		} ) );

		// GetInt returns 0 when the key is missing, so on first use neither button receives the
		// OnClick message that replays the stored choice.
		int fps = PlayerPrefs.GetInt ( "fps" );
		if( fps == 30 )
		{
			fps30.SendMessage( "OnClick" );
		}
		if( fps == 60 )
		{
			fps60.SendMessage( "OnClick" );
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
