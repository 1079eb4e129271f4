using UnityEngine;

/// <summary>
/// Row of a cup ranking list (night cup and cup): place, club name, level and emblem of one user.
/// </summary>
public class NightCupRecordPanel : MonoBehaviour
{
	public Label labelRank;
	public Label labelName;
	public Label labelLevel;
	public GameObject imageEmblem;

	/// <summary>The row index and schedule id are part of the list's call; the row shows the user only.</summary>
	public void SetData(int _index, NightCupRankingInfo _data, int _schedule_id)
	{
		if (_data != null) {
			Show(_data.user, _data.phase_ranking);
		}
	}

	public void SetData(int _index, CupRankingInfo _data, int _schedule_id)
	{
		if (_data != null) {
			Show(_data.user, _data.phase_ranking);
		}
	}

	private void Show(UserData user, int _rank)
	{
		// Rank 0 is outside the ranking, as in CupGameStatePanel.
		labelRank.Text = (_rank > 0) ? string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), _rank) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
		if (user == null) {
			return;
		}
		labelName.Text = user.club_name;
		labelLevel.Text = "Lv." + user.level;
		if (user.emblem_id > 0 && imageEmblem != null) {
			EmblemData emblem = EmblemDataManager.Get(user.emblem_id);
			if (emblem != null) {
				imageEmblem.renderer.material.mainTexture = emblem.LoadIcon();
			}
		}
	}
}
