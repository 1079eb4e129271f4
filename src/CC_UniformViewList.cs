/*
 * Shows every uniform set as a row of avatars that the user drags sideways, and tracks which
 * avatar sits at the centre. SetupUniformViewList builds the avatars once and lays them out from x
 * = 0 in steps of uniformViewW + uniformViewSpace. Update moves the whole row by the mouse drag
 * and then calls CheckUniformIndex, which picks the centred avatar and swaps its animation.
 * GetSlectUniformIndex turns that choice into a data id, and the arrow objects are shown or hidden
 * from the scroll offset after setup and after each drag.
 */
using UnityEngine;

public class CC_UniformViewList : MonoBehaviour {
	public Transform uniformView;
	/// <summary>
	/// Static, so every instance of this class shares it; entries are filled in the same order as
	/// dataList.
	/// </summary>
	public static PlayerAvatarController[] uniformViewList;

	public Label uniformViewName;

	private UniformSetData[] dataList;
	/// <summary>
	/// World x of the first avatar; each later avatar sits a further uniformViewW +
	/// uniformViewSpace to its right.
	/// </summary>
	private float uniformX;
	public float uniformViewW = 200;
	public float uniformViewSpace = 50;
	private int uniformNum;
	/// <summary>
	/// Position in dataList of the centred avatar, or -1 when none is centred.
	/// </summary>
	private int index = -1;
	private float modelY = -170.0f;
	private float modelZ = 600.0f;
	private static readonly int PRESET_UNIFORM_INDEX = 0;
	private PlayerAvatar.AnimationId WAIT_MOTION_ID = PlayerAvatar.AnimationId.C_Select;
	private PlayerAvatar.AnimationId ACTIVE_MOTION_ID = PlayerAvatar.AnimationId.F_Fullspeed;
	
	private bool isPress;
	private Vector3 pressStartPos;

	public Camera mCamera;
	private Renderer mRenderer;
	public GameObject objArea;

	public GameObject objectArrowL;
	public GameObject objectArrowR;

	public void Awake() {
	}

