/*
 * Lays out a horizontal row of spawned item prefabs that the user drags with the mouse. On release
 * the row keeps sliding with decaying inertia, then eases onto the nearest item, and items are
 * scaled down and pushed back in z by their distance from the selected one. SetItem fills a
 * two-column table: column 0 holds the spawned Transform and column 1 holds the row's Hashtable.
 * It also calls the item component's methods named by the Hashtable keys. Update reads that table
 * every frame and Clear destroys it. m_fOffset is the shared scroll position: 0 puts the first
 * item at x 0, and each further item needs another -m_fItemWidth.
 */
using UnityEngine;





public class CoverFlowList : MonoBehaviour {

	// 項目プレハブ
	public Transform	m_ListItemPrefab;
	// Y座標のオフセット値
	public float		m_offsetY;
	// 選択位置から離れた項目の縮小率
	public float		m_fSmallRate = 0.9f;
	// アイテム同士の横幅
	public float		m_fItemWidth = 50.0f;
	// 慣性を一フレーム毎に何％残すか
	public float		m_fSlowDownRate = 0.75f;
	// 拡大縮小の速さ
	public float		m_fScalingSpeedRate = 0.2f;
	// 位置補正を一フレーム毎に何％残すか
	public float		m_fPositionCorrectRate = 0.75f;
	// 表示レベル
	public int			m_nDispLevel = 3;

	// テーブルデータ除外フラグ
	public bool			m_bExceptUpdatePos;

	// スライド動作を開始するタッチフレーム数
	public int			m_nSlideStartFrame = 20;

	// リストタイプ (異なるアイテムの判別用)
	private int			m_listType;
	/// <summary>
	/// -1 means nothing selected; Update sets it to 0 as soon as the table has rows.
	/// </summary>
	private int			m_nSelect = -1;
	/// <summary>
	/// Row i holds [Transform, Hashtable]; SetItem packs filled rows at the front, so rows after
	/// the returned count stay null when the input had null entries.
	/// </summary>
	private object[,]	m_List;
	/// <summary>
	/// Scroll position in local x units, clamped in Update to the range [-m_fItemWidth*(non-null
	/// rows-1), 0].
	/// </summary>
	private float		m_fOffset;	
	/// <summary>
	/// Offset captured at the moment of the press; dragging adds the total mouse travel to it.
	/// </summary>
	private float		m_fLastOffset;
	/// <summary>
	/// Per-frame inertia velocity applied after release and multiplied by m_fSlowDownRate each
	/// frame.
	/// </summary>
	private float		m_fDelta;
	/// <summary>
	/// Sum of per-frame drag movement inside the current chunk of nAddDeltaCount frames.
	/// </summary>
	private float		m_fAddDelta;

	private int			nHistDeltaCount = 100;
	/// <summary>
	/// Chunk sums, newest at index 0; with 100 slots of 10 frames each it covers the last 1000 drag
	/// frames.
	/// </summary>
	private float[]		m_fHistDelta;

	private int			nAddDeltaCount = 10;
	private int			m_nDletaCount;

	/// <summary>
	/// True from a press inside the area renderer until the button is released.
	/// </summary>
	private bool		m_bTouch;
	private Vector3		m_vTouch;

	private Vector3		m_vLastTouch;
	/// <summary>
	/// Frames since the press; a release before m_nSlideStartFrame frames is treated as a tap.
	/// </summary>
	private int			m_nTouchCount;

	// タッチを感知する為のゲームオブジェクト
	public Camera		m_Camera;
	/// <summary>
	/// Bounds of m_objArea's renderer define where a press starts a drag.
	/// </summary>
	private Renderer	m_Renderer;
	public GameObject	m_objArea;

	// タップした時の効果音
	public string		m_strSelectedSe = "13_button";

	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvokeOnSelect;

	// アクセス情報
	public int SelectIndex{
		get{
			if(  m_List == null ){
				return -1;
			}

			return m_nSelect;
		}
		// The raw value is stored, but only the offset is clamped; for example, with width 50 and
		// 5 rows, setting 7 gives offset -200, and the next Update recomputes m_nSelect from that
		// offset. Before SetItem this does nothing.
		set{
			if( m_List == null ){
				return;
			}

			int nSelect = value;
			
			m_nSelect = nSelect;
			if( nSelect < 0 ){
				nSelect = 0;
			}
			else if( nSelect >= m_List.GetLength(0) ){
				nSelect = (m_List.GetLength(0)-1);
			}
			
			m_fOffset = -m_fItemWidth*nSelect;
		}
	}
	// 選択アイテム
	public object SelectItem{
		get{
			if( m_List == null ){
				return null;
			}

			// The selection is range-checked against the row count before column 0, the spawned
			// Transform, is returned.
			if( m_List.Length > 0 && m_nSelect >= 0 && m_nSelect < m_List.GetLength(0) ){
				return m_List[m_nSelect,0];
			}
			return null;
		}
	}
	// 選択アイテムのリストで渡された情報

