using UnityEngine;

/// <summary>
/// Only exposes the most recent instance; Instance is null until Start runs.
/// </summary>
public class NStart : MonoBehaviour {

	private static NStart instance;
	public static NStart Instance{
		get{return instance;}
	}

	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