	// Use this for initialization
	public void Start () {
		mRenderer = objArea.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	public void Update () {
		DialogManager dlgManager = DialogManager.Instance;
		float halfView = uniformViewW + uniformViewSpace;
		// The row scrolls between the first avatar at x = 0 and the last at x = 0; with 5 entries
		// and the default spacing of 250, uniformX stays in [-1000, 0].
		float minX = -(halfView * (uniformNum - 1));
		float maxX = 0;

		float lastPosX = uniformX;
		if (isPress) {
			// Releasing the button or a modal dialog opening ends the drag.
			if (Input.GetMouseButtonUp (0) || dlgManager.IsModal) {
				isPress = false;
			} else {
				

				// pressStartPos is reset below every frame, so diff is only this frame's mouse
				// movement in screen pixels.
				float diff = Input.mousePosition.x - pressStartPos.x;
				uniformX += diff;
				
				if (uniformX > maxX) {
					uniformX = maxX;
				} else if (uniformX < minX) {
					uniformX = minX;
				}
				
				Vector3 vDelta = new Vector3 (uniformX, modelY, modelZ);
				
				for (int i = 0; i < uniformNum; i ++) {
					uniformViewList [i].transform.position = vDelta;
					vDelta.x += halfView;
				}
				pressStartPos = Input.mousePosition;
				CheckUniformIndex ();
			}
		} else {
			// A drag starts only when the click, turned into a world point at objArea's depth,
			// falls inside objArea's renderer bounds.
			if (Input.GetMouseButtonDown (0) && !dlgManager.IsModal) {
				Vector3 temp = Input.mousePosition;
				temp.z = objArea.transform.position.z;
				Vector3 p = mCamera.ScreenToWorldPoint (temp);
				if (mRenderer.bounds.Contains (p)) {
					isPress = true;
					pressStartPos = temp;
				}	
			}
		}

		//接続オブジェクト調整
		float areaWidth = maxX - minX;
		// Arrows are refreshed only when this frame moved the row. With minX -1000 the left arrow
		// shows when uniformX is below -470 and the right one when it is above -530. With one
		// entry areaWidth is 0, so both arrows stay hidden.
		if (uniformX != lastPosX) {
			if (objectArrowL != null) {
				GameStateManager.DeactivateChildren (objectArrowL, (uniformX < maxX - areaWidth * 0.47f));
				objectArrowL.SetActiveRecursively (uniformX < maxX - areaWidth * 0.47f);
			}
			if (objectArrowR != null) {
				GameStateManager.DeactivateChildren (objectArrowR, (uniformX > minX + areaWidth * 0.47f));
				objectArrowR.SetActiveRecursively (uniformX > minX + areaWidth * 0.47f);
			}
		}
	}

    public void SetupUniformViewList() {
		// Builds avatars only while uniformNum is 0. Later calls, such as going back from the
		// emblem panel, keep the existing avatars and their positions and only reset animations
		// and arrows.
		if (uniformNum == 0) {
			dataList = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.AllDataToArray;
			uniformNum = dataList.Length;
			if (uniformNum > 0) {
				uniformViewList = new PlayerAvatarController[uniformNum];
				
				float halfView = uniformViewW + uniformViewSpace;

				// 表示位置の初期化
				float p = 0;
				uniformX = p;

				for (int i = 0; i < uniformNum; i++) {
					// Copies go at x = p, so default sizes give 0, 250, 500 and so on, and the
					// first uniform starts centred.
					Transform item = (Transform)
						Instantiate (uniformView, new Vector3 (p, modelY, modelZ), 
						new Quaternion (0, 180, 0, 1));
					if (item != null) {
						item.parent = transform;
					
						GameStateManager.DeactivateChildren (item.gameObject);
						item.gameObject.SetActiveRecursively (true);
					
						uniformViewList [i] = (PlayerAvatarController)item.GetComponent (typeof (PlayerAvatarController));
					
						// The set is looked up again by id to read the field uniform that the
						// avatar wears.
						UniformSetData data = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Get (dataList [i].id);
					
						uniformViewList [i].Infomation.SetInfomation (data.field_uniform, null);
					
						uniformViewList [i].Generate ();
					}
				
					p += halfView;
				}
			}


			DebugTool.Log ("********************SetupUniformViewList********************");
			DebugTool.Log ("uniformNum = " + uniformNum);
		}
		DebugTool.Log ("uniformNum = " + uniformNum);
		
		// index still holds the last selection, so the chosen avatar replays the active motion. On
		// the first call index is -1, and CheckUniformIndex below then cross-fades entry 0 to
		// active.
		for (int i = 0; i < uniformNum; i ++) {
			if( index == i ){
				uniformViewList[i].PlayAnimation (ACTIVE_MOTION_ID, PlayMode.StopAll);
			}else{
				uniformViewList[i].PlayAnimation (WAIT_MOTION_ID, PlayMode.StopAll);
			}
		}
		
		CheckUniformIndex();

		//panel接続オブジェクト調整
		float halfView2 = uniformViewW + uniformViewSpace;
		float minX = -(halfView2 * (uniformNum - 1));
		float maxX = 0;
		float areaWidth = maxX - minX;
		if (objectArrowL != null) {
			GameStateManager.DeactivateChildren (objectArrowL, (uniformX < maxX - areaWidth * 0.47f));
			objectArrowL.SetActiveRecursively (uniformX < maxX - areaWidth * 0.47f);
		}
		if (objectArrowR != null) {
			GameStateManager.DeactivateChildren (objectArrowR, (uniformX > minX + areaWidth * 0.47f));
			objectArrowR.SetActiveRecursively (uniformX > minX + areaWidth * 0.47f);
		}

    }
	
	/// <summary>
	/// Returns the data id of the centred uniform set, not its position, or -1 when nothing is
	/// centred.
	/// </summary>
	public int GetSlectUniformIndex() {
		DebugTool.Log (index);
		if (index >= 0) {
			return dataList [index].id;
		}
		return index;
	}

	/// <summary>
	/// Works before SetupUniformViewList: it loads dataList if needed and returns the first entry's
	/// id. Throws when there are no uniform sets.
	/// </summary>
	public int GetPresetUniformId() {
		if(dataList == null) {
			dataList = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.AllDataToArray;
		}
		if(dataList.Length == 0) {
			throw new System.Exception("uniformSetのマスターデータにデータがありません");
		}
		return dataList[PRESET_UNIFORM_INDEX].id;
	}
	
	/// <summary>
	/// Picks the first avatar whose world x lies strictly within ±uniformViewW / 2 of 0, which is
	/// ±100 by default; with the default 250 spacing only one can be inside that window. On a
	/// change, the new avatar cross-fades to ACTIVE_MOTION_ID and the old one back to
	/// WAIT_MOTION_ID over 0.3.
	/// </summary>
	private void CheckUniformIndex() {
		int lastIndex = index;
		
		index = -1;
		
		for (int i = 0; i < uniformNum; i ++) {
			float posX = uniformViewList[i].transform.position.x;
			if (posX < uniformViewW / 2.0f && posX > -uniformViewW / 2.0f) {
				index = i;
				break;
			}
		}
		
		if( index != lastIndex ){
			if( index < 0 ){
			}else{
				uniformViewList[index].CrossFadeAnimation(ACTIVE_MOTION_ID, 0.3f, PlayMode.StopAll);
			}
			if( lastIndex >= 0 ){
				uniformViewList[lastIndex].CrossFadeAnimation(WAIT_MOTION_ID, 0.3f, PlayMode.StopAll);
			}
		}
	}

	private void OnPressWindow() {
	}
}
