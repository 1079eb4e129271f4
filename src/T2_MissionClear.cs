using UnityEngine;
using System.Collections;

/// <summary>
/// The "mission clear" banner of the tutorial-2 board: it grows in over the board, holds for a moment and then reports 0 to the callback.
/// </summary>
public class T2_MissionClear : MonoBehaviour
{
	public delegate void Callback(int _result);

	public float scaleTime = 0.3f;
	public float holdTime = 1.5f;

	public void StartAction(Callback _callback)
	{
		StartCoroutine(Action(_callback));
	}

	private IEnumerator Action(Callback _callback)
	{
		Vector3 scale = transform.localScale;
		for (float t = 0f; t < scaleTime; t += Time.deltaTime) {
			transform.localScale = scale * (t / scaleTime);
			yield return null;
		}
		transform.localScale = scale;
		yield return new WaitForSeconds(holdTime);
		if (_callback != null) {
			_callback(0);
		}
	}
}
