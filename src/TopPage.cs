/*
 * Keeps every object in dontDestroyThem alive across scene loads once Start runs.
 */
using UnityEngine;

public class TopPage : MonoBehaviour
{
	public GameObject[] dontDestroyThem;
	
	// Use this for initialization
	void Start ()
	{
		foreach (GameObject item in dontDestroyThem) {
			GameObject.DontDestroyOnLoad(item);
		}
	}
}
