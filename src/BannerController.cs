using UnityEngine;
using DataBase;

/// <summary>
/// Both Unity callbacks are empty, so this component does nothing.
/// </summary>
public class BannerController : MonoBehaviour {
	string m_methodInvockName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
