/*
 * Enforces team-building limits before a match for three match types: cup, night cup and legend
 * mission. Update does nothing until Init supplies a TeamManager. After that it loads the limits
 * for the current matchType once the team reports it is set up, and for cups it keeps the cost
 * label current. IsLimitCheck reloads the limits and then runs its checks in a fixed order,
 * showing a warning dialog and returning false at the first failure. In legend missions, a
 * formation change found during setup sets f_formation. SaveLegendFormationId then asks whether to
 * save it: the yes branch sends the team to the server, and the no branch calls StartingGame on
 * the scene's TheGame.
 */
using System;
using UnityEngine;

public class DeckLimit : MonoBehaviour {

    /// <summary>
    /// Update returns early while this is null, so nothing is loaded or shown until Init has run.
    /// </summary>
    public TeamManager teamManager;

    /// <summary>
    /// Cap on friend players used by IsLimitCheck; a negative value turns that check off, and none
    /// of the setup methods overwrite it.
    /// </summary>
    public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM;

    /// <summary>
    /// Cost cap for the deck; 0 turns the cost check off, and each setup method resets it before
    /// loading.
    /// </summary>
    public int deck_cost;
    public int nowCost;

    public int nowMaxRarity;

    public int nowBarcodeNum;
    public int nowLegendNum;
    public int nowNationalityNum;
    public int nowFriendPlayerNum;

    /// <summary>
    /// Highest rarity allowed; 0 turns the rarity check off.
    /// </summary>
    public int max_rarities;

    /// <summary>
    /// Minimum count of barcode footballers; only values above 0 are checked.
    /// </summary>
    public int min_barcode;

    /// <summary>
    /// Compared without a guard, so a value of 0 rejects any team holding a legend.
    /// </summary>
    public int max_legend;

    /// <summary>
    /// Nationality id that starters must have; 0 or less turns the check off.
    /// </summary>
    public int nationality;
    /// <summary>
    /// Number of starting slots exempt from the nationality rule, subtracted from
    /// STATING_MENBER_NUM.
    /// </summary>
    public int nationality_foreigner;

    public int max_friends;

    /// <summary>
    /// Null means not yet loaded, so Update calls SetUpParam every frame until a lookup returns
    /// data.
    /// </summary>
    public CupScheduleData _cupData;
    public NightCupScheduleData _nightCupData;

    /// <summary>
    /// Lookup id for both cup tables; 0 makes both cup setup methods return before loading
    /// anything.
    /// </summary>
    public int cup_schedule_id;

    /// <summary>
    /// Footballer ids that trigger the award checks; 0 or less skips a check.
    /// </summary>
    public int award_footballer1;
    public int award_footballer2;

    public Boolean award_check;

    /// <summary>
    /// True checks award and rare-legend rules against owned footballers; false checks award
    /// players against the current team, and the rare-legend checks are skipped.
    /// </summary>
    public bool match_mode;

    /// <summary>
    /// Owned-count limits per rarity for legends; 0 or less skips that rarity.
    /// </summary>
    public int rare7_legend_num;
    public int rare6_legend_num;
    public int rare5_legend_num;

    /// <summary>
    /// Selects which setup method Update and IsLimitCheck call.
    /// </summary>
    public TheGame.MatchType matchType = TheGame.MatchType.RepresentationGame;

    // レジェンドミッション用 //////////////////////////////////////
	public LegendInfo InfoData;
	public LegendMissionsData pLegendData;
	/// <summary>
	/// The four slots match mission_type_id1 to mission_type_id4 of the stage data.
	/// </summary>
	public LegendMissionTypesData[] pMissionData = new LegendMissionTypesData[4];
    /// <summary>
    /// Filled front to back with only the missions that set a limit, so unused slots stay empty at
    /// the end.
    /// </summary>
    private string[] mission_name = new string[4];
    private int[] mission = new int[4];
    /// <summary>
    /// Formation mission id chosen during setup; 0 means no formation rule, and a non-zero value
    /// must equal formation_id + MISSION_FORMATION.
    /// </summary>
    public int check_formation;
    public int formation_id;
    /// <summary>
    /// Set when the backed-up formation differs from the changed one; the save result dialogs clear
    /// it.
    /// </summary>
    public bool f_formation;
    public string formation_name = String.Empty;
    public TheGame game;
    
