using UnityEngine;
using System.Collections.Generic;

public class PlayerDragAndDrop : MonoBehaviour {

	public TeamManager teamManager;

    private Team userTeam;

	private Vector3 lastPos = Vector3.zero;
	
	//Drag
	public UIScrollList list;
	public UIScrollList formationlist;
	private Camera guiCamera;
	
	private GameObject player;
	
	private GameObject lastSelected;
	
	private FieldPlayer thisPlayer;
	private FieldPlayer nextPlayer;
	
	private GoalKeeper thisKeeper;
	private GoalKeeper nextKeeper;
	
	private PlayerPositionLabel thisLabel;
	
	private GameObject whoToChange;
	
	public static bool isMoving;
	
	public LayerMask mask;
	
	public static bool isDragging;
	
	//Depends on camera position. Do not edit
	private float dToP;
	
	private bool isDragKeeper;
	
	private int dragPositonID;
	
	public GameObject labelTouchArea;
	
	private Renderer mRenderer;
	
	public TargetRing targetRing;    
    
    public MemberChangeWindow memberChangeWindowPrefab;
    private MemberChangeWindow memberChangeWindowObject;    
    
    public PlayerInformationWindow infoWindowPrefab;
    private PlayerInformationWindow infoWindowObj;        
    
    public static bool windowOn = false;
	void Awake(){
        
        windowOn = false;
        
		isMoving = false;
		isDragging = false;
		
		mRenderer = labelTouchArea.GetComponent("Renderer") as Renderer;
		
	}
	
	void OnEnable(){
        userTeam = GameObject.Find ("Player Team").GetComponent<Team> ();
        guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
		
	}

	void FixedUpdate () {
        if (DialogManager.Instance.IsModal)
        {
            return;
        }
        if (isMoving){
            return;
        }
        if (windowOn == true)
        {
            return;
        }
        if ((Application.platform == RuntimePlatform.Android) ||
            (Application.platform == RuntimePlatform.IPhonePlayer)){
            if (Input.touchCount > 0){
                var ray = guiCamera.ScreenPointToRay(Input.GetTouch(0).position);
                DragObjectByRay(ray);
            } else {
                ChangeObjectsConfirm();
            }
        } else {
            if (Input.GetButton("Fire1"))
            {                
                var ray = guiCamera.ScreenPointToRay (Input.mousePosition);
                DragObjectByRay (ray);
            }
            else
            {
                ChangeObjectsConfirm();
            }
		}
	}
	
