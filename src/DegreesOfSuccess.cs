using UnityEngine;

/// <summary>
/// Cut-scene label that shows how likely the highlighted duel was to succeed: each CS_* scene
/// writes FinishPattern.degreesOfSuccess[stage] (percent) into label.
/// </summary>
public class DegreesOfSuccess : MonoBehaviour
{
	public Label label;
}
