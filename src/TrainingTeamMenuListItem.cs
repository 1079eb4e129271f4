using UnityEngine;

/// <summary>
/// Row of the tactical-training menu: the drill's name and, once its team state is known, a
/// marker for locked or mastered drills.
/// </summary>
[AddComponentMenu("GUI/List/TrainingTeamMenuListItem")]
public class TrainingTeamMenuListItem : UIListItem
{
	public Label labelName;
	public GameObject markLocked;
	public GameObject markMastered;

	public void UpdateView(TacticalTrainingData data)
	{
		labelName.Text = (data != null) ? data.name : string.Empty;
	}

	public void UpdateView(TrainingTeamState state)
	{
		bool locked = (state.status == TrainingTeamState.Status.Lock);
		bool mastered = (state.status == TrainingTeamState.Status.Master);
		if (markLocked != null) {
			GameStateManager.DeactivateChildren(markLocked, locked);
			markLocked.SetActiveRecursively(locked);
		}
		if (markMastered != null) {
			GameStateManager.DeactivateChildren(markMastered, mastered);
			markMastered.SetActiveRecursively(mastered);
		}
	}
}
