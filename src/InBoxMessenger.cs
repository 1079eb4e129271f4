/*
 * Sends the inbox requests to the server and applies their results to the game state. A list
 * request clears the stored list, and its callback stores the new one and updates both the inbox
 * total used for paging and the inbox and invite counters. A receive request remembers the item
 * and, on reply, adds a received footballer or item stock, handles a level-up or a sale request,
 * and reports to the scene. A sell request holds one completion callback, which receives the club
 * money from the reply. Each request keeps only one pending item or callback, so a new request of
 * the same kind replaces the earlier one.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBoxMessenger {

	public delegate void OnMessageCompletedCallback (int clubMoney);

	private InBoxScene mInBoxScene;
	
	private Dictionary<int, Network.MessageGetUserBoxItems.InBoxItemData> mInBoxItemList;
	private Network.MessageGetUserBoxItems.InBoxItemData mItemData;
	private int mTotalCount  = 0;
	private bool mIsAllCompleted = false;

	private OnMessageCompletedCallback mMessageOnCompletedCallback;

	public InBoxMessenger(InBoxScene inBoxScene)
	{
		mInBoxScene = inBoxScene;

		mTotalCount = 0;
		mIsAllCompleted = false;
	}



	//==============================================================
	//					Public Method
	//==============================================================
	public Dictionary<int, Network.MessageGetUserBoxItems.InBoxItemData> getInBoxItemList()
	{
		// Returns null from the time a list request is sent until a successful reply arrives.
		return mInBoxItemList;
	}

	public bool isAllCompleted()
	{
		return mIsAllCompleted;
	}

	public int GetItemNum()
	{
		int num = 0;

		if(mInBoxItemList != null)
		{
			num = mInBoxItemList.Count;
		}

		return num;
	}


	public void sendGetUserRegionBoxItems(int tid, int nStart, int nCount)
	{
		mInBoxItemList = null;
		// The message takes the count before the start offset, so the arguments are passed in that
		// order.
		new Network.MessageGetUserBoxItems(callbackGetUserBoxItems, tid, nCount,  nStart).Send();
	}


	public void sendGetUserBoxItems(int count)
	{
		mInBoxItemList = null;
		new Network.MessageGetUserBoxItems(callbackGetUserBoxItems, 0, count, 0).Send();
	}

	private bool callbackGetUserBoxItems(Network.Message message)
	{
		if (message.Command == Network.Command.GetUserBoxItems)
		{
			Network.MessageGetUserBoxItems m = (Network.MessageGetUserBoxItems)message;
			if (message.IsSuccess)
			{
				mInBoxItemList = m.InBoxItemList;
				int count = mInBoxItemList.Count;
				// mTotalCount sums the entries of every successful reply and is reset only by the
				// constructor.
				mTotalCount += count;

				if (m.MyData != null)
				{
                    // Sets the static total that InBoxListPanel divides into pages of 50.
                    InBoxListPanel.max_count = m.MyData.user_box_cnt;
					GameStateManager.SetInboxNum(m.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(m.MyData.friend_invited_count);
				}

				return true;
			}
		}
		return false;
	}

    //--------------------------------------------------------------------

	public void sendReceiveUserBoxItem(Network.MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mItemData = itemData;
		new Network.MessageReceiveUserBoxItem(callbackReceiveUserBoxItem, itemData.id).Send();
	}

	private bool callbackReceiveUserBoxItem(Network.Message message)
	{
		if (message.Command == Network.Command.ReceiveUserBoxItem)
		{
			Network.MessageReceiveUserBoxItem m = (Network.MessageReceiveUserBoxItem)message;
			if (message.IsSuccess)
			{
				// Any target type other than a plain item is treated as a footballer.
				if( mItemData.target_type != Network.MessageSellItem.ItemType.ITEM )
				{
					OwnedFootballerData ofdata = m.OwnedFootballer;
					if ( ofdata != null && m.TeamData != null )
					{
						// バーコード受け取り時の処理
						BarcodeFootballerData bfData = m.BarcodeFootballer;
						if(bfData != null)
						{
							// The new barcode footballer and owned footballer are added under
							// their ids; Dictionary.Add throws if an id is already present.
							GameStateManager.BarcodeFootballerData.Value.Add (bfData.id, bfData);
						}

						ofdata.SetupMyTeam();
						
						// OwnedFootballer の更新
						GameStateManager.OwnedFootballerData.Value.Add(ofdata.id, ofdata);
						
						// TeamData の更新
						m.TeamData.ParamToWork(false);
						GameStateManager.TeamData.UpdateData(m.TeamData);
					}
				}
				else
				{
                    // SOLMELOR point and club money items are not added to item stock; friend points
                    // are added to stock and also to greeting_point.
                    if (mItemData.target_id != GameConstantDataManager.Get("SOLMELOR_POINT_ITEM_ID").intValue) 
                    {
                        if (mItemData.target_id != GameConstantDataManager.Get("CLUB_MONEY_ITEM_ID").intValue) 
                        {
                            GameStateManager.IncItemStack(mItemData.target_id, mItemData.cnt);
                            if (mItemData.target_id == GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue)
                            {
                                UserData myUserData = GameStateManager.UserData.Value;
                                myUserData.greeting_point += mItemData.cnt;
                            }
                        }
                    }
				}

                if (m.MyData != null)
                {
					GameStateManager.SetInboxNum(m.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(m.MyData.friend_invited_count);
                }
				// The scene is told after the game state and counters are updated.
				mInBoxScene.receivedInBox(mItemData, m.MyData);
				return true;
			}else if (m.IsRaisedLevel)
			{
				// A failed receive may still carry a level-up for a footballer the user already
				// owns.
				DebugTool.Log("level up");
				bool isChange = false;
				
				int resultLevel = 0;
				int org_level = 0;
				OwnedFootballerData ofdata = m.OwnedFootballer;
				if ( ofdata != null && m.TeamData != null )
				{
					resultLevel = ofdata.level;
					// OwnedFootballer の更新
					foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
						// Only the first owned PC footballer with the same footballer id is
						// updated; org_level stays 0 if none matches, and isChange is set only
						// when can_gift turns to 1.
						if ( data.footballer_type == OwnedFootballerType.Pc &&
						    data.footballer_id == ofdata.footballer_id ) {
							
							if (data.can_gift != ofdata.can_gift && ofdata.can_gift == 1) {
								isChange = true;
							}
							
							org_level = data.level;
							data.ParamCopyFrom(ofdata);
							DebugTool.Log("break");
							break;
						}
					}
					
					DebugTool.Log(org_level + " -> " + resultLevel);
					
					ofdata.SetupMyTeam();

					// TeamData の更新
					m.TeamData.ParamToWork(false);
					GameStateManager.TeamData.UpdateData(m.TeamData);
				}

                if (m.MyData != null)
                {
					GameStateManager.SetInboxNum(m.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(m.MyData.friend_invited_count);
                }

				mInBoxScene.receivedFootBallerLevelUp(mItemData, org_level, resultLevel, m.MyData, isChange);

				return true;
			}else if (m.IsRequestPlayerSale)
			{
				// A reply asking for a player sale is passed to the scene along with whether the
				// same player already exists.
				mInBoxScene.requestPlayerSale(mItemData, m.IsSamePlayerExist);

				return true;
			}else
			{
				// Any other failure unblocks the scene's buttons and returns false.
				mInBoxScene.isPushButton = false;
			}
		}
		return false;
	}

	//--------------------------------------------------------------------

	public void sendSellUserBoxItem(Network.MessageGetUserBoxItems.InBoxItemData itemData, OnMessageCompletedCallback callback)
	{
        // Only one callback is held, so a second sell sent before the first reply replaces it.
        mMessageOnCompletedCallback = callback;
        new Network.MessageSellUserBoxItem(callbackSellUserBoxItem, itemData.id).Send();
	}

	private bool callbackSellUserBoxItem(Network.Message message)
	{
        if (message.Command == Network.Command.SellUserBoxItem)
        {
            Network.MessageSellUserBoxItem m = (Network.MessageSellUserBoxItem)message;
            if (message.IsSuccess)
            {
              // The callback runs before the inbox and invite counters are updated.
              mMessageOnCompletedCallback( m.InBoxClubMoney );

			  if (m.MyData != null)
			  {
				  GameStateManager.SetInboxNum(m.MyData.user_box_cnt);
                  GameStateManager.SetInvitedNum(m.MyData.friend_invited_count);
              }
			 return true;
            }
        }
		return false;
	}

}
