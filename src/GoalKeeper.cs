using UnityEngine;

/// <summary>
/// Goalkeeper on the pitch or on the bench. Sibling of FieldPlayer: the shared state lives in
/// Player, and only the keeper's own stats are added here, held XOR-masked the same way as
/// FieldPlayer's. Slot ids follow PlayerPositionLabel: 0 is the starting keeper, INDEX_START_BENCH
/// and up the bench, INDEX_START_RESERVER and up the reserves.
/// </summary>
public class GoalKeeper : Player
{
	/// <summary>
	/// Masking pattern of FieldPlayer: the setter stores value XOR a fresh random key, and the
	/// getter XORs it back. Read and write only through the property.
	/// </summary>
	private int jump;
	private int jumpRandom;
	public int Jump
	{
		get { return jump ^ jumpRandom; }
		set { jump = value; jumpRandom = Random.Range(int.MinValue, int.MaxValue); jump ^= jumpRandom; }
	}
	private int saving;
	private int savingRandom;
	public int Saving
	{
		get { return saving ^ savingRandom; }
		set { saving = value; savingRandom = Random.Range(int.MinValue, int.MaxValue); saving ^= savingRandom; }
	}
	private int defense;
	private int defenseRandom;
	public int Defense
	{
		get { return defense ^ defenseRandom; }
		set { defense = value; defenseRandom = Random.Range(int.MinValue, int.MaxValue); defense ^= defenseRandom; }
	}
	private int toughness;
	private int toughnessRandom;
	public int Toughness
	{
		get { return toughness ^ toughnessRandom; }
		set { toughness = value; toughnessRandom = Random.Range(int.MinValue, int.MaxValue); toughness ^= toughnessRandom; }
	}
	private int stamina;
	private int staminaRandom;
	public int Stamina
	{
		get { return stamina ^ staminaRandom; }
		set { stamina = value; staminaRandom = Random.Range(int.MinValue, int.MaxValue); stamina ^= staminaRandom; }
	}

	/// <summary>
	/// Drag-and-drop swap of this keeper with a field player. A keeper cannot take a pitch slot, so
	/// both must sit on the bench or in the reserves. As in FieldPlayer.ChangeKeeperOnTheBench, the
	/// team arrays are written with the ids as they stood before the swap, the team is saved, and
	/// only then are the ids exchanged. lastPos is where this keeper stood before the drag.
	/// </summary>
	public void ChangePositionWithFieldPlayer(FieldPlayer player, Vector3 lastPos, Team userTeam)
	{
		if (positionID < PlayerPositionLabel.INDEX_START_BENCH || player.positionID < PlayerPositionLabel.INDEX_START_BENCH)
		{
			DebugTool.LogError("A goal keeper can only change places with a field player off the pitch.");
			return;
		}
		var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;

		int lastPositionID = this.positionID;
		PutIntoSlot(userTeam, tm, player.positionID, gameObject, 4);
		PutIntoSlot(userTeam, tm, lastPositionID, player.gameObject, player.positionCategory);

		userTeam.SaveUserTeamData();
		SwapSlots(player, lastPos);
		player.Positioning();
	}

	/// <summary>
	/// Swaps this keeper with another keeper. If either is the starting keeper (slot 0), the other
	/// becomes Team.goalKeeper and the back line is recomputed, because its defence bonus reads the
	/// keeper's defence. lastPos is where this keeper stood before the drag.
	/// </summary>
	public void KeeperChange(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
	{
		var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;

		int lastPositionID = this.positionID;
		PutIntoSlot(userTeam, tm, keeper.positionID, gameObject, 4);
		PutIntoSlot(userTeam, tm, lastPositionID, keeper.gameObject, 4);

		userTeam.SaveUserTeamData();
		SwapSlots(keeper, lastPos);
		keeper.NotSelected();
	}

	/// <summary>
	/// Writes go into slot id of the team and its label. Slot 0 is the starting keeper; a field
	/// slot (1 to 9) is refused. An object moved into the reserves has its avatar cleared.
	/// </summary>
	private static void PutIntoSlot(Team userTeam, TeamManager tm, int id, GameObject go, int iconCategory)
	{
		if (id == 0)
		{
			userTeam.goalKeeper = go;
			userTeam.UpdateDefenseLines();
			if (tm != null)
			{
				tm.keeperLabel.text = go.name;
			}
		}
		else if (id < PlayerPositionLabel.INDEX_START_BENCH)
		{
			DebugTool.LogError("A goal keeper cannot take field slot " + id);
		}
		else if (id < PlayerPositionLabel.INDEX_START_RESERVER)
		{
			userTeam.subPlayers[id - PlayerPositionLabel.INDEX_START_BENCH] = go;
			if (tm != null)
			{
				tm.subMembersLabel[id - PlayerPositionLabel.INDEX_START_BENCH].text = go.name;
				tm.subMembersIcons[id - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(iconCategory);
			}
		}
		else
		{
			userTeam.reserves[id - PlayerPositionLabel.INDEX_START_RESERVER] = go;
			PlayerAvatar.AvatarController avatarController = go.GetComponentInChildren<PlayerAvatar.AvatarController>();
			if (avatarController != null)
			{
				avatarController.CleanAvatar();
			}
		}
	}

	/// <summary>
	/// Exchanges slot id, starting-list index and world position with other; other moves to
	/// lastPos.
	/// </summary>
	private void SwapSlots(Player other, Vector3 lastPos)
	{
		int tempPositionID = this.positionID;
		this.positionID = other.positionID;
		other.positionID = tempPositionID;

		int tempStartingListIndex = this.startingListIndex;
		this.startingListIndex = other.startingListIndex;
		other.startingListIndex = tempStartingListIndex;

		this.transform.position = other.gameObject.transform.position;
		other.gameObject.transform.position = lastPos;
		NotSelected();
	}
}
