/*
 * Swaps the stadium each time something enters this trigger, cycling through four levels loaded
 * from Resources and placed at the origin. The previous instance is destroyed first; on the first
 * entry none has been created yet.
 */
using UnityEngine;
using System.Collections;

public class StadiumChangeTrigger : MonoBehaviour {
	public Color gizmoColor;

	GameObject stadium;
	string pathName;

	int index=1;

	IEnumerator OnTriggerEnter(Collider target) {

		Destroy (stadium);
		
		switch (index) {
			
		case 1:
			stadium = Instantiate(Resources.Load("Stadium/Stadium Level 1", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case 2:
			stadium = Instantiate(Resources.Load("Stadium/Stadium Level 2", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case 3:
			stadium = Instantiate(Resources.Load("Stadium/Stadium Level 3", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
			break;

		case 4:
			stadium = Instantiate(Resources.Load("Stadium/Stadium Level 4", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
			break;
		}

		// Steps index 1, 2, 3, 4 and then wraps to 1, so a fifth entry loads level 1 again.
		if (index < 4) {
			index ++;
		} else {
			index = 1;
		}

		yield return true;
	}

	void OnDrawGizmos() {
		Vector3 gizmoSize = this.gameObject.GetComponent<BoxCollider>().size;

		Gizmos.color = this.gizmoColor;
		Gizmos.DrawCube(transform.position, gizmoSize);
	}
}
