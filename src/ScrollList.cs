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
	/// Scrolls so that the selected item is shown. Animated, it scrolls over scrollTimeToSelected
	/// and snaps onto the item (calling the snap delegates); otherwise it jumps there without a
	/// snap. Without a selection nothing moves.
	/// </summary>
	public void SetPositionToSelectedItem(bool animated)
	{
		IUIListObject item = SelectedItem;
		if (item == null) {
			return;
		}
		if (animated) {
			ScrollToItem(item.Index, scrollTimeToSelected);
		} else {
			ScrollListTo(Count > 1 ? (float)item.Index / (Count - 1) : 0f);
		}
	}
}