    /// <summary>
    /// Mission ids from 1 to 1099 are formation rules. Ids from 1101 to 1999 carry a cost cap as id
    /// minus MISSION_STAR, so 1130 gives a cap of 30. The id 1100 itself matches neither range.
    /// </summary>
    private const int MISSION_FORMATION = 1000;
    private const int MISSION_STAR = 1100;
    private const int MISSION_STAR_END = 2000;
    /////////////////////////////////////////////////////////////////

    void Start () 
    {

    }

    public void Init(TeamManager _teamManager)
    {
        teamManager = _teamManager;
    }

    void OnEnable()
    {
    }

    public void Update () 
    {
        if (teamManager == null) 
        {
            return;
        }

        
        // Each branch loads limits only while its data is still null, so a successful load happens
        // once and later frames skip it.
        if (matchType == TheGame.MatchType.RepresentationGame)
        {
            if( _cupData==null  && (teamManager.teamSetUp == true))
            {
                SetUpParam ();
            }
        }
        else if (matchType == TheGame.MatchType.NightRepresentationGame) 
        {
            if( _nightCupData==null  && (teamManager.teamSetUp == true))
            {
                SetUpNightCupParam ();
            }
        }
        else if (matchType == TheGame.MatchType.LegendMission)        // レジェンドミッション用 //
        {
            if (pLegendData == null && teamManager.teamSetUp)
            {
                SetUpLegendMissionParam();
            }
        }

        // Only the cup branch fills _cupData, so the cost label is refreshed only in cup mode.
        if (_cupData != null && teamManager.playerTeam != null) 
        {
            nowCost = teamManager.playerTeam.GetMaxRearityCost ();

            // While the opposing team is on screen, its cost replaces the player's in the label.
            if (teamManager.opposingTeam != null && 
                teamManager.nowShowing == teamManager.opposingTeam) 
            {
                nowCost = teamManager.opposingTeam.GetMaxRearityCost ();
            }

            teamManager.SetupCostLabel (nowCost, deck_cost);
        }
    }

    private void SetUpParam()
    {
        if ( teamManager.playerTeam == null ) 
        {
            return;
        }

        // Returning here leaves _cupData null, so Update tries again on the next frame.
        if ( cup_schedule_id == 0 ) 
        {
            return;
        }

        // If the lookup returns null, deck_cost and max_rarities stay 0 and both checks are off.
        // min_barcode, nationality and the other limits are only written when data is found, so
        // they keep earlier values.
        _cupData = CupScheduleDataManager.Get (cup_schedule_id);
        
        deck_cost = 0;
        nowCost = teamManager.playerTeam.GetMaxRearityCost ();
        nowMaxRarity = teamManager.playerTeam.GetMaxRearity ();
        max_rarities = 0;

        nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum ();
        nowLegendNum = teamManager.playerTeam.GetLegendNum ();
        nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum ();

        if ( _cupData != null) 
        {
            deck_cost = _cupData.deck_cost;
            max_rarities = _cupData.max_rarities;
            min_barcode = _cupData.min_barcode;
            nationality = _cupData.nationality;
            nationality_foreigner = _cupData.nationality_foreigner;
            max_legend = _cupData.max_legend;
            max_friends = _cupData.max_friends;

            award_footballer1 = _cupData.award_footballer1;
            award_footballer2 = _cupData.award_footballer2;

            rare7_legend_num = _cupData.rare7_legend_num;
            rare6_legend_num = _cupData.rare6_legend_num;
            rare5_legend_num = _cupData.rare5_legend_num;

            // The nationality count is refreshed only when a nationality rule exists, so otherwise
            // it keeps its last value.
            if ( nationality > 0)
            {
                nowNationalityNum = teamManager.playerTeam.GetNationalityNum (nationality);
            }
        }

        // Logs every current value and limit pair for tracing.
        DebugTool.LogWarning("nowCost " + nowCost);
        DebugTool.LogWarning("deck_cost " + deck_cost);
        DebugTool.LogWarning("nowMaxRarity " + nowMaxRarity);
        DebugTool.LogWarning("max_rarities " + max_rarities);
        DebugTool.LogWarning("nowBarcodeNum " + nowBarcodeNum);
        DebugTool.LogWarning("min_barcode " + min_barcode);
        DebugTool.LogWarning("nowLegendNum " + nowLegendNum);
        DebugTool.LogWarning("max_legend " + max_legend);
        DebugTool.LogWarning("nowNationalityNum " + nowNationalityNum);
        DebugTool.LogWarning("nationality " + nationality);
        DebugTool.LogWarning("nationality_foreigner " + nationality_foreigner);
        DebugTool.LogWarning("max_friends " + max_friends);
        DebugTool.LogWarning("nowFriendPlayerNum " + nowFriendPlayerNum);
    }

