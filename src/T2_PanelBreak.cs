using UnityEngine;
using System.Collections;

/// <summary>
/// A cleared mission panel breaking apart: the cracked panel is hidden, this object's fragments
/// fly outwards and fade, and then 0 goes to the callback.
/// </summary>
public class T2_PanelBreak : MonoBehaviour
{
	public delegate void Callback(int _result);

	public float breakTime = 0.8f;
	public float spreadSpeed = 300f;

	public void StartAction(GameObject _crash, Callback _callback)
	{
		if (_crash != null) {
			GameStateManager.DeactivateChildren(_crash, false);
			_crash.SetActiveRecursively(false);
		}
		StartCoroutine(Action(_callback));
	}

	private IEnumerator Action(Callback _callback)
	{
		for (float t = 0f; t < breakTime; t += Time.deltaTime) {
			foreach (Transform piece in transform) {
				Vector3 dir = piece.localPosition.normalized;
				piece.localPosition += dir * spreadSpeed * Time.deltaTime;
			}
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
				Color c = r.material.color;
				r.material.color = new Color(c.r, c.g, c.b, 1f - t / breakTime);
			}
			yield return null;
		}
		if (_callback != null) {
			_callback(0);
		}
	}
}
