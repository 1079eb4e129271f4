/*
 * Arranges the player's team and the opposing team for a formation id. The goalkeeper and ten
 * field players are tweened into place from Formation.formations. The player team's subs are set
 * directly and its reserves get the new formation id. data.FormationChanged is then called. iTween
 * start and end callbacks on the player team's field tweens toggle data.isMoving. The private
 * builders create placeholder avatars with colliders and components, using shared avatar settings.
 */
using UnityEngine;

public class PlayerGenerator : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of every formation tween.
    /// </summary>
    private const float movingTime = 1.5f;

    public Team playerTeam;
    public Team opposingTeam;

    public Team playerTeamPrefab;
    public Team opposingTeamPrefab;

    public TheGame gameManager;

    public GameObject MainCamera;
    public GameObject Red;
    public GameObject Blue;
    public GameObject RedGK;
    public GameObject BlueGK;
    public GameObject GoalKeeperRed;
    public GameObject GoalKeeperBlue;
	public PlayerData data;

    public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
    public PlayerAvatarInfomation src = new PlayerAvatarInfomation();

    private GameObject player;
    public GameObject anchor;
    public SelectStartingLinup startingLinups;
    public SelectReserveMember reserveMembers;



	void Awake()
    {
	}
	
	/// <summary>
	/// Lays out formation 0 at startup, so playerTeam, anchor and data must already be assigned.
	/// </summary>
	void Start ()
    {
        SetRedTeamFormation(0);

        if (gameManager)
        {
        }
	}
	
	void Update ()
    {
	}



    //-------------------------MY TEAM-------------------------//
	public void SetRedTeamFormation(int id)
    {
        // Formation.formations[id] needs at least ten entries, and each field player needs a
        // FieldPlayer component.
        playerTeam.SelectedFormationID = id;
		playerTeam.DefineTheRole(id);

		//place the players
		Vector3 anchorPos = anchor.transform.position;
		//place the goalkeeper
		iTween.MoveTo(playerTeam.goalKeeper, iTween.Hash("position", anchorPos, "time", movingTime, "easeType", iTween.EaseType.easeInOutExpo));
		//place the field players
		Vector2[] currentFormation = Formation.formations[id];
		// Formation offsets are scaled by 20. With the anchor at (0,0) and offset (2,1), a player
		// goes to x -40, y 20, z 700.
		float span = 20;
		for (int i = 0; i < 10; i++)
		{
			// Every one of these tweens calls MoveStarted and MoveEnded, so the first tween to
			// finish clears isMoving.
			iTween.MoveTo(playerTeam.fieldPlayers[i],
			              iTween.Hash("onstart", "MoveStarted", "onstarttarget", gameObject,
			              			"x", anchorPos.x - currentFormation[i].x * span, 
			              			"y", anchorPos.y + currentFormation[i].y*span,
			              			"z", 700,
			              			"time", movingTime, 
			              			"easeType", iTween.EaseType.easeInOutExpo,
			              			"oncomplete", "MoveEnded", "oncompletetarget", gameObject
			              			));
			FieldPlayer tmp = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
			tmp.positionID = i;
			tmp.formationID = id;
			tmp.hisTeam = playerTeam;
			tmp.Positioning();
		}
		
		//settling the subs
		for (int i = 0; i < 5; i++)
		{
			// Empty sub slots are skipped. Subs jump straight into place without a tween.
			if (!playerTeam.subPlayers[i]) continue;
			playerTeam.subPlayers[i].transform.position = new Vector3(anchorPos.x - Formation.subsPossition[i].x * span, anchorPos.y + Formation.subsPossition[i].y*span,700);
			FieldPlayer tsmp = playerTeam.subPlayers[i].GetComponent<FieldPlayer>();
			if (tsmp != null)
			{
				tsmp.formationID = id;
			}
		}
		
		// Reserves only get the formation id and are not moved.
		if (playerTeam.reserves !=null)
		{
			for (int i = 0; i < playerTeam.reserves.Length; i++)
			{
				if (!playerTeam.reserves[i]) continue;
				FieldPlayer tsmpp = playerTeam.reserves[i].GetComponent<FieldPlayer>();
                if (tsmpp != null)
				{
					tsmpp.formationID = id;
				}
			}
		}
		
		data.FormationChanged();
    }





    //-------------------------THE OPPONENT STILL IN THE BLUE TEAM-------------------------//
	public void SetBlueTeamFormation(int id)
    {
		opposingTeam.SelectedFormationID = id;
		opposingTeam.DefineTheRole(id);
		
		//goal keeper
		Vector3 anchorPos = new Vector3 (24, 0, 0);
		iTween.MoveTo(opposingTeam.goalKeeper, iTween.Hash("position", anchorPos, "time", movingTime, "easeType", iTween.EaseType.easeInOutExpo));
		//field player
		Vector2[] currentFormation = Formation.formations[id];
		for (int i = 0; i < 10; i++)
		{
			// Unlike the player team, offsets here are unscaled and the y offset goes to z. Offset
			// (2,1) gives x 22, z 1, with no isMoving callbacks.
			iTween.MoveTo(opposingTeam.fieldPlayers[i],
			              iTween.Hash("x", anchorPos.x - currentFormation[i].x, 
			              			"z", anchorPos.y + currentFormation[i].y,
			              			"time", movingTime, 
			              			"easeType", iTween.EaseType.easeInOutExpo));
			FieldPlayer tmp = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
			tmp.positionID = i;
			tmp.formationID = id;
			tmp.hisTeam = opposingTeam;
			tmp.Positioning();
		}
		data.FormationChanged();
    }




    //-------------------------MAKING THE PLAYERS MOVE-------------------------//
	public void MoveStarted()
	{
		DebugTool.Log("Move Started");
		// iTween calls this through the onstart message sent to this object.
		data.isMoving = true;
	}




	public void MoveEnded()
	{
		DebugTool.Log("Move Ended");
		data.isMoving = false;
	}







	private void CreateGoalKeeper()
	{
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyGoalKeeper();
		avatar.name = "山岸健吾";

		avatar.gameObject.tag = "Goal Keeper";
		// Scale 32 also scales the box collider defined below in local units.
		avatar.gameObject.transform.localScale = new Vector3(32, 32, 32);
		
		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		ChangeTargetLayer(avatar.gameObject.transform, "Goal Keeper");
		ShowTargetMeshes(avatar.gameObject);
		
		GoalKeeper tmp = avatar.gameObject.AddComponent<GoalKeeper>();
		tmp.hisTeam = playerTeam;
		playerTeam.goalKeeper = avatar.gameObject;
		
		
		// Collider centered one unit up, 1 wide, 2 high and 2 deep before scaling.
		BoxCollider collider = avatar.gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3(0, 1, 0);
		collider.size = new Vector3(1, 2, 2);
	}





	private void CreateFieldPlayer(int i)
	{
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyFieldPlayer();
		// Field players are numbered from 1 and subs from 11.
		avatar.name = "プレイヤー "+(i+1);
		
		avatar.gameObject.tag = "Field Player";
		avatar.gameObject.transform.localScale = new Vector3(32, 32, 32);

		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
		ShowTargetMeshes(avatar.gameObject);

		FieldPlayer tmp = avatar.gameObject.AddComponent<FieldPlayer>();
		tmp.positionID = i;
		tmp.hisTeam = playerTeam;

		BoxCollider collider = avatar.gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3(0, 1, 0);
		collider.size = new Vector3(1, 2, 2);

		playerTeam.fieldPlayers[i] = avatar.gameObject;
	}


	private void CreateSubPlayer(int i)
	{
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyFieldPlayer();
		avatar.name = "プレイヤー "+(i+11);
		
		avatar.gameObject.tag = "Field Player";
		avatar.gameObject.transform.localScale = new Vector3(32, 32, 32);

		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
		ShowTargetMeshes(avatar.gameObject);
		
		FieldPlayer tmp = avatar.gameObject.AddComponent<FieldPlayer>();
		tmp.positionID = i;
		tmp.hisTeam = playerTeam;

		BoxCollider collider = avatar.gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3(0, 1, 0);
		collider.size = new Vector3(1, 2, 2);

		playerTeam.subPlayers[i] = avatar.gameObject;
	}


