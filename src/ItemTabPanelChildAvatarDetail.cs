/*
 * Drives the detail window for a uniform item: it shows the item's name and text, picks the button
 * set with or without a sell button, and builds a 3D avatar preview wearing the item. The preview
 * and two uniform snapshots live in static fields, so the sale confirm and result windows can
 * reuse the same avatar through getAvatarPreview and animateAvatar; cleanupAvatar resets them. The
 * avatar build is deferred: setup clears crateAvatarFlg, and Update calls createAvatar on the
 * first frame an AvatarController exists under mAvatarPreview. OK saves the changed uniform to the
 * server and updates local data only on success.
 */
using UnityEngine;

/**
 * アバター操作選択ウィンドウ
 */
public class ItemTabPanelChildAvatarDetail : ItemTabPanelChild
{
	/**
	 * 着パス表示用アバターのアニメーション.
	 */
	const PlayerAvatar.AnimationId AVATAR_ANIM_ID = PlayerAvatar.AnimationId.C_Select;

	/** 着パス用表示オブジェクト */
	public GameObject mAvatarPreview;
	/** アイテム名ラベル.*/
	public Label mItemName;
	/** アイテム説明ラベル.*/
	public Label mItemDesc;
	/** ボタンを含んだゲームオブジェクト */
	public GameObject mButtonOkCancel;
	/** ボタンを含んだゲームオブジェクト */
	public GameObject mButtonOkCancelSale;