	private void DragObjectByRay(Ray ray){
		if (!isDragging){
			RaycastHit hit;
			if (teamManager.nowShowing != this.userTeam){
				return;
			}
			if (Physics.Raycast (ray, out hit, float.PositiveInfinity, mask)) {
				if (hit.collider.tag == "Stadium"){
					return;
				}
				player = hit.collider.gameObject;
                lastPos = player.transform.position;
                
				dToP = hit.distance - 100;
				
				if (hit.collider.tag == "Position Label"){										
					var pos = Input.mousePosition;
					pos.z = labelTouchArea.transform.position.z;
					var inPoint = guiCamera.ScreenToWorldPoint (pos);
					if (!mRenderer.bounds.Contains(inPoint)){
						return;	
					}
					thisLabel = player.GetComponent<PlayerPositionLabel>();										
					lastSelected = player;
					lastPos = thisLabel.thisPlayer.gameObject.transform.position;
					isDragging = true;
					dragPositonID = thisLabel.thisPlayer.positionID;
					isDragKeeper = thisLabel.isHeKeeper;
					
				} else {
					//Unset the last selece
					if (lastSelected && lastSelected.tag != "Position Label"){
						lastSelected.transform.localScale = new Vector3(48, 48, 48);
					}
					
					//True scaling
					lastSelected = player;
					player.transform.localScale = new Vector3(64, 64, 64);
					
					
					thisPlayer = null;
					thisKeeper = null;
					if (hit.collider.tag == "Field Player"){
						thisPlayer = player.GetComponent<FieldPlayer>();
						thisPlayer.isDragged = true;
						dragPositonID = thisPlayer.positionID;
						isDragKeeper = false;
					} 
					if (hit.collider.tag == "Goal Keeper"){
						thisKeeper = player.GetComponent<GoalKeeper>();		
						dragPositonID = thisKeeper.positionID;
						isDragKeeper = true;
					}
					isDragging = true;
				}
				
				targetRing.Catch(player);
			}
			
			if (isDragging){
				teamManager.ChangeDragIcon(true, isDragKeeper, dragPositonID);
			}
		} else {
            if (teamManager.nowShowing == userTeam) {
				list.touchScroll = false;
				formationlist.touchScroll = false;
				if (thisLabel){
					var vec = ray.GetPoint (10);
					vec.z = 400;
					player.transform.position = vec;
				} else {
					player.transform.position = ray.GetPoint(dToP) - (Vector3.up * 40);
				}
			}
			var dVec = Vector3.forward;
			var cVec = ray.GetPoint (dToP);
			ray = new Ray(cVec, dVec);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit, float.PositiveInfinity, mask)){
				if (hit.collider.tag == "Stadium"){
					return;
				}
				if (whoToChange != null && whoToChange == hit.collider.gameObject){									
					return;
				}
				
				whoToChange = hit.collider.gameObject;
				
				
				
				if (nextPlayer != null){
					nextPlayer.StopScaling();
					nextPlayer = null;
				}
				if (nextKeeper != null){
					nextKeeper.StopScaling();
					nextKeeper = null;
				}
				
				if (whoToChange.tag == "Field Player"){
					nextPlayer = whoToChange.GetComponent<FieldPlayer>();
					
					//Fix for composing GK
					if (player.tag == "Goal Keeper"){
						if (dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH){
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextPlayer = null;
							return;
						}
					}
					
					if (thisLabel != null){
						if (thisLabel.thisPlayer.gameObject == whoToChange){
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextPlayer = null;
							return;		
						}
						
						if (thisLabel.thisPlayer.gameObject.tag == "Goal Keeper"){
							if (dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH){
								targetRing.Hit(whoToChange, false);
								whoToChange = null;
								nextPlayer = null;
								return;
							}							
						}
					}
					
					nextPlayer.StartScaling();
				} else if (whoToChange.tag == "Goal Keeper"){
					nextKeeper = whoToChange.GetComponent<GoalKeeper>();
					
					//Fix for composing GK
					if (player.tag == "Field Player"){
						if (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH){
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextKeeper = null;
							return;
						}
					}
					
					if (thisLabel){
						if (thisLabel.thisPlayer.gameObject == whoToChange){
							targetRing.Hit(whoToChange, false);
							whoToChange = null;
							nextKeeper = null;
							return;
						}
						
						if (thisLabel.thisPlayer.gameObject.tag == "Field Player"){							
							if (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH){
								targetRing.Hit(whoToChange, false);
								whoToChange = null;
								nextKeeper = null;
								return;
							}							
						}
					}
					
					nextKeeper.StartScaling();
				} else {
					whoToChange = null;
				}

				
				//Fix for missing Keeper's scaling up bug
				if (whoToChange != null){
					targetRing.Hit(player, true);
				}
			} else {
                if (player != null)
                {
                    targetRing.Catch(player);
                }
				
				whoToChange = null;
				
				if (nextPlayer){
					nextPlayer.StopScaling();
					nextPlayer = null;
				}
				
				if (nextKeeper){
					nextKeeper.StopScaling();
					nextKeeper = null;
				}			
			}
		}
	}
	
	private void ChangeObjectsConfirm(){
	
		if (memberChangeWindowObject != null) {
			return;
		}

		if (isDragging){
						
			if (whoToChange){
                DebugTool.Log("ChangeObjectsConfirm");
				GameObject raw = null;
				if (thisLabel){
					raw = thisLabel.thisPlayer.gameObject;
					if (nextPlayer){
						ChangeMember(raw.gameObject, nextPlayer.gameObject);
					}else{
						ChangeMember(raw.gameObject, nextKeeper.gameObject);
					}
					return;
				} else {	// Formation from team
					if (thisPlayer){
						if (nextPlayer){
							ChangeMember(thisPlayer.gameObject, nextPlayer.gameObject);
							return;
						}
						if (nextKeeper){							
							ChangeMember(thisPlayer.gameObject, nextKeeper.gameObject);
							return;
						}
					} else if (thisKeeper){
						if (nextPlayer){
							ChangeMember(thisKeeper.gameObject, nextPlayer.gameObject);
							return;
						}
						if (nextKeeper){
							ChangeMember(thisKeeper.gameObject, nextKeeper.gameObject);
							return;
						}	
					}				
				}
				
			} else {
				
				if (player != null) {
					if (thisLabel == null){
						player.transform.localScale = new Vector3(48, 48, 48);
						player.transform.position = lastPos;
					} else {
						thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
					}					
				}
				
			}
			teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID);
			
			list.touchScroll = true;
			formationlist.touchScroll = true;
			
			player = null;
			thisKeeper = null;
			thisPlayer = null;
			thisLabel = null;
			whoToChange = null;
			nextKeeper = null;
			nextPlayer = null;
			isDragging = false;
			
			targetRing.End();
		}
	}
	
	private void ChangeObjects(){
	
		if (isDragging){
						
			if (whoToChange){
                
                DebugTool.Log("ChangeObjects");
				int thisListIndex = 0, nextListIndex = 0;
				GameObject raw = null;
				
				if (thisLabel){
                    DebugTool.Log("label");
					if (nextPlayer){
                        DebugTool.Log("player:" + isDragKeeper);
						nextListIndex = nextPlayer.startingListIndex;
						raw = thisLabel.thisPlayer.gameObject;
						thisListIndex = thisLabel.thisPlayer.startingListIndex;
                        
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(raw);
						thisLabel.listItem.UpdatePlayer(whoToChange);
						
						//check it is keeper or not
						if (isDragKeeper){
							GoalKeeper thisGK = (raw.GetComponent(typeof(GoalKeeper))) as GoalKeeper;
							thisLabel.ChangeKeeper(thisGK, nextPlayer.gameObject.transform.position, this.userTeam);
						} else {
							FieldPlayer thisFP = (raw.GetComponent(typeof(FieldPlayer))) as FieldPlayer;
							thisLabel.ChangeTheFieldPlayer(thisFP, nextPlayer.gameObject.transform.position, this.userTeam);
						}
						nextPlayer.StopScaling();
						
                    } else if (nextKeeper) {
                        DebugTool.Log("keeper:" + isDragKeeper);
						nextListIndex = nextKeeper.startingListIndex;
						raw = thisLabel.thisPlayer.gameObject;
						thisListIndex = thisLabel.thisPlayer.startingListIndex;
						
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(raw);
						thisLabel.listItem.UpdatePlayer(whoToChange);
						
						//check it is keeper or not
                        if (isDragKeeper){
                            GoalKeeper thisGK = (raw.GetComponent(typeof(GoalKeeper))) as GoalKeeper;
							thisLabel.ChangeKeeper(thisGK, nextKeeper.gameObject.transform.position, this.userTeam);
						} else {
							FieldPlayer thisFP = (raw.GetComponent(typeof(FieldPlayer))) as FieldPlayer;
							thisLabel.ChangeTheFieldPlayer(thisFP, nextKeeper.gameObject.transform.position, this.userTeam);
						}
						nextKeeper.StopScaling();
					}
					thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
				} else if (thisPlayer){
                    DebugTool.Log("thisPlayer");
					if (nextPlayer){
                        
						thisListIndex = thisPlayer.startingListIndex;
						nextListIndex = nextPlayer.startingListIndex;
                        
						thisPlayer.DropIntoThePosition(nextPlayer, lastPos, this.userTeam);
						
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
						list.GetItem(thisListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextPlayer.StopScaling();
                        
					} else if (nextKeeper){
                        
						thisListIndex = thisPlayer.startingListIndex;
						nextListIndex = nextKeeper.startingListIndex;
                        
						thisPlayer.ChangeKeeperOnTheBench(nextKeeper, lastPos, this.userTeam);
						
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
						list.GetItem(thisListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextKeeper.StopScaling();
					}
				} else if (thisKeeper){
                    DebugTool.Log("thisKeeper");
					if (nextPlayer){
						thisListIndex = thisKeeper.startingListIndex;
						nextListIndex = nextPlayer.startingListIndex;
                        
						thisKeeper.ChangePositionWithFieldPlayer(nextPlayer, lastPos, this.userTeam);
						
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
						list.GetItem(thisListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextPlayer.StopScaling();						
					} else if (nextKeeper){
						thisListIndex = thisKeeper.startingListIndex;
						nextListIndex = nextKeeper.startingListIndex;
                        
                        thisKeeper.KeeperChange(nextKeeper, lastPos, this.userTeam);
						
						list.GetItem(nextListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
						list.GetItem(thisListIndex).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
						nextKeeper.StopScaling();	
					}					
					thisKeeper.StopScaling();
				}
				
                DebugTool.Log(thisListIndex + " -> " + nextListIndex);
                
                // メンバーチェンジの誘導状態遷移
                {
                    UserData user = GameStateManager.UserData.Value;
                    if (  user != null )
                    {
                        // フォーメーションのメンバーチェンジのみ誘導を出す
                        // ベンチメンバーの人は出ないので注意
                        // チュートリアル中ではない状態遷移
                        if( user.tutorial2.status == (int)TutorialState.MEMBER_CHANGE_TUTORIAL_3)
                        {
                            TeamData teamData = GameStateManager.TeamData.Value;
                            
                            //フォーメーション事態に変更があったか
                            bool b_FormationChange = true;
                            int subPlayerIndex = -1;
							List<long> list = new List<long>();
							for (int i = 0; i < teamData.fieldPlayers.Length; ++i)
							{
								if (teamData.fieldPlayers[i] != 0)
								{
									list.Add(teamData.fieldPlayers[i]);
								}
							}
							
							for( int i = 0; i < ReturnButton.SubPlayerID.Count; ++i )
							{
								if( list.Contains( ReturnButton.SubPlayerID[i] ) == false )
								{
									b_FormationChange = false;
									for (int j = 0; j < teamData.subPlayers.Length; ++j)
									{										
										if( ReturnButton.SubPlayerID[i] == teamData.subPlayers[j] )
										{
											subPlayerIndex = j;
											break;
										}
									}
									break;
								}
							}
                            list.Clear();
							list = null;
                            
							if(b_FormationChange)//フォーメーション事態に変更なし
							{
								GuidanceManager.EndGuidanceStateEasy( GuidanceState.MEMBER_CHANGE_FIRST_DIALOG );
							}
							else if(subPlayerIndex >= 0) //フォーメーション事態に変更あり
							{
								Team team = GameObject.Find ("Player Team").GetComponent<Team> ();
                                
								Player SubPlayer = team.subPlayers[subPlayerIndex].GetComponent<Player>();
								GameObject fieldPlayer = null;
								foreach(GameObject go in team.fieldPlayers)
								{
									Player field = go.GetComponent<Player>();
									if (field.positionCategory == SubPlayer.positionCategory && !ReturnButton.SubPlayerName.Contains(field.name))
									{
										fieldPlayer = field.gameObject;
										break;
									}
								}
								if( fieldPlayer != null )
								{
									// 誘導メンバーチェンジ
									GuidanceManager.instance.StartMemberChange( SubPlayer.gameObject, fieldPlayer );
								}
							}
						}                    
                    }
                }
				if (thisListIndex >= 19)
                {
					if (raw){
						teamManager.SetupPointLabels(raw, true);
					}
					teamManager.ResetReserveAvatar();
					Resources.UnloadUnusedAssets();
				}				
			} else {
				
				if (player != null) {
					if (thisLabel == null){
						player.transform.localScale = new Vector3(48, 48, 48);
						player.transform.position = lastPos;
					} else {
						thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
					}					
				}
			}
			teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID);
			
			list.touchScroll = true;
			formationlist.touchScroll = true;
			
			player = null;
			thisKeeper = null;
			thisPlayer = null;
			thisLabel = null;
			whoToChange = null;
			nextKeeper = null;
			nextPlayer = null;
			isDragging = false;
			
			targetRing.End();
		}
	}
	
	private void CancelChange(){
		if (nextPlayer != null){
			nextPlayer.StopScaling();
		}
		if (nextKeeper != null){
			nextKeeper.StopScaling();
		}
		if (player != null) {
			if (thisLabel == null){
				player.transform.localScale = new Vector3(48, 48, 48);
				player.transform.position = lastPos;
			} else {
				thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position + new Vector3(-132, 0, -5);
			}					
		}
		teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID);
			
		list.touchScroll = true;
		formationlist.touchScroll = true;
			
		player = null;
		thisKeeper = null;
		thisPlayer = null;
		thisLabel = null;
		whoToChange = null;
		nextKeeper = null;
		nextPlayer = null;
		isDragging = false;
			
		targetRing.End();
	}
	
	private void MoveFieldPlayer(GameObject player, float distance){
		
		var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		player.transform.position = ray.GetPoint(distance);
		
	}
	
	private void LeaveFieldPlayer(GameObject player, float distance){
		
		
		
	}
	
	private void ChangeThePlayer(GameObject player){
		
	}
	
	
	
	public void FormationChanged () {
	}
	
    public void ShowTheWindow(GameObject player)
    {        
        DebugTool.Log("ShowTheWindow");
        // プレイヤーがなければ処理を飛ばす
        if (player == null) {
			return;
		}
		// ドラッグ中は出さない
		if (isDragging){
			return;
		}
        // すでに出ている場合は出さない
        if (infoWindowObj != null) {
            return;
        }        
        // 相手チームでもスキルとかを出すために呼ばれるようになったので
        // すでに表示しているかをチェックする bool
        bool enemy = false;
        windowOn = true;
        // 相手チームのアレか？
        if (teamManager.nowShowing != teamManager.playerTeam)
        {
            enemy = true;            
        }
        // 表示タイミングをインスタンス生成にする
        infoWindowObj = Instantiate (infoWindowPrefab, new Vector3(0, 40, 390), Quaternion.identity) as PlayerInformationWindow;
        infoWindowObj.UpdateTheInformation (player, enemy, null);
    }
	
	public void SetTargetRing(GameObject _obj, bool _active)
	{
		if( _obj == null )
		{
			return;
		}
	}
	
    public void ChangeMember( GameObject _playerA, GameObject _playerB )
    {
        memberChangeWindowObject = Instantiate (memberChangeWindowPrefab) as MemberChangeWindow;
        if (memberChangeWindowObject != null)
        {
            memberChangeWindowObject.OpendWindow( _playerA, _playerB, this.CallbackCloseMemberChangeWindow );
        }
    }
    
    public void CallbackCloseMemberChangeWindow( int _result )
    {
        DebugTool.Log("CallbackCloseMemberChangeWindow:" + _result);
        // はい
        if (_result != 0)
        {
            // メンバーチェンジを確定
            ChangeObjects();            
        }
        else {
            // ドロップした位置にもどす
            CancelChange();
        }
        Destroy(memberChangeWindowObject.gameObject);
        memberChangeWindowObject = null;
    }
	
}
