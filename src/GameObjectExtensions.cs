using UnityEngine;

/// <summary>
/// go.DeactivateChildren(active) as an extension; forwards to GameStateManager.DeactivateChildren.
/// </summary>
public static class GameObjectExtensions
{
	public static void DeactivateChildren(this GameObject g, bool a = true)
	{
		GameStateManager.DeactivateChildren(g, a);
	}
}
