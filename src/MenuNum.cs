/*
 * Draws a menu badge number from 0 to 999 using up to three digit sprites over a background
 * window. SetNumber clamps the value and hides everything at zero. Otherwise it picks a window
 * texture and width by digit count, places each digit relative to the window position, and hides
 * the unused digits. Awake sets 0, so the badge starts hidden.
 */
using UnityEngine;

//----------------------------------------
// メニューの数字表示
//----------------------------------------
public class MenuNum : MonoBehaviour
{
	// ========== 定数の定義 ========== //

	// 表示最大値
	private readonly int MAX_VALUE						= 999;

	// ========== メンバ変数の定義 ========== //

	private int num										= -1;	// 表示数字

	// 数字
	public GameObject num1Object						= null;
	/// <summary>
	/// num1Object shows the ones digit, num2Object the tens and num3Object the hundreds.
	/// </summary>
	public GameObject num2Object						= null;
	public GameObject num3Object						= null;
	
	// ウィンドウ
	public GameObject window3Object						= null;
	
	// リソース
	public	Texture2D[]	numberResources					= new Texture2D[10];
	/// <summary>
	/// Indices 0, 1 and 2 are the window textures for one-, two- and three-digit values;
	/// numberResources is indexed by digit value 0 to 9.
	/// </summary>
	public	Texture2D[]	windowResources					= new Texture2D[3];
	
	// ========== メンバ関数の定義 ========== //


	// +++++ MonoBehaviourのメンバ関数  +++++ //

	void Awake()
	{
		//初期化.
		SetNumber( 0 );
	}

	void Start()
	{
	}

	void Update()
	{
	}

	// +++++ メンバAccessor +++++ //

	// 数字設定
	public void SetNumber( int _num )
	{	
		// The raw argument is compared before clamping. After SetNumber(1500) stores 999, another
		// SetNumber(1500) redraws, while SetNumber(999) is skipped.
		if( num != _num )
		{
			num	= _num;
			
			// 表示補正処理
			if( num < 0 )
			{
				// Negative input shows as 0 (hidden), and values above MAX_VALUE show as 999.
				num	= 0;
			}
			else if( num > MAX_VALUE )
			{
				num = MAX_VALUE;
			}
			
			//表示処理.
			if( num == 0 )
			{
				//0だったら非表示.
				window3Object.renderer.enabled	= false;
				num1Object.renderer.enabled		= false;
				num2Object.renderer.enabled		= false;
				num3Object.renderer.enabled		= false;
			}
			else if( num < 10 )
			{
				//10以下だったら.
				window3Object.renderer.enabled = true;
				//ウィンドウ設定.
				window3Object.renderer.material.mainTexture	= windowResources[ 0 ];
				//ウィンドウのサイズ.
				window3Object.transform.localScale = new Vector3( 24.0f , 24.0f , 1.0f );
				//数字1の表示.
				num1Object.renderer.enabled	= true;
				//数字設定.
				num1Object.renderer.material.mainTexture	= numberResources[ num ];
				//位置設定.
				num1Object.transform.position				= window3Object.transform.position + new Vector3( 0.0f , 0.0f , -0.1f );
				//2,3は非表示.
				num2Object.renderer.enabled = false;
				// Example: 7 shows only num1Object with digit texture 7, in front of a 24-wide
				// window.
				num3Object.renderer.enabled = false;
			}
			else if( num < 100 )
			{
				//100以下だったら.
				window3Object.renderer.enabled = true;
				//ウィンドウ設定.
				window3Object.renderer.material.mainTexture	= windowResources[ 1 ];
				//ウィンドウのサイズ.
				window3Object.transform.localScale = new Vector3( 32.0f , 24.0f , 1.0f );
				//数字1の表示.
				num1Object.renderer.enabled	= true;
				//数字設定.
				num1Object.renderer.material.mainTexture	= numberResources[ num % 10 ];
				//位置設定.
				num1Object.transform.position				= window3Object.transform.position + new Vector3( 5.0f , 0.0f , -0.1f );

				//2桁目の表示.
				num2Object.renderer.enabled	= true;
				//数字設定.
				num2Object.renderer.material.mainTexture	= numberResources[ num / 10 ];
				//位置設定.
				num2Object.transform.position				= window3Object.transform.position;
				// Example: 42 widens the window to 32, puts 2 (42 % 10) at x +5 and 4 (42 / 10) at
				// x −5 from the window.
				num2Object.transform.position				= window3Object.transform.position + new Vector3( -5.0f , 0.0f , -0.1f );

				//3桁目を非表示.
				num3Object.renderer.enabled = false;
			}
			else
			{
				//数字が3桁以上だったら
				window3Object.renderer.enabled = true;
				//ウィンドウ設定.
				window3Object.renderer.material.mainTexture	= windowResources[ 2 ];
				//ウィンドウのサイズ.
				window3Object.transform.localScale = new Vector3( 40.0f , 24.0f , 1.0f );
				//数字1の表示.
				num1Object.renderer.enabled	= true;
				//数字設定.
				num1Object.renderer.material.mainTexture	= numberResources[ num % 10 ];
				//位置設定.
				num1Object.transform.position				= window3Object.transform.position + new Vector3( 10.0f , 0.0f , -0.1f );

				//2桁目の表示.
				num2Object.renderer.enabled	= true;
				//数字設定.
				num2Object.renderer.material.mainTexture	= numberResources[ (num / 10) % 10 ];
				//位置設定.
				num2Object.transform.position				= window3Object.transform.position;
				// Example: 305 widens the window to 40, puts 5 at x +10, 0 ((305 / 10) % 10) at
				// the window centre and 3 below at x −10.
				num2Object.transform.position				= window3Object.transform.position + new Vector3( 0.0f , 0.0f , -0.1f );

				//3桁目を表示.
				num3Object.renderer.enabled	= true;
				//数字設定.
				num3Object.renderer.material.mainTexture	= numberResources[ (num / 100) ];
				//位置設定.
				num3Object.transform.position				= window3Object.transform.position;
				// Because of the clamp, num / 100 is at most 9, so the index stays inside
				// numberResources.
				num3Object.transform.position				= window3Object.transform.position + new Vector3( -10.0f , 0.0f , -0.1f );
			}
		}
	}
}
