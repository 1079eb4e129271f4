using UnityEngine;

/// <summary>
/// Horizontal meter: the bar is scaled along x to the progress, 0 (empty) to 1 (full).
/// </summary>
public class ProgressMeter : MonoBehaviour
{
	public Transform bar;

	private float progress;

	public float Progress
	{
		get { return progress; }
		set {
			progress = Mathf.Clamp01(value);
			if (bar != null) {
				Vector3 scale = bar.localScale;
				scale.x = progress;
				bar.localScale = scale;
			}
		}
	}

	public void SetVisible(bool visible)
	{
		Utility.SetVisibleRecursively(gameObject, visible);
	}
}
