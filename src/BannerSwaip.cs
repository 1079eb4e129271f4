/*
 * Builds a horizontal strip of banners from the banner table and rotates it, either automatically
 * or by mouse drags. setbannrList runs from Awake and either hides the banner group and shows a
 * tutorial challenge button, or creates one banner per table entry 383 units apart, loading their
 * textures from a temporarily loaded asset bundle. Start records each banner's resting local x in
 * m_posXArray. Update scrolls automatically every TIME_MAX frames when m_isSwapRun is false and
 * follows drags when it is true; either way one iTween runs per banner and m_callCount counts
 * their completion callbacks, so swaipMoveEnd and autoMoveEnd act only after the last banner
 * finishes. m_cursol holds the index of the banner in front.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バナー切り替え無限ループ処理スクリプト
/// </summary>
public class BannerSwaip : MonoBehaviour
{
	/// <summary>
	/// タイプ
	/// </summary>
	public enum EBANNER_TYPE
	{
		URL,	//URL
		SCENE,	//シーン
	}


	public enum EArrowOBJ : int
	{
		LEFT=0,
		RIGHT,
		LEFT_DOWN,
		RIGHT_DOWN,
		MAX,
	}

	//バナーを張り付けるオブジェクト
	public GameObject m_parentBannerObj;

	//バナーテーブルリスト
	public List<GameObject> m_bannerList;

	//カメラの参照
	public Camera m_guiBannerCamera;

	//カーソル
	public CursolController m_cursol;

	//バナーの当たり判定
	public BoxCollider m_ColliderObj;

	//スワイプ処理が動いているか
	public bool m_isSwapRun;

	//現在の位置
	private Vector3 m_pos;
	//スワイプ開始時点の判定
	private bool m_touchStart;
	//処理Callのカウント
	private int m_callCount = 0;

	//固定位置
	private float[] m_posXArray;

	//バナーのサイズ
	public int m_arraySize;

	//アニメーションが終わっているかどうか
	public bool m_isAnimEnd = false;

	//ナビゲーション作成クラス
	public NavigationCreateController m_navigationController;

	//時間カウンター
	private int m_timeCounter = 0;
	//カウンタを起動するかどうか
	private bool m_isCountStart = true;

	//カウントの最大値
	public int TIME_MAX = 500;

	/// <summary>
	///挑戦マッチに移動するためのボタン
	/// </summary>
	private GameObject buttonChallengeRookie;
	private GameObject buttonChallengeYoung;
	
	//矢印プレハブ配列
	public GameObject[] m_arrowObjArray;

	//ナビゲーション数字
	public int D_DebugNavigationCount = 5;

	void Awake()
	{

		// Entry 1 is fetched only to be logged; the banner count comes from getLength below.
		BannerTypesData test = BannerTypesDataManager.GetBannerData(1);
		if(test != null)
		{
			
			DebugTool.Log("<color=lime> "+test.file_name+"</color>");
		}

		//ここでバナーの作成
		m_isAnimEnd = false;




		setbannrList(BannerTypesDataManager.getLength());
	}

	/// <summary>
	/// バナーリストのセット
	/// ここでバナー作成を行う
	/// </summary>
	/// <param name="in_bannerCount">バナーの数</param>
	public void setbannrList(int in_bannerCount)
	{
		UserData data = GameStateManager.UserData.Value;
		// While the second tutorial's progress is anything but 2, no banners are built; at most
		// one challenge button exists, matching the level CheckLevel reports, any button for the
		// other level is destroyed, and clicks go to the scene's TopScene.
		if (data.tutorial2.progress != 2)//初心者チュートリアル
		{
			TopScene script = (TopScene)GameObject.FindObjectOfType(typeof(TopScene));
			if(script!=null)
			{
				Tutorial2Scene.LEVEL level = Tutorial2Scene.CheckLevel ();
				if(level == Tutorial2Scene.LEVEL.ROOKIE && buttonChallengeRookie == null)
				{
					buttonChallengeRookie = (GameObject)Instantiate (Resources.Load ("Top/TP_ButtonChallenge_Rookie"));
					buttonChallengeRookie.GetComponent<UIButton>().scriptWithMethodToInvoke = script;
					if(buttonChallengeYoung != null)
					{
						Destroy (buttonChallengeYoung);
					}
					buttonChallengeYoung = null;
				}
				else if(level == Tutorial2Scene.LEVEL.YOUNG && buttonChallengeYoung == null)
				{
					buttonChallengeYoung = (GameObject)Instantiate (Resources.Load ("Top/TP_ButtonChallenge_Young"));
					buttonChallengeYoung.GetComponent<UIButton>().scriptWithMethodToInvoke = script;
					if(buttonChallengeRookie != null)
					{
						Destroy (buttonChallengeRookie);
					}
					buttonChallengeRookie = null;
				}
			}
			GameObject TP_banner = GameObject.Find("TP_BannerAll").gameObject;
			TP_banner.SetActiveRecursively(false);
		}
		else
		{
			GameObject TP_banner = GameObject.Find("TP_BannerAll").gameObject;
			TP_banner.SetActiveRecursively(true);
			// The bundle stays loaded only while the loop reads icons from it; once every texture
			// is assigned it is unloaded, followed by an unused-asset sweep and GC.
			AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.BANNER.GetLabel());

			//リスト初期化
			if (m_bannerList == null)
			{
				m_bannerList = new List<GameObject>();
			}
			// The list is emptied so a repeated call rebuilds it instead of appending to the
			// previous banners.
			m_bannerList.Clear();

			// Table ids start at 1, so slot i reads id i + 1 and sits at x = 170 + 383 * i (0
			// gives 170, 1 gives 553, 2 gives 936), the same 383 step the scroll code moves by; a
			// missing entry is skipped, so m_bannerList.Count can be smaller than in_bannerCount
			// and that slot's x stays empty.
			for (sbyte i = 0; i < in_bannerCount; ++i)
			{

				//バナーの情報の取得
				BannerTypesData templeData = BannerTypesDataManager.GetBannerData(i + 1);
				if (templeData == null)
					continue;

				//バナーに差すプレハブの設定
				GameObject banner = Resources.Load("Top/TP_Banner") as GameObject;

				//プレハブを生成してテーブルに格納
				GameObject generator_banner = Instantiate(banner) as GameObject;

				//親オブジェクトから生成位置決定
				generator_banner.transform.parent = m_parentBannerObj.transform;

				//ローカル座標設定
				generator_banner.transform.localPosition = new Vector3(170 + (383 * i), -39, -435);

				//バナーのマテリアルにbannerのテクスチャを張り付ける

				generator_banner.renderer.material.mainTexture = templeData.LoadIcon(bundle);

				//バナーリストに格納
				m_bannerList.Add(generator_banner);

				//クリア
				banner = null;
				generator_banner = null;
			}

			//矢印の数作成
			if (in_bannerCount == 1)
			{
				// With a single banner every arrow is hidden; otherwise only LEFT and RIGHT
				// (indices 0 and 1, below LEFT_DOWN) are shown. m_arrowObjArray must hold at least
				// MAX (4) objects, and the choice uses the requested count, not the number of
				// banners built.
				for (sbyte i = 0; i < (int)EArrowOBJ.MAX; ++i)
				{
					m_arrowObjArray[i].SetActive(false);
				}
			}
			else
			{
				for (sbyte i = 0; i < (int)EArrowOBJ.MAX; ++i)
				{
					if (i < (int)EArrowOBJ.LEFT_DOWN)
						m_arrowObjArray[i].SetActive(true);
					else
						m_arrowObjArray[i].SetActive(false);
				}
			}


			//カーソルの設定
			if (m_cursol == null)
			{
				// The cursor starts at 0 over the number of banners actually built; an existing
				// controller is reset with setData instead of being replaced.
				m_cursol = new CursolController(0, m_bannerList.Count, true);
			}
			else
			{
				m_cursol.setData(0, m_bannerList.Count, true);
			}
			
			if(bundle != null)
			{
				AssetBundleLoader.UnLoadCurrentAssetBundle();
				bundle = null;
				
				Resources.UnloadUnusedAssets();
				MemoryUtility.SystemGC();
			}
		}

	}

	// Use this for initialization
	void Start()
	{
		//バナーの位置取得
		m_posXArray = new float[m_bannerList.Count];
		// Start runs after Awake, so this takes the positions setbannrList just assigned; drags
		// are measured against these rest positions and snap back to them.
		for (sbyte i = 0; i < m_bannerList.Count; ++i)
		{
			m_posXArray[i] = m_bannerList[i].transform.localPosition.x;
		}
	}

	// Update is called once per frame
	void Update()
	{
		//動いていない
		if (!m_isSwapRun)
		{
			if (m_bannerList.Count <= 0)
				return;

			if (m_isCountStart)
			{
				// The timer counts frames, not seconds, so with the default 500 the auto-scroll
				// fires on the 501st idle frame.
				m_timeCounter++;
			}

			if (m_timeCounter > TIME_MAX)
			{
				// Counting pauses until autoMoveEnd restarts it, and m_callCount is zeroed so this
				// round's callbacks are counted from zero; each banner moves 383 left in world x,
				// since islocal is not set.
				m_isCountStart = false;
				m_timeCounter=0;
				m_callCount = 0;
				for (sbyte i = 0; i < m_bannerList.Count; ++i)
				{
					iTween.MoveTo(m_bannerList[i], iTween.Hash("x", m_bannerList[i].transform.position.x - 383,
						"oncomplete", "autoMoveEnd",
						"oncompletetarget", this.gameObject));
				}
			}


		}
		//動いている
		else if (m_isSwapRun)
		{
			if (m_bannerList.Count <= 0)
				return;
			//スワイプ中なら
			if (m_touchStart)
			{
				//現在のマウス位置取得
				var newPos = Input.mousePosition;

				//差分取得
				float sa = newPos.x - m_pos.x;

				//左にスワイプ
				if (sa < 0)
				{
					//カーソルが最大値まで行った場合
					if (m_cursol.m_max - 1 == m_cursol.Index)
					{
						// Dragging left while the last banner is in front, or right while the
						// first is, ends the drag at once and leaves the banners where they are
						// this frame.
						m_touchStart = false;
						return;
					}
				}
				//右にスワイプ
				else if (sa > 0)
				{
					//カーソルが最小値まで行った場合
					if (m_cursol.Index == 0)
					{
						m_touchStart = false;
						return;
					}
				}

				//バナーの位置調整
				for (sbyte i = 0; i < m_bannerList.Count; ++i)
				{
					//位置調整
					m_bannerList[i].transform.localPosition = new Vector3
						(m_posXArray[i] + sa, m_bannerList[i].transform.localPosition.y, m_bannerList[i].transform.localPosition.z);
				}

				//片方いっぱいにスワイプ行った時の処理
				if ((Input.GetMouseButtonUp(0) && Math.Abs(sa) >= 125)||  Math.Abs(sa) >= 150)
				{
					// バナーの長さ(x成分)を取得する。
					var oldPos = m_bannerList[0].transform.localScale.x;
					//長さ調整
					if (sa < 0)
					{
						// Reached when the button is released at 125 px or more, or the drag
						// passes 150 px while still held. oldPos starts as the first banner's x
						// scale and becomes the distance left to travel: with a scale of 383 and
						// sa = -160, oldPos = -(383 - 160) = -223, so the banners, already 160
						// left, complete one 383 step; a right drag uses 383 - sa.
						oldPos += sa;
						//反転の為に-1を掛ける
						oldPos *= -1;
						//カーソル位置変更
						m_cursol.advanceCursol();
					}
					else
					{
						//位置調整
						oldPos -= sa;
						//カーソル位置変更
						m_cursol.prevCursol();

					}
					// m_isAnimEnd blocks new presses until swaipMoveEnd has seen every banner's
					// callback, and m_callCount restarts so only this round's callbacks are
					// counted.
					m_isAnimEnd = true;
					m_callCount = 0;
					//バナーの位置調整
					for (sbyte i = 0; i < m_bannerList.Count; ++i)
					{
						//位置調整
						iTween.MoveTo(m_bannerList[i], iTween.Hash("x", ((float)(m_bannerList[i].transform.localPosition.x + oldPos)),
							"oncomplete", "swaipMoveEnd",
							"oncompletetarget", this.gameObject,
							"islocal", true));

					}
					m_touchStart = false;

				}
				//戻る方向にスワイプ&クリック処理
				else if ((Input.GetMouseButtonUp(0) && Math.Abs(sa) < 125) && Math.Abs(sa) > 0)
				{
					//バナーを元に戻す処理
					for (sbyte i = 0; i < m_bannerList.Count; ++i)
					{
						// Released after less than 125 px of movement, every banner tweens back to
						// its rest x; under 25 px the release also counts as a tap.
						iTween.MoveTo(m_bannerList[i], iTween.Hash("x", ((float)m_posXArray[i]),
							"islocal", true));
					}

					//クリック判定
					//クリックしてたなら
					if (Math.Abs(sa) < 25)
					{
						{
							// A tap opens the news view with the post-login URL only when the
							// campaign schedule reports a web view.
							if (CampaginSchedulesDataManager.IsWebView())
							{
								string url = UrlWebViewDataManager.GetLoginAfter(false);

								NewsView.Instance.Open(url);
							}
							m_touchStart = false;
						}
					}
					m_touchStart = false;
				}
				//指を離したとき
				else if (Input.GetMouseButtonUp(0))
				{
					//クリック判定
					{
						// Only a release with no horizontal movement reaches here, because every
						// nonzero release distance is handled above; it is treated as a tap.
						if (CampaginSchedulesDataManager.IsWebView())
						{
							string url = UrlWebViewDataManager.GetLoginAfter(false);

							NewsView.Instance.Open(url);
						}
						m_touchStart = false;
					}

					
					m_touchStart = false;
				}
			}
			//スワイプてない
			else
			{
				//左クリックをしたタイミングなら
				if (Input.GetMouseButtonDown(0) && !m_isAnimEnd)
				{

					//現在のマウス位置取得
					var ms = Input.mousePosition;
					//カーソルの仕様上、Vector３を使わないと大変なことになる
					Ray ray = m_guiBannerCamera.ScreenPointToRay(ms);
					RaycastHit hitInfo;
					// The ray goes from the banner GUI camera through the cursor and takes the
					// nearest hit at any distance; a drag starts only if that hit is m_ColliderObj
					// and no commit tween is running.
					bool foregroundRayHit = Physics.Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);

					var isHit = foregroundRayHit;

					//当たった判定
					//ボックスの当たり判定内なら
					if (isHit && hitInfo.collider == m_ColliderObj)
					{
						m_touchStart = true;
						// The press point is the origin that every later sa is measured from.
						m_pos = ms;

					}


				}
			}
		}	
	}

	/// <summary>
	/// バナークリック処理
	/// </summary>
	/// <param name="in_data">バナー情報</param>
	void bannerType(BannerTypesData in_data)
	{
		// type is stored as a short and compared with the enum values; SCENE resolves scene_name
		// to a GameScene by name, and Enum.Parse throws when the name is not a member, while URL
		// opens only a non-empty address.
		switch (in_data.type)
		{
			case (short)EBANNER_TYPE.SCENE:
				GameStateManager.GotoSceneFromMenuBar((GameScene)System.Enum.Parse(typeof(GameScene), in_data.scene_name));
				break;
			case (short)EBANNER_TYPE.URL:
				if (!string.IsNullOrEmpty(in_data.url))
				{
					Application.OpenURL(in_data.url);
				}
				break;
		}
	}

	public void swaipMoveEnd()
	{
		// iTween calls this once per banner; only the call that brings the count to the banner
		// count takes the new rest positions, so the next drag is measured from the new layout,
		// and clears m_isAnimEnd to allow presses again.
		m_callCount++;

		bool istest = false;
		if (m_callCount >= (int)m_bannerList.Count)
		{
			istest = true;
		}

		if (istest)
		{
			m_isAnimEnd = false;
			//バナーの位置取得
			for (sbyte i = 0; i < m_bannerList.Count; ++i)
			{
				m_posXArray[i] = m_bannerList[i].transform.localPosition.x;
			}
			m_touchStart = false;
		}
	}

	public void autoMoveEnd()
	{
		m_callCount++;

		bool istest = false;
		if (m_callCount >= (int)m_bannerList.Count)
		{
			istest = true;
		}

		if (istest)
		{

			//今まで隠れていたバナー
			DebugTool.Log("<color=blue>" + m_cursol.Index.ToString() + "</color>");
			m_isCountStart = true;
			// Once every banner has finished its step, the front banner is placed 383 to the right
			// of the one before it (the last banner when the index is 0), the cursor moves on, and
			// rest slots are reassigned in circular order from the new index; with three banners
			// and a new index of 1, banner 1 takes slot 0's x, banner 2 slot 1's and banner 0 slot
			// 2's.
			int oldindex = m_cursol.Index - 1;
			if (oldindex < 0)
				oldindex = m_cursol.m_max - 1;
			var templePos = m_bannerList[oldindex].transform.position;
			templePos.x += 383;
			m_bannerList[m_cursol.Index].transform.position = templePos;
			DebugTool.Log("<color=blue>" + m_cursol.Index.ToString() + " : " + oldindex.ToString() + "</color>");
			//カーソル変更
			m_cursol.advanceCursol();


			//位置調整
			int testIndex = m_cursol.Index;
			for (sbyte i = 0; i < m_bannerList.Count; ++i)
			{
				if (testIndex >= m_cursol.m_max)
				{
					testIndex = 0;
				}
				// y is fixed at -39 as at creation, while z is set to 0, not the -435 used when
				// the banners were built.
				var pos = new Vector3(m_posXArray[i], -39, 0);
				m_bannerList[testIndex].transform.localPosition = pos;
				testIndex++;
			}
		}
	}


}
