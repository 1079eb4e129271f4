/*
 * Shows an emblem item's icon, name and description, and lets the user set it as their emblem. The
 * name and description come from the EmblemData matched to the item rather than from the item
 * itself. OK writes the new id into the live user data before saving and restores the old id if
 * the save fails. After a success it returns to the list and may play the second tutorial's clear
 * effect; the jump to the previous scene happens either right away or from the effect's callback.
 */
using UnityEngine;

/**
 * 着パスウィンドウ、持ち物ウィンドウ詳細用クラス
 */
public class ItemTabPanelChildEmblemDetail : ItemTabPanelChild
{
	/** 着パスのアイコン表示用レンダラ */
	public Renderer mPreviewRenderer;
	/** アイテム名ラベル.*/
	public Label mItemName;
	/** アイテム説明ラベル.*/
	public Label mItemDesc;
	/** ボタンを含んだゲームオブジェクト */
	public GameObject mButtonOkCancel;
	/** TUTORIAL2 scene object */
	private Tutorial2Scene objectT2scene;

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
		
		GuidanceManager.StartGuidanceStateEasy(GuidanceState.EMBLEM_CONFIRM);
	}
	
	/**
	 * セットアップ.
	 * @param itemData アイテム情報.
	 */
	private void setup(ItemData itemData)
	{
		if (itemData != null) {
			// Reading Renderer.material gives this renderer its own material instance, so setting
			// the texture affects only this preview.
			mPreviewRenderer.material.mainTexture = itemData.LoadIcon();
			
			//アイテム名と説明を得る
			string name;
			string desc;
			getNameAndDesc(itemData.id, out name, out desc);
			
			mItemName.Text = name;
			mItemDesc.Text = desc;

			// The null check lets layouts without this button object skip the relabeling.
			if (mParent.getSpecifiedItemId() > 0 && mButtonOkCancel != null) {
				changeButtonLabel(mButtonOkCancel);
			}
		}
	}
	
	/**
	 * OKボタンを押した際の処理.
	 */
	public void onCLickOk()
	{
		// 変更したエンブレムを作成する.
		EmblemData newEmblem = getEmblemData(mCurrentItemData);
		
		UserData userData = GameStateManager.UserData.Value;
		
		// Choosing the emblem already in use, or having no user data, sends no request and only
		// goes back to the list.
		bool bIsChange = ( userData != null && userData.emblem_id != newEmblem.id );
		
		if( bIsChange || false ) {
			// 前に設定されていたエンブレムのIDをバックアップ.
			int old_id = userData.emblem_id;
			
			// The local value changes before the request is sent, which is why the failure branch
			// must put old_id back.
			userData.emblem_id = newEmblem.id;

			mParent.SendSaveUserEmblemUniform(userData.emblem_id, null, null, 
			delegate( bool isSuccess ) {
				if( !isSuccess ) {
					userData.emblem_id = old_id;
					return;
				}
				
				mParent.backFromChild(0);
				// When the tutorial effect starts, the scene change is left to CallbackTutorial2,
				// so it does not run twice.
				if( ! StartT2MissionClear() ) {

					if (mParent.getSpecifiedItemId() > 0) {
						GameStateManager.GotoPrevScene();
					}
				}
			});
		}
		else {
			mParent.backFromChild(0);
		}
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
	 * エンブレムを取得する
	 * @param	itemData	アイテム
	 * @return	変更後のエンブレム.
	 */
	private EmblemData getEmblemData(ItemData itemData)
	{
		EmblemData retData;
		retData = EmblemDataManager.GetData(itemData);
		
		return retData;
	}
	
	/**
	 * アイテム本来の名前と説明を取得
	 * 選んだ選手によって名前と説明が変わる
	 * @param itemId アイテムのID
	 * @param name 名前出力先
	 * @param desc 説明出力先.
	 */
	private void getNameAndDesc(int itemId, out string name, out string desc)
	{
		ItemData itemData = ItemDataManager.Get(itemId);
		EmblemData emblemData = getEmblemData(itemData);
		name = emblemData.name;
		desc = emblemData.description;
	}

	private bool StartT2MissionClear()
	{
		bool result = false;

		UserData userData = GameStateManager.UserData.Value;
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
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;

			// T2演出生成とモデルリソースの競合対策
			Resources.UnloadUnusedAssets();
		}
		// Performs the previous-scene jump that onCLickOk deferred while the effect played.
		if (mParent.getSpecifiedItemId() > 0) {
			GameStateManager.GotoPrevScene();
		}
	}
}
