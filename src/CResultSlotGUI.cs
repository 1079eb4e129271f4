using UnityEngine;

/// <summary>
/// Result view of the skill slot: its mask (the result shown over the roulette) appears once the
/// roulette's finish effect is over.
/// </summary>
public class CResultSlotGUI : MonoBehaviour
{
	public GameObject m_mask;

	public void callOnMaskActive()
	{
		if( m_mask != null ) {
			GameStateManager.DeactivateChildren( m_mask, true );
			m_mask.SetActiveRecursively( true );
		}
	}
}
