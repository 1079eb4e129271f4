using UnityEngine;

/// <summary>
/// Effect with two parts: the sub part (on the player) lasts subDuration, the main part (on the
/// ball) mainDuration. The sub children (subEffects) are switched off when theirs ends, and the
/// object goes when both have ended. A duration of 0 or less means that part is not used.
/// </summary>
public class EffectEmitterKai : MonoBehaviour
{
	public float mainDuration;
	public float subDuration;
	public GameObject[] subEffects;
	private float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (subDuration > 0f && elapsed >= subDuration && subEffects != null)
		{
			foreach (GameObject sub in subEffects)
			{
				if (sub != null && sub.activeSelf)
				{
					sub.SetActive(false);
				}
			}
		}
		float end = Mathf.Max(mainDuration, subDuration);
		if (end > 0f && elapsed >= end)
		{
			Destroy(gameObject);
		}
	}
}
