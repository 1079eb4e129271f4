using UnityEngine;

/// <summary>
/// Skill effect that lives for duration seconds (set by SkillEffect after spawning it) and then
/// removes its object. A duration of 0 or less keeps it until the scene ends.
/// </summary>
public class EffectEmitter : MonoBehaviour
{
	public float duration;
	private float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (duration > 0f && elapsed >= duration)
		{
			Destroy(gameObject);
		}
	}
}
