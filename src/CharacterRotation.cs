/*
 * Turns its object about the world up axis, 15 degrees per second.
 */
using UnityEngine;

public class CharacterRotation : MonoBehaviour
{
	void Start ()
    {

	}
	
	void Update ()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * 15, Space.World);
    }
}
