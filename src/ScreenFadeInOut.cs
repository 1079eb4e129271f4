using UnityEngine;

/// <summary>
/// Full-screen black plane: FadeOut darkens it to opaque, FadeIn clears it, at 1/fadeTime per
/// second. Callers poll renderer.material.color.a (1 = black).
/// </summary>
public class ScreenFadeInOut : MonoBehaviour
{
	public float fadeTime = 0.5f;
	private float target;
	private bool fading;

	public void FadeIn()
	{
		target = 0f;
		fading = true;
	}

	public void FadeOut()
	{
		target = 1f;
		fading = true;
	}

	void Update()
	{
		if (!fading || gameObject.renderer == null)
		{
			return;
		}
		Color color = gameObject.renderer.material.color;
		float step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
		color.a = color.a < target ? Mathf.Min(target, color.a + step) : Mathf.Max(target, color.a - step);
		gameObject.renderer.material.color = color;
		if (color.a == target)
		{
			fading = false;
		}
	}
}
