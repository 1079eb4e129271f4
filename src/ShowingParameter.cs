using UnityEngine;

/// <summary>
/// Pop-up of a cut scene that names a player and one of his stats (AnimationTrigger fills the
/// labels). DrawLine ties it to the player for duration seconds: the line end follows the player
/// and the pop-up removes itself when the time is up.
/// </summary>
public class ShowingParameter : MonoBehaviour
{
	public Label playerName;
	public Label uniformNumber;
	public Label paramType;
	public Label param;

	private GameObject target;
	private float remaining;
	private bool drawing;

	/// <summary>World position the line points at (the player's head).</summary>
	public Vector3 LineEnd { get; private set; }

	public void DrawLine(GameObject player, float duration)
	{
		target = player;
		remaining = duration;
		drawing = true;
		UpdateLine();
	}

	void Update()
	{
		if (!drawing)
		{
			return;
		}
		UpdateLine();
		remaining -= Time.deltaTime;
		if (remaining <= 0f)
		{
			Destroy(gameObject);
		}
	}

	private void UpdateLine()
	{
		if (target != null)
		{
			LineEnd = target.transform.position + Vector3.up * 2f;
		}
	}
}
