/*
 * Fills one row of the owned-player list. SetData writes name, level, rarity stars, position icon,
 * power and info button, and decides from campaign state and team membership whether a sale button
 * appears. The buttons are pointed at this panel; OnClickInfoButton and OnClickSaleButton report
 * the stored index and data to the callback with results 1 and 2. Rows are reused, so stars and
 * buttons from the previous data are destroyed before new ones are made.
 */
using UnityEngine;

public class PlayerListPanel : MonoBehaviour
{
	// Call back.
	public delegate void Callback(  int _index, OwnedFootballerData _data, int _result );

	int index;
	OwnedFootballerData data;

	public Label nameLabel;
	public Label lebelLabel;
	public Label powerLabel;
	public Label signUpLabel;
	public GameObject positionIcon;
	public GameObject starPrefab;

	public LabelButton infoButtonPrefabA;
	public LabelButton infoButtonPrefabB;
	public LabelButton saleButtonPrefab;

	LabelButton infoButtonObj;
	LabelButton saleButtonObj;
	/// <summary>
	/// Stars owned by this row, destroyed on every SetData.
	/// </summary>
	System.Collections.Generic.List<GameObject> starObjs = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Which info prefab is live: -1 none yet, 0 prefab A, 1 prefab B. CreateInfoButton rebuilds
	/// only when this changes.
	/// </summary>
	int iInfoButtonType = -1;
	
	Callback callback = null;

	public Transform infoPos;
	public Transform salePos;

	// Use this for initialization
	private void Awake ()
	{
	}

	// Use this for initialization
	private void Start ()
	{}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	/**
	 * データ設定.
	 * @param _index インデックス
	 * @param _data 選手データ
	 * @param _callback 選択時コールバック.
	 * @param _update 更新かどうか.
	 */
	public void SetData( int _index, OwnedFootballerData _data, Callback _callback, bool _update = false )
	{
		// Null data leaves the row unchanged.
		if(_data != null)
		{
			DebugTool.Log("SetData:" + _data.commonData.name);
			
			index = _index;
			data = _data;
		
			nameLabel.Text = data.commonData.name;
			nameLabel.UpdateView();

			lebelLabel.Text = "Lv." + data.level;
			lebelLabel.UpdateView();

			RarityData rarityData = RarityDataManager.Get(data.commonData.rarity_id);

			// The star count is the id of the rarity record looked up from rarity_id.
			int rarityCnt = rarityData.id;

			foreach(GameObject oldStar in starObjs)
			{
				if(oldStar != null) Destroy(oldStar);
			}
			starObjs.Clear();

			for(int i = 0; i < rarityCnt; ++i)
			{
				GameObject star = Instantiate(starPrefab) as GameObject;
				starObjs.Add(star);
				star.transform.parent = this.transform;
				// Stars start 310 units left of the row and step 24 to the right. The third star
				// (i = 2) sits at x - 262, 15 units below, with z offset -1.
				star.transform.position = transform.position + new Vector3(-10f * 31f + i * 24.0f, -15f,-1.0f);
				// Stars take the row's layer.
				star.layer = gameObject.layer;
			}

			positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id, true), typeof(Texture2D)) as Texture2D;

			CreateInfoButton();

