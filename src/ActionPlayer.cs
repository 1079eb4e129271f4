using UnityEngine;

public class ActionPlayer : MonoBehaviour {

	private PlayerGetScene	scene;

	public void Awake ()
	{
	}

	// Use this for initialization
	public void Start () 
	{
		scene = FindObjectOfType(typeof(PlayerGetScene)) as PlayerGetScene;
	}
	
	// Update is called once per frame
	public void Update () 
	{
	
	}

	/// <summary>
	/// Reports completion under this object's name, which GoNextStep matches against its cases such
	/// as "Main Camera".
	/// </summary>
	public void OnComplete()
	{
		if(scene != null)
		{
			scene.GoNextStep(name);
		}
	}
}
