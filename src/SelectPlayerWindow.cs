using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Footballer picker for an item that acts on one footballer (level-up, status reset, skill ball,
/// skill spoit). Choosing a footballer sends the item's use request; on success the server's team
/// and footballers replace the cached ones and the callback gets Used. Closing answers Cancel.
/// The caller destroys the window.
/// </summary>
public class SelectPlayerWindow : MonoBehaviour
{
	public enum Result
	{
		Used,
		Cancel,
	}

	public delegate void Callback(Result _result, ItemData _item);

	public SelectPlayerListGenerator playerList;
	public Label labelTitle;

	private ItemData item;
	private Callback callback;
	private bool isSending;

	public void Open(ItemData _item, Callback _callback)
	{
		item = _item;
		callback = _callback;
		isSending = false;
		if (labelTitle != null)
		{
			labelTitle.Text = _item.name;
		}
		List<OwnedFootballerData> list = new List<OwnedFootballerData>(GameStateManager.OwnedFootballerData.Value.Values);
		playerList.SetList(list.ToArray(), _item, OnSelectPlayer);
	}

	public void OnClickClose()
	{
		if (isSending)
		{
			return;
		}
		Answer(Result.Cancel);
	}

	private void OnSelectPlayer(int _index, OwnedFootballerData _data, SelectPlayerState _state)
	{
		if (_state != SelectPlayerState.StateSelect || isSending || _data == null)
		{
			return;
		}
		isSending = true;
		switch (item.category_id)
		{
		case ItemCategoryId.LEVEL_UP:
			new Network.MessageUseLevelupItem(OnUsed, _data.id).Send();
			break;
		case ItemCategoryId.STATUS_RESET:
			new Network.MessageUseStatusResetItem(OnUsed, _data.id).Send();
			break;
		case ItemCategoryId.SKILL_BALL:
			new Network.MessageUseItemFootballerGiveSkill(OnUsed, _data.id, item.id, GetSkillSlot(_data)).Send();
			break;
		case ItemCategoryId.SKILL_SPOIT:
			new Network.MessageUseItemFootballerDelSkill(OnUsed, _data.id, item.id).Send();
			break;
		default:
			isSending = false;
			break;
		}
	}

	/// <summary>
	/// 1-based slot a skill ball fills: the slot holding a lower level of the same skill, else the
	/// first empty slot (of skill_slot_number when set).
	/// </summary>
	private int GetSkillSlot(OwnedFootballerData _data)
	{
		int[] slots = { _data.skill_id1, _data.skill_id2, _data.skill_id3 };
		int count = _data.skill_slot_number > 0 ? Mathf.Min(_data.skill_slot_number, 3) : 3;
		SkillData skill = SkillDataManager.GetSkill(item.id);
		if (skill != null)
		{
			for (int i = 0; i < count; i++)
			{
				if (slots[i] > 0 && SkillDataManager.Get(slots[i]).logic_skill_id == skill.logic_skill_id)
				{
					return i + 1;
				}
			}
		}
		for (int i = 0; i < count; i++)
		{
			if (slots[i] <= 0)
			{
				return i + 1;
			}
		}
		return 1;
	}

	private bool OnUsed(Network.Message message)
	{
		if (!message.IsSuccess)
		{
			isSending = false;
			return false;
		}
		TeamData team = null;
		Dictionary<long, OwnedFootballerData> footballers = null;
		if (message is Network.MessageUseLevelupItem)
		{
			team = ((Network.MessageUseLevelupItem)message).TeamData;
			footballers = ((Network.MessageUseLevelupItem)message).OwnedFootballers;
		}
		else if (message is Network.MessageUseStatusResetItem)
		{
			team = ((Network.MessageUseStatusResetItem)message).TeamData;
			footballers = ((Network.MessageUseStatusResetItem)message).OwnedFootballers;
		}
		else if (message is Network.MessageUseItemFootballerGiveSkill)
		{
			team = ((Network.MessageUseItemFootballerGiveSkill)message).TeamData;
			footballers = ((Network.MessageUseItemFootballerGiveSkill)message).OwnedFootballers;
		}
		else if (message is Network.MessageUseItemFootballerDelSkill)
		{
			team = ((Network.MessageUseItemFootballerDelSkill)message).TeamData;
			footballers = ((Network.MessageUseItemFootballerDelSkill)message).OwnedFootballers;
		}
		if (team != null)
		{
			GameStateManager.TeamData.UpdateData(team);
		}
		if (footballers != null)
		{
			GameStateManager.OwnedFootballerData.UpdateData(footballers);
		}
		Answer(Result.Used);
		return true;
	}

	private void Answer(Result result)
	{
		Callback cb = callback;
		callback = null;
		if (cb != null)
		{
			cb(result, item);
		}
	}
}
