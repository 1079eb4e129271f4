using UnityEngine;

/// <summary>
/// A pane opened from an item tab (detail, sale confirm, sale result). The tab hands it the panel
/// manager and the listener its buttons report to, then activates it for one item.
/// </summary>
public abstract class ItemTabPanelChild : MonoBehaviour
{
	/// <summary>Base of each pane's OnClickListener; the tab that opens the pane implements it.</summary>
	public interface OnClickListenerBase
	{
	}

	protected UIPanelManager mPanelManager;
	protected OnClickListenerBase mOnClickListener;
	protected ItemTabPanel mParent;
	protected ItemData mCurrentItemData;
	protected int mCurrentCount;

	/// <summary>The item the pane shows.</summary>
	public ItemData CurrentItemData
	{
		get { return mCurrentItemData; }
	}

	public virtual void initialize(UIPanelManager panelManager, OnClickListenerBase onClickListener)
	{
		mPanelManager = panelManager;
		mOnClickListener = onClickListener;
	}

	public virtual void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		mParent = parent;
		mCurrentItemData = itemData;
		mCurrentCount = count;
	}

	/// <summary>The footballer form, for panes that show a player instead of an item.</summary>
	public virtual void activate(ItemTabPanel parent, CommonFootballerData footballerData, int count, bool skip = false)
	{
		mParent = parent;
		mCurrentItemData = null;
		mCurrentCount = count;
	}

	/// <summary>
	/// Opened for one item from another screen, the cancel button of the given button set reads
	/// "back", since it returns to that screen.
	/// </summary>
	protected void changeButtonLabel(GameObject button)
	{
		foreach (LabelButton labelButton in button.GetComponentsInChildren<LabelButton>()) {
			if (labelButton.methodToInvoke == "onCLickCancel") {
				labelButton.Text = TextDataManager.Change(ItemConstants.ITEM_BUTTON_BACK);
			}
		}
	}

	/// <summary>The club money (game points) there would be with add more.</summary>
	protected long getClubMoney(int add)
	{
		UserData userData = GameStateManager.UserData.Value;
		return (userData != null) ? userData.game_point + add : add;
	}

	protected void setClubMoney(int add)
	{
		GameStateManager.UserDataAddGamePoint(add);
	}
}
