using UnityEngine;

//
//	ロード　狂気メッセージ
//

public class LoadingTextControl : MonoBehaviour {

	public GameObject loadingText;			//TEXT格納オブジェクト
	public Texture2D[] textTextures;		//画像格納記憶
	public GameObject[] dots;				//ドット数オブジェクト
	
	public float textChangeTime = 5.0f;		//切り替え秒数
	public float dotChangeTime = 1.0f;		//切り替え秒数
	
	int textStep;							//表示カウンタ
	int dotStep;							//ドットカウンタ
	int textNum;							//画像数
	
	float textTimer;						//表示タイマー
	float dotTimer;							//ドットタイマー
	// Use this for initialization
	void Start () {
		// With no textures textNum is 0 and ChangeText never changes anything; with one texture
		// the loop below never runs.
		textNum = textTextures.Length;
		//最初の表示はすぐに
		for( int i=1; i < textNum; i++ ){
			// Writes the shared material, so every renderer using that material shows this
			// texture.
			loadingText.renderer.sharedMaterial.mainTexture = textTextures[0];		//最初の表示
		}
		
		//ドットを消す
		foreach( GameObject ga in dots ){
			ga.SetActive( false );
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// タイマーの表示
		textTimer += Time.deltaTime;
		if( textTimer > textChangeTime ){
			ChangeText();
			textTimer = 0;
		}
		
		dotTimer += Time.deltaTime;
		if( dotTimer > dotChangeTime ){
			ChangeDot();
			dotTimer = 0;
		}
	}
	
	//ドット数変更
	void ChangeDot(){
		// Three dots light one per tick; the fourth tick hides them all and starts over.
		if( dotStep < 4 ){
			if( dotStep < 3 ){
				dots[dotStep].SetActive( true );
			}
			// ドット変更
			if( dotStep++ == 3 ){
				dotStep = 0;
				foreach( GameObject cGa in dots ){
					cGa.SetActive( false );
				}
			}
		}
	}
	
	// テキスト変更
	void ChangeText(){
		//画像変更
		if( textStep < textNum ){
			loadingText.renderer.sharedMaterial.mainTexture = textTextures[textStep];		//次の画像挿入
			// Wraps after the last texture so the messages cycle forever.
			if( ++textStep == textNum ){														//繰り上げ後、表示に差し支えがなければ切り替え
				textStep = 0;
			}
		}
	}
}