#region Utility



    //-------------------------CHANGING THE LAYER OF AN OBJECT, REGARDLESS OF CHILDREN HIERARCHY-------------------------//
	void ChangeTargetLayer(Transform target, string layerName)
	{
		// Recurses through every descendant, so the whole hierarchy ends up on the layer.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}




    //-------------------------CHANGING THE TAG OF AN OBJECT, ONLY OUTER OBJECT-------------------------//
	void ChangeTargetTag(GameObject target, string tagName)
	{
		target.tag = tagName;
	}




    //-------------------------SHOW THE MESH WHEN THE OBJECT HAVE GENERATED-------------------------//
	void ShowTargetMeshes(GameObject target)
	{
		// Enables every MeshRenderer found under the target; inactive children are not included by
		// default.
		MeshRenderer[] renderer = target.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer r in renderer)
		{
			r.enabled = true;
		}
	}




    //-------------------------VANISHING THE MESH-------------------------//
	void HideTargetMeshes(GameObject target)
	{
		MeshRenderer[] renderer = target.GetComponentsInChildren<MeshRenderer>();
		
		foreach (MeshRenderer r in renderer)
		{
			r.enabled = false;
		}
	}




    //-------------------------PLAYER GENERATION-------------------------//
    PlayerAvatar.AvatarController CreatePlayerTeamDummyFieldPlayer()
    {  
        // src and avatarInfo are shared fields, so each call overwrites the settings left by the
        // previous one before Create runs.
        src.uniform.player_type = PlayerAvatarType.FieldPlayer;
        src.uniform.shirt_id = 3;
        src.uniform.shirt_color_id = 2;
        avatarInfo.SetInfomation(src, null);
        avatarInfo.playerType = PlayerAvatar.PlayerType.FieldPlayer;

		PlayerAvatar.AvatarController avatar = PlayerAvatar.AvatarController.Create(avatarInfo);

		return avatar;
    }


    PlayerAvatar.AvatarController CreatePlayerTeamDummyGoalKeeper()
    {  
        src.uniform.player_type = PlayerAvatarType.GoalKeeper;
        src.uniform.shirt_id = 5;
        src.uniform.shirt_color_id = 2;
        avatarInfo.SetInfomation(src, null);
        avatarInfo.playerType = PlayerAvatar.PlayerType.GoalKeeper;

        PlayerAvatar.AvatarController avatar = PlayerAvatar.AvatarController.Create(avatarInfo);

        return avatar;
    }

#endregion
}