			// キャンペーン商品状態取得.
			int campState = _data.commonData.Present_sale_state;
			bool seteble = false;
			// A positive sale state blocks the sale button, and the first matching state picks the
			// label text. PRESENT_NG allows the button again. A positive state matching none of
			// these keeps the button off and the label unchanged.
			if( 0 < campState ){
				seteble = true;
				if( _data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN) ){
					signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
				}else if( _data.commonData.IsState(FootballerInfoType.CUP_PLAYER) ){
					signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
				}else if( _data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER) ){
					signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
					DebugTool.Log("<color=lime>Call Legend Player</color>");
				}else if( _data.commonData.IsState(FootballerInfoType.TRADE) ){
					signUpLabel.textId = "C_PRESENT_STATE_TRADE";
				}else if( _data.commonData.IsState(FootballerInfoType.PRESENT_NG) ){
					seteble = false;
				}
			}

			// The old sale button is always removed, so a reused row for a blocked player shows
			// none.
			if( saleButtonObj != null ){
				Destroy(saleButtonObj.gameObject);
				saleButtonObj = null;
			}

			// 売却ボタンを設置する.
			if( seteble == false )
			{
				saleButtonObj = Instantiate(saleButtonPrefab) as LabelButton;
				saleButtonObj.gameObject.transform.parent = this.gameObject.transform;
				saleButtonObj.gameObject.transform.position = salePos.position;
				saleButtonObj.scriptWithMethodToInvoke = this;
				saleButtonObj.UpdateView();

				// Sub membership is checked first, so an id in both subPlayers and reserves gets
				// the sub text. Other players keep the text the prefab gives.
				if( IsSubMember(_data.id) ){
					saleButtonObj.Text = "替补";
				}
				else if( IsReserveMember(_data.id) ){
					saleButtonObj.Text = "后备";
				}
			}

			// Update calls keep the callback from the first binding.
			if(!_update)
			{
				callback = _callback;
			}
		}
	}

	public void Hide()
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Swaps in the entry with the same footballer_type and footballer_id. Labels and buttons are
	/// not redrawn here, and a null input or no match keeps the old data.
	/// </summary>
	public void Reload(OwnedFootballerData[] _data)
	{
		if (data != null)
		{
			if (_data != null)
			{
				for (int i = 0; i < _data.Length; ++i)
				{
					if (data.footballer_type == _data[i].footballer_type &&
						data.footballer_id == _data[i].footballer_id)
					{
						data = _data[i];
						break;
					}
				}
			}
		}
	}

	/**
	 * 情報ボタンイベント.
	 */
	public void OnClickInfoButton()
	{
		DebugTool.Log("OnClickInfoButton");

		if (callback != null)
		{
			callback(index, data, 1);
		}
	}

	/**
	 * 売却ボタンイベント.
	 */
	public void OnClickSaleButton()
	{
		DebugTool.Log("OnClickSaleButton");
		
		if (callback != null)
		{
			callback(index, data, 2);
		}
	}

	/**
	 * スタメンに入っているかどうか.
	 * @param _id 判定する選手のid.
	 * @return true:スタメン有り, false:スタメンではない.
	 */
	bool IsStartingMember( long _id )
	{
		// True when the id is the goalkeeper or appears among fieldPlayers.
		TeamData teamData = GameStateManager.TeamData.Value ;
		// GKの場合.
		if (teamData.goalKeeper == _id)
		{
			return true;
		}

		// GK以外のFP選手の場合.
		if (System.Array.IndexOf(teamData.fieldPlayers, _id) >= 0)
		{
			return true;
		}
		return false;
	}


	/**
	 * 控え選手かどうか
	 * @param _id 判定するしゅのid
	 * @return true:控え選手,false:控え選手以外 
	 */
	bool IsSubMember( long _id ){
		TeamData teamData = GameStateManager.TeamData.Value ;

		// A null subPlayers array counts as not a sub; IsReserveMember treats a null reserves
		// array the same way.
		if( teamData.subPlayers != null )
		{
			if( System.Array.IndexOf(teamData.subPlayers, _id) >= 0 )
			{
				return true;
			}
		}
		return false;
	}


	/**
	 * 後補選手かどうか
	 * @param _id 判定する選手のid
	 * @return true:後補選手,false:後補選手以外 
	 */
	bool IsReserveMember( long _id ){

		TeamData teamData = GameStateManager.TeamData.Value ;
		
		if( teamData.reserves != null )
		{
			if( System.Array.IndexOf(teamData.reserves, _id) >= 0 )
			{
				return true;
			}
		}

		return false;
	}

	/**
	 *	情報ボタン
	 */
	public void CreateInfoButton()
	{
		if( data == null ){
			return ;
		}

		// どちらのボタンを使うか決定(0:２面ある 1:３面ある)
		int setType = 0;
		// Players with bonus points get prefab B; all others get prefab A.
		if( 0 < data.bonus_point ){
			setType = 1;
		}
		// 前回のキャラと描画ボタンが変わったら再設定
		if( setType != iInfoButtonType ){
			if( infoButtonObj != null){
				Destroy (infoButtonObj.gameObject) ;
				infoButtonObj = null;
			}
			if( setType == 0 ){
				infoButtonObj = Instantiate(infoButtonPrefabA) as LabelButton;
			}else{
				infoButtonObj = Instantiate(infoButtonPrefabB) as LabelButton;
			}
			infoButtonObj.gameObject.transform.parent = this.gameObject.transform;
			infoButtonObj.gameObject.transform.position = infoPos.position;
			infoButtonObj.scriptWithMethodToInvoke = this;
			infoButtonObj.UpdateView();
			iInfoButtonType = setType;
		}
		
		// The power label is refreshed on every call, even when the button is kept.
		powerLabel.Text = "" + (data.GetTotal());
	}
}
