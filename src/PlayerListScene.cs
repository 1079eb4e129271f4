/*
 * Fetches the user's gift list from the server, keeps the gifts that are footballers, and shows
 * the matching owned footballers in a scroll list sorted by rarity, position or level. Start sends
 * the request, and its callback caches the gift values and calls SetupPlayerList. SetupPlayerList
 * rebuilds footBallerList through collectItems, groups the players FW, MF, DF, GK, sorts them, and
 * hands ownedList to the SetupList coroutine that fills the UI. Tapping a row opens an info or
 * sale window with a 3D avatar; CallbackCloseWindow restores the list UI, destroys the avatar and,
 * after a sale, rebuilds the list. isPushButton is a shared lock: each tap handler sets it, and it
 * is cleared only when the rebuild, the unchanged sort, or the window close finishes, so
 * overlapping taps are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using static Network.MessageGetGifts;
using static Network.MessageSellItem;
using DataBase;

// 選手一覧シーンの実装
public class PlayerListScene : MonoBehaviour
{
	// 一度のリクエストで取得する件数
	private const int mPresentCountPerRequest = 100;

	// プレイヤー一覧
	public UIScrollList playerList;
	// 選手情報ウィンドウのPrefab
	public PlayerInformationWindow infoViewPrefab;
    // 選手情報ウィンドウ
	private PlayerInformationWindow infoView;
	// 売却WindowのPrefab
    public PlayerSaleWindow saleViewPrefab;
	// 売却Windowのスクリプト
	private PlayerSaleWindow saleView;
	// 選手のアバタークラス
	private PlayerAvatar.AvatarController avaterObjct;
	// プレイヤー一覧を表示しているUIのObject
	public GameObject uiObject;
	// ボタンを押したかのフラグ
	private bool isPushButton;
    /// <summary>
    /// List scroll position recorded when the sale window opens; CallbackCloseWindow scales it to
    /// restore the view after the sold player's row disappears.
    /// </summary>
    private float saleScrollPos;

	// 一覧表示用Messenger
	private PresentMessenger mPresentMessenger = null;

	// アイテム一覧
	Dictionary<int, ItemGift>.ValueCollection mItemGift = null;

	// 選手データブロック---< 一覧表示用
	private List<OwnedFootballerData> ownedList = new List<OwnedFootballerData>();
	/// <summary>
	/// Filled by collectItems from the cached gifts and emptied again by SetupPlayerList after it
	/// is split by position, so between rebuilds the displayed order lives only in ownedList.
	/// </summary>
	private List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();

	// リストのタイプ
	public enum LIST_TYPE
	{
		/// <summary>
		/// NONE gets no sorting in SetupPlayerList: players appear grouped FW, MF, DF, GK in gift
		/// order.
		/// </summary>
		NONE = 0,
		RARITY = 1,
		POSITION,
		LEVEL
	}

	// リストのタイプ定義
	private LIST_TYPE listType = PlayerListScene.LIST_TYPE.RARITY;
	// 選手データブロック>---

	/// <summary>初期化処理(規定).</summary>
	private void Awake()
	{
		// Awake runs before Start, so mPresentMessenger already exists when Start sends the gift
		// request.
		GameStateManager.SetUseFullScreen(false);
		
		// 一覧表示用Messengerを生成
		mPresentMessenger = new PresentMessenger(null);

		// カメラの初期化
		CameraUtility.setupCamera();
	}

	/// <summary>オブジェクト削除.</summary>
	private void OnDestroy()
	{
		// The avatar is otherwise destroyed only in CallbackCloseWindow, so this covers leaving
		// the scene while an info or sale window is still open.
		if( avaterObjct != null ) {
			Destroy( avaterObjct.gameObject );
			avaterObjct = null;
		}
	}

	// Use this for initialization
	private void Start ()
	{
		// 情報ウィンドウのテキストを取得
		PlayerInformationText.SetTextData();

		// プレゼント一覧取得
		mPresentMessenger.sendGetGifts(
			mPresentCountPerRequest
			,	delegate(Dictionary<int, ItemGift> itemGifts)
				{
					// A null response leaves mItemGift null and no list is built; the third
					// argument passed to sendGetGifts is null.
					if(itemGifts!=null){
						// キャッシュとして取得
						mItemGift = itemGifts.Values;

						// 一覧表示リクエスト
						collectItems(mItemGift);

						// 表示のセットアップ
						SetupPlayerList(listType);
					}
				}
			,	null
			);

	}

    /// <summary>
    /// Polled every frame so the back key is handled whenever this scene is active.
    /// </summary>
    void Update()
    {
		// 戻るキー処理
		Android_Core.Android_CheckBackToTopScene();
    }

	/// <summary>選手データリストの生成.</summary>
	private void collectItems(Dictionary<int, ItemGift>.ValueCollection itemGifts)
	{
		// If a sort button is tapped before the gift response arrives, this returns without
		// clearing; footBallerList is then still empty, because SetupPlayerList clears it after
		// each use, so an empty list is shown.
		if(itemGifts==null){
			// nullは無視する
			return;
		}

		// リストのクリア
		footBallerList.Clear();

		// ギフトデータから選手データリストを作成させる
		foreach(ItemGift itemGift in itemGifts)
		{
			// アイテムは処理しない
			if(itemGift.type.Equals(Network.MessageSellItem.ItemType.ITEM.GetLabel()))
			{
				// Gifts labelled as items are skipped; any other label that is not PC_FOOTBALLER
				// is looked up as a barcode footballer below.
				continue;
			}

			OwnedFootballerData ownedFootballerData = null;

			// 選手種別
			if (itemGift.type.Equals(Network.MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel())) {
				ownedFootballerData = SearchOwnedFootballerData(OwnedFootballerType.Pc, itemGift.id);
			} else {
				ownedFootballerData = SearchOwnedFootballerData(OwnedFootballerType.Barcode, itemGift.id);
			}

			// リストに追加
			if (ownedFootballerData != null) {

				// ギフトの売却状態を保持させる
				ownedFootballerData.commonData.Present_sale_state = itemGift.state;

				// Gifts with no matching owned footballer are dropped. The record found in the
				// GameStateManager cache is added directly and carries the gift's sale state set
				// just above.
				footBallerList.Add(ownedFootballerData);
			}
		}
	}

	/// <summary>選手データを返す.</summary>
	private OwnedFootballerData SearchOwnedFootballerData( OwnedFootballerType _type, long playerId ) {
		// Linear scan of every owned footballer; returns the first record whose type and id both
		// match, or null when the cache is unset or nothing matches.
		if( GameStateManager.OwnedFootballerData.Value != null ) {
			foreach( OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values ) {
				if( _type == data.footballer_type ) {
					// データが合致
					if (data.footballer_id == playerId) {
						return data;
					}
				} else if( _type == data.footballer_type ) {
					// データが合致
					if (data.footballer_id == playerId) {
						return data;
					}
				}
			}
		}
		return null;
	}

	/// <summary>バブルソート.</summary>
	private void BubSort(List<OwnedFootballerData> _list) {
		// Sorts in place by rarity_id, descending. Elements are swapped only on a strict
		// less-than, so equal rarities keep their order: [2,5a,5b] becomes [5a,2,5b] and then
		// [5a,5b,2]. Lists of zero or one element are left unchanged.
		int count = _list.Count;
		for( int i = 0; i < count - 1; i++ ) {
			for( int j = count - 1; j > i; j-- ) {
				if( _list[j - 1].commonData.rarity_id < _list[j].commonData.rarity_id ) {
					OwnedFootballerData playerData = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = playerData;
				}
			}
		}
	}

	/// <summary>バブルソート.</summary>
	private void BubSortLevel(List<OwnedFootballerData> _list) {
		// Sorts in place by level, descending, using the same stable pass as BubSort.
		int count = _list.Count;
		for( int i = 0; i < count - 1; i++ ) {
			for( int j = count - 1; j > i; j-- ) {
				if( _list[j - 1].level < _list[j].level ) {
					OwnedFootballerData playerData = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = playerData;
				}
			}
		}
	}

	/// <summary>リスト作成.</summary>
	private void SetupPlayerList( PlayerListScene.LIST_TYPE _type, float _scrollPos = 0f ) {
		// collectItems runs on every rebuild, so sale states are copied from the cached gifts
		// again before the list is redrawn.
		ownedList.Clear();

		// プレゼントデータ更新
		collectItems(mItemGift);

		// This is an alias and not a copy, so the Clear below empties footBallerList itself.
		List<OwnedFootballerData> playerList = footBallerList;

		if( playerList != null ) {
			// 取得した選手の人数を格納
			int count = playerList.Count;

			List<OwnedFootballerData> fwList = new List<OwnedFootballerData>();
			List<OwnedFootballerData> mfList = new List<OwnedFootballerData>();
			List<OwnedFootballerData> dfList = new List<OwnedFootballerData>();
			List<OwnedFootballerData> gkList = new List<OwnedFootballerData>();
			OwnedFootballerData data = null;

			// A player whose position is none of the four types is left out of every group and is
			// not shown.
			for( int i = 0; i < count; i++ ) {
				data = playerList[i];
				// FWかどうか
				if( data.commonData.position_id == FootballerPositionType.FW ) {
					fwList.Add( data );
				// MFかどうか
				} else if( data.commonData.position_id == FootballerPositionType.MF ) {
					mfList.Add( data );
				// DFかどうか
				} else if( data.commonData.position_id == FootballerPositionType.DF ) {
					dfList.Add( data );
				// GKかどうか
				} else if( data.commonData.position_id == FootballerPositionType.GK ) {
					gkList.Add( data );
				}
			}
			
			playerList.Clear();

			// For POSITION and LEVEL, each group is sorted by rarity. RARITY skips this step
			// because the whole list is re-sorted by rarity after the groups are joined.
			if( _type == PlayerListScene.LIST_TYPE.POSITION || _type == PlayerListScene.LIST_TYPE.LEVEL) {
				BubSort( fwList );
				BubSort( mfList );
				BubSort( dfList );
				BubSort( gkList );
			}

			// 並び替えたデータをリストに格納する
			if( fwList.Count > 0 ) {
				for( int i = 0; i < fwList.Count; i++ ) {
					ownedList.Add( fwList[i] );
				}
			}
			if( mfList.Count > 0 ) {
				for( int i = 0; i < mfList.Count; i++ ) {
					ownedList.Add( mfList[i] );
				}
			}
			if( dfList.Count > 0 ) {
				for( int i = 0; i < dfList.Count; i++ ) {
					ownedList.Add( dfList[i] );
				}
			}
			if( gkList.Count > 0 ) {
				for( int i = 0; i < gkList.Count; i++ ) {
					ownedList.Add( gkList[i] );
				}
			}

			// Both sorts are stable, so ties keep the grouped order. Under LEVEL, two level-10
			// players keep position-then-rarity order, for example an FW before a GK, and a rarer
			// FW before a less rare FW.
			if( _type == PlayerListScene.LIST_TYPE.RARITY ) {
				BubSort( ownedList );
			} else if( _type == PlayerListScene.LIST_TYPE.LEVEL ) {
				BubSortLevel( ownedList );
			}

			// isPushButton is cleared at the end of this coroutine, not here.
			StartCoroutine( SetupList( _scrollPos ) );
		} else {
			isPushButton = false;
		}
	}

	/// <summary>リスト作成.</summary>
	private IEnumerator SetupList( float _scrollPos ) {
		DebugTool.Log( "PlayerListScene.SetupList() S _scrollPos:" + _scrollPos );

		// The generator component sits on the same object as the UIScrollList field playerList.
		PlayerListGenerator listGen = playerList.GetComponent<PlayerListGenerator>();

		if( listGen != null ) {
			// When ClearALL returns true, the coroutine yields once, so SetList runs on the next
			// frame.
			if( true == listGen.ClearALL() ) {
				yield return false;
			}
		}

		if( listGen != null ) {
			// A snapshot array of the sorted list is passed; taps on its rows arrive in
			// CallbackPlayerListShortCut.
			listGen.SetList( ownedList.ToArray(), CallbackPlayerListShortCut );
		}

		// The position is clamped to 0..1 because the value scaled in CallbackCloseWindow can
		// exceed 1.
		if( 0 > _scrollPos ) {
			_scrollPos = 0;
		}

		if( 1 < _scrollPos ) {
			_scrollPos = 1;
		}

		playerList.ScrollListTo( _scrollPos );

		// Releases the tap lock taken by the sort button or the window close that triggered this
		// rebuild.
		isPushButton = false;

		yield return true;
	}

	/// <summary>並び替えのタイプを変更.</summary>
	private void ChangeSortType( PlayerListScene.LIST_TYPE _type ) {
		DebugTool.Log("ChangeSortType: " + _type );
		// Re-tapping the current sort skips the rebuild and only releases the lock.
		if( listType != _type ) {
			listType = _type;
			SetupPlayerList( listType );
		} else {
			isPushButton = false;
		}
	}

	/// <summary>並び替えボタン、レアリティ順のボタンをタップ.</summary>
	public void OnClickSortRarityButton() {
		DebugTool.Log("OnClickSortRarityButton");
		// All three sort buttons share the lock, so a tap during a running rebuild is ignored.
		if( isPushButton ) {
			return;
		}	
		isPushButton = true;
		ChangeSortType( PlayerListScene.LIST_TYPE.RARITY );
	}

	/// <summary>並び替えボタン、ポジション順のボタンをタップ.</summary>
	public void OnClickSortPositionButton() {
		DebugTool.Log("OnClickSortPositionButton");
		if( isPushButton ) {
			return;
		}
		isPushButton = true;
		ChangeSortType( PlayerListScene.LIST_TYPE.POSITION );
	}

	/// <summary>並び替えボタン、レベル順のボタンをタップ.</summary>
	public void OnClickSortLevelButton() {
		DebugTool.Log("OnClickSortLevelButton");
		if( isPushButton ) {
			return;
		}
		isPushButton = true;
		ChangeSortType( PlayerListScene.LIST_TYPE.LEVEL );
	}

	/// <summary>ショートカットコールバック.</summary>
	private void CallbackPlayerListShortCut( int _index, OwnedFootballerData _data, int _result ) {
        // _result 1 opens the info window and 2 opens the sale window, and each opens only when
        // neither window exists yet; the lock is released in CallbackCloseWindow.
        DebugTool.Log("CallbackPlayerListShortCut");
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        if (_result == 1)
        {
            if (saleView == null && infoView == null)
            {
				DebugTool.Log("infoView");
                infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;

				// The avatar is kept in avaterObjct so that CallbackCloseWindow or OnDestroy can
				// destroy it.
				avaterObjct = CreatePlayerData( _data );

				Player player = avaterObjct.gameObject.GetComponent<Player>();
				if( player != null ) {
					player.footballer_type = _data.footballer_type;
					player.id = _data.footballer_id;
				}
                infoView.UpdateTheInformation(avaterObjct.gameObject, false, CallbackCloseWindow);
                // The list UI is hidden while the window is shown; CallbackCloseWindow re-enables
                // it.
                GameStateManager.DeactivateChildren(uiObject, false);
                uiObject.SetActiveRecursively(false);
            }
        }
        else if (_result == 2)
        {
            if (saleView == null && infoView == null)
            {
				DebugTool.Log("saleView");
                saleView = Instantiate(saleViewPrefab) as PlayerSaleWindow;
                // The sale price comes from pcData or barcodeData, depending on the footballer
                // type.
                int sellPrice = 0;
                if( _data.footballer_type == OwnedFootballerType.Pc ) {
                    sellPrice = _data.pcData.sell_price;
                } else {
                    sellPrice = _data.barcodeData.sell_price;
                }
				
				avaterObjct = CreatePlayerData( _data );

				Player player = avaterObjct.gameObject.GetComponent<Player>();
				if( player != null ) {
					player.footballer_type = _data.footballer_type;
					player.id = _data.footballer_id;
				}

                saleView.UpdateTheInformation(_data, avaterObjct.gameObject, sellPrice, CallbackCloseWindow);

				GameStateManager.DeactivateChildren( uiObject, false );
                uiObject.SetActiveRecursively(false);
                // Saved so the list can return to roughly the same place after a sale.
                saleScrollPos = playerList.ScrollPosition;
            }
        }
	}

	/// <summary>ウィンドウを閉じる.</summary>
	private void CallbackCloseWindow(int _result) {
		// A non-zero result rebuilds the list at a scaled scroll position; 0 keeps the rows and
		// recreates each row's info button.
		if (_result != 0)
		{
			// 選手売却後、リストを初期化
			int count = playerList.Count;
			float scrollPos = 0f;
			if (count > 1)
			{
				// count is the row count before the rebuild. With 5 rows and saleScrollPos 0.5
				// this gives 0.5*5/4 = 0.625; with 0.9 it gives 1.125, which SetupList clamps to
				// 1. One row or none gives 0.
				scrollPos = saleScrollPos * ((float)count/(float)(count-1));
			}
            
            SetupPlayerList(listType, scrollPos);
		}
		else
		{
            // Walks every current row panel and calls CreateInfoButton on it.
            int playerNum = playerList.Count;
            for (int i = 0; i < playerNum; i++)
            {
                var pItem = playerList.GetItem(i).gameObject.GetComponent<PlayerListPanel>();
                pItem.CreateInfoButton();
            }
		}
        GameStateManager.DeactivateChildren(uiObject, true);
        uiObject.SetActiveRecursively(true);
        // Assumes an avatar was created when the window opened.
        Destroy(avaterObjct.gameObject);
        avaterObjct = null;
		isPushButton = false;
	}

	/// <summary>選手アバター作成.</summary>
	private PlayerAvatar.AvatarController CreatePlayerData( OwnedFootballerData _data ) {
		
		PlayerAvatar.AvatarController  avatarData = null;

		if (_data != null) {
			// Returns null when _data or the user data is missing.
			UserData data = GameStateManager.UserData.Value;
			if (data != null) {
				// 選手データ決定

				UniformAvatarInfomation playerUniform = null;
					
				Texture[] bodyTextures = null;

				// Goalkeepers get the keeper uniform and keeper body textures; every other
				// position gets the field ones.
				if( _data.commonData.position_id != FootballerPositionType.GK ) {
					playerUniform = data.field_uniform;
					bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					playerUniform = data.keeper_uniform;
					bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				// CreatePlayerAvatar can return null, in which case the setup below is skipped.
				avatarData = CreatePlayerAvatar( 1, _data, playerUniform, bodyTextures );
					
				if( avatarData != null ) {
				avatarData.name = _data.commonData.name;
				// Sets a fixed scale, rotation and position for display and starts the C_Select
				// animation.
				avatarData.gameObject.transform.localScale = new Vector3( 75, 75, 75  );
				avatarData.gameObject.transform.localRotation = Quaternion.Euler( new Vector3(0, 200, 0 ) );
				avatarData.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
				avatarData.gameObject.transform.localPosition = new Vector3(0, -45, 600);
				}
			}
		}

		return avatarData;
	}	

	/// <summary>レイヤー修正.</summary>
	private void ChangeTargetLayer( Transform target, string layerName ) {
		// Recursive: each descendant's layer is set by its parent's loop and again at the start of
		// its own call.
		target.gameObject.layer = LayerMask.NameToLayer( layerName );
		
		foreach (Transform child in target ){
			child.gameObject.layer = LayerMask.NameToLayer( layerName );
			
			ChangeTargetLayer( child, layerName );
		}
	}
	
	/// <summary>選手アバター作成.</summary>
	/// <param name="_no">選手の番号</param>
	/// <param name="pData">選手データ</param>
	/// <param name="playerUniform">ユニフォーム</param>
	/// <param name="_bodyTextures">表示テクスチャー</param>
	private PlayerAvatar.AvatarController CreatePlayerAvatar( int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures ) {
		PlayerAvatarInfomation playerAvatarInfomation  = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
		
		PlayerAvatar.AvatarController playerAvatar = null;
		
		// 該当選手の情報を登録
		if (pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData playerData = pData.pcData;
			playerAvatarInfomation.person = playerData.person;
			playerAvatarInfomation.footballer_id = playerData.id;
		} else {
			BarcodeFootballerData playerData = pData.barcodeData;
			playerAvatarInfomation.person = playerData.appearance;
			playerAvatarInfomation.footballer_id = playerData.id;
		}

		playerAvatarInfomation.uniform = playerUniform;
		
		if(_no < 12){
			playerAvatarInfomation.number = _no;
		}
			
		avatarInfomation.SetInfomation(playerAvatarInfomation, _bodyTextures);
		playerAvatar = PlayerAvatar.AvatarController.Create(avatarInfomation);

		if( playerAvatar == null ) {
			return null;
		}

		// Goalkeepers get the "Goal Keeper" tag and layer on the whole hierarchy and a GoalKeeper
		// component; other positions get the field equivalents below.
		if( pData.commonData.position_id == FootballerPositionType.GK ) {
			playerAvatar.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer( playerAvatar.gameObject.transform, "Goal Keeper" );

			GoalKeeper go = playerAvatar.gameObject.AddComponent<GoalKeeper>();

			// StartCoroutine runs the coroutine up to its first yield at once, and the parameter
			// coroutines yield only at their end, so all stats are filled before this call
			// returns.
			StartCoroutine( GetGoalKeeperPrameter( go, pData ) );

			go.positionID = _no;
			go.NumberInTheClub = pData.id;
		} else {
			playerAvatar.gameObject.tag = "Field Player";
			ChangeTargetLayer( playerAvatar.gameObject.transform, "Field Player" );

			FieldPlayer fieldPlayer = playerAvatar.gameObject.AddComponent<FieldPlayer>();

			StartCoroutine( GetFieldPlayerPrameter( fieldPlayer, pData ) );
			
			fieldPlayer.NumberInTheClub = pData.id;
			// formation_id is read only when TeamData is already loaded.
			if (GameStateManager.TeamData.Value != null) {
				// formation_id is stored one lower, as formationID.
				fieldPlayer.formationID = GameStateManager.TeamData.Value.formation_id - 1;
			}
			fieldPlayer.isNoGame = true;		
			//メニュー　プレイヤー一覧の、フィールドプレイヤーのポジションIDを合わせるように変更
			fieldPlayer.positionID = 12;
			if (GameStateManager.TeamData.Value != null) {
				
				long[] team = GameStateManager.TeamData.Value.fieldPlayers;
				if (team != null) {
					for (int j = 0; j < team.Length; j++) {
						if (pData.id == team[j]) {
							fieldPlayer.positionID = j;
							break;
						}
					}
				}
			}
		}
		return playerAvatar;
	}
	
	/// <summary>フィールドプレイヤーパラメータ貼り付け.</summary>
	private IEnumerator GetFieldPlayerPrameter( FieldPlayer player, OwnedFootballerData playerData ) {
	// Copies name, stats, level and experience from the owned record onto the component.
	player.Name = playerData.commonData.name;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;
		player.AllocatablePt = playerData.bonus_point;
		player.MaxLevel = playerData.levelMax;
		player.CurrentLevel = playerData.level;
		player.NeededEXP = playerData.levelData.experience;
		player.CurrentEXP = playerData.level_experience;
		
		int skillID = 0;
		
		// スキルコピペ要請により行うこと
		skillID = playerData.skill_id1;
		// The three skill slots map to rows 0..2 of ownedSkill; ids of zero or less leave their
		// row untouched.
		if (skillID > 0) {
			CopySkillData(0, player, skillID);
		}
		skillID = playerData.skill_id2;
		if (skillID > 0) {
			CopySkillData(1, player, skillID);
		}
		skillID = playerData.skill_id3;
		if (skillID > 0) {
			CopySkillData(2, player, skillID);
		}
		// rarityCount is set from the looked-up RarityData's id.
		RarityData rarity = RarityDataManager.Get( playerData.commonData.rarity_id );
		player.rarityCount = rarity.id;
		player.nationalityID = playerData.commonData.nationality_id;
		yield return true;
	}
	/// <summary>ゴールキーパーパラメータ作成&貼り付け.</summary>
	private IEnumerator GetGoalKeeperPrameter( GoalKeeper goalKeeper, OwnedFootballerData keeperData ) {
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.NumberInTheClub = keeperData.id;
		// Position category is fixed at 4 here rather than read from position_id.
		goalKeeper.positionCategory = 4;
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		goalKeeper.MaxLevel = keeperData.levelMax;
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		
		int skillID = 0;
		
		// スキルコピペ要請により行うこと
		skillID = keeperData.skill_id1;
		// The keeper skill slots follow the same mapping as the field player's: rows 0..2, ids of
		// zero or less skipped.
		if (skillID > 0) {
			CopySkillData(0, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id2;
		if (skillID > 0) {
			CopySkillData(1, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id3;
		if (skillID > 0) {
			CopySkillData(2, goalKeeper, skillID);
		}
		RarityData rarity = RarityDataManager.Get( keeperData.commonData.rarity_id );
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		yield return true;
	}

	/// <summary>スキル付与、Playerクラスに貼り付ける.</summary>
	private void CopySkillData(int i, Player player, int skillID) {
		// Row i of ownedSkill receives skill_id, level and logic_skill_id, in that column order.
		SkillData skillData = SkillDataManager.Get(skillID);
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
		
	}
}
