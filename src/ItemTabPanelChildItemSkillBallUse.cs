using UnityEngine;

/// <summary>
/// Slot picker for a skill ball: shows the ball's skill and one button per skill slot the
/// footballer has (the first slot plus each one he has added, up to three). A slot button reports
/// its 0-based index, cancel reports -1; either way the picker then destroys itself.
/// </summary>
public class ItemTabPanelChildItemSkillBallUse : MonoBehaviour
{
	public delegate void CallBack(int _index);

	public Label labelSkillName;
	public LabelButton[] slotButtons = new LabelButton[3];

	private CallBack callBack;

	public void setCallBack(CallBack _callBack)
	{
		callBack = _callBack;
	}

	/// <summary>
	/// The player is his FieldPlayer or GoalKeeper component; a keeper has the same slots.
	/// </summary>
	public void setSkillData(Component _player, PlayerAvatarType _type, int _skillBallItemId, int _skillSlotNumber)
	{
		SkillData skill = SkillDataManager.GetSkill(_skillBallItemId);
		labelSkillName.Text = (skill != null) ? skill.name : string.Empty;
		int slots = Mathf.Clamp(_skillSlotNumber + 1, 1, slotButtons.Length);
		for (int i = 0; i < slotButtons.Length; i++) {
			if (slotButtons[i] == null) {
				continue;
			}
			bool open = (i < slots);
			GameStateManager.DeactivateChildren(slotButtons[i].gameObject, open);
			slotButtons[i].gameObject.SetActiveRecursively(open);
			slotButtons[i].scriptWithMethodToInvoke = this;
			slotButtons[i].methodToInvoke = "OnClickSlot" + (i + 1);
		}
	}

	public void OnClickSlot1() { Select(0); }
	public void OnClickSlot2() { Select(1); }
	public void OnClickSlot3() { Select(2); }
	public void OnClickCancel() { Select(-1); }

	private void Select(int _index)
	{
		if (callBack != null) {
			callBack(_index);
		}
		Destroy(gameObject);
	}
}
