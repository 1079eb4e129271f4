/*
 * Keeps one field player's stats and position bonuses, and swaps players between the field, bench
 * and reserve slots of a Team, updating TeamManager labels when one exists. Positioning finds the
 * slot's bonus index in Formation.positionBonus. It then starts a coroutine that fills the nine
 * bonus properties and sets Total, PlayerPower and bonusTotal. Slot ids above 9 clear the bonuses.
 * Static twins of the same maths work on OwnedFootballerData without a FieldPlayer instance. All
 * bonus maths reads four static constants, which Awake or GetBonusTotalPoint must load before any
 * bonus is computed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class FieldPlayer : Player
{
    public enum parameterIDs
    {
        Level,
        Exp,
        ShotPower,
        Header,
        Speed,
        Toughness,
        Agility,
        Assist,
        Control,
        Defense,
        Tactics,
        Stamina,
    };
    /// <summary>
    /// Variants a center attacking midfielder slot (bonus index 6) can take; MAX serves only as the
    /// length of the score array in the selectors.
    /// </summary>
    public enum CenterAttackingMidFielderType
    {
        PlayMaker,
        ShadowStriker,
        ZeroTop,
        MAX,
    }
    /// <summary>
    /// Variants for a side attacking midfielder slot (bonus index 5); MAX sizes the score array.
    /// </summary>
    public enum SideAttackingMidFielderType
    {
        SideAttacker,
        ShadowStriker,
        MAX,
    }
    /// <summary>
    /// Variants for a side half slot (bonus index 4); MAX sizes the score array.
    /// </summary>
    public enum SideHalfType
    {
        SideHalf,
        PlaceKicker,
        MAX,
    }
    /// <summary>
    /// Variants for a one top slot (bonus index 10); MAX sizes the score array.
    /// </summary>
    public enum OneTopType
    {
        CenterForward,
        Striker,
        MAX,
    }
    public  bool isDragged;
    /// <summary>
    /// When true, CB_Bonus and SB_Bonus read the team and keeper from GameStateManager data instead
    /// of from hisTeam's GoalKeeper component.
    /// </summary>
    public  bool isNoGame;
    public int[] Parameters = new int[14];

	/// <summary>
	/// Row index into Formation.positionBonus, used as is by Positioning and GetPositionBonusID;
	/// GetBonusTotalPoint instead derives its row as formation_id - 1.
	/// </summary>
	public int formationID;
    /// <summary>
    /// Copies four match constants into static fields, so every instance's Awake rewrites the same
    /// shared values; the bonus formulas read them, and bonusRate passes through its masking
    /// setter.
    /// </summary>
    void Awake()
    {
        bonusRate = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue);
        threshold = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_TACTICAL_BONUS_RATE").floatValue);
        gkBonusFactor = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GK_DEFENSE_BONUS_DENOMI").floatValue);
        tacticalBonusDenomi = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_DENOMI").floatValue);
    }

	/// <summary>
	/// Each stat below is held in two fields: the value XORed with a random mask, and the mask. The
	/// getter XORs them back. Every set draws a new mask, so the stored field changes even when the
	/// same value is written twice. For example, value 5 with mask 3 is stored as 6, and 6 ^ 3
	/// gives back 5.
	/// </summary>
	private int total;
	private int totalRandom;
	/// <summary>
	/// Sum of the nine stats and their bonuses, written by Positioning; Tactics is not part of it.
	/// </summary>
	public int Total
	{
		get { return total ^ totalRandom; }
		set { total = value; totalRandom = Random.Range(int.MinValue, int.MaxValue); total ^= totalRandom; }
	}
	private int pp;
	private int ppr;
	/// <summary>
	/// Sum of the nine stats without any bonus.
	/// </summary>
	public int PlayerPower
	{
		get { return pp ^ ppr; }
		set { pp = value; ppr = Random.Range(int.MinValue, int.MaxValue); pp ^= ppr; }
	}
	private int bt;
	private int btr;
	/// <summary>
	/// Sum of the nine bonuses; Positioning sets it to 0 for an off-field slot.
	/// </summary>
	public int bonusTotal
	{
		get { return bt ^ btr; }
		set { bt = value; btr = Random.Range(int.MinValue, int.MaxValue); bt ^= btr; }
	}
	private int shotPower;
	private int shotPowerRandom;
	public int ShotPower
	{
		get { return shotPower ^ shotPowerRandom; }
		set { shotPower = value; shotPowerRandom = Random.Range(int.MinValue, int.MaxValue); shotPower ^= shotPowerRandom; }
	}
	private int shotBonus;
	private int shotBonusRandom;
	public int ShotBonus
	{
		get { return shotBonus ^ shotBonusRandom; }
		set { shotBonus = value; shotBonusRandom = Random.Range(int.MinValue, int.MaxValue); shotBonus ^= shotBonusRandom; }
	}
	private int header;
	private int headerRandom;
	public int Header
	{
		get { return header ^ headerRandom; }
		set { header = value; headerRandom = Random.Range(int.MinValue, int.MaxValue); header ^= headerRandom; }
	}
	private int headerBonus;
	private int headerBonusRandom;
	public int HeaderBonus
	{
		get { return headerBonus ^ headerBonusRandom; }
		set { headerBonus = value; headerBonusRandom = Random.Range(int.MinValue, int.MaxValue); headerBonus ^= headerBonusRandom; }
	}
	private int agility;
	private int agilityRandom;
	public int Agility
	{
		get { return agility ^ agilityRandom; }
		set { agility = value; agilityRandom = Random.Range(int.MinValue, int.MaxValue); agility ^= agilityRandom; }
	}
	private int agilityBonus;
	private int agilityBonusRandom;
	public int AgilityBonus
	{
		get { return agilityBonus ^ agilityBonusRandom; }
		set { agilityBonus = value; agilityBonusRandom = Random.Range(int.MinValue, int.MaxValue); agilityBonus ^= agilityBonusRandom; }
	}
	private int assist;
	private int assistRandom;
	public int Assist
	{
		get { return assist ^ assistRandom; }
		set { assist = value; assistRandom = Random.Range(int.MinValue, int.MaxValue); assist ^= assistRandom; }
	}
	private int assistBonus;
	private int assistBonusRandom;
	public int AssistBonus
	{
		get { return assistBonus ^ assistBonusRandom; }
		set { assistBonus = value; assistBonusRandom = Random.Range(int.MinValue, int.MaxValue); assistBonus ^= assistBonusRandom; }
	}
	private int control;
	private int controlRandom;
	public int Control
	{
		get { return control ^ controlRandom; }
		set { control = value; controlRandom = Random.Range(int.MinValue, int.MaxValue); control ^= controlRandom; }
	}
	private int controlBonus;
	private int controlBonusRandom;
	public int ControlBonus
	{
		get { return controlBonus ^ controlBonusRandom; }
		set { controlBonus = value; controlBonusRandom = Random.Range(int.MinValue, int.MaxValue); controlBonus ^= controlBonusRandom; }
	}
	private int defense;
	private int defenseRandom;
	public int Defense
	{
		get { return defense ^ defenseRandom; }
		set { defense = value; defenseRandom = Random.Range(int.MinValue, int.MaxValue); defense ^= defenseRandom; }
	}
	private int defenseBonus;
	private int defenseBonusRandom;
	public int DefenseBonus
	{
		get { return defenseBonus ^ defenseBonusRandom; }
		set { defenseBonus = value; defenseBonusRandom = Random.Range(int.MinValue, int.MaxValue); defenseBonus ^= defenseBonusRandom; }
	}
	private int speed;
	private int speedRandom;
	public int Speed
	{
		get { return speed ^ speedRandom; }
		set { speed = value; speedRandom = Random.Range(int.MinValue, int.MaxValue); speed ^= speedRandom; }
	}
	private int speedBonus;
	private int speedBonusRandom;
	public int SpeedBonus
	{
		get { return speedBonus ^ speedBonusRandom; }
		set { speedBonus = value; speedBonusRandom = Random.Range(int.MinValue, int.MaxValue); speedBonus ^= speedBonusRandom; }
	}
	private int toughness;
	private int toughnessRandom;
	public int Toughness
	{
		get { return toughness ^ toughnessRandom; }
		set { toughness = value; toughnessRandom = Random.Range(int.MinValue, int.MaxValue); toughness ^= toughnessRandom; }
	}
	private int toughnessBonus;
	private int toughnessBonusRandom;
	public int ToughnessBonus
	{
		get { return toughnessBonus ^ toughnessBonusRandom; }
		set { toughnessBonus = value; toughnessBonusRandom = Random.Range(int.MinValue, int.MaxValue); toughnessBonus ^= toughnessBonusRandom; }
	}
	private int stamina;
	private int staminaRandom;
	public int Stamina
	{
		get { return stamina ^ staminaRandom; }
		set { stamina = value; staminaRandom = Random.Range(int.MinValue, int.MaxValue); stamina ^= staminaRandom; }
	}
	private int staminaBonus;
	private int staminaBonusRandom;
	public int StaminaBonus
	{
		get { return staminaBonus ^ staminaBonusRandom; }
		set { staminaBonus = value; staminaBonusRandom = Random.Range(int.MinValue, int.MaxValue); staminaBonus ^= staminaBonusRandom; }
	}
	private int tactics;
	private int tacticsRandom;
	/// <summary>
	/// Has no bonus counterpart; the bonus formulas use it as the tactics term and as the cap on
	/// how much a stat adds to the bonus factor.
	/// </summary>
	public int Tactics
	{
		get { return tactics ^ tacticsRandom; }
		set { tactics = value; tacticsRandom = Random.Range(int.MinValue, int.MaxValue); tactics ^= tacticsRandom; }
	}
    /// <summary>
    /// Stored as a masked int of value × 10000, so only four decimal places survive: 0.12345
    /// truncates to 1234 and reads back as 0.1234. A stored 0 reads back as 0, which
    /// GetBonusTotalPoint treats as not yet loaded.
    /// </summary>
    private static int br;
    private static int brr;
    public static float bonusRate
    {
        get { return (br ^ brr) / 10000f; }
        set { br = (int)(value * 10000f); brr = Random.Range(int.MinValue, int.MaxValue); br ^= brr; }
    }
    /// <summary>
    /// Cap ratio: no single bonus may exceed (int)(stat × threshold). This and the two fields below
    /// are plain statics without masking.
    /// </summary>
    public static float threshold;
    /// <summary>
    /// Divisor applied to the per-defender share of the keeper's defense in the defense-line bonus.
    /// </summary>
    public static float gkBonusFactor;
    /// <summary>
    /// Divisor for the tactics or stat term in the last factor of the bonus formula.
    /// </summary>
    public static float tacticalBonusDenomi;

    /// <summary>
    /// Applies the number texture for slot index i to this player's uniform. The user's
    /// field_uniform.number_id picks the texture set.
    /// </summary>
    public void UpdateUniformNumber(int i)
    {
        UserData user_data = GameStateManager.UserData.Value;
        int number_id = user_data.field_uniform.number_id;
        // Slot 0 loads number 02, slot 3 loads number 05, and slot 8 loads number 10.
        i += 2;

        // Takes the first SkinnedMeshRenderer under this object. Renderer.materials hands this
        // renderer its own material instances, so the texture change does not reach a shared
        // material.
        SkinnedMeshRenderer uniform_renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        int material_count = uniform_renderer.materials.Length;
        Material material = null;
        // With six or fewer materials the last one is used; with seven or more, the one at index
        // 6.
        if( 6 >=  material_count )
        {
            material = uniform_renderer.materials[material_count - 1];
        }
        else
        {
            material = uniform_renderer.materials[6]; 
        }
        string path;

        
        // Numbers below 10 get a leading zero so the number part has two digits. i=5 gives
        // number_05_0 followed by number_id, and i=11 gives number_11_0 followed by number_id.
        if (i >= 10)
        {
            path = "Character/Textures/Number/number_" + i + "_0" + number_id;
        }
        else
        {
            path = "Character/Textures/Number/number_0" + i + "_0" + number_id;
        }
        // Resources.Load gives null when nothing exists at the path, and the as cast gives null
        // for a non-texture asset; in both cases mainTexture is set to null.
        Texture number_texture = Resources.Load(path) as Texture;
        material.mainTexture = number_texture;
    }

    /// <summary>
    /// Swaps slot id, starting list index and world position with player. It then reruns
    /// Positioning on both, so each picks up the bonuses, uniform number and team total of its new
    /// slot. The Team arrays, labels and saved data are not touched here.
    /// </summary>
    public void ExchangeThePosition(FieldPlayer player)
    {
        var tempPositionID = this.positionID;
        this.positionID = player.positionID;
        player.positionID = tempPositionID;

        var tempStartingListIndex = this.startingListIndex;
        this.startingListIndex = player.startingListIndex;
        player.startingListIndex = tempStartingListIndex;

        var position = this.transform.position;
        this.transform.position = player.gameObject.transform.position;
        player.gameObject.transform.position = position;

        // Positioning must follow the id swap; run before it, each player would get the bonuses of
        // the slot it is leaving.
        Positioning();
        player.Positioning();
    }
    /// <summary>
    /// Swaps this player with player across field and bench slots. Each GameObject is written into
    /// the other's Team array slot and TeamManager label and icon. Then the team is saved, ids and
    /// list indexes are swapped, and positions and bonuses are refreshed. A slot id at or above
    /// INDEX_START_RESERVER is not written to any array here.
    /// </summary>
    public void DropIntoThePosition(FieldPlayer player, Vector3 lastPos,Team userTeam)
    {
        // TeamManager may be absent; every label and icon write is guarded, so the Team arrays
        // still change without it.
        var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;

        // Kept because this.positionID is overwritten before player receives the old value.
        int lastPositionID = this.positionID;
        // Field ids index fieldPlayers directly; bench ids are shifted down by INDEX_START_BENCH,
        // so with a bench start of 11, id 13 writes subPlayers[2].
        if (this.positionID < PlayerPositionLabel.INDEX_START_BENCH)
        {
            userTeam.fieldPlayers[this.positionID] = player.gameObject;
            if (tm != null)
            {
                tm.fieldPlayersLabel[this.positionID].text = player.gameObject.name;
                tm.fieldPlayerIcons[this.positionID].SetIcon(player.positionCategory);
            }
        }
        else if(this.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
        {
            userTeam.subPlayers[this.positionID - PlayerPositionLabel.INDEX_START_BENCH] = player.gameObject;
            if (tm != null)
            {
                tm.subMembersLabel[this.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = player.gameObject.name;
                tm.subMembersIcons[this.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
            }
        }

        // Mirror step: this player's GameObject goes into the slot player currently holds.
        if (player.positionID < PlayerPositionLabel.INDEX_START_BENCH)
        {
            userTeam.fieldPlayers[player.positionID] = this.gameObject;
            if (tm != null)
            {
                tm.fieldPlayersLabel[player.positionID].text = this.gameObject.name;
                tm.fieldPlayerIcons[player.positionID].SetIcon(this.positionCategory);
            }
        }
        else if (player.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
        {
            userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
            if (tm != null)
            {
                tm.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
                tm.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.positionCategory);
            }
        }
        // Saved after both arrays are updated and before the positionID fields are swapped.
        userTeam.SaveUserTeamData();
        this.positionID = player.positionID;
        player.positionID = lastPositionID;
        DebugTool.Log(this.positionID + " / " + player.positionID);
        var tempStartingListIndex = this.startingListIndex;
        this.startingListIndex = player.startingListIndex;
        player.startingListIndex = tempStartingListIndex;

        // This player takes player's current position, while player goes to lastPos given by the
        // caller rather than to this object's current position.
        this.transform.position = player.gameObject.transform.position;
        player.gameObject.transform.position = lastPos;
        // Runs after the id swap, so each player's bonuses are computed for its new slot.
        Positioning();
        player.Positioning();
        NotSelected();
    }
    /// <summary>
    /// Swaps this field player with a GoalKeeper that holds a bench slot. The keeper goes into this
    /// player's bench or reserve slot, and this player into the keeper's bench slot. Then the team
    /// is saved and the ids and list indexes are swapped. The keeper's slot is always computed as
    /// keeper.positionID - INDEX_START_BENCH.
    /// </summary>
    public void ChangeKeeperOnTheBench(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
    {
        var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;

        int lastPositionID = this.positionID;
        // Any id below INDEX_START_RESERVER is handled as a bench slot; its label gets icon
        // category 4 instead of a value read from the keeper.
        if (this.positionID < PlayerPositionLabel.INDEX_START_RESERVER)
        {
            userTeam.subPlayers[this.positionID - PlayerPositionLabel.INDEX_START_BENCH] = keeper.gameObject;
            if (tm != null)
            {
                tm.subMembersLabel[this.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = keeper.gameObject.name;
                tm.subMembersIcons[this.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(4);
            }

        }
        else
        {
            // Reserve slots index reserves from INDEX_START_RESERVER. No label is updated for
            // them, and the keeper's avatar is cleaned if an AvatarController sits under it.
            userTeam.reserves[this.positionID - PlayerPositionLabel.INDEX_START_RESERVER] = keeper.gameObject;

            PlayerAvatar.AvatarController avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
            if (avatarController != null)
                avatarController.CleanAvatar();
        }

        // This player always lands in the keeper's bench slot, whichever branch ran above.
        userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
        if (tm != null)
        {
            tm.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
            tm.subMembersIcons[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.positionCategory);
        }

        // Saved before the id swap, in the same order as DropIntoThePosition.
        userTeam.SaveUserTeamData();
        this.positionID = keeper.positionID;
        keeper.positionID = lastPositionID;
        var tempStartingListIndex = this.startingListIndex;
        this.startingListIndex = keeper.startingListIndex;
        keeper.startingListIndex = tempStartingListIndex;

        this.transform.position = keeper.gameObject.transform.position;
        keeper.gameObject.transform.position = lastPos;
        // Only this player runs Positioning; the keeper is moved to lastPos without any bonus
        // refresh from this class.
        NotSelected();
        Positioning();
	
    }

    /// <summary>
    /// Swaps ids and list indexes with player and moves player onto this player's position. Shows
    /// player's first child MeshRenderer and hides this one's. Only player's bonuses are refreshed;
    /// Team arrays and saved data stay as they were.
    /// </summary>
    public void ChangedBySubstitute(FieldPlayer player)
    {
        var tempPositionID = this.positionID;
        this.positionID = player.positionID;
        player.positionID = tempPositionID;

        var tempStartingListIndex = this.startingListIndex;
        this.startingListIndex = player.startingListIndex;
        player.startingListIndex = tempStartingListIndex;

        player.gameObject.transform.position = this.transform.position;
        // GetComponentInChildren returns the first MeshRenderer found, so only that one renderer
        // is toggled on each object.
        this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        player.gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
        player.Positioning();
    }

    public void CopyParameters()
    {

    }

    /// <summary>
    /// Refreshes this player for its current positionID and pushes the new total to TeamManager.
    /// </summary>
    public void Positioning()
    {
        Positioning(positionID, true);
    }
    /// <summary>
    /// Recomputes bonuses and the three totals for slot _id. Ids 0–9 look up a bonus index for this
    /// formationID and start the matching bonus coroutine. When _update is true, the uniform number
    /// and TeamManager total are refreshed too.
    /// </summary>
    public void Positioning(int _id,bool _update)
    {
        DebugTool.Log("Positioning: " + name + " -> " + _id);
        {
            // Above 9 the slot is off the field: with every bonus reset to 0, stats summing 500
            // give Total 500, PlayerPower 500 and bonusTotal 0.
            if (_id > 9)
            {
                Reset_Bonus();
                Total = ShotPower + ShotBonus + Header + HeaderBonus + Agility + AgilityBonus +
                    Assist + AssistBonus + Control + ControlBonus + Defense + DefenseBonus +
                    Speed + SpeedBonus + Stamina + StaminaBonus + Toughness + ToughnessBonus;
                PlayerPower = ShotPower + Header + Agility + Assist + Control + Defense + Speed + Stamina + Toughness;
                bonusTotal = 0;
                if (_update)
                {
                    var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                    if (tm != null)
                    {
                        // UpdateTheTotal runs only after Total is rewritten, so the team sum sees
                        // this player's new value.
                        tm.UpdateTheTotal(hisTeam);
                    }
                }
            }
            else
            {
                if (_update)
                {
                    // With _update false, the uniform texture is left as it was.
                    UpdateUniformNumber(_id);
                }
                // Bonus indexes 0–12 pick a position. Most map straight to one coroutine, while 4,
                // 5, 6 and 10 first pick a variant from the player's skills and stats. Any other
                // value starts nothing and leaves the earlier bonus values in place.
                int bonusIndex = Formation.positionBonus[formationID][_id];
                DebugTool.Log(formationID + " bonusIndex" + bonusIndex);
                // StartCoroutine runs each bonus coroutine up to its first yield before returning,
                // and every bonus property is set before that yield. So the sums below already use
                // the new bonuses; Name in the SetBonusPoints-based coroutines is set only on a
                // later resume.
                switch (bonusIndex)
                {
                    case 0:
                        StartCoroutine(CB_Bonus());
                        break;
                    case 1:
                        StartCoroutine(SB_Bonus());
                        break;
                    case 3:
                        StartCoroutine(CH_Bonus());
                        break;
                    case 2:
                        StartCoroutine(DH_Bonus());
                        break;
                    case 4:
                        // Side half: SideHalf applies position 4 data, PlaceKicker position 12.
                        SideHalfType type0Idx = SelectSideHalfType();
                        if (type0Idx == SideHalfType.SideHalf)
                        {
                            StartCoroutine(SH_Bonus());
                        }
                        else if (type0Idx == SideHalfType.PlaceKicker)
                        {
                            StartCoroutine(PlaceKicker_Bonus());
                        }
                        break;
                    case 5:
                        // Side attacking midfielder: SideAttacker applies position 5 data,
                        // ShadowStriker position 11.
                        SideAttackingMidFielderType type1Idx = SelectSideAttackingMidfielderType();
                        if (type1Idx == SideAttackingMidFielderType.SideAttacker)
                        {
                            StartCoroutine(SAM_Bonus());
                        }
                        else if (type1Idx == SideAttackingMidFielderType.ShadowStriker)
                        {
                            StartCoroutine(SecondTop_Bonus());
                        }
                        break;
                    case 6:
                        // Center attacking midfielder: PlayMaker applies position 6 data,
                        // ShadowStriker position 11.
                        CenterAttackingMidFielderType type2Idx = SelectCenterAttackingMidfielderType();
                        if (type2Idx == CenterAttackingMidFielderType.PlayMaker)
                        {
                            StartCoroutine(CAM_Bonus());
                        }
                        else if (type2Idx == CenterAttackingMidFielderType.ShadowStriker)
                        {
                            StartCoroutine(SecondTop_Bonus());
                        }
                        break;
                    case 7:
                        StartCoroutine(FW_Bonus());
                        break;
                    case 8:
                        StartCoroutine(CFW_Bonus());
                        break;
                    case 9:
                        StartCoroutine(Wing_Bonus());
                        break;
                    case 10:
                        // One top: CenterForward reuses position 8 data, Striker applies position
                        // 10.
                        OneTopType type9Idx = SelectOneTopType();
                        if (type9Idx == OneTopType.CenterForward)
                        {
                            StartCoroutine(CFW_Bonus());
                        }
                        else if (type9Idx == OneTopType.Striker)
                        {
                            StartCoroutine(OneTop_Bonus());
                        }
                        break;
                    case 11:
                        StartCoroutine(SecondTop_Bonus());
                        break;

                    case 12:
                        StartCoroutine(PlaceKicker_Bonus());
                        break;
                }
                // Worked example: nine stats summing 500 with bonuses summing 40 give Total 540,
                // PlayerPower 500 and bonusTotal 40.
                Total = ShotPower + ShotBonus + Header + HeaderBonus + Agility + AgilityBonus +
                    Assist + AssistBonus + Control + ControlBonus + Defense + DefenseBonus +
                    Speed + SpeedBonus + Stamina + StaminaBonus + Toughness + ToughnessBonus;
                PlayerPower = ShotPower + Header + Agility + Assist + Control + Defense + Speed + Stamina + Toughness;
                bonusTotal = ShotBonus + HeaderBonus + AgilityBonus + AssistBonus + ControlBonus + DefenseBonus + SpeedBonus + StaminaBonus + ToughnessBonus;
                if (_update)
                {
                    var tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                    if (tm != null)
                    {
                        tm.UpdateTheTotal(hisTeam);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the nine bonuses from position 0 data, as SetBonusPoints would, but defense goes
    /// through GetDefenseLineBonus, which adds a share of the keeper's defense. There is no yield
    /// before the end, so every value, Name included, is set before StartCoroutine returns.
    /// </summary>
    IEnumerator CB_Bonus()
    {
        int POS_ID = 0;

        HeaderBonus = GetBonusPoint(Header, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).heading);
        ShotBonus = GetBonusPoint(ShotPower, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).kick);
        SpeedBonus = GetBonusPoint(Speed, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).speed);
        ToughnessBonus = GetBonusPoint(Toughness, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).toughness);
        AssistBonus = GetBonusPoint(Assist, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).assist);
        ControlBonus = GetBonusPoint(Control, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).control);
        // Outside isNoGame the keeper is read from hisTeam's GoalKeeper component; with isNoGame
        // it comes from GameStateManager's team and owned footballer data.
        if (!isNoGame)
        {
            DefenseBonus = GetDefenseLineBonus(Defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense);
        }
        else//self support	
        {
            var team = GameStateManager.TeamData.Value;
            OwnedFootballerData keeper = null;
            // Linear search of the owned footballers for the id stored as the team's keeper; the
            // first match is taken.
            foreach (var ownedFootballer in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (ownedFootballer.id == team.user_footballer_id_keeper)
                {
                    keeper = ownedFootballer;
                    break;
                }
            }
            // The stored keeper's dynamicData.defense feeds the keeper share, and this player's
            // Tactics fills the tactics role.
            DefenseBonus = GetDefenseLineBonus(Tactics,Defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense, team, keeper.dynamicData.defense);
        }
        AgilityBonus = GetBonusPoint(Agility, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).finish);
        StaminaBonus = GetBonusPoint(Stamina, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).stamina);
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Same steps as CB_Bonus with position 1 data, including the keeper share on defense.
    /// </summary>
    IEnumerator SB_Bonus()
    {
        int POS_ID = 1;

        HeaderBonus = GetBonusPoint(Header, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).heading);
        ShotBonus = GetBonusPoint(ShotPower, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).kick);
        SpeedBonus = GetBonusPoint(Speed, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).speed);
        ToughnessBonus = GetBonusPoint(Toughness, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).toughness);
        AssistBonus = GetBonusPoint(Assist, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).assist);
        ControlBonus = GetBonusPoint(Control, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).control);
        if (!isNoGame)
        {
            DefenseBonus = GetDefenseLineBonus(Defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense);
        }
        else//self support	
        {
            var team = GameStateManager.TeamData.Value;
            OwnedFootballerData keeper = null;
            foreach (var ownedFootballer in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (ownedFootballer.id == team.user_footballer_id_keeper)
                {
                    keeper = ownedFootballer;
                    break;
                }
            }
            DefenseBonus = GetDefenseLineBonus(Tactics,Defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense, team, keeper.dynamicData.defense);
        }
        AgilityBonus = GetBonusPoint(Agility, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).finish);
        StaminaBonus = GetBonusPoint(Stamina, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).stamina);
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }

    /// <summary>
    /// Applies position 2 data through SetBonusPoints. The inner coroutine sets every bonus before
    /// its first yield, and Name is written once this coroutine resumes after the inner one
    /// finishes.
    /// </summary>
    IEnumerator DH_Bonus()
    {
        int POS_ID = 2;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 3 data, same pattern as DH_Bonus.
    /// </summary>
    IEnumerator CH_Bonus()
    {
        int POS_ID = 3;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 4 data, started for a side half that chose SideHalf.
    /// </summary>
    IEnumerator SH_Bonus()
    {
        int POS_ID = 4;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 5 data, started for a side attacking midfielder that chose SideAttacker.
    /// </summary>
    IEnumerator SAM_Bonus()
    {
        int POS_ID = 5;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 6 data, started for a center attacking midfielder that chose PlayMaker.
    /// </summary>
    IEnumerator CAM_Bonus()
    {
        int POS_ID = 6;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 7 data, started for bonus index 7.
    /// </summary>
    IEnumerator FW_Bonus()
    {
        int POS_ID = 7;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 9 data, started for bonus index 9.
    /// </summary>
    IEnumerator Wing_Bonus()
    {
        int POS_ID = 9;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 8 data, started for bonus index 8 and for a one top that chose CenterForward.
    /// </summary>
    IEnumerator CFW_Bonus()
    {
        int POS_ID = 8;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 10 data, started for a one top that chose Striker.
    /// </summary>
    IEnumerator OneTop_Bonus()
    {
        int POS_ID = 10;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 11 data, started for bonus index 11 and for either attacking midfielder that chose
    /// ShadowStriker.
    /// </summary>
    IEnumerator SecondTop_Bonus()
    {
        int POS_ID = 11;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }
    /// <summary>
    /// Position 12 data, started for bonus index 12 and for a side half that chose PlaceKicker.
    /// </summary>
    IEnumerator PlaceKicker_Bonus()
    {
        int POS_ID = 12;
        yield return StartCoroutine(SetBonusPoints(POS_ID));
        Name = ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

        yield return true;
    }

    /// <summary>
    /// Zeroes all nine bonus properties, each write drawing a new mask; Name and the totals are
    /// left to the caller.
    /// </summary>
    void Reset_Bonus()
    {
        HeaderBonus = 0;
        ShotBonus = 0;
        SpeedBonus = 0;
        ToughnessBonus = 0;
        AssistBonus = 0;
        ControlBonus = 0;
        DefenseBonus = 0;
        AgilityBonus = 0;
        StaminaBonus = 0;
    }

    /// <summary>
    /// Returns the position data id that Positioning would apply for slot _position_id, without
    /// changing any bonus. Ids outside 0–9 give -1. Otherwise it returns the formation's bonus
    /// index, with 4, 5, 6 and 10 replaced by the chosen variant: 4 or 12, 5 or 11, 6 or 11, and 8
    /// or 10.
    /// </summary>
    public int GetPositionBonusID(int _position_id)
    {
        int bonus_id = -1;
        DebugTool.Log(name + " GetPositionBonusID" + _position_id);
        if (_position_id >= 0 && _position_id < 10)
        {
            int bonusIndex = Formation.positionBonus[formationID][_position_id];
            bonus_id = bonusIndex;
            DebugTool.Log(formationID + " bonusIndex" + bonusIndex);
            // Cases with empty bodies keep bonus_id equal to bonusIndex, as case 7 does by
            // reassigning it; only the four variant cases change it.
            switch (bonusIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 3:
                    break;
                case 2:
                    break;
                case 4:
                    SideHalfType type0Idx = SelectSideHalfType();
                    if (type0Idx == SideHalfType.SideHalf)
                    {
                        bonus_id = 4;
                    }
                    else if (type0Idx == SideHalfType.PlaceKicker)
                    {
                        bonus_id = 12;
                    }
                    break;
                case 5:
                    SideAttackingMidFielderType type1Idx = SelectSideAttackingMidfielderType();
                    if (type1Idx == SideAttackingMidFielderType.SideAttacker)
                    {
                        bonus_id = 5;
                    }
                    else if (type1Idx == SideAttackingMidFielderType.ShadowStriker)
                    {
                        bonus_id = 11;
                    }
                    break;
                case 6:
                    CenterAttackingMidFielderType type2Idx = SelectCenterAttackingMidfielderType();
                    if (type2Idx == CenterAttackingMidFielderType.PlayMaker)
                    {
                        bonus_id = 6;
                    }
                    else if (type2Idx == CenterAttackingMidFielderType.ShadowStriker)
                    {
                        bonus_id = 11;
                    }
                    break;
                case 7:
                    bonus_id = bonusIndex;
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    OneTopType type9Idx = SelectOneTopType();
                    if (type9Idx == OneTopType.CenterForward)
                    {
                        bonus_id = 8;
                    }
                    else if (type9Idx == OneTopType.Striker)
                    {
                        bonus_id = 10;
                    }
                    break;
                case 11:
                    break;

                case 12:
                    break;
            }
        }
        DebugTool.Log("return " + bonus_id);
        return bonus_id;
    }

    /// <summary>
    /// Bonus for one stat: parameter × rate × factor, truncated, then capped at (int)(parameter ×
    /// threshold). The factor is bonusRate × (1 + Tactics/100) × (1 + m/100) × (1 +
    /// m/tacticalBonusDenomi), where m is the smaller of parameter and Tactics. So a stat above
    /// Tactics raises the factor no more than Tactics itself does.
    /// </summary>
    int GetBonusPoint(int parameter, float rate)
    {
        float Bonusfactor;
        if (parameter >= Tactics)
            Bonusfactor = bonusRate * (1f + (Tactics / 100f)) * (1f + (Tactics / 100f)) * (1f + (Tactics / tacticalBonusDenomi));
        else
            Bonusfactor = bonusRate * (1f +(Tactics / 100f)) * (1f + (parameter/ 100f)) * (1f + (parameter / tacticalBonusDenomi));

        // Example: bonusRate 0.1, Tactics 50, tacticalBonusDenomi 200, parameter 80 and rate 0.5
        // give factor 0.1 × 1.5 × 1.5 × 1.25 = 0.28125. The result is (int)11.25 = 11; with
        // threshold 0.2 the cap is 16, so 11 is returned.
        int result = (int)(parameter * rate * Bonusfactor);

        // The cap is also truncated, so a threshold of 0 caps every positive bonus at 0.
        if (result > (int)(parameter * threshold))
            return (int)(parameter * threshold);
        return result;
    }
    /// <summary>
    /// Same formula for a stored footballer, with dynamicData.strategy in the role of Tactics. It
    /// reads only the static constants, so they must be loaded first, as GetBonusTotalPoint makes
    /// sure.
    /// </summary>
    static int GetBonusPoint(OwnedFootballerData _data, int parameter, float rate)
    {
        var tactics = _data.dynamicData.strategy;
        float Bonusfactor;
        if (parameter >= tactics)
            Bonusfactor = bonusRate * (1f + (tactics / 100f)) * (1f + (tactics / 100f)) * (1f + (tactics / tacticalBonusDenomi));
        else
            Bonusfactor = bonusRate * (1f + (tactics / 100f)) * (1f + (parameter / 100f)) * (1f + (parameter / tacticalBonusDenomi));

        int result = (int)(parameter * rate * Bonusfactor);

        if (result > (int)(parameter * threshold))
            return (int)(parameter * threshold);
        return result;
    }
    /// <summary>
    /// Defense bonus for slots 0 and 1: the normal tactical bonus plus a keeper share. The share is
    /// parameter × (keeper defense / count / gkBonusFactor) × the same factor, and it is held at or
    /// below the tactical bonus, so the sum at most doubles it. rate scales only the tactical part,
    /// and the total is capped at parameter × threshold.
    /// </summary>
    int GetDefenseLineBonus(int parameter, float rate)
    {
        // Without a team there is no keeper to read, so the bonus is 0.
        if (this.hisTeam == null) return 0;

        var playerGameObject = this.hisTeam.goalKeeper;
        GoalKeeper keeperStats = playerGameObject.GetComponent<GoalKeeper>();
        float defense = keeperStats.Defense;
        // The keeper's defense is split by the length of hisTeam.roleIndex[13].
        int roleIndex = this.hisTeam.roleIndex[13].Length;

        defense /= roleIndex;

        float Bonusfactor;
        if (parameter >= Tactics)
            Bonusfactor = bonusRate * (1f + (Tactics/ 100f)) * (1f + (Tactics / 100f)) * (1f + (Tactics / tacticalBonusDenomi));
        else
            Bonusfactor = bonusRate * (1f + (Tactics / 100f)) * (1f + (parameter / 100f)) * (1f + (parameter / tacticalBonusDenomi));

        
        int result = (int)(parameter * rate * Bonusfactor);

        // Continuing the GetBonusPoint example (factor 0.28125, parameter 80, result 11): keeper
        // defense 120 split by 4 is 30, and 30 / 100 is 0.3, so gkResult = (int)6.75 = 6. Then 11
        // + 6 = 17, capped at 16 with threshold 0.2.
        int gkResult = (int)(parameter * (defense / gkBonusFactor) * Bonusfactor);
        DebugTool.Log("<color=cyan>Tactical Bonus is " + result + ". GK Bonus is " + gkResult + "</color>");

        // Keeps the keeper share no larger than the tactical share.
        if (result < gkResult)
        {
            gkResult = result;
        }

        result += gkResult;

        if (result > (int)(parameter * threshold))
            return (int)(parameter * threshold);
        return result;
    }
    /// <summary>
    /// Same as the instance version, but the keeper defense arrives as _gk_defense and is split by
    /// Formation.GetLastLineNum for the team's formation_id - 1.
    /// </summary>
    static int GetDefenseLineBonus(int tactics,int parameter, float rate, TeamData _team, int _gk_defense)
    {
        float defense = _gk_defense;
        var roleCount = Formation.GetLastLineNum(_team.formation_id - 1);
        defense /= roleCount;

        
        float Bonusfactor;
        if (parameter >= tactics)
            Bonusfactor = bonusRate * (1f + (tactics / 100f)) * (1f + (tactics / 100f)) * (1f + (tactics / tacticalBonusDenomi));
        else
            Bonusfactor = bonusRate * (1f + (tactics / 100f)) * (1f + (parameter / 100f)) * (1f + (parameter / tacticalBonusDenomi));

        // rate again scales only the tactical part; the keeper share uses the factor alone.
        int result = (int)(parameter * rate * Bonusfactor);
        int gkResult = (int)(parameter * (defense / gkBonusFactor) * Bonusfactor);
        DebugTool.Log("<color=yellow>Tactical Bonus is " + result + ". GK Bonus is " + gkResult + "</color>");

        if (result < gkResult)
        {
            gkResult = result;
        }

        result += gkResult;

        if (result > (int)(parameter * threshold))
            return (int)(parameter * threshold);
        return result;
    }
    /// <summary>
    /// Writes all nine bonuses with GetBonusPoint from the position_id row; defense uses the plain
    /// formula without a keeper share. Rate fields pair heading with Header, kick with ShotPower
    /// and finish with Agility, the rest by name. It yields once, after all writes.
    /// </summary>
    IEnumerator SetBonusPoints(int position_id)
    {
        HeaderBonus = GetBonusPoint(Header, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).heading);
        ShotBonus = GetBonusPoint(ShotPower, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).kick);
        SpeedBonus = GetBonusPoint(Speed, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).speed);
        ToughnessBonus = GetBonusPoint(Toughness, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).toughness);
        AssistBonus = GetBonusPoint(Assist, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).assist);
        ControlBonus = GetBonusPoint(Control, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).control);
        DefenseBonus = GetBonusPoint(Defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).defense);
        AgilityBonus = GetBonusPoint(Agility, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).finish);
        StaminaBonus = GetBonusPoint(Stamina, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).stamina);
        yield return true;
    }

    /// <summary>
    /// Sum of the nine bonuses a stored footballer would get at position bonusIndex, computed from
    /// dynamicData without touching any FieldPlayer. dynamicData.finish takes the Agility role and
    /// kick the ShotPower role.
    /// </summary>
    public static int GetThisPlayersTotalBonus(OwnedFootballerData _data, int bonusIndex)
    {
        int abilityPoint = 0;
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.heading, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).heading);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.kick, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).kick);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.speed, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).speed);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.toughness, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).toughness);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.assist, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).assist);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.control, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).control);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).defense);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.finish, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).finish);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.stamina, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).stamina);
        return abilityPoint;
    }

    /// <summary>
    /// As GetThisPlayersTotalBonus, but defense goes through the keeper-share formula, using the
    /// team's formation and _gk_defense.
    /// </summary>
    public static int GetThisDefendersTotalBonus(OwnedFootballerData _data, int bonusIndex, TeamData _team, int _gk_defense)
    {
        int abilityPoint = 0;

        if (bonusIndex == 0||bonusIndex==1)
        {
            DebugTool.Log("Hit");
        }

        abilityPoint += GetBonusPoint(_data, _data.dynamicData.heading, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).heading);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.kick, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).kick);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.speed, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).speed);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.toughness, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).toughness);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.assist, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).assist);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.control, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).control);
        abilityPoint += GetDefenseLineBonus(_data.dynamicData.strategy,_data.dynamicData.defense, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).defense, _team, _gk_defense);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.finish, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).finish);
        abilityPoint += GetBonusPoint(_data, _data.dynamicData.stamina, ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).stamina);
        return abilityPoint;
    }

    /// <summary>
    /// Static counterpart of Positioning for stored data. It looks up the bonus index for slot
    /// _position_id, picks the same variants from the stored skills and stats, and returns the
    /// summed bonus. A null team, formation_id 0 or null _data gives 0.
    /// </summary>
    public static int GetBonusTotalPoint(OwnedFootballerData _data, TeamData _team, int _position_id, int _gk_defense)
    {
        if (_team == null) return 0;
        if (_team.formation_id == 0) return 0;
        int bonusTotalPoint = 0;
        // formation_id counts from 1 here; 0 was turned away above, so formation_id 3 reads row 2.
        int formation = _team.formation_id - 1;
        // Any constant still at 0 is loaded with the same key Awake uses, so this works when no
        // FieldPlayer has run Awake. A constant whose data value really is 0 is fetched again on
        // every call.
        if (tacticalBonusDenomi == 0)
        {
            tacticalBonusDenomi = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_DENOMI").floatValue;
        }

        if (bonusRate == 0)
        {
            bonusRate = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue;
        }

        if (threshold == 0)
        {
            threshold = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_TACTICAL_BONUS_RATE").floatValue);
        }

        if (gkBonusFactor == 0)
        {
            gkBonusFactor = (ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GK_DEFENSE_BONUS_DENOMI").floatValue);
        }

        if (_data != null)
        {
            // _position_id must be a valid column of the row; there is no off-field test here as
            // in Positioning.
            int bonusIndex = Formation.positionBonus[formation][_position_id];
            DebugTool.Log("<color=lime> bonusIndex = " + bonusIndex + "</color>");
            switch (bonusIndex)
            {
                // Indexes 0 and 1 add the keeper share to defense, as CB_Bonus and SB_Bonus do;
                // every other index, 2 and 3 included, uses the plain formula.
                case 0:
                    bonusTotalPoint = GetThisDefendersTotalBonus(_data, bonusIndex, _team, _gk_defense);
                    break;
                case 1:
                    bonusTotalPoint = GetThisDefendersTotalBonus(_data, bonusIndex, _team, _gk_defense);
                    break;
                case 4:
                    SideHalfType type0Idx = SelectSideHalfType_Static(_data);
                    if (type0Idx == SideHalfType.SideHalf)
                    {
                        bonusIndex = 4;
                    }
                    else if (type0Idx == SideHalfType.PlaceKicker)
                    {
                        bonusIndex = 12;
                    }
                    bonusTotalPoint = GetThisPlayersTotalBonus(_data, bonusIndex);
                    break;
                case 5:
                    SideAttackingMidFielderType type1Idx = SelectSideAttackingMidfielderType_Static(_data);
                    if (type1Idx == SideAttackingMidFielderType.SideAttacker)
                    {
                        bonusIndex = 5;
                    }
                    else if (type1Idx == SideAttackingMidFielderType.ShadowStriker)
                    {
                        bonusIndex = 11;
                    }
                    bonusTotalPoint = GetThisPlayersTotalBonus(_data, bonusIndex);
                    break;
                case 6:
                    CenterAttackingMidFielderType type2Idx = SelectCenterAttackingMidfielderType_Static(_data);
                    if (type2Idx == CenterAttackingMidFielderType.PlayMaker)
                    {
                        bonusIndex = 6;
                    }
                    else if (type2Idx == CenterAttackingMidFielderType.ShadowStriker)
                    {
                        bonusIndex = 11;
                    }
                    bonusTotalPoint = GetThisPlayersTotalBonus(_data, bonusIndex);
                    break;
                case 10:
                    OneTopType type8Idx = SelectOneTopType_Static(_data);
                    if (type8Idx == OneTopType.CenterForward)
                    {
                        bonusIndex = 8;
                    }
                    else if (type8Idx == OneTopType.Striker)
                    {
                        bonusIndex = 10;
                    }
                    bonusTotalPoint = GetThisPlayersTotalBonus(_data, bonusIndex);
                    break;
                // Indexes without variants pass straight through as the position data id.
                default:
                    bonusTotalPoint = GetThisPlayersTotalBonus(_data, bonusIndex);
                    break;
            }
        }
        return bonusTotalPoint;
    }

    /// <summary>
    /// Scores PlayMaker and ShadowStriker. Four skills' use ratios add to PlayMaker, and the gap
    /// between Control+Assist and Agility+Speed goes to the larger side. The highest score wins;
    /// ties and all-zero scores keep PlayMaker.
    /// </summary>
    public CenterAttackingMidFielderType SelectCenterAttackingMidfielderType()
    {
        int[] wevaluation = new int[(int)CenterAttackingMidFielderType.MAX];
        CenterAttackingMidFielderType bestType = CenterAttackingMidFielderType.PlayMaker;
        int skillUseRatio = GetSkillUseRatioByLogicID(SkillID.KillerPass);

        // Only a positive ratio adds anything; 0 or less leaves the score unchanged.
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.PinpointCross);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Craque);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }

        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Regista);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }

        // Example: Control 60 + Assist 50 = 110 against Agility 70 + Speed 55 = 125 adds 15 to
        // ShadowStriker. With no skill ratios ShadowStriker is picked, while a KillerPass ratio of
        // 20 would give PlayMaker 20 and keep it.
        if (Control + Assist >= Agility + Speed)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker]
                += Control + Assist - (Agility + Speed);
        }
        else
        {
            wevaluation[(int)CenterAttackingMidFielderType.ShadowStriker]
                += (Agility + Speed) - (Control + Assist);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        // The scan starts from a best of 0 and moves only on a strictly larger score, so the first
        // of equal scores wins.
        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)CenterAttackingMidFielderType.PlayMaker:
                        bestType = CenterAttackingMidFielderType.PlayMaker;
                        break;
                    case (int)CenterAttackingMidFielderType.ShadowStriker:
                        bestType = CenterAttackingMidFielderType.ShadowStriker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Same scoring as the center version with SideAttacker in PlayMaker's place: the same four
    /// skills and the same stat gap, with ties keeping SideAttacker.
    /// </summary>
    public SideAttackingMidFielderType SelectSideAttackingMidfielderType()
    {
        int[] wevaluation = new int[(int)SideAttackingMidFielderType.MAX];
        SideAttackingMidFielderType bestType = SideAttackingMidFielderType.SideAttacker;
        int skillUseRatio = GetSkillUseRatioByLogicID(SkillID.KillerPass);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.PinpointCross);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Craque);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }

        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Regista);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }

        if (Control + Assist >= Agility + Speed)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker]
                += Control + Assist - (Agility + Speed);
        }
        else
        {
            wevaluation[(int)SideAttackingMidFielderType.ShadowStriker]
                += (Agility + Speed) - (Control + Assist);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)SideAttackingMidFielderType.SideAttacker:
                        bestType = SideAttackingMidFielderType.SideAttacker;
                        break;
                    case (int)SideAttackingMidFielderType.ShadowStriker:
                        bestType = SideAttackingMidFielderType.ShadowStriker;
                        break;
                }
            }
        }
        return bestType;
    }
    /// <summary>
    /// Overlap and Chasing ratios score SideHalf, while SpinlessShot and Regista score PlaceKicker.
    /// The gap between Speed+Defense and Control+ShotPower goes to the larger side, and ties keep
    /// SideHalf.
    /// </summary>
    public SideHalfType SelectSideHalfType()
    {
        SideHalfType bestType = SideHalfType.SideHalf;
        int[] wevaluation = new int[(int)SideHalfType.MAX];
        
        int skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Overlap);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.SideHalf] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Chasing);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.SideHalf] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.SpinlessShot);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.PlaceKicker] += skillUseRatio;
        }

        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.Regista);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.PlaceKicker] += skillUseRatio;
        }

        // Example: Speed 70 + Defense 60 = 130 against Control 50 + ShotPower 65 = 115 adds 15 to
        // SideHalf.
        if (Speed + Defense >= Control + ShotPower)
        {
            wevaluation[(int)SideHalfType.SideHalf]
                += Speed + Defense - (Control + ShotPower);
        }
        else
        {
            wevaluation[(int)SideHalfType.PlaceKicker]
                += (Control + ShotPower) - (Speed + Defense);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)SideHalfType.SideHalf:
                        bestType = SideHalfType.SideHalf;
                        break;
                    case (int)SideHalfType.PlaceKicker:
                        bestType = SideHalfType.PlaceKicker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Only two skills score, SuperHeader for CenterForward and DirectShot for Striker, and no stat
    /// is read. With neither skill Striker is kept. On equal positive ratios CenterForward wins,
    /// since it is scanned first and Striker must be strictly greater.
    /// </summary>
    public OneTopType SelectOneTopType()
    {
        OneTopType bestType = OneTopType.Striker;
        int[] wevaluation = new int[(int)OneTopType.MAX];

        int skillUseRatio = GetSkillUseRatioByLogicID(SkillID.SuperHeader);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)OneTopType.CenterForward] += skillUseRatio;
        }
        skillUseRatio = GetSkillUseRatioByLogicID(SkillID.DirectShot);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)OneTopType.Striker] += skillUseRatio;
        }
       
        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)OneTopType.CenterForward:
                        bestType = OneTopType.CenterForward;
                        break;
                    case (int)OneTopType.Striker:
                        bestType = OneTopType.Striker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Static form of SelectCenterAttackingMidfielderType for stored data. The three skill slots
    /// are copied into a 3×3 table holding skill_id, level and logic_skill_id per row. Rows stay
    /// zero for slot ids of 0 or less, and the table goes to Player.GetSkillUseRatioByLogicID.
    /// </summary>
    public static CenterAttackingMidFielderType SelectCenterAttackingMidfielderType_Static(OwnedFootballerData _data)
    {
        int[] wevaluation = new int[(int)CenterAttackingMidFielderType.MAX];
        int[,] SkillArr = new int[3, 3];
        int skillid = _data.skill_id1;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[0, 0] = skill.skill_id;
            SkillArr[0, 1] = skill.level;
            SkillArr[0, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id2;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[1, 0] = skill.skill_id;
            SkillArr[1, 1] = skill.level;
            SkillArr[1, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id3;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[2, 0] = skill.skill_id;
            SkillArr[2, 1] = skill.level;
            SkillArr[2, 2] = skill.logic_skill_id;
        }
        CenterAttackingMidFielderType bestType = CenterAttackingMidFielderType.PlayMaker;
        int skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.KillerPass, SkillArr);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.PinpointCross, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Craque, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }

        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Regista, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += skillUseRatio;
        }
        var control = _data.dynamicData.control;
        var assist = _data.dynamicData.assist;
        // dynamicData.finish takes the Agility role in the stat gap, matching the finish–Agility
        // pairing used for bonuses.
        var agility = _data.dynamicData.finish;
        var speed = _data.dynamicData.speed;

        if (control + assist >= agility + speed)
        {
            wevaluation[(int)CenterAttackingMidFielderType.PlayMaker] += control + assist - (agility + speed);
        }
        else
        {
            wevaluation[(int)CenterAttackingMidFielderType.ShadowStriker] += (agility + speed) - (control + assist);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)CenterAttackingMidFielderType.PlayMaker:
                        bestType = CenterAttackingMidFielderType.PlayMaker;
                        break;
                    case (int)CenterAttackingMidFielderType.ShadowStriker:
                        bestType = CenterAttackingMidFielderType.ShadowStriker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Static form for the side attacking midfielder over the same skill table. It scores three
    /// skills, KillerPass, PinpointCross and Craque, then the control-assist against finish-speed
    /// gap; ties keep SideAttacker.
    /// </summary>
    public static SideAttackingMidFielderType SelectSideAttackingMidfielderType_Static(OwnedFootballerData _data)
    {
        int[] wevaluation = new int[(int)SideAttackingMidFielderType.MAX];
        int[,] SkillArr = new int[3, 3];

        int skillid = _data.skill_id1;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[0, 0] = skill.skill_id;
            SkillArr[0, 1] = skill.level;
            SkillArr[0, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id2;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[1, 0] = skill.skill_id;
            SkillArr[1, 1] = skill.level;
            SkillArr[1, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id3;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[2, 0] = skill.skill_id;
            SkillArr[2, 1] = skill.level;
            SkillArr[2, 2] = skill.logic_skill_id;
        }
        SideAttackingMidFielderType bestType = SideAttackingMidFielderType.SideAttacker;
        int skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.KillerPass, SkillArr);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.PinpointCross, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Craque, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker] += skillUseRatio;
        }
        var control = _data.dynamicData.control;
        var assist = _data.dynamicData.assist;
        var agility = _data.dynamicData.finish;
        var speed = _data.dynamicData.speed;

        if (control + assist >= agility + speed)
        {
            wevaluation[(int)SideAttackingMidFielderType.SideAttacker]
                += control + assist - (agility + speed);
        }
        else
        {
            wevaluation[(int)SideAttackingMidFielderType.ShadowStriker]
                += (agility + speed) - (control + assist);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)SideAttackingMidFielderType.SideAttacker:
                        bestType = SideAttackingMidFielderType.SideAttacker;
                        break;
                    case (int)SideAttackingMidFielderType.ShadowStriker:
                        bestType = SideAttackingMidFielderType.ShadowStriker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Static form of SelectSideHalfType over the stored skill table and dynamicData kick, control,
    /// speed and defense; ties keep SideHalf.
    /// </summary>
    public static SideHalfType SelectSideHalfType_Static(OwnedFootballerData _data)
    {
        SideHalfType bestType = SideHalfType.SideHalf;
        int[] wevaluation = new int[(int)SideHalfType.MAX];
        int[,] SkillArr = new int[3, 3];

        int skillid = _data.skill_id1;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[0, 0] = skill.skill_id;
            SkillArr[0, 1] = skill.level;
            SkillArr[0, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id2;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[1, 0] = skill.skill_id;
            SkillArr[1, 1] = skill.level;
            SkillArr[1, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id3;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[2, 0] = skill.skill_id;
            SkillArr[2, 1] = skill.level;
            SkillArr[2, 2] = skill.logic_skill_id;
        }

        int skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Overlap, SkillArr);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.SideHalf] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Chasing, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.SideHalf] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.SpinlessShot, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.PlaceKicker] += skillUseRatio;
        }

        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.Regista, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)SideHalfType.PlaceKicker] += skillUseRatio;
        }
        var control = _data.dynamicData.control;
        var shotpower = _data.dynamicData.kick;
        var defense = _data.dynamicData.defense;
        var speed = _data.dynamicData.speed;

        if (speed + defense >= control + shotpower)
        {
            wevaluation[(int)SideHalfType.SideHalf]
                += speed + defense - (control + shotpower);
        }
        else
        {
            wevaluation[(int)SideHalfType.PlaceKicker]
                += (control + shotpower) - (speed + defense);
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)SideHalfType.SideHalf:
                        bestType = SideHalfType.SideHalf;
                        break;
                    case (int)SideHalfType.PlaceKicker:
                        bestType = SideHalfType.PlaceKicker;
                        break;
                }
            }
        }
        return bestType;
    }

    /// <summary>
    /// Static form of SelectOneTopType. Only the skill table is read, so the no-skill case keeps
    /// Striker and equal positive ratios pick CenterForward, as in the instance version.
    /// </summary>
    public static OneTopType SelectOneTopType_Static(OwnedFootballerData _data)
    {
        OneTopType bestType = OneTopType.Striker;
        int[] wevaluation = new int[(int)OneTopType.MAX];
        int[,] SkillArr = new int[3, 3];

        int skillid = _data.skill_id1;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[0, 0] = skill.skill_id;
            SkillArr[0, 1] = skill.level;
            SkillArr[0, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id2;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[1, 0] = skill.skill_id;
            SkillArr[1, 1] = skill.level;
            SkillArr[1, 2] = skill.logic_skill_id;
        }
        skillid = _data.skill_id3;
        if (skillid > 0)
        {
            var skill = ManagerBase<SkillDataManager, SkillData>.Get(skillid);
            SkillArr[2, 0] = skill.skill_id;
            SkillArr[2, 1] = skill.level;
            SkillArr[2, 2] = skill.logic_skill_id;
        }

        int skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.SuperHeader, SkillArr);

        if (skillUseRatio > 0)
        {
            wevaluation[(int)OneTopType.CenterForward] += skillUseRatio;
        }
        skillUseRatio = Player.GetSkillUseRatioByLogicID(SkillID.DirectShot, SkillArr);
        if (skillUseRatio > 0)
        {
            wevaluation[(int)OneTopType.Striker] += skillUseRatio;
        }

        int i = 0;
        int maxEvaluateValue = 0;

        for (; i < wevaluation.Length; i++)
        {
            if (maxEvaluateValue < wevaluation[i])
            {
                maxEvaluateValue = wevaluation[i];
                switch (i)
                {
                    case (int)OneTopType.CenterForward:
                        bestType = OneTopType.CenterForward;
                        break;
                    case (int)OneTopType.Striker:
                        bestType = OneTopType.Striker;
                        break;
                }
            }
        }
        return bestType;
    }
}
