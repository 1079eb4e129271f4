/*
 * Supplies a list generator with club phrases of one category; setting Category reloads them and
 * rebuilds the list, and each item shows a phrase and carries its id as drag data.
 */
using System;
using UnityEngine;

public class TP_PhraseListGenerator : ListGenerator
{
	private ClubPhraseData[] phraseList;

	private int category;

	public int Category
	{
		get
		{
			return category;
		}
		set
		{
			category = value;
			phraseList = ClubPhraseDataManager.MakeList(category);
			SetupList();
		}
	}

	public TP_PhraseListGenerator()
		: base(false)
	{
	}

	protected override int GetListCount()
	{
		// Until Category is first set, the array is null, so the list is empty.
		if (phraseList == null)
		{
			return 0;
		}
		return phraseList.Length;
	}

	protected override void SetListItem(ref IUIListObject _item)
	{
		int index = _item.Index;
		ClubPhraseData clubPhraseData = phraseList[index];
		_item.Text = clubPhraseData.phrase;
		((IEZDragDrop)_item).Data = clubPhraseData.id;
	}
}