	public object SelectItemData{
		get{
			if( m_List == null ){
				return null;
			}

			if( m_List.Length > 0 && m_nSelect >= 0 && m_nSelect < m_List.GetLength(0) ){
				return m_List[m_nSelect,1];
			}
			return null;
		}
	}

	public int Length{
		get{
			if( m_List == null ){
				return 0;
			}
			// This is the element count of the two-column array, so it is twice the number of
			// rows, null rows included.
			return m_List.Length;
		}
	}

	public object GetItem( int nIndex ){
		// No range check: an index outside the rows throws, and so does a call before SetItem.
		return m_List[nIndex,1];
	}

	// 入力の有効
	private static bool m_bEnable = true;
	/// <summary>
	/// Static, so switching it affects every list at once.
	/// </summary>
	public static bool Enable{
		get{
			return m_bEnable;
		}
		set{
			m_bEnable = value;
		}
	}

	// 初期化
	void Start () {
		m_Renderer = m_objArea.GetComponent("Renderer") as Renderer;
        
		// オフセット値の許容範囲
		if( m_fSlowDownRate > 1.0f ){
			m_fSlowDownRate = 1.0f;
		}
		else if( m_fSlowDownRate < 0.0f ){
			m_fSlowDownRate = 0.0f;
		}
		m_fHistDelta = new float[nHistDeltaCount];
	}
	
