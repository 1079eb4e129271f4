/*
 * Destroys its object once the accumulated time reaches timer seconds.
 */
using UnityEngine;

public class ShowingMessage : MonoBehaviour
{
	public float timer;
	float t;
	
	void Update ()
	{
		t += Time.deltaTime;
		if(t>=timer)
			Destroy(gameObject);
	}
}