    private void SetUpNightCupParam()
    {
        if ( teamManager.playerTeam == null ) 
        {
            return;
        }

        if ( cup_schedule_id == 0 ) 
        {
            return;
        }

        // Only max_legend is read from night cup data. Cost and rarity caps are zeroed, so those
        // checks stay off, and the other limits keep earlier values.
        _nightCupData = NightCupScheduleDataManager.Get (cup_schedule_id);
        
        deck_cost = 0;
        nowCost = teamManager.playerTeam.GetMaxRearityCost ();
        nowMaxRarity = teamManager.playerTeam.GetMaxRearity ();
        max_rarities = 0;

        nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum ();
        nowLegendNum = teamManager.playerTeam.GetLegendNum ();
        nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum ();

        if ( _nightCupData != null) 
        {
            max_legend = _nightCupData.max_legend;
        }
    }


    /// <summary>
    /// レジェンドミッション用
    /// </summary>
    private void SetUpLegendMissionParam()
    {
        if ( teamManager.playerTeam == null ) 
        {
            return;
        }

        // The current circle and stage from the stored legend progress pick the stage's mission
        // data.
        InfoData = GameStateManager.LegendInfo.Value;

        pLegendData = LegendMissionsDataManager.GetStageData( InfoData.GetNowCircleId(), InfoData.stage_now);

        // The legend cap is a global constant here, not per stage.
        max_legend = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;

        nowLegendNum = teamManager.playerTeam.GetLegendNum ();

        // 縛りを取得
        int string_count = 0;
        // Copies the four mission ids and clears the names and limits that the loop below
        // rebuilds.
        mission[0] = pLegendData.mission_type_id1;
        mission[1] = pLegendData.mission_type_id2;
        mission[2] = pLegendData.mission_type_id3;
        mission[3] = pLegendData.mission_type_id4;
        mission_name[0] = String.Empty;
        mission_name[1] = String.Empty;
        mission_name[2] = String.Empty;
        mission_name[3] = String.Empty;
        deck_cost = 0;
        check_formation = 0;

        // Each mission is sorted by id range. A formation mission sets check_formation, with the
        // last one winning, and a cost mission sets deck_cost. Only these two kinds add a name to
        // mission_name. For example, ids 1005, 0, 1130, 0 give check_formation 1005, deck_cost 30
        // and two names.
        for (int i = 0; i < 4; i++ )
        {
			pMissionData[i] = LegendMissionTypesDataManager.GetData( mission[i] );
            if (mission[i] > 0 && mission[i] < MISSION_STAR)
            {
                check_formation = mission[i];
                mission_name[string_count] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[i].text;
                string_count++;
            }
            if (mission[i] > MISSION_STAR && mission[i] < MISSION_STAR_END)
            {
                deck_cost = mission[i] - MISSION_STAR;
                mission_name[string_count] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[i].text;
                string_count++;
            }
        }

        nowCost = teamManager.playerTeam.GetMaxRearityCost();
        // A zero rarity cap turns the rarity check off, since nowMaxRarity is not refreshed in
        // this mode.
        max_rarities = 0;

        // Copies the changed formation into the backup so that callFormationSave sends the new id,
        // and flags the change for SaveLegendFormationId.
        if (teamManager != null && teamManager.pTeamBackUp.formation_id != teamManager.change_formation_id)
        {
            DebugTool.Log("<color=led>teamManager.pTeamBackUp.formation_id = </color>" + teamManager.pTeamBackUp.formation_id);
            DebugTool.Log("<color=led>teamManager.change_formation_id = </color>" + teamManager.change_formation_id);
            f_formation = true;
            teamManager.pTeamBackUp.formation_id = teamManager.change_formation_id;
        }

    }