	// 更新：タップの感知をする
	void Update () {
		// A disabled or modal state drops any drag in progress and returns before the inertia and
		// layout steps, so the row freezes in place.
		if ( !m_bEnable ) {
			m_bTouch = false;
			return;
		}
		DialogManager dialogManager = DialogManager.Instance;
		if (dialogManager.IsModal) {
			m_bTouch = false;
			return;
		}

		// 存在しないときは呼ばない
		if( m_List == null ){
			return;
		}

		// リストの長さ
		int nListLength = 0;
		// Counts only non-null rows; this count sets the lower scroll limit.
		for( int i=0; i<m_List.GetLength(0); i++ ){
			if( m_List[i,0] != null ){
				nListLength++;
			}
		}

		if( m_bTouch ){
			m_nTouchCount++;
			Vector3 vPos = Input.mousePosition;
			float fDelta = vPos.x - m_vLastTouch.x;
            // The offset comes from the press point, not from summed deltas; for example, pressing
            // at x 300 with offset -100 and moving to 260 gives -140.
            m_fOffset = m_fLastOffset + vPos.x - m_vTouch.x;
            m_vLastTouch = vPos;
			m_fAddDelta += fDelta;

            m_nDletaCount++;
			
			// 加速度算出用のリストを更新する
			if( m_nDletaCount >= nAddDeltaCount ){

				// The sum is stored in the history slot and then zeroed for the next chunk.
				m_nDletaCount = 0;
				
				// バッファをシフト
				for( int i=m_fHistDelta.GetLength(0)-2; i>=0; i-- ){
					m_fHistDelta[i+1] = m_fHistDelta[i];
				}

				// 加速度を算出する
				m_fHistDelta[0] = m_fAddDelta;
				m_fAddDelta = 0;
			}
			
			// スライドを開始する
			if( Input.GetMouseButtonUp(0) ){
				m_bTouch = false;
				m_fDelta = 0;
				if( m_nDletaCount > 0 ){
					// 加速度の算出
					m_fDelta = m_fAddDelta/m_nDletaCount;
				}
				for( int i=0; i<m_fHistDelta.GetLength(0); i++ ){
					float fDelLast = m_fHistDelta[i]/nAddDeltaCount;
					
					if( m_fDelta*m_fDelta < fDelLast*fDelLast ){

						m_fDelta = fDelLast;
					}
				}

                // 短いタッチはタップとして判定する
				if( m_nTouchCount < m_nSlideStartFrame ){

				    // 設置しているオブジェクトをタッチした処理
				    if( m_nSelect >= 0 && m_nSelect < m_List.GetLength(0) ){
					    Transform transItem = m_List[m_nSelect,0] as Transform;

					    Renderer rendererItem = transItem.GetComponentInChildren<Renderer>();
					    vPos.z = transItem.transform.position.z;
					    Vector3 vWPos = m_Camera.ScreenToWorldPoint(vPos);
					    if( rendererItem != null && rendererItem.bounds.Contains(vWPos) ){

					    }
				    }
                }
			}
		}
		else{
			// タッチしていないとき
			if( Input.GetMouseButtonDown(0) ){
				Vector3 vPos = Input.mousePosition;
				// Input.mousePosition has z 0; after conversion, z is replaced with the area's z
				// so the bounds test compares x and y at the area's depth.
				Vector3 vWPos = m_Camera.ScreenToWorldPoint(vPos);
				vWPos.z = m_objArea.transform.position.z;

				// タップ有効フレーム
				if( m_Renderer.bounds.Contains(vWPos) ){
					// Starting a drag snapshots the offset and clears the counters and chunk
					// history, so an earlier gesture cannot affect the new velocity.
					m_bTouch = true;
					m_vTouch = vPos;
					m_vLastTouch = vPos;
					m_fLastOffset = m_fOffset;
					m_nTouchCount = 0;
					m_nDletaCount = 0;
					m_fAddDelta = 0;

					m_nTouchCount = 0;
					for( int i=0; i<m_fHistDelta.GetLength(0); i++ ){
						m_fHistDelta[i] = 0;
					}
				}
			}
		}

		// 慣性スクロールと位置補正
		if( m_bTouch == false ){
			// Each frame the offset advances by the velocity, which then decays; with rate 0.75, a
			// velocity of 8 becomes 6, then 4.5, and so on until its square drops below 0.001.
			float fOffset = m_fOffset + m_fDelta;
			
			m_fDelta *= m_fSlowDownRate;
			// 慣性がほぼ無くなったとき
			if( m_fDelta*m_fDelta < 0.001f ){
				m_fDelta = 0;
				// 最も近い項目の位置
				int nItemIndex = (int)(m_fOffset/m_fItemWidth-0.5f);
				float fTargetOffset = nItemIndex*m_fItemWidth;
				float fDelta = fOffset - fTargetOffset;
				
				if( fDelta*fDelta > 0.01f ){
					// 項目の位置に寄せる
					fOffset = fTargetOffset + fDelta*m_fPositionCorrectRate;
				}

			}
			m_fOffset = fOffset;
		}

		// オフセットのリミットをセットする
		// 上限はゼロ
		if( m_fOffset > 0 ){
			// Zeroing velocity at either end keeps inertia from pressing against the limit.
			m_fOffset = 0;
			m_fDelta = 0;
			
		}
		else if( m_fOffset < -m_fItemWidth*(nListLength-1) ){
			m_fOffset = -m_fItemWidth*(nListLength-1);
			m_fDelta = 0;
		}
		
		// 拡縮表示
		// 計算
		float fPosX = m_fOffset;
		float fItemWidth = m_fItemWidth;
		float fPosZ = m_objArea.transform.position.z;

		// 未設定時
		if( m_nSelect < 0 && m_List.GetLength(0) > 0 ){
			m_nSelect = 0;
		}
		// 選択項目の算出
		for( int i=0; i<m_List.GetLength(0); i++ ){
			Transform transItem = m_List[i,0] as Transform;
			if( transItem != null ){

				// 最終的に選択されている項目を決める
				int nOrder = (int)(fPosX/m_fItemWidth+0.5f);
				if( nOrder == 0 ){
					m_nSelect = i;
				}
				fPosX += fItemWidth;
			}
		}

		fPosX = m_fOffset;
		int nSelect = m_nSelect;
		// 選択のアイテムがない状態
		if( nSelect < 0 ){
			nSelect = 0;
		}

		for( int i=0; i<m_List.GetLength(0); i++ ){
			Transform transItem = m_List[i,0] as Transform;
			if( transItem != null ){
				// 離れている距離
				int depth = nSelect - i;

				// 拡大率
				float fRate = 1.0f;
				
				Vector3 vPos = transItem.localPosition;
				Vector3 vScale = transItem.localScale;
				float fNewPosX = fPosX;
				float fNewPosZ = fPosZ;
				
				fPosX += fItemWidth;
				if( depth < 0 ){
					depth = -depth;
				}
				// 範囲外
				if( depth > m_nDispLevel ){
					
                    GameStateManager.DeactivateChildren( transItem.gameObject, false );
		            transItem.gameObject.SetActiveRecursively( false );
					continue;
				}
				
				// 大きさの補正値
				for( int j=0; j<depth; j++ ){
					fRate *= m_fSmallRate;
                    fNewPosZ = fNewPosZ + 0.1f;
				}

                // 表示位置補正
                vPos.x = fNewPosX;
                vPos.z = fNewPosZ;
				
				// An item being shown again takes its target scale at once; active items ease
				// toward it instead.
				if( transItem.gameObject.active == false ){
                    
                    vScale.x = fRate;
                    vScale.y = fRate;
				}
				else{
					float fDelta = fRate - vScale.x;
					if( fDelta * fDelta > 0.000005f ){

                        // The scale is multiplied by 1 + gap*speed; for example, going from 0.81
                        // toward 1 with speed 0.2 gives f = 1.038 and a new scale near 0.841. The
                        // scale never drops below 0.1.
                        float f = 1+fDelta*m_fScalingSpeedRate;
						fRate = vScale.x*f;
					}

					if( fRate < 0.1f ){
						fRate = 0.1f;
					}
                    
                    vScale.x = fRate;
                    vScale.y = fRate;
				}

				// テーブルデータ除外用
				if( m_bExceptUpdatePos ){
					// With m_bExceptUpdatePos set, the parent's world z is subtracted from the
					// computed local z.
					vPos.z -= transItem.transform.parent.position.z;
				}
				
				transItem.localPosition  = vPos;
				transItem.localScale = vScale;
					
				// Rows within range follow this list object's own active state.
				GameStateManager.DeactivateChildren( transItem.gameObject, gameObject.active );
				transItem.gameObject.SetActiveRecursively( gameObject.active );
			}
		}
	}
	
