/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
