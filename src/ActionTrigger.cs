using UnityEngine;

public class ActionTrigger : MonoBehaviour 
{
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
	/// Any collider entering advances the scene; the trigger's own name picks the step.
	/// </summary>
	private void OnTriggerEnter(Collider _target)
	{
		DebugTool.Log(name + " -> " + _target.gameObject.name);

		if(scene != null)
		{
			scene.GoNextStep(name);
		}
	}
}