  	/// <summary>
    /// リストの作成
    /// </summary>
    /// <param name="t">合わせて処理するクラスタイプ</param>
    /// <param name="tableData">リストの行単位テーブル</param>
    /// <returns>作成に成功したときのリストの個数</returns>
    public int SetItem( System.Type t, System.Collections.Hashtable[] tableData ){
		// The previous items are destroyed first, even when the call then fails on a null type; in
		// that case the table stays null and 0 is returned.
		Clear();
		
		// 型が指定されていなかった場合は関数を呼ばない
		if( t == null ){
			DebugTool.LogError( "CoverFlowList error:Type is not found." );
			return 0;
		}
		
		int nCount = 0;
		Vector3 vPos = this.transform.localPosition;
		// One row is allocated per input entry; null entries are skipped without using up a row,
		// and the count of filled rows is returned.
		m_List = new object[tableData.Length,2];
		for( int i=0; i<tableData.GetLength(0); i++ ){
			if( tableData[i] == null ){
				continue;
			}

			Transform transItem = GameObject.Instantiate( m_ListItemPrefab
				, new Vector3( vPos.x, vPos.y+m_offsetY, vPos.z )
				, Quaternion.identity ) as Transform;
			if( transItem != null ){
				transItem.parent = base.transform;
				// New items start inactive; the next Update activates those within m_nDispLevel of
				// the selection.
				GameStateManager.DeactivateChildren( transItem.gameObject, false );
		        transItem.gameObject.SetActiveRecursively( false );
				
				// キャッシュを作る
				m_List[nCount,0] = transItem;
				m_List[nCount,1] = tableData[i];
				nCount++;
				
				// 割り当てられたクラスのメソッドを呼ぶ
				object ser = transItem.GetComponent(t);
				foreach( System.Collections.DictionaryEntry entry in tableData[i] ){
					System.Reflection.MethodInfo method = t.GetMethod((string)entry.Key);
					if( ser != null && method != null ){
						try{
							object[] param = new object[]{ entry.Value };
							method.Invoke( ser, param );
						}
						catch{
							DebugTool.LogError( "SetItem set param error" );
						}
					}
				}
			}
		}
		
		return nCount;
	}

	/// <summary>
    /// リストの削除
    /// </summary>
	public void Clear(){
		// Selection and scroll are reset so the next SetItem starts at the first item.
		m_nSelect = -1;
		m_fOffset = 0;
		if( m_List != null ){
			for( int nCount = m_List.GetLength(0),i=0;i<nCount;i++ ){
				Transform obj = m_List[i,0] as Transform;

				if( obj != null ){
					// Destroy takes effect at the end of the frame, but the table is emptied
					// immediately.
					Destroy(obj.gameObject);
				}
				m_List[i,0] = null;
				m_List[i,1] = null;
			}
			m_List = null;
		}
	}

	/// <summary>
	/// ボタン入力のリセットをする
	/// </summary>
	public void Reset(){
		// Clears drag counters and inertia but leaves m_bTouch, so a press in progress keeps
		// dragging.
		m_nTouchCount = 0;
		m_nDletaCount = 0;
		m_nTouchCount = 0;
		m_fDelta = 0;
		m_fAddDelta = 0;
	}
}
