/*
 * Spawns a prefab from Resources that shows one match fetched from the server and forwards its
 * button click. The click sends an "OnClickNews" message to the object named "Scene State", which
 * is looked up on the first click and then cached. The fetch requests guess.php?act=one,
 * URL-unescapes the reply, parses it with MiniJSON into a dictionary and maps that into VSInfo for
 * the labels.
 */
using UnityEngine;
using System.Collections;

public class NGUIGuess : MonoBehaviour 
{
	public NGUILabel team1;
	public NGUILabel team2;
	public NGUILabel info;
	public GameObject button;
	
	private GameObject scene;
	
	private static string path = "NGUI/NGUIGuess";
	//生成
	public static void Instance()
	{
		// Loads the prefab at path and instantiates it; the new instance is not returned.
		Object.Instantiate(Resources.Load(path));
	}
	private void Start()
	{
		NGUIEventListener Listener = NGUIEventListener.Get(button);
		Listener.onClick += ButtonClick;
		StartCoroutine(GetVS());
	}
	
	private void ButtonClick(GameObject go)
	{
		if(scene == null)
		{
			scene = GameObject.Find("Scene State");
		}
		scene.SendMessage("OnClickNews");
	}
	
	private void Update()
	{
		
	}
	
	private IEnumerator GetVS()
    {
        WWW www = new WWW(Zalrarel.ZalrarelCore.SERVER_URL + "guess/guess.php?act=one");
        yield return www;

        // The labels change only for a successful request with a non-empty body; an error is
        // logged and an empty body is ignored.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
			if (!string.IsNullOrEmpty(www.text))
			{
				var serverlist = WWW.UnEscapeURL(www.text);
				System.Collections.IDictionary data = null;
				VSInfo list;
				data = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(serverlist);
				list = JsonHelper.JsonToObject(typeof(VSInfo), data, null) as VSInfo;
				team1.text = list.TeamMain;
				team2.text = list.TeamAway;
				// Shows the match name and start time separated by one space.
				info.text = list.MatchName + " " + list.StartTime;
			}
        }
        else if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
    }

	/// <summary>
	/// Filled by JsonHelper.JsonToObject from the parsed dictionary; this screen reads only four of
	/// its fields.
	/// </summary>
	[JsonSerializable()]
	class VSInfo
	{
		public string mgid;
		public string MatchName;
		public string StartTime;
		public string TeamMain;
		public string TeamAway;
		public string LetNum;
		public string Anum;
		public string Bnum;
		public string bEnd;
	}
}
