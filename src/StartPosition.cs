/*
 * Marks a position in the editor with a one-unit cube in gizmoColor.
 */
using UnityEngine;

public class StartPosition : MonoBehaviour {
	public Color gizmoColor;

	void OnDrawGizmos() {
		Gizmos.color = this.gizmoColor;
		Gizmos.DrawCube(transform.position, new Vector3(1f, 1f, 1f));
	}
}
