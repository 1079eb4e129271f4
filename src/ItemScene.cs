/*
 * Runs the item screen and its three tabs: general items, avatars and emblems. Awake prepares the
 * panels and empty lists. Start sorts the player's owned stacks into the three lists, then picks
 * the first tab to open, in this order: a requested item id, an emblem jump flag, an active
 * guidance step, or the general items tab. Every tab switch goes through activatePanel, which
 * ignores the request while a child panel is open or that tab is already showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Network;

public class ItemScene : MonoBehaviour
{
	public UIPanelManager mPanelManager;
	public ItemTabPanel mItemTabPanelItem;
	public ItemTabPanel mItemTabPanelAvatar;
	public ItemTabPanel mItemTabPanelEmblem;
	public GameObject mTabButtons;
	public Camera mUiCamera;
	public Renderer mBootBgRenderer;

	private Dictionary<DataBase.DataBasis, int> mItemList;
	private Dictionary<DataBase.DataBasis, int> mAvatarList;
	private Dictionary<DataBase.DataBasis, int> mEmblemList;

	/// <summary>
	/// True until the first tab has been activated, so the opening tab is shown without the
	/// tab-change sound.
	/// </summary>
	private bool mIsBoot;

	public void Awake()
	{
		mItemTabPanelItem.initialize(mPanelManager, mUiCamera);
		mItemTabPanelAvatar.initialize(mPanelManager, mUiCamera);
		mItemTabPanelEmblem.initialize(mPanelManager, mUiCamera);
		mIsBoot = true;
		GameStateManager.DeactivateChildren(mTabButtons, true);
		mTabButtons.SetActiveRecursively(true);
		// The boot background borrows the item tab's background image, so mItemTabPanelItem must
		// in fact be an ItemTabPanelItem or this cast throws.
		mBootBgRenderer.material.mainTexture = ((ItemTabPanelItem)mItemTabPanelItem).mBgImage;

		mItemList = new Dictionary<DataBase.DataBasis, int>();
		mAvatarList = new Dictionary<DataBase.DataBasis, int>();
		mEmblemList = new Dictionary<DataBase.DataBasis, int>();
		
		// カメラの同期問題のおまじない
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	public void Start()
	{
		// The lists must be filled before any tab is opened, because activatePanel passes them to
		// the panels.
		collectItems(GameStateManager.ItemStack.Value.Values);
		
		GameScene sceneJumpToShop = GameStateManager.SceneJumpToShop;
		// The stored jump scene is read once and reset to GameScene.Kind. Kind is then taken to
		// mean that no jump scene was set, and the tab falls back to PrevScene as its return
		// target.
		GameStateManager.SceneJumpToShop = GameScene.Kind;
		
		object data = GameStateManager.SceneDeliveryData;
		if (null != data)
		{
			//引数指定があれば、アイテムにジャンプする
			int specifiedItemId = (int)data;
			ItemData itemData = (ItemData)DataBase.ManagerBase<ItemDataManager, ItemData>.Get(specifiedItemId);
			if (itemData.category_id == ItemCategoryId.AVATAR)
			{
				mItemTabPanelAvatar.setSpecifiedItemId(specifiedItemId);
				
				if (GameScene.Kind != sceneJumpToShop)
				{
					mItemTabPanelAvatar.setPrevScene(sceneJumpToShop);
				}
				else
				{
					mItemTabPanelAvatar.setPrevScene(GameStateManager.PrevScene);
				}
				
				onSelectedTabAvatar();
				return;
			}
			else if (itemData.category_id == ItemCategoryId.EMBLEM)
			{
				mItemTabPanelEmblem.setSpecifiedItemId(specifiedItemId);
				
				if (GameScene.Kind != sceneJumpToShop)
				{
					mItemTabPanelEmblem.setPrevScene(sceneJumpToShop);
				}
				else
				{
					mItemTabPanelEmblem.setPrevScene(GameStateManager.PrevScene);
				}
				
				onSelectedTabEmblem();
				return;
			}
			else
			{
				// Other categories only mark the item on the item tab. There is no return here, so
				// the checks below still choose which tab opens.
				mItemTabPanelItem.setSpecifiedItemId(specifiedItemId);
				
				if (GameScene.Kind != sceneJumpToShop)
				{
					mItemTabPanelItem.setPrevScene(sceneJumpToShop);
				}
				else
				{
					mItemTabPanelItem.setPrevScene(GameStateManager.PrevScene);
				}
			}
		}

		// The emblem flag is cleared once it is used, so a later visit opens normally.
		if (GameStateManager.IsJumpItemEmblem)
		{
			GameStateManager.IsJumpItemEmblem = false;
			onSelectedTabEmblem();
		}
		else if (GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.UNIFORM))
		{
			onSelectedTabAvatar();
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.UNIFORM_FIRST_DIALOG);
		}
		else if (GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.EMBLEM))
		{
			onSelectedTabEmblem();
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.EMBLEM_FIRST_DIALOG);
		}
		else
		{
			onSelectedTabItem();
		}
	}

	// アンドロイド戻るボタンへの対応
	private void Update()
	{
		Android_Core.Android_CheckBackToTopScene();
	}
	
	/// <summary>
	/// Sorts stacks by item_id and files each one into the avatar, emblem or general list, along
	/// with its count. Stacks whose id is missing from the item master are skipped, as are friend
	/// points, all gacha tickets, the SOLMELOR_POINT category and club money.
	/// </summary>
	private void collectItems(Dictionary<int, ItemStack>.ValueCollection itemStacks)
	{
		Dictionary<DataBase.DataBasis, int> subAvatarList = new Dictionary<DataBase.DataBasis, int>();

		List<ItemStack> sortedStacks = new List<ItemStack>();
		sortedStacks.AddRange(itemStacks);
		sortedStacks.Sort(delegate(ItemStack a, ItemStack b) {
			// Ascending item_id order. Subtraction is used as the comparison result.
			return a.item_id - b.item_id;
		});

		foreach (ItemStack stack in sortedStacks)
		{
			
			// ContainsId is checked with the id as a string, while Get below uses the int id.
			if (!DataBase.ManagerBase<ItemDataManager,ItemData>.ContainsId(stack.item_id.ToString()))
			{
				continue;
			}

			ItemData item = (ItemData)DataBase.ManagerBase<ItemDataManager,ItemData>.Get(stack.item_id);
			
			//フレンドポイントはマスタデータ集には含めない
			if (item.category_id == ItemCategoryId.FRIEND_POINT)
			{
				continue;
			}
			//ガチャチケットはマスタデータ集には含めない
			if (item.category_id == ItemCategoryId.GACHA_LOW)
			{
				continue;
			}
			if (item.category_id == ItemCategoryId.GACHA_MID)
			{
				continue;
			}
			if (item.category_id == ItemCategoryId.GACHA_HIG)
			{
				continue;
			}
			if (item.category_id == ItemCategoryId.GACHA_CAMPAIGN)
			{
				continue;
			}
			
			//ｂｆｂポイントはマスタデータ集には含めない
			if (item.category_id == ItemCategoryId.SOLMELOR_POINT)
			{
				continue;
			}
			
			//エレクトリカもマスタデータ集には含めない。
			if (item.category_id == ItemCategoryId.CLUB_MONEY)
			{
				continue;
			}
			
			if (item.category_id == ItemCategoryId.AVATAR)
			{
				// Dictionary.Add throws if the same item object is added twice.
				subAvatarList.Add((DataBase.DataBasis)item, stack.cnt);
			}
			else if (item.category_id == ItemCategoryId.EMBLEM)
			{
				mEmblemList.Add((DataBase.DataBasis)item, stack.cnt);
			}
			else
			{
				mItemList.Add((DataBase.DataBasis)item, stack.cnt);
			}
		}
		
		//GKと選手アバターそれぞれをソートして足すことで、
		//選手→GKの順に並ぶ
		foreach (KeyValuePair<DataBase.DataBasis, int> pair in subAvatarList)
		{
			ItemData itemData = pair.Key as ItemData;
			
			if (itemData.avatar_player_type == PlayerAvatarType.FieldPlayer)
			{
				mAvatarList.Add(pair.Key, pair.Value);
			}
		}
		
		foreach (KeyValuePair<DataBase.DataBasis, int> pair in subAvatarList)
		{
			ItemData itemData = pair.Key as ItemData;
			
			if (itemData.avatar_player_type == PlayerAvatarType.GoalKeeper)
			{
				mAvatarList.Add(pair.Key, pair.Value);
			}
		}
	}
	
	//ここでは一部のボタンで呼ばれるが、下でもItemTabPanelから呼んでいる
	public void onSelectedTabItem()
	{
		activatePanel(mItemTabPanelItem, mItemList);
	}

	public void onSelectedTabAvatar()
	{
		activatePanel(mItemTabPanelAvatar, mAvatarList);
	}

	public void onSelectedTabEmblem()
	{
		activatePanel(mItemTabPanelEmblem, mEmblemList);
	}

	private void activatePanel(ItemTabPanel itemTabPanel, Dictionary<DataBase.DataBasis, int> itemList)
	{
		// The switch happens only when no item tab has a child panel active and the target tab is
		// not already the current panel. Otherwise the call does nothing and mIsBoot stays
		// unchanged.
		if (!ItemTabPanel.queryActiveItemTabPanelChild(mPanelManager) && mPanelManager.CurrentPanel != itemTabPanel.GetComponent<UIPanel>())
		{
			itemTabPanel.activate(itemList);
			
			if (!mIsBoot)
			{
				Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			}
			mIsBoot = false;
		}
	}

}
