using UnityEngine;

/// <summary>
/// The project's scroll list: EZ GUI's UIScrollList plus selection by item data and scrolling the
/// selected item into view. ListGenerator needs it on the same object.
/// </summary>
[AddComponentMenu("GUI/List/ScrollList")]
public class ScrollList : UIScrollList
{
	/// <summary>Sound played when a snapped item changes the selection.</summary>
	public static readonly string DEFAULT_SE_SNAPPED = "13_button";

	/// <summary>Seconds an animated SetPositionToSelectedItem takes.</summary>
	public float scrollTimeToSelected = 0.3f;

	/// <summary>
	/// Selects the first item whose Data equals data (boxed values compare by value). Nothing
	/// matching clears the selection.
	/// </summary>
	public void SetSelectedItemWithData(object data)
	{
		for (int i = 0; i < Count; i++) {
			IUIListObject item = GetItem(i);
			if (item != null && object.Equals(item.Data, data)) {
				SetSelectedItem(i);
				return;
			}
		}
		SetSelectedItem(-1);
	}

	/// <summary>
	/// Scrolls so that the selected item is shown; animated over scrollTimeToSelected, otherwise at
	/// once. Without a selection nothing moves.
	/// </summary>
	public void SetPositionToSelectedItem(bool animated)
	{
		IUIListObject item = SelectedItem;
		if (item == null) {
			return;
		}
		ScrollToItem(item.Index, animated ? scrollTimeToSelected : 0f);
	}
}
