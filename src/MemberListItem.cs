using UnityEngine;

/// <summary>
/// Row of the self-training member list: the footballer's name, level and position. Tapping the
/// row selects him in the scene; the info button opens his profile and shows how many bonus
/// points he can still allocate.
/// </summary>
public class MemberListItem : MonoBehaviour
{
	public Label labelName;
	public Label labelLevel;
	public ImageSelectSprite positionIcon;
	public LabelButton infoButton;

	private int index;
	private long footballerId = -1;
	private SelfTrainingScene master;

	public void SetParam(int _index, long _id, OwnedFootballerData _data, SelfTrainingScene _master)
	{
		index = _index;
		footballerId = _id;
		master = _master;
		if (_data != null && _data.commonData != null) {
			labelName.Text = _data.commonData.name;
			labelLevel.Text = "Lv." + _data.level;
			if (positionIcon != null) {
				positionIcon.SelectImage = (int)_data.commonData.position_id;
			}
			SetInfoButton(_data.bonus_point);
		}
		if (infoButton != null) {
			infoButton.scriptWithMethodToInvoke = this;
			infoButton.methodToInvoke = "OnClickInfo";
		}
	}

	/// <summary>Shows the points left to allocate on the info button; none leaves it blank.</summary>
	public void SetInfoButton(int _bonus_point)
	{
		if (infoButton != null) {
			infoButton.Text = (_bonus_point > 0) ? "+" + _bonus_point : string.Empty;
		}
	}

	public void OnClickPanel()
	{
		if (master != null) {
			master.OnClickPanel(index, footballerId, false);
		}
	}

	public void OnClickInfo()
	{
		if (master != null) {
			master.OnClickPanel(index, footballerId, true);
		}
	}
}
