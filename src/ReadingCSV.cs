using UnityEngine;

public class ReadingCSV : MonoBehaviour {

	public TextAsset PlayersData;
	public GameObject myPlayer;
	char[] lineFeed = new char[]{'\n'};
	// Use this for initialization
	
	void Awake () {
		PlayersData= Resources.Load ("PlayersData") as TextAsset;
		// Splits on '\n' only, so CRLF files keep a trailing '\r' on each line.
		string[] line = PlayersData.text.Split (lineFeed[0]);
		
		int n=0;
		foreach (string sw in line)
		{
			if(n>=1){
			}
		DebugTool.Log(sw);
		n++;

			
		}
	}

		

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
