/*
 * Shows or hides a single menu icon renderer. Awake hides it; showing it assigns windowResources
 * as the texture and sets a fixed 24×24 scale.
 */
using UnityEngine;

//----------------------------------------
// メニューのアイコン表示
//----------------------------------------
public class MenuIcon : MonoBehaviour
{
	// ========== メンバ変数の定義 ========== //
	
	// アイコン
	public Texture2D	windowResources		= null;
	/// <summary>
	/// Must be assigned before Awake, because Awake calls SetIcon on it.
	/// </summary>
	public GameObject	windowObject		= null;

	// ========== メンバ関数の定義 ========== //


	// +++++ MonoBehaviourのメンバ関数  +++++ //

	void Awake()
	{
		//初期非表示.
		SetIcon(false);
	}

	void Start()
	{
	}

	void Update()
	{
	}

	// +++++ メンバAccessor +++++ //

	// アイコン表示有無設定
	public void SetIcon(bool disp)
	{		
		// アイコン表示処理
		if(disp)
		{
			//表示.
			windowObject.renderer.enabled	= true;
			//テクスチャーの割り当て.
			windowObject.renderer.material.mainTexture	=	windowResources;
			//ウィンドウのスケール.
			windowObject.transform.localScale			=	new Vector3( 24.0f	, 24.0f	, 1.0f	);
		}
		// アイコン非表示処理
		else
		{
			//非表示.
			windowObject.renderer.enabled	= false;
		}
	}
}
