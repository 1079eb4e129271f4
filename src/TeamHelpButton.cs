using UnityEngine;

public class TeamHelpButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by the help button. It opens the first team tutorial.
	/// </summary>
	public void buttonPushed() {
        TutorialManager.TutorialProc_FirstTeam(true);
	}
}