	/** プレビュー用アバター */
	private static GameObject sAvatarPreview = null;
	/// <summary>
	/// The uniform the preview started from. ApplyAvatar copies sAvatarNewUniform back into this
	/// same object.
	/// </summary>
	private static UniformAvatarInfomation sAvatarOrgUniform;
	/// <summary>
	/// A copy of the original with the item applied; this is the uniform shown on the preview.
	/// </summary>
	private static UniformAvatarInfomation sAvatarNewUniform;
	/** TUTORIAL2 scene object */
	private Tutorial2Scene objectT2scene;
	/** アバター作成済みフラグ */
	private bool crateAvatarFlg = true;
	/**
	 * Class for callbacks.
	 */
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		/**
		 * 売却時に呼ばれます.
		 */
		void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}
	
	/**
	 * 初期化.
	 * @param panelManager   UIPanelManager.
	 */
	public override void initialize(UIPanelManager panelManager, ItemTabPanelChild.OnClickListenerBase onClickListener)
	{
		base.initialize(panelManager, onClickListener);
		
		// Clearing the static preview here lets the next createAvatar build a new avatar instead
		// of only replaying the animation.
		sAvatarPreview = null;
	}

	/**
	 * 有効化.
	 * @param parent   親.
	 * @param itemData アイテム情報.
	 * @param skip     入力スキップ.
	 */
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if (mPanelManager == null)
		{
			return;
		}
		
		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());
		
		setup(itemData);
		
		GuidanceManager.StartGuidanceStateEasy(GuidanceState.UNIFORM_CONFIRM);
	}
	
	void Update()
	{
		// Runs every frame. The flag limits the build to once per setup, and the build waits until
		// an AvatarController exists below the preview object.
		PlayerAvatar.AvatarController controller = mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if(controller!=null && crateAvatarFlg == false)
		{
			createAvatar(mCurrentItemData, mAvatarPreview, null);
			crateAvatarFlg = true;
		}
	}
	/**
	 * セットアップ.
	 * @param itemData アイテム情報.
	 */
	private void setup(ItemData itemData)
	{
		crateAvatarFlg = false;
		// Re-parents the shared preview under this panel, because the sale windows move it under
		// theirs.
		mAvatarPreview.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(mAvatarPreview);
		mAvatarPreview.SetActiveRecursively(true);
		
		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;

		GameObject buttonObj;
		// The sell button appears only when the item is sellable and IsCanSaleAvater agrees;
		// otherwise the plain OK/Cancel set is shown and the sell set is hidden.
		if( itemData.can_sell > 0 && IsCanSaleAvater(itemData)  )
		{
			// can sell
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			buttonObj = mButtonOkCancelSale;
		}
		else
		{
			// cannot sell
			GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
			mButtonOkCancelSale.SetActiveRecursively(false);
			buttonObj = mButtonOkCancel;
		}

		// A positive specified item id means the panel was opened for one item, so the chosen
		// buttons are relabeled through changeButtonLabel.
		if (mParent.getSpecifiedItemId() > 0) {
			changeButtonLabel(buttonObj);
		}

	}

	/**
	 * アバター売却可能チェック.
	 * @param _item 選択中のアイテム情報
	 * @return bool
	 */
	private bool IsCanSaleAvater(ItemData _item)
	{
		// 不正リクエスト
		if (_item == null) {
			return false;
		}

		// アイテムの所持数が2つ以上なら売却可能
		if (GameStateManager.HaveItemStack(_item.id) > 1) {
			// With two or more copies, one can be sold even if another is worn. For example, a
			// stack of 2 returns true before the in-use check is reached.
			return true;
		}

		// 使用している場合は売却不可
		UserData userData = GameStateManager.UserData.Value;
		if( userData.CheckUniformUseItem(_item.id) ) {
			return false;
		}

		// A single copy that no uniform uses can be sold.
		return true;
	}

	/**
	 * OKボタンを押した際の処理.
	 */
	public void onCLickOk()
	{
		//変更後
		UserData userData = (UserData)GameStateManager.UserData.Value.Clone();
		
		// ユニフォームアイテムを設定
		userData.SetUniformItem(mCurrentItemData.id);
		
		//保存する.
		mParent.SendSaveUserEmblemUniform(0, userData.field_uniform_items, userData.keeper_uniform_items,
		delegate( bool isSuccess ) {
			// The request was built from a clone, so the live user data changes only after the
			// server confirms, and a failure leaves it untouched.
			if( ! isSuccess ) {
				return;
			}

			// Only the uniform item sets are copied back from the clone; after that, the shown
			// uniform is refreshed.
			GameStateManager.UserData.Value.SetUniformItemSets(userData.GetUniformItemSets());
			GameStateManager.Instance.UpdateUserUniform();

			// When opened for a specific item, the window returns to the previous scene. Otherwise
			// it goes back to the item list and may start the tutorial clear effect.
			if (mParent.getSpecifiedItemId() > 0) {
				GameStateManager.GotoPrevScene();
			} else {
				mParent.backFromChild(0);
				StartT2MissionClear();
			}

			return;
		});
	}
	
	/**
	 * キャンセルボタンを押した際の処理.
	 */
	public void onCLickCancel()
	{
		if (mParent.getSpecifiedItemId() > 0) {
			GameStateManager.GotoPrevScene();
		} else {
			mParent.backFromChild(0);
		}
	}

	/**
	 * 売却ボタンを押した際の処理.
	 */
	public void onCLickSale()
	{
		if (mOnClickListener != null) {
			((OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

	/**
	 * プレビュー用のオブジェクトを取得. ポップアップ間でのプレビューのやり取りを行うために使用.
	 * @return アバターのプレビュー用オブジェクト.
	 */
	public static GameObject getAvatarPreview()
	{
		return sAvatarPreview;
	}

	/**
	 * アバター情報をクリアします。
	 */
	public static void cleanupAvatar()
	{
		sAvatarPreview = null;
		sAvatarNewUniform = null;
		sAvatarOrgUniform = null;
	}

	/**
	 * プレビュー用のアバターを作成.
	 * @param itemData アイテムデータ.
	 * @param avatarPreview アバターのプレビュー.
	 */
	public static void createAvatar(ItemData itemData, GameObject avatarPreview, CommonFootballerData playerData)
	{
		PlayerAvatar.AvatarController controller = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		
		bool isKeeper;
		PersonAvatarInfomation person;
		UniformAvatarInfomation uniform;
		
		// Once a preview exists, later calls only replay the pose. The passed item is therefore
		// not applied until cleanupAvatar or initialize clears sAvatarPreview.
		if (sAvatarPreview != null) {
			// 作成済みの場合は何もせず、選手交代ポーズを設定.
			controller.PlayAnimation(AVATAR_ANIM_ID);
			
			return;
		}
		
		isKeeper = false;
		
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null) {
			// 既存のデータが有る場合はそれを登録。プレイヤーのデータを作成
			if (playerData != null) {
				// With player data, the avatar shows that player: a keeper if the position is GK,
				// with the person taken from PcFootballerData or, for any other type, from a cast
				// to BarcodeFootballerData.
				isKeeper = (playerData.position_id == FootballerPositionType.GK);
				if (playerData.GetType() == typeof(PcFootballerData))
				{
					person = ((PcFootballerData)playerData).person;
				}
				else
				{
					person = ((BarcodeFootballerData)playerData).appearance;
				}
			} else {
				// Without a player, the item's avatar type picks either the team's goalkeeper or
				// its first field player as the model.
				isKeeper = (itemData.avatar_player_type == PlayerAvatarType.GoalKeeper);
				
				TeamData teamData = GameStateManager.TeamData.Value;
				long footballerId = (isKeeper) ? teamData.goalKeeper : teamData.fieldPlayers[0];
				OwnedFootballerData footballerData = GameStateManager.OwnedFootballerData.Value[footballerId];
				person = footballerData.commonData.person;
			}
			// ユーザーの情報がある場合にはasm要素のみをユーザー情報ベースで作成.
			uniform = (isKeeper) ? userData.keeper_uniform : userData.field_uniform;
		} else {
			// ユーザーの情報がない場合には、IDが1のダミーデータで取得
			person = PcFootballerDataManager.Get(1).person;
			// With no user data, the person and the uniform come from the entries with id 1 in
			// PcFootballerDataManager and UniformSetDataManager.
			uniform = new UniformAvatarInfomation();
			// TOPページへ戻った場合はユーザーの情報がないか、ダウンロード中でデータが取得できない可能性あり
			// ユーザデータが無いときはデフォルトのユニフォームセットを取得するように修正
			UniformSetData uniformSetData = UniformSetDataManager.Get(1);
			uniform = (isKeeper) ? uniformSetData.keeper_uniform : uniformSetData.field_uniform;
		}
		
		// The source uniform is kept by reference and the preview works on a copy. Applying the
		// item therefore leaves the user's uniform alone until ApplyAvatar copies the result back.
		sAvatarOrgUniform = uniform;
		
		// アイテムを適用した部分のみを更新した
		// 現行ユニフォームをプレビュー用アバター情報にコピー
		uniform = copyUniform(new UniformAvatarInfomation(), sAvatarOrgUniform);
		
		// When a player is given, that player's uniform is shown unchanged and the item is not
		// applied.
		if (playerData == null) {
			// パーツの適用.
			applyPartToUniform(itemData, uniform, isKeeper);
		}
		
		sAvatarNewUniform = uniform;
		
		// Person and uniform must both be set before Correct and Generate build the model.
		controller.Infomation.SetInfomation(person);	//選手のパーソナル設定.
		controller.Infomation.SetInfomation(uniform);	//ユニフォーム
		
		// 補正処理をかける
		controller.Infomation.Correct();
		
		controller.Generate();
		
		controller.PlayAnimation(AVATAR_ANIM_ID);
		// Looping keeps the pose playing instead of stopping after one pass.
		controller.GetAnimation().wrapMode = WrapMode.Loop;
		
		// This is set only after the build, and it is what makes later calls take the early
		// return.
		sAvatarPreview = avatarPreview;
	}

	/**
	 * アバターをアニメーションさせます。
	 * @param	avatarPreview	アバター.
	 */
	public static void animateAvatar(GameObject avatarPreview)
	{
		PlayerAvatar.AvatarController controller = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		controller.PlayAnimation(AVATAR_ANIM_ID);
	}

	/**
	 * アバターのデータを反映.
	 */
	public static void ApplyAvatar()
	{
		// アバター適用
		copyUniform(sAvatarOrgUniform, sAvatarNewUniform);
	}

	/**
	 * Uniformの内容を転送する.
	 * @param dst転送先.
	 * @param src 転送元.
	 * @return 転送先情報を返却
	 */
	private static UniformAvatarInfomation copyUniform(UniformAvatarInfomation dst, UniformAvatarInfomation src)
	{
		// Copies the values into dst and returns dst, so callers can use the result inline.
		dst.CopyFrom(src);
		
		return dst;
	}
	
	/**
	 * @brief アイテムの適用を行ってAsm要素を書き換える.
	 * @param itemData アイテム情報.
	 * @param uniform 更新元.
	 * @param isKeeper 
	 */
	private static void applyPartToUniform(ItemData itemData, UniformAvatarInfomation uniform, bool isKeeper)
	{
		// uniform is passed by ref, but only within this method: if SetupUniform replaces the
		// reference, the caller's variable still points to the object it passed in.
		itemData.SetupUniform(ref uniform);
	}

	private bool StartT2MissionClear()
	{
		bool result = false;

		UserData userData = GameStateManager.UserData.Value;
		// The clear effect runs only when the second tutorial is at progress 1 and cleared. The
		// prefab is instantiated, then found by type, and the clear status is reset once the
		// effect starts.
		if( userData != null &&
			userData.tutorial2.progress == 1 && 
			userData.tutorial2.IsClear())
		{
			GameObject prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH) as GameObject;
			Instantiate(prefab);
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

			if(objectT2scene != null)
			{
				objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status, CallbackTutorial2);
				userData.tutorial2.InitializeClearStatus();
				result = true;
			}
		}

		return result;
	}
	private void CallbackTutorial2(int _result)
	{
		if(objectT2scene != null)
		{
			// Destroying the effect and unloading unused assets frees the effect's resources so
			// they do not conflict with the avatar model.
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;

			// T2演出生成とモデルリソースの競合対策
			Resources.UnloadUnusedAssets();
		}
	}
}
