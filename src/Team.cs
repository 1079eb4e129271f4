/*
 * Holds one side of a match as an object that persists across scene loads: its goalkeeper, ten
 * field players, up to five substitutes and optional reserves, plus formation ids and two masked
 * totals. DefineTheRole must run before UpdateDefenseLines, because it fills roleIndex with the
 * field-player slots for each role. The visibility, layer and counting helpers walk the same
 * player arrays and read FieldPlayer, GoalKeeper or Player components from each object.
 * SaveUserTeamData writes the club numbers and formation into a TeamData record, and it stores
 * that record in game state only when the TeamManager marks neither a cup sign-up nor a legend
 * team.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Team : MonoBehaviour
{
	/// <summary>
	/// Values 0 to 19 are row indices into roleIndex, and All (20) is the extra row that lists
	/// every field slot.
	/// </summary>
	public enum Roles
	{
		LeftSide = 0,
		RightSide = 1,
		CenterMF = 2,
		FW = 3,
		LeftFW = 4,
		RightFW = 5,
		CenterFW = 6,
		Top = 7,
		SecondTop = 8,
		DeffensiveMF = 9,
		LeftDF = 10,
		RightDF = 11,
		CenterBack = 12,
		LastLine = 13,
		ForeCheck = 14,
		BuildUp = 15,
		MidControl = 16,
		MidPressure = 17,
		LeftControl = 18,
		RightControl = 19,
		All = 20
	}

	public string teamName;
	public int emblermID;
	public List<int> formationList;
	public OpponentData teamSource;
	public NpcClubData npcTeamSource;
	public LegendClubData legendSource;
	public GameObject goalKeeper;
	/// <summary>
	/// Slots line up with roleIndex entries, so the indices 0 to 9 stored there address this array.
	/// </summary>
	public GameObject[] fieldPlayers = new GameObject[10];
	public GameObject[] subPlayers = new GameObject[5];
	public GameObject[] reserves;
	public OpponentType userOrNPC;

	public int originalFormationID;
	public int SelectedFormationID;

	public bool[] selectableFormatons = new bool[24];

	/// <summary>
	/// One row per Roles value; each row holds indices into fieldPlayers.
	/// </summary>
	public int[][] roleIndex;


	int tp;
	int tpr;
	/// <summary>
	/// The stored field keeps the value XORed with a fresh random mask on every set, and the getter
	/// XORs the mask back. For example, setting 100 with mask m stores 100^m, and (100^m)^m reads
	/// back as 100.
	/// </summary>
	public int total_Parameter {
		get {
			return tp ^ tpr;
		}
		set {
			tp = value;
			tpr = UnityEngine.Random.Range (int.MinValue, int.MaxValue);
			tp = tp ^ tpr;
		}
	}
	
	int tb;
	int tbr;
	public int total_Bonus {
		get {
			return tb ^ tbr;
		}
		set {
			tb = value;
			tbr = UnityEngine.Random.Range (int.MinValue, int.MaxValue);
			tb = tb ^ tbr;
		}
	}


	void Awake () {
		// Because the object survives scene loads, ResetTeamAndPlayers is the explicit path that
		// tears it down.
		DontDestroyOnLoad (gameObject);
	}
	
	void OnDestroy () {
	}


	public void ResetTeamAndPlayers ()
	{
		Destroy (goalKeeper);
		
		foreach (var player in fieldPlayers) {
			Destroy (player);
		}
		
		foreach (var player in subPlayers) {
			if (player) {
				Destroy (player);
			}
		}
		if (reserves != null) {
			foreach (var player in reserves) {
				if (player) {
					Destroy (player);
				}
			}
		}
		
		// The team object goes last, after every player it references has been queued for
		// destruction.
		Destroy (gameObject);
	}




	public void ShowPlayers ()
	{
		foreach (var player in fieldPlayers) {
			// GetComponentsInChildren includes the player's own renderer and, by default, skips
			// inactive children.
			var renderers = player.GetComponentsInChildren<MeshRenderer> ();
			foreach (var renderer in renderers) {
				renderer.enabled = true;
			}
		}
		
		foreach (var player in subPlayers) {
			if (!player) continue;
			var renderers = player.GetComponentsInChildren<MeshRenderer> ();
			foreach (var renderer in renderers) 
			{
				renderer.enabled = true;
			}
		}
		
		var subRenderers = goalKeeper.GetComponentsInChildren<MeshRenderer> ();
		foreach (var renderer in subRenderers) 
		{
			renderer.enabled = true;
		}
	}


	public void HidePlayers ()
	{
		foreach (var player in fieldPlayers) {
			var renderers = player.GetComponentsInChildren<MeshRenderer> ();
			foreach (var renderer in renderers) {
				renderer.enabled = false;
			}
		}
		
		foreach (var player in subPlayers) {
			if (!player) continue;
			var renderers = player.GetComponentsInChildren<MeshRenderer> ();
			foreach (var renderer in renderers) 
			{
				renderer.enabled = false;
			}
		}
		
		var subRenderers = goalKeeper.GetComponentsInChildren<MeshRenderer> ();
		foreach (var renderer in subRenderers) 
		{
			renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Only the starting field players and the keeper change layer; substitutes and reserves keep
	/// their current one.
	/// </summary>
	public void ChangePlayersLayer (string layerName)
	{
		foreach (var item in fieldPlayers) {
			ChangeTargetLayer (item.transform, layerName);
		}
		
		ChangeTargetLayer (goalKeeper.transform, layerName);
	}
	
	/// <summary>
	/// Recurses depth-first, so every descendant at any depth gets the layer, not just direct
	/// children.
	/// </summary>
	private void ChangeTargetLayer (Transform target, string layerName) 
	{
		target.gameObject.layer = LayerMask.NameToLayer (layerName);
		foreach (Transform item in target) 
		{
			item.gameObject.layer = LayerMask.NameToLayer (layerName);
			ChangeTargetLayer (item, layerName);	
		}
	}
	
	
	
	
	
	
	
	public void DefineTheRole (int id)
	{
		//selection id is which team style would this game choose.
		roleIndex = new int[21][];

		// The loop below stops before index 20, so this row is never overwritten.
		roleIndex [20] = new int[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }; //this is [All] Attribute.

		//Decoding process for formation.
		for (int i = 0; i < (int)Roles.All; i++) {
			roleIndex [i] = TeamTacticsDataManager.roleActorsNumbers (id, i);

			for (int j = 0; j < roleIndex[i].Length; j++) {
				DebugTool.Log ("i=" + i + " j=" + j + " " + roleIndex [i] [j]);
			}
		}

	}

	public void SaveUserTeamData() {
		DebugTool.Log ("SaveUserTeamData");

		// While a match object exists in the scene, nothing is saved.
		var game = FindObjectOfType (typeof(TheGame)) as TheGame;
		if (game) {
			DebugTool.Log ("game now");

			return;
		}


		TeamManager teamManager = FindObjectOfType (typeof(TeamManager)) as TeamManager;
		if (teamManager != null) {
			if (teamManager.isUpdated == false) {
       			//updated
					teamManager.isUpdated = true;
			}
		}

		TeamData team;
		// The default target is the game-state team. A cup sign-up replaces it, and a legend team
		// replaces that, so legend wins when both flags are set.
		team = GameStateManager.TeamData.Value;

		if (teamManager != null && teamManager.teamSignUp) {
			team = teamManager.cupSaveTeamData;
		}
		if(teamManager != null && teamManager.teamLegend){
			team = teamManager.LegendSaveTeamData;
		}

		// The stored formation id is one-based; for example, originalFormationID 0 saves as 1.
		team.formation_id = originalFormationID + 1;
		team.goalKeeper = goalKeeper.GetComponent<Player> ().NumberInTheClub;

 		int i = 0;
		for (i = 0; i < fieldPlayers.Length; i++) {
			team.fieldPlayers [i] = fieldPlayers [i].GetComponent<Player> ().NumberInTheClub;
		}
		
		i = 0;
		// Null slots are skipped and i advances only on a hit, so saved substitutes pack from
		// index 0. For example, [A, null, B] saves as A at 0 and B at 1.
		foreach (var item in subPlayers) {
			if (item != null) {
				team.subPlayers [i] = item.GetComponent<Player> ().NumberInTheClub;
				i++;
			}
		}
		
		i = 0;
		if (reserves != null) {
			foreach (var item in reserves) {
				if (item != null) {
					team.reserves [i] = item.GetComponent<Player> ().NumberInTheClub;
					i++;
				}
			}
		}
		team.WorkToParam ();
		if (teamManager != null && teamManager.teamSignUp) {
			
				
		} else {
			if(teamManager != null && teamManager.teamLegend){

			}else{
				// Only this branch pushes the record back into game state; the cup and legend
				// records are changed in place but not stored here.
				GameStateManager.TeamData.UpdateData (team);
			}
			
		}
		DebugTool.Log ("Save:" + (teamManager != null && teamManager.isUpdated));
	}

	public void UpdateDefenseLines()
	{
		// Only field players listed in the LastLine row reposition, so roleIndex must already be
		// filled.
		foreach (var index in roleIndex[(int)Roles.LastLine]) {
			var target = fieldPlayers [index];
			var fp = target.GetComponent<FieldPlayer>();
			fp.Positioning();
		}
	}

	/// <summary>
	/// Sums rarityCount over the ten field players and the keeper; substitutes are not counted.
	/// </summary>
	public int GetMaxRearityCost(){
        int cnt = 0;
        foreach (var item in fieldPlayers) {
            FieldPlayer fp = item.GetComponent<FieldPlayer>();
            cnt += fp.rarityCount;
        }
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
        cnt += gk.rarityCount;
        return cnt;

    }
    /// <summary>
    /// The running maximum starts at 0, so the result is never below zero.
    /// </summary>
    public int GetMaxRearity() {
        int cnt = 0;
        foreach (var item in fieldPlayers) {
            FieldPlayer fp = item.GetComponent<FieldPlayer>();
            if (fp.rarityCount > cnt) {
                cnt = fp.rarityCount;
            }
            
        }
        GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
        if (gk.rarityCount > cnt) {
            cnt = gk.rarityCount;
        }
        return cnt;

    }

    public int GetBarcodeFootBallerNum(){
        int cnt = 0;
        foreach (var item in this.fieldPlayers) {
		    FieldPlayer fp = item.GetComponent<FieldPlayer> ();
			// The else-if means a player counts once even if both tests would match.
			if(fp.footballer_type == OwnedFootballerType.Barcode){
			    cnt++;
			}else if(Utility.IsBarcodeAwards(fp.id)){
			    cnt++;
			}
		}
		GoalKeeper gk = this.goalKeeper.GetComponent<GoalKeeper> ();
		if(gk.footballer_type == OwnedFootballerType.Barcode){
		    cnt++;
		}else if(Utility.IsBarcodeAwards(gk.id)){
		    cnt++;
		}
        return cnt;

    }
    public int GetLegendNum(){
        int cnt = 0;
        foreach (var item in this.fieldPlayers) {
		    FieldPlayer fp = item.GetComponent<FieldPlayer> ();
			if(fp.legend == 1){
			    cnt++;
			}
		}
		GoalKeeper gk = this.goalKeeper.GetComponent<GoalKeeper> ();
        if (gk.legend == 1) {
            cnt++;
        }
        return cnt;
    }
    public int GetNationalityNum(int nationality){
        int cnt = 0;
        foreach (var item in this.fieldPlayers) {
            FieldPlayer fp = item.GetComponent<FieldPlayer> ();
            if(fp.nationalityID == nationality){
                cnt++;
            }
        }
        GoalKeeper gk = this.goalKeeper.GetComponent<GoalKeeper> ();
        if(gk.nationalityID == nationality){
            cnt++;
        }

        return cnt;
    }
    /// <summary>
    /// Unlike the other counters, this one also includes non-null substitutes, and a player counts
    /// once whether flagged as helper, legend helper or both.
    /// </summary>
    public int GetFriendPlayerNum(){
    	int cnt = 0;
        foreach (var item in this.fieldPlayers) {
            FieldPlayer fp = item.GetComponent<FieldPlayer> ();
            if (fp.IsHelper || fp.IsLegendHelper) {
                cnt++;
            }
        }
        GoalKeeper gk = this.goalKeeper.GetComponent<GoalKeeper> ();
        if (gk.IsHelper || gk.IsLegendHelper) {
            cnt++;
        }
        
        foreach (var item in this.subPlayers) {
            if (item != null) {
                Player sp = item.GetComponent<Player> ();
                if (sp.IsHelper || sp.IsLegendHelper) {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    /// <summary>
    /// Returns the first match in this order: field players, then the keeper, then substitutes.
    /// Non-positive ids return null at once.
    /// </summary>
    public string GetAwardPlayerName(int avatarId){
    	if(avatarId <= 0){
    		return null;
    	}
    	foreach (var item in this.fieldPlayers) {
            FieldPlayer fp = item.GetComponent<FieldPlayer> ();
            if (fp.footballer_type == OwnedFootballerType.Pc && fp.id == avatarId) {
                return fp.name;
            }
        }
        GoalKeeper gk = this.goalKeeper.GetComponent<GoalKeeper> ();
        if (gk.footballer_type == OwnedFootballerType.Pc && gk.id == avatarId) {
            return gk.name;
        }
        foreach (var item in this.subPlayers) {
            if (item != null) {
                Player sp = item.GetComponent<Player> ();
                // Substitutes match on id alone, without the Pc type test used for the starting
                // players.
                if (sp.id == avatarId) {
                    return sp.name;
                }
            }
        }
        return null;
    }
}
