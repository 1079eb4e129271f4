/*
 * Shows every uniform set as a draggable row of avatars centred on x = 0 and names the centred one
 * in uniformViewName. SetupUniformViewList builds avatars only when the shared static list is
 * empty or its first entry is gone; otherwise it reuses them. Update shifts the row by the mouse
 * drag and calls CheckUniformIndex, and GetSlectUniformIndex turns the selection into a data id.
 */
using UnityEngine;

public class UniformViewList : MonoBehaviour {
	public Transform uniformView;
	/// <summary>
	/// Static, so the list outlives this instance; its avatars are its children and are built again
	/// once they are gone.
	/// </summary>
	public static PlayerAvatarController[]	uniformViewList = null;
	
	public Label uniformViewName;

	private	UniformSetData[]	dataList;
	private float	uniformX;
	public float		uniformViewW = 200;
	public float		uniformViewSpace = 50;
	private int			uniformNum;
	/// <summary>
	/// -10 matches neither -1 nor a valid position, so the first CheckUniformIndex always sees a
	/// change and writes the label, even if only to clear it.
	/// </summary>
	private int			index = -10;
	private float		modelY = -120.0f;
	private float		modelZ = 600.0f;
	
	private bool		isPress;
	private Vector3		pressStartPos;
	
	public Camera mCamera;
	private Renderer	mRenderer;
	public GameObject	objArea;
	
	public void Awake() {
	}
	
	// Use this for initialization
	public void Start () {
		mRenderer = objArea.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	public void Update () {
		if (isPress) {
			// Only releasing the button ends a drag here.
			if (Input.GetMouseButtonUp(0)) {
				isPress = false;
			} else {
				float halfView = uniformViewW + uniformViewSpace;
				// The clamp runs from the last avatar at x = 0 to the first at x = 0: [-1000, 0]
				// for 5 entries at 250 spacing. The centred start of -500 lies inside this range.
				float minX = -(halfView * (uniformNum-1));
				float maxX = 0;

				// pressStartPos is reset below every frame, so diff is this frame's movement in
				// screen pixels.
				float diff = Input.mousePosition.x - pressStartPos.x;
				uniformX += diff;
				
				if (uniformX > maxX) {
					uniformX = maxX;
				} else if (uniformX < minX) {
					uniformX = minX;
				}
				
				Vector3 vDelta = new Vector3(uniformX, modelY, modelZ);
				
				for (int i = 0; i < uniformNum; i ++) {
					uniformViewList[i].transform.position = vDelta;
					vDelta.x += halfView;
				}
				pressStartPos = Input.mousePosition;
				CheckUniformIndex();
			}
		} else {
			// A drag starts only when the click, as a world point at objArea's depth, is inside
			// objArea's renderer bounds.
			if( Input.GetMouseButtonDown(0) ){
				Vector3 temp = Input.mousePosition;
				temp.z = objArea.transform.position.z;
				Vector3 p = mCamera.ScreenToWorldPoint(temp);
				if (mRenderer.bounds.Contains(p)) {
					isPress = true;
					pressStartPos = temp;
				}	
			}
		}
	}
	
    public void SetupUniformViewList() {
		dataList = DataBase.ManagerBase <UniformSetDataManager,UniformSetData>.AllDataToArray;
		uniformNum = dataList.Length;
		if (uniformViewList == null || uniformViewList.Length == 0 || uniformViewList[0] == null) {
		
			if (uniformNum > 0) {
				uniformViewList = new PlayerAvatarController[uniformNum];
				
				float halfView = uniformViewW + uniformViewSpace;
				// Centres the row: with 5 entries and 250 spacing, uniformX is 250 * -2 = -500.
				// That places avatars at -500, -250, 0, 250 and 500, so the middle one starts
				// selected.
				uniformX = halfView * (-(uniformNum-1) / 2.0f);
				
				Vector3 vDelta = new Vector3 (uniformX, modelY, modelZ);
				
				for (int i = 0; i < uniformNum; i++) {
					Transform item = (Transform)Instantiate(uniformView, vDelta, new Quaternion(0, 180, 0, 1));
					if (item != null) {
						item.parent = transform;
						
						GameStateManager.DeactivateChildren (item.gameObject);
						((GameObject)item.gameObject).SetActiveRecursively(true);
						
						uniformViewList[i] = (PlayerAvatarController)item.GetComponent (typeof (PlayerAvatarController));
						
						UniformSetData data = DataBase.ManagerBase <UniformSetDataManager,UniformSetData>.Get (dataList [i].id);
						
						uniformViewList[i].Infomation.SetInfomation (data.field_uniform, null);
						
						uniformViewList[i].Generate();
					}
				
					vDelta.x += halfView;
				}
			}
		} else {
			// Reused avatars keep their positions, and uniformX follows the first one so the next
			// drag continues from there.
			uniformX = uniformViewList[0].transform.position.x;
		}
		
		// uniformNum and dataList are set above for every instance, so this loop also covers
		// avatars built by an earlier instance.
		for (int i = 0; i < uniformNum; i ++) {
			uniformViewList[i].PlayAnimation (PlayerAvatar.AnimationId.F_Stand, PlayMode.StopAll);
		}
		
		CheckUniformIndex();
    }
	
	public int GetSlectUniformIndex() {
		DebugTool.Log (index);
		if (index >= 0) {
			return dataList [index].id;
		}
		return index;
	}
	
	private void CheckUniformIndex() {
		int lastIndex = index;
		
		index = -1;
		
		for (int i = 0; i < uniformNum; i ++) {
			float posX = uniformViewList[i].transform.position.x;
			// The window is strictly within ±uniformViewW / 3 of 0, about ±66.7 at the default
			// 200; the first avatar inside it wins.
			if (posX < uniformViewW / 3 && posX > -uniformViewW / 3) {
				index = i;
				break;
			}
		}
		
		
		if (index != lastIndex) {
			// The label is cleared when nothing is centred and otherwise set to "No." plus the
			// data id. It is rewritten only when the selection changes.
			if (index < 0) {
				uniformViewName.Text = string.Empty;
				return;
			}
			
			uniformViewName.Text = "No." + dataList [index].id;
		}
	}
}