    /// <summary>
    /// Scans all owned footballers and returns the pc data of the first Pc-type entry with this id.
    /// It returns null when none matches or no data is loaded.
    /// </summary>
    public PcFootballerData GetStockPlayer(int playerId)
    {
        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            foreach(OwnedFootballerData ofd in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if ( ofd.footballer_type == OwnedFootballerType.Pc && ofd.footballer_id == playerId)
                {
                    return ofd.pcData;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Returns false and shows a warning naming the footballer when the player already owns it. An
    /// id of 0 or less, or one not owned, passes. The dialog callback is empty, so the dialog only
    /// informs.
    /// </summary>
    public Boolean IsChackAwardDialog(int award_footballer)
    {
         if ( award_footballer > 0 )
        {
            PcFootballerData pcData = GetStockPlayer( award_footballer );
            if( pcData != null )
            {
                String message = "C_CUP_STOCK_AWARD_FOOT_BALLER";
                message = string.Format(TextDataManager.Change(message), pcData.name);
                DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                       (Dialog dialog, int result) =>
                                                       {
                                                        }, 0f);

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The team supplies a name when the award footballer is in it. A non-null name fails the check
    /// with a warning that includes that name.
    /// </summary>
    public Boolean IsFieldAwardDialog(int award_footballer)
    {
         if ( award_footballer > 0 )
        {
                string teamName = null;
                if (teamManager.playerTeam != null)
                {
                    teamName = teamManager.playerTeam.GetAwardPlayerName( award_footballer );
                }

                if (teamName != null)
                {
                    String message = "C_CUP_SIGN_UP_STOCK_AWARD_FOOT_BALLER";
                    message = string.Format(TextDataManager.Change(message), teamName);
                    DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (Dialog dialog, int result) =>
                                                           {
                                                            }, 0f);

                    return false;
                }

        }

        return true;
    }
    

    /// <summary>
    /// Reloads limits first so the checks see the team's current state, then stops at the first
    /// failed rule.
    /// </summary>
    public Boolean IsLimitCheck () 
    {
        if (matchType == TheGame.MatchType.RepresentationGame)
        {
            SetUpParam();
        }
        else if (matchType == TheGame.MatchType.NightRepresentationGame)
        {
            SetUpNightCupParam();
        }
        else if (matchType == TheGame.MatchType.LegendMission)
        {
            SetUpLegendMissionParam();
        }


        // A cost overrun in legend mode shows the mission conditions rather than the plain cost
        // message.
        if ( deck_cost > 0 && nowCost > deck_cost) 
        {
            if (matchType == TheGame.MatchType.LegendMission)          // レジェンドミッション用 //
            {
                // The dialog prefab is instantiated, and the locals are cleared before
                // Resources.UnloadUnusedAssets so the loaded prefab reference is not held here.
                GameObject rsc = Resources.Load("LegendMission/LegendDialog") as GameObject;
                GameObject legendDialog = Instantiate(rsc) as GameObject;
                String messageLegend = "C_LEGEND_MISSION_CONDITION";
                LegendDialog activeDialog = legendDialog.GetComponent<LegendDialog>();

                // All four mission_name slots are passed; empty trailing slots insert empty
                // strings.
                messageLegend = string.Format(LegendTextDataManager.Change(messageLegend),
                    mission_name[0],
                    mission_name[1],
                    mission_name[2],
                    mission_name[3]
                    );
                activeDialog.setTextLabel(messageLegend);
                activeDialog.setCallBack(null, null);
                activeDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

                rsc = null;
                legendDialog = null;
                activeDialog = null;
                Resources.UnloadUnusedAssets();
            }
            else
            {
                String message = "C_TEAM_MESSAGE_COST_OVER";
                message = string.Format(TextDataManager.Change(message), deck_cost);
                DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                       (Dialog dialog, int result) =>
                                                       {
                                                        }, 0f);
            }

            return false;
        }

        if ( max_rarities != 0 && nowMaxRarity > max_rarities) 
        {
            String message = "C_TEAM_MESSAGE_RARITY_OVER";
            message = string.Format(TextDataManager.Change(message), max_rarities);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }

        // Example: formation mission 1003 passes only when formation_id is 3.
        if (check_formation != 0 && check_formation != formation_id + MISSION_FORMATION)
        {
            GameObject rsc = Resources.Load("LegendMission/LegendDialog") as GameObject;
            GameObject legendDialog = Instantiate(rsc) as GameObject;
            String messageLegend = "C_LEGEND_MISSION_CONDITION";
            LegendDialog activeDialog = legendDialog.GetComponent<LegendDialog>();

            messageLegend = string.Format(LegendTextDataManager.Change(messageLegend),
                mission_name[0],
                mission_name[1],
                mission_name[2],
                mission_name[3]
                );
            activeDialog.setTextLabel(messageLegend);
            activeDialog.setCallBack(null, null );
            activeDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

            rsc = null;
            legendDialog = null;
            activeDialog = null;
            Resources.UnloadUnusedAssets();

            return false;
        }

        if (limit_friendsPlayer >= 0 && nowFriendPlayerNum > limit_friendsPlayer) 
        {
            String message = "C_TEAM_MESSAGE_FRIEND_OVER";
            message = string.Format(TextDataManager.Change(message), limit_friendsPlayer);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }

        if ( min_barcode > 0 && nowBarcodeNum < min_barcode) 
        {
            String message = "C_TEAM_MESSAGE_BARCODE_LIMIT";
            message = string.Format(TextDataManager.Change(message), min_barcode);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }

        // This check has no guard, so it runs in every match type with whatever max_legend was
        // last set.
        if (nowLegendNum > max_legend) 
        {
            String message = "C_TEAM_MESSAGE_LEGEND_OVER";
            message = string.Format(TextDataManager.Change(message), max_legend);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }
            
        // Example: with nationality_foreigner 2, at least 11 - 2 = 9 players of the nationality
        // are needed.
        if ( nationality > 0 && nowNationalityNum < STATING_MENBER_NUM - nationality_foreigner) 
        {
            NationalityData nationData=NationalityDataManager.Get (nationality);
            String nationName= nationData.name;
            String message = "C_TEAM_MESSAGE_NATIONALITY_LIMIT";
            // A non-zero exemption switches to the message that also states the exempt count.
            if( nationality_foreigner > 0 )
            {
                message = "C_TEAM_MESSAGE_NATIONALITY_HELPER_LIMIT";
            }
            message = string.Format(TextDataManager.Change(message), nationName, nationality_foreigner);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }

        // Each award footballer is checked in turn, and the first failure stops the rest.
        if( match_mode ) 
        {
            if( IsChackAwardDialog(award_footballer1 ) == false )
            {
                return false;
            }

            if( IsChackAwardDialog(award_footballer2 ) == false )
            {
                return false;
            }
        }
        else
        {
            if( IsFieldAwardDialog(award_footballer1 ) == false )
            {
                return false;
            }

            if( IsFieldAwardDialog(award_footballer2 ) == false )
            {
                return false;
            }

        }
        
        if( match_mode )
        {
            // Rarities are checked from 7 down to 5, each only when its limit is above 0.
            if( rare7_legend_num > 0 )
            {
                if( IsChackRareLegendDialog( 7, rare7_legend_num ) == false )
                {
                    return false;                    
                }
            }

             if( rare6_legend_num > 0 )
            {
                if( IsChackRareLegendDialog( 6, rare6_legend_num ) == false )
                {
                    return false;                    
                }
            }

             if( rare5_legend_num > 0 )
            {
                if( IsChackRareLegendDialog( 5, rare5_legend_num ) == false )
                {
                    return false;                    
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Counts owned Pc-type footballers whose legend flag is 1 and whose rarity equals rare.
    /// </summary>
    public int GetRareFootballerNum(int rare)
    {
        int num = 0;
        
        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            foreach(OwnedFootballerData ofd in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if ( ofd.footballer_type == OwnedFootballerType.Pc && ofd.pcData.legend==1 && ofd.pcData.rarity_id==rare )
                {
                    num++;
                }
            }
        }
        
        return num;
    }

    /// <summary>
    /// Fails when the owned count reaches the limit. For example, a limit of 2 with 2 owned shows
    /// the warning and returns false.
    /// </summary>
    public Boolean IsChackRareLegendDialog(int rare, int legend_num)
    {
        int num=GetRareFootballerNum(rare);
        if ( num>=legend_num )
        {
            String message = "C_CUP_STOCK_RARE_FOOT_BALLER";
            message = string.Format(TextDataManager.Change(message), rare, legend_num );
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Standalone legend cap check against the global constant, independent of matchType. Without a
    /// player team it compares the last stored count.
    /// </summary>
    public Boolean IsLegendMaxCheck()
    {
        int MAX = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;

        if (teamManager.playerTeam != null)
        {
            nowLegendNum = teamManager.playerTeam.GetLegendNum ();
        }
        
        if (nowLegendNum > MAX)
        {
            String message = "C_TEAM_MESSAGE_LEGEND_OVER";
            message = string.Format(TextDataManager.Change(message), MAX);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                   (Dialog dialog, int result) =>
                                                   {
                                                    }, 0f);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when there is no formation change. Otherwise it opens a yes/no dialog and
    /// returns false, and the choice continues in callFormationSave or callFormationSaveNo.
    /// </summary>
    public Boolean SaveLegendFormationId()
    {
        if (f_formation)
        {
            DebugTool.Log("<color=led>フォーメーションが変更されています¥nセーブしますか？</color>");
            GameObject rsc = Resources.Load("LegendMission/LegendDialog") as GameObject;
            GameObject legendDialog = Instantiate(rsc) as GameObject;
            String messageLegend = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION");
            LegendDialog activeDialog = legendDialog.GetComponent<LegendDialog>();

            activeDialog.setTextLabel(messageLegend);
            activeDialog.setCallBack(callFormationSave, callFormationSaveNo);
            activeDialog.ELegendDialogButtonType = eLegendDialogButtonType.YESNO;

            rsc = null;
            legendDialog = null;
            activeDialog = null;
            Resources.UnloadUnusedAssets();

            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends the backed-up team. The specific registration status shows an error dialog. Success
    /// stores the team through GameStateManager and shows a confirmation. Both paths return true
    /// from the handler and clear f_formation through their dialog methods, and any other result
    /// returns false.
    /// </summary>
    public void callFormationSave()
    {
        DebugTool.Log("<color=cyan>callFormationSave</color>");
        new Network.MessageSaveLegendUserTeam(
            delegate(Network.Message message)
            {
                Network.MessageSaveLegendUserTeam messageData = (Network.MessageSaveLegendUserTeam)message;

                if (messageData.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                {
                    DebugTool.Log("<color=led>レジェンドミッション用チーム登録エラー</color>");
                    ShowTheDialogueLegendFormationSaveError();

                    // 終了
                    return true;
                }
                else if (message.IsSuccess)
                {
                    DebugTool.Log("<color=lime>レジェンドミッション用チーム登録成功!</color>");
                    DebugTool.Log("<color=lime>teamManager.pTeamBackUp.formation_id = </color>" + teamManager.pTeamBackUp.formation_id);
                    GameStateManager.SaveLegendTeamData(teamManager.pTeamBackUp);
                    ShowTheDialogueLegendFormationSave();

                    // 終了
                    return true;
                }
                return false;
            },
            teamManager.pTeamBackUp
            ).Send();
    }

    private void ShowTheDialogueLegendFormationSave()
    {
        GameObject rsc = Resources.Load("LegendMission/LegendDialog") as GameObject;
        GameObject legendDialog = Instantiate(rsc) as GameObject;
        String messageLegend = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_OK");
        LegendDialog activeDialog = legendDialog.GetComponent<LegendDialog>();

        activeDialog.setTextLabel(messageLegend);
        activeDialog.setCallBack(null, null);
        activeDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

        rsc = null;
        legendDialog = null;
        activeDialog = null;
        Resources.UnloadUnusedAssets();

        // Clearing the flag lets the next SaveLegendFormationId call return true.
        f_formation = false;
    }

    private void ShowTheDialogueLegendFormationSaveError()
    {
        GameObject rsc = Resources.Load("LegendMission/LegendDialog") as GameObject;
        GameObject legendDialog = Instantiate(rsc) as GameObject;
        String messageLegend = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_ERROR");
        LegendDialog activeDialog = legendDialog.GetComponent<LegendDialog>();

        activeDialog.setTextLabel(messageLegend);
        activeDialog.setCallBack(null, null);
        activeDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

        rsc = null;
        legendDialog = null;
        activeDialog = null;
        Resources.UnloadUnusedAssets();

        // The flag is cleared on error too, so the failed change is not offered again.
        f_formation = false;
    }

    /// <summary>
    /// Declining leaves f_formation set and starts play through the first TheGame found in the
    /// scene; if none exists, only a log line is written.
    /// </summary>
    public void callFormationSaveNo()
    {
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null)
        {
            DebugTool.Log("<color=red>game != null</color>");
            game.StartingGame();
        }
        else
        {
            DebugTool.Log("<color=red>game is null</color>");
        }
    }

    /// <summary>
    /// Starting slot count from which nationality_foreigner is subtracted in the nationality check.
    /// </summary>
    private static readonly int STATING_MENBER_NUM = 11;
}
