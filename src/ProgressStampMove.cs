//
// 源石加工スタンプ　移動
//
//-------------------------------------------------------------
//インクルード

using UnityEngine;
//-------------------------------------------------------------
//
//-------------------------------------------------------------
public class ProgressStampMove : MonoBehaviour {
	
	public GameObject pOkStamp;
	public GameObject pBall;
	public GameObject plight;
	
	public GameObject pStampMove;
	
	bool	f_Move;
	/// <summary>
	/// Starts at BALL, the enum's first value, and only moves forward through LIGHT to STAMPEND.
	/// </summary>
	STEP	step;
	bool	end_flg;
	/// <summary>
	/// Becomes true when the stamp appears; other code can read it with CheckStompOK or overwrite
	/// it with SetStompOK.
	/// </summary>
	bool	ok_flg;
	
	/// <summary>
	/// X positions for SetStampPosition, valid for indexes 0 to 5; any other index throws
	/// IndexOutOfRangeException.
	/// </summary>
	float[]	x_pos = new float[]{ 0, -365, -230, -92, 43, 181 };

	private enum STEP {
		BALL,
		LIGHT,
		STAMPEND
	}
	
	private const float B_SPEED	= 0.13f;
	private const float L_SPEED	= 0.3f;
	private const float SPEED2	= 300;
	
	// Use this for initialization
	void Start () {

		// Adds a modal state only if none is active; STAMPEND removes it, so the two calls are
		// paired.
		DialogManager dm = DialogManager.Instance;
		if(dm != null){
			if(!dm.IsModal){
				dm.AddModal();
			}
		}
	}
	
	void Update () {
		if( !end_flg ){
			switch( step ){
			case STEP.BALL:
				MoveTo( pBall, pOkStamp.transform.position.x, pOkStamp.transform.position.y, pOkStamp.transform.position.z );
				// Shrinks the ball toward 40×40 at 40/0.13, about 308 units per second.
				// ChangeScale reports true only on the frame after the scale has been clamped to
				// the target.
				if( ChangeScale( pBall, 40, 40, B_SPEED, false ) ){
					pBall.SetActive( false );
					plight.SetActive( true );
					pOkStamp.SetActive( true );
					ok_flg = true;
					step = STEP.LIGHT;
				}
				break;
			
			case STEP.LIGHT:
				// Grows the light at 300/0.3, which is 1000 units per second on both axes, until x
				// reaches 300 and y reaches 170.
				if( ChangeScale( plight, SPEED2, 170, L_SPEED, true ) ){
					plight.SetActive( false );
					step = STEP.STAMPEND;
				}
				break;
				
			case STEP.STAMPEND:
				DebugTool.Log("<color=lime>STEP.STAMPEND</color>");
                DialogManager dm = DialogManager.Instance;
                if (dm != null)
                {
                    if (dm.IsModal)
                    {
                        dm.SubModal();
                    }

                }
				pOkStamp.SetActive( false );
				
				// After this, Update does nothing, and CheckStompEnd returns true.
				end_flg = true;
				break;
			}
		}
	}	

	public void SetStampPosition( int num ){
		float	ry = pStampMove.transform.position.y;
		float	rz = pStampMove.transform.position.z;
		pStampMove.transform.position = new Vector3( x_pos[num], ry, rz );
	}

	public bool CheckStompEnd(){
		return	end_flg;
	}
	public bool CheckStompOK(){
		return	ok_flg;
	}
	public void SetStompOK( bool _flg ){
		ok_flg = _flg;
	}

	/*
	 * 目的星への移動
	 * pObj		: 移動オブジェクト
	 * rx,ry	: 目的星の位置
	*/
	public void MoveTo( GameObject pObj, float rx, float ry, float rz ){

		float dt = Time.deltaTime;

		float new_x		= 0;
		float new_y		= 0;
		float new_z		= 0;

		// Returns only on an exact match of all three coordinates; otherwise it steps 300×dt units
		// toward the target in the XY plane (6 units at dt 0.02), and z keeps its current value.
		if(( pObj.transform.position.x == rx )&&
		   ( pObj.transform.position.y == ry )&&
		   ( pObj.transform.position.z == rz )){
			DebugTool.Log ("return");
			return;
		}
		new_x	= pObj.transform.position.x;
		new_y	= pObj.transform.position.y;
		new_z	= pObj.transform.position.z;

		//rx、ryのワールド上の位置
		float	dx = rx - new_x;
		float	dy = ry - new_y;
		float	r0 = Mathf.Atan2( dy, dx );			//目的星を見るベクトル

		// i(ティック)秒間での移動量
		float	sinx = Mathf.Cos( r0 ) * SPEED2;
		float	siny = Mathf.Sin( r0 ) * SPEED2;

		new_x += dt * sinx;
		new_y += dt * siny;

		pObj.transform.position = new Vector3( new_x, new_y, new_z );

	}

	//-------------------------------------------------------------
	// スケールチェンジ
	// 引数：
	//			GameObject pObj		拡大縮小させるゲームオブジェクト
	//			float	rx, ry		目標X,Y
	//			float	speed		スピード
	//			bool	fio			true:大きくさせたい,false:小さくさせたい
	//-------------------------------------------------------------
	public bool ChangeScale( GameObject pObj, float rx, float ry, float speed, bool fio ){
		float dt = Time.deltaTime;
		
		float new_x		= 0;
		float new_y		= 0;
		float new_z		= 0;
		
		// A call that finds the scale already at the target returns true without changing it; z is
		// set to 0 on every call that changes the scale.
		if(( pObj.transform.localScale.x == rx )&&
		   ( pObj.transform.localScale.y == ry )){
			return true;
		}
		
		new_x	= pObj.transform.localScale.x;
		new_y	= pObj.transform.localScale.y;

		// When growing, both axes advance by dt×rx/speed and are clamped to their own targets.
		// When shrinking, y uses ry/speed instead.
		if( fio ){
			new_x += dt * ( rx / speed );
			new_y += dt * ( rx / speed );
			
			if( new_x >= rx ){
				new_x = rx;
			}
			if( new_y >= ry ){
				new_y = ry;
			}
		}else{
			new_x -= dt * ( rx / speed );
			new_y -= dt * ( ry / speed );
			if( new_x <= rx ){
				new_x = rx;
			}
			if( new_y <= ry ){
				new_y = ry;
			}
		}
		pObj.transform.localScale = new Vector3( new_x, new_y, new_z );
		return	false;
	}

}
