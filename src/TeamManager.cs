using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerAvatar;
using DataBase;

/// <summary>
/// Unity calls Awake before Start. Start is declared as an IEnumerator, so Unity runs it as a
/// coroutine and each yield on StartCoroutine waits for that loader to finish before the next step
/// runs. Public fields are set in the scene; the private ones are filled as loading goes on.
/// </summary>
public class TeamManager : MonoBehaviour
{
    /// <summary>
    /// Counts outfield starters only; the keeper is held apart in Team.goalKeeper. A full lineup is
    /// therefore 1 keeper + 10 field players + 5 bench players = 16 slots before any reserves.
    /// </summary>
    public static readonly int FIELD_PLAYER_NUM = 10;
    public static readonly int SUB_PLAYER_NUM = 5;
    /// <summary>
    /// Offsets added to a slot index to form positionID. Bench slot i becomes 10 + i and reserve
    /// slot i becomes 15 + i, while starters keep 0..9, so the positionID alone shows which group a
    /// player belongs to.
    /// </summary>
    private static readonly int SUB_PLAYER_INDEX = 10;
    private static readonly int RESERVER_INDEX = 15;
    /// <summary>
    /// Item positions in the starting-lineup list as UpdateMemberList builds it. Item 0 is the
    /// heading label, the keeper is item 1 and field players are items 2..11. When the bench is
    /// filled, the bench label sits at 12, bench players at 13..17, the reserves label at 18 and
    /// reserves from 19 on.
    /// </summary>
    private static readonly int GOALKEEPER_LIST_INDEX = 1;
    private static readonly int FIELD_PLAYER_LIST_INDEX = 2;
    private static readonly int SUB_PLAYER_LIST_INDEX = 13;
    private static readonly int RESERVER_LIST_INDEX = 19;

    /// <summary>
    /// These strings serve both as GameObject tags and as layer names: ChangeTargetLayer passes
    /// them to LayerMask.NameToLayer. The project therefore needs a tag and a layer with each exact
    /// name.
    /// </summary>
    private static readonly string FIELD_PLAYER_TAG = "Field Player";
    private static readonly string GOALKEEPER_TAG = "Goal Keeper";

    /// <summary>
    /// NPC and legend opponents in a league whose id is above this value get flat stat boosts. For
    /// example, league 18 adds (18 - 15) * 2 = 6 to each field stat and (18 - 15) * 4 = 12 to each
    /// keeper stat.
    /// </summary>
    private static readonly int LEAGUE_LEVEL_THRESHOLD = 15;

    /// <summary>
    /// Background music that Start plays only when a TheGame object is present in the scene.
    /// </summary>
    public static readonly string BGM_MANAGEMENT = "03_shiai_jyunbi";

    /// <summary>
    /// Multiplier from formation coordinates to world units. MoveToThePosition uses it for both the
    /// starting formation points and the bench positions.
    /// </summary>
    public float adjuster;
    public UIPanelManager panelManager;
    public GameObject loadingScreen;
    public SelectStartingLinup startingLinups;
    public FormationList formaitionList;
    public PlayerDragAndDrop dAndD; 
    /// <summary>
    /// Found with FindObjectOfType in several places and reassigned each time. A null value marks
    /// the screen as running without a match, and Start, LoadPlayerTeam and ShowingTeamParameters
    /// branch on it.
    /// </summary>
    private TheGame game;
    public Team playerTeam;
    public Team opposingTeam;
    /// <summary>
    /// Selects the team that MoveToThePosition, StartRunningAnimation, ResetReserveAvatar and
    /// SelectFormation act on. It starts as playerTeam; ScoutingOpposingTeam switches it to
    /// opposingTeam and QuitScouting switches it back.
    /// </summary>
    public Team nowShowing;
    public bool isUpdated;
    public Transform anchor;
    /// <summary>
    /// Screen-space offsets from a player's laid-out position to its position icon and name labels.
    /// The keeper's name label has its own offset.
    /// </summary>
    public Vector3 categoryIconOffset = new Vector3(-32f, 12f, 0f);
    public Vector3 kepperNameLabelOffset = new Vector3(-20f, 66f, 0f);
    public Vector3 nameLabelOffset = new Vector3(0f, 66f, 0f);

    /// <summary>
    /// Duration in seconds of each iTween move in MoveToThePosition. MoveEnded only recalculates
    /// totals after the last field-player tween finishes, so a longer time also delays the total
    /// update.
    /// </summary>
    public float movingTime = 1.5f;
    /// <summary>
    /// Scratch buffers shared by every Create*Avatar method. Each call overwrites src.person,
    /// src.uniform and usually src.number, then passes the buffers to SetInfomation and Create, so
    /// two avatar creations must not interleave.
    /// </summary>
    private PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
    private PlayerAvatarInfomation src = new PlayerAvatarInfomation();
    /// <summary>
    /// Number of field-player tweens that have finished since the last MoveToThePosition. MoveEnded
    /// resets it to 0 once it reaches FIELD_PLAYER_NUM.
    /// </summary>
    private int moveCompleted;
    /// <summary>
    /// Indexed by slot number: field slot i uses fieldPlayersLabel[i] and fieldPlayerIcons[i], and
    /// bench slot i uses subMembersLabel[i] and subMembersIcons[i]. The arrays are expected to be
    /// filled in the scene to these lengths.
    /// </summary>
    public Label[] fieldPlayersLabel = new Label[FIELD_PLAYER_NUM];
    public Label[] subMembersLabel = new Label[SUB_PLAYER_NUM];
    public Label keeperLabel;
    public PlayerPositionIcon[] fieldPlayerIcons = new PlayerPositionIcon[FIELD_PLAYER_NUM];
    public PlayerPositionIcon[] subMembersIcons = new PlayerPositionIcon[SUB_PLAYER_NUM];
    public PlayerPositionIcon keeperIcon;
    /// <summary>
    /// Besides colouring text, these two colours identify which per-player label is which:
    /// UpdateParameterLabelsOnPlayer tells the bonus label from the base label by comparing
    /// textColor. The two values must therefore differ, and no other code should recolour those
    /// labels.
    /// </summary>
    public Color baseParamColor;
    public Color bonusColor;
    public Label total;
    public Label advantage;
    public Label baseParam;
    public Label cost;
    /// <summary>
    /// Values last shown on the base, bonus and total labels. ShowingTeamParameters compares new
    /// totals against them to decide whether to animate the difference.
    /// </summary>
    private int prevTotal;
    private int prevBonus;
    private int prevBase;
    /// <summary>
    /// ShowingTeamParameters writes numbers directly, without animation, until this count reaches
    /// 10; after that isFirstTime turns false and changes are animated.
    /// </summary>
    private int firstTimeCount;
    private bool isFirstTime = true;
    /// <summary>
    /// True while ShowingTeamParameters waits before animating. A second call during that wait
    /// skips the change animation.
    /// </summary>
    private bool showingChange;
    /// <summary>
    /// Set when the player team has finished loading, or at once in the second half, where the
    /// existing team is reused.
    /// </summary>
    public bool teamSetUp;

    /// <summary>
    /// Down-state icons created by SetDownAnimationIcon, kept so ResetDownAnim can destroy them
    /// all.
    /// </summary>
    public List<GameObject> downAnimList = new List<GameObject>();
    public GameObject dowmAnim1Prefab;
    public GameObject dowmAnim2Prefab;
    public Label labelPrefab;

    /// <summary>
    /// Parameter labels parented under own players (labelList) and under opponents
    /// (enemylabelList). ResetLabel destroys both, and the scouting methods toggle their
    /// visibility.
    /// </summary>
    public List<Label> labelList = new List<Label>();
    public List<Label> enemylabelList = new List<Label>();
    public GameObject selectFrame;
    /// <summary>
    /// One texture per avatar body part, indexed by PlayerAvatar.BodyPart cast to int.
    /// LoadOpponendtUniformTexture fills them before the opponent's avatars are created; a slot
    /// left null means no override texture for that part.
    /// </summary>
    private Texture[] opponentFieldBodyTextures = new Texture[7];
    private Texture[] opponentKeeperBodyTextures = new Texture[7];
    /// <summary>
    /// The player's field uniform, read by every opponent loader to check for a shirt clash. Start
    /// and the player-team loaders set it, and Start sets it before any opponent is loaded.
    /// </summary>
    private UniformAvatarInfomation playerTeamUniform;

    /// <summary>
    /// Helper marker effects created by SetFriendPlayerEffect, each parented to its player.
    /// SearchFriendPlayerEffect finds one by comparing parents.
    /// </summary>
    private List<GameObject> effectFriendPlayerList = new List<GameObject>();
    public GameObject effectFriendPlayerPrefab;

    public ScoreBoard scoreBoard;
    public bool teamSignUp;
    /// <summary>
    /// Set only on the cup deck sign-up path of LoadPlayerTeam: it receives a Clone() of the team
    /// data, after which AfterSetupCupTradeOut is run on it.
    /// </summary>
    public TeamData cupSaveTeamData;

    public enum ParramType
    {
        Kick,
        Heading,
        Speed,
        Toughness,
        Finish,
        Assist,
        Control,
        Defense,
        Stamina
    }
    public enum ParramTypeGK
    {
        Jamp,
        Toughness,
        Saving,
        Stamina,
        defense
    }

    public bool teamLegend;
    /// <summary>
    /// Legend deck counterpart of cupSaveTeamData, set only when teamLegend is true.
    /// </summary>
    public TeamData LegendSaveTeamData;
    /// <summary>
    /// Team data kept when the screen enters with an existing team, or during a legend mission.
    /// change_formation_id starts from its 1-based formation_id.
    /// </summary>
    public TeamData pTeamBackUp; 
    /// <summary>
    /// 1-based formation id. SelectFormation stores the 0-based index + 1, so choosing index 2
    /// stores 3.
    /// </summary>
    public int change_formation_id;

    /// <summary>
    /// Reads one-shot flags from GameStateManager and clears each one after copying it. The flag is
    /// then seen by this screen only, and a later scene will not find it set.
    /// </summary>
    void Awake()
    {
        DebugTool.Log("TeamManager Awake");
        GameStateManager.SetUseFullScreen(true);

        PlayerInformationText.SetTextData();

        // npcのデータ取得
        if (NpcFootballerDataManager.Count == 0)
        {
            // Loads only when the cache is empty, so entering the screen again reuses NPC data
            // that is already loaded. OnDestroy resets the cache when the screen goes away.
            NpcFootballerDataManager.Instance.Load();
        }

        if (GameStateManager.IsDeckSignUp)
        {
            // The flag is copied before it is cleared; later code reads teamSignUp instead of the
            // shared flag.
            this.teamSignUp = GameStateManager.IsDeckSignUp;
            GameStateManager.IsDeckSignUp = false;
            DebugTool.LogWarning("teamSignUp " + this.teamSignUp);
        }

        if (GameStateManager.IsLegendDeck)
        {
            this.teamLegend = GameStateManager.IsLegendDeck;
            GameStateManager.IsLegendDeck = false;
            DebugTool.Log("<color=lime>レジェンドデッキ登録画面</color>");
        }

        // Camera setup runs last in Awake, after the flags have been read.
        CameraUtility.setupCamera();

        DebugTool.Log("TeamManager Awake End");
    }

    void OnDestroy()
    {
        // Teardown mirrors Awake: the NPC cache is reset if its instance exists, and AfterSetup is
        // run on the stored team data when there is any.
        DebugTool.Log("OnDestroy");

        if (NpcFootballerDataManager.IsExistInstance)
        {
            NpcFootballerDataManager.Instance.Reset();
        }
        TeamData tData = GameStateManager.TeamData.Value;
        if ( tData != null )
            tData.AfterSetup();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Start works in this order: opponents (first half only), then the player team, then
        // labels, half-time restore, layout, member list, and finally tutorials or guidance. Input
        // is blocked by a modal from the top until after the member list is built.
        DebugTool.Log("TeamManager Start");

        // 編成のチュートリアルならリプレイ画面を先にデストロイしておく
        if (ShortTutorialManager.IsExec())
        {
            // The tutorial cover object is removed by name before anything else, so it does not
            // sit over this screen.
            GameObject purposeObj = GameObject.Find(ShortTutorialManager.COVER_OBJECT_NAME);
            if (purposeObj != null)
            {
                Destroy(purposeObj);
                purposeObj = null;
            }
        }

        // Adds a modal to block input while the coroutines load. The matching SubModal call comes
        // once UpdateMemberList has finished.
        DialogManager.GetInstance().AddModal();

        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        // The match-only work below (music, opponent loading) is skipped when no TheGame exists;
        // then only the player team is set up.
        if (game)
        {
            Sound.PlayBgm(BGM_MANAGEMENT);

            UserData uData = GameStateManager.UserData.Value;
            // Must be set before the opponent loaders run, because they compare the opponent's
            // shirt with this uniform to pick an away kit.
            playerTeamUniform = uData.field_uniform;

            opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();

            // Opponents are loaded only for the first half; in the second half their GameObjects
            // are assumed to be in the scene already.
            if (!game.is2ndHalf)
            {
                if (opposingTeam.userOrNPC == OpponentType.UserTeam)
                {
                    yield return StartCoroutine(LoadOpposingTeam());
                }
                else if (opposingTeam.userOrNPC == OpponentType.LegendTeam)
                {
                    yield return StartCoroutine(LoadLegendTeam());
                }
                else
                {
                    yield return StartCoroutine(LoadNPCTeam());
                }
            }
            // Runs in addition to the branch above whenever a tutorial is active, including during
            // the second half.
            if (ShortTutorialManager.IsExec())
            {
                yield return StartCoroutine(LoadNPCTeam());
            }
        }

        GameObject playerTeamObj = GameObject.Find("Player Team");
        // A missing "Player Team" object means the team must be built from data; when it exists it
        // is reused and only the formation list is rebuilt.
        if (playerTeamObj == null) //either load the team or look up an already existing team
        {
            if (ShortTutorialManager.IsExec())
            {
                yield return StartCoroutine(LoadTutorialTeam());
            }
            else
            {
                yield return StartCoroutine(LoadPlayerTeam());
            }
        }
        else
        {
            // On the reuse path the backup comes from the legend deck when a legend sign-up is
            // active, and from the stored team data otherwise.
            bool f_LegendDeck = GameStateManager.IsLegendDeckSignUp();

            TeamData bufData = GameStateManager.TeamData.Value;

            if(f_LegendDeck)
            {
                bufData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
            }

            pTeamBackUp = bufData;
            this.change_formation_id = this.pTeamBackUp.formation_id;
            formaitionList.AddTopLabel();
            playerTeam = playerTeamObj.GetComponent<Team>();

            foreach (int formationID in playerTeam.formationList)
            {
                // formationList holds 1-based ids while selectableFormatons and AddFormation take
                // 0-based indexes. For example, id 3 marks index 2.
                playerTeam.selectableFormatons[formationID - 1] = true;
                formaitionList.AddFormation(formationID - 1);
            }
        }


        // Labels are created on the players before HalfTime restores them and before
        // MoveToThePosition lays them out; the layout then sets the list indexes that guidance
        // needs.
        nowShowing = playerTeam;
        SetupBonusLabel();

        yield return StartCoroutine(HalfTime());
        // The loading screen is removed only after both teams and the half-time restore are done.
        Destroy(loadingScreen);
        StartRunningAnimation();
        MoveToThePosition();

        // Builds the lineup list last, because it sets each player's startingListIndex, which
        // ScrollListToPlayer and GetAllocatableButtonGameObject read below.
        yield return StartCoroutine(UpdateMemberList());

        DialogManager dialog = DialogManager.GetInstance();
        if (dialog.IsModal)
        {
            dialog.SubModal();
        }

        // Drag-and-drop is enabled only once players are laid out and listed.
        dAndD.enabled = true;

        if (ShortTutorialManager.IsExec())
        {
            ShortTutorialManager.StartTutorialEasy();
        }
        else if (game == null)
        {
            // Cup and legend deck sign-up screens start no guidance.
            if (this.teamSignUp || this.teamLegend)
            {

            }
            else if (GameStateManager.IsChallengeGuidanceId( ChallengeGuidanceId.MEMBER_CHANGE ))
            {
                // The second argument tells the guidance whether any bench slot is filled.
                GuidanceManager.StartGuidanceStateEasy(GuidanceState.MEMBER_CHANGE_FIRST_DIALOG, IsExistBenchMember());
            }
            else if (GameStateManager.IsChallengeGuidanceId( ChallengeGuidanceId.BONUS_POINT ) )
            {
                // target is the first player with points to allocate, or null. ScrollListToPlayer
                // and GetAllocatableButtonGameObject return early on null, and target != null
                // tells the guidance whether such a player exists.
                GameObject target = IsExistPointAllocatableMember();
                ScrollListToPlayer(target);
                GameObject allocatableButton = GetAllocatableButtonGameObject(target);  //この選手の振り分けボタンを指し示す
                GuidanceManager.StartGuidanceStateEasy(GuidanceState.BONUS_POINT_FIRST_DIALOG, target != null, allocatableButton);
            }
        }
        else if (game.matchType == TheGame.MatchType.RepresentationGame)
        {
            ShortTutorialManager.TutorialProc_FirstPrepareGame_RepresentationGame();
        }

        DebugTool.Log("TeamManager Start End");

        // Masks the screen around a single target button chosen by the user's short-tutorial
        // status. The PLAY_GAME and DONE states point at the same start button.
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            if (user.tutorial2.status == (int)ShortTutorialId.PLAY_GAME)
            {
                GameObject target = GameObject.Find("Game Start Button");
                ShortTutorialManager tm = ShortTutorialManager.GetInstance();
                tm.MaskScreen(target, false);
                tm.SetPushIcon(target, false);
            }
            else if (user.tutorial2.status == (int)ShortTutorialId.BONUS_POINT)
            {
                GameObject target = GameObject.Find("Player Information Button(Allocatable)");
                ShortTutorialManager tm = ShortTutorialManager.GetInstance();
                tm.MaskScreen(target, false);
                tm.SetPushIcon(target, false);
            }
            else if (user.tutorial2.status == (int)ShortTutorialId.DONE)
            {
                GameObject target = GameObject.Find("Game Start Button");
                ShortTutorialManager tm = ShortTutorialManager.GetInstance();
                tm.MaskScreen(target, false);
                tm.SetPushIcon(target, false);
            }
        }

        yield return true;
    }
    /// <summary>
    /// Does nothing unless a match is in its second half. In that case it switches every Player
    /// back to management mode and shows the player team, bench included, at z 700, the same depth
    /// MoveToThePosition uses.
    /// </summary>
    IEnumerator HalfTime()
    {
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game && game.is2ndHalf)
        {
            teamSetUp = true;
            // Copies the live scores into the fields used by cut scenes.
            GameResult.playerTeamScoreInCutScenes = GameResult.playerTeamScore;
            GameResult.opposingTeamScoreInCutScenes = GameResult.opposingTeamScore;
            Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
            foreach (Player player in players)
            {
                // Each Player's rigid body is removed before ReadyForManagement runs, so physics
                // no longer moves the players on this screen.
                player.RemoveRigidBody();
                player.ReadyForManagement();
            }
            FieldPlayer fieldPlayer;
            foreach (GameObject player in playerTeam.fieldPlayers)
            {
                fieldPlayer = player.GetComponent<FieldPlayer>();
                fieldPlayer.ChangeLayerTo(player.transform, FIELD_PLAYER_TAG);
                fieldPlayer.ShowOrHide(true);
                fieldPlayer.transform.position = new Vector3(fieldPlayer.transform.position.x, fieldPlayer.transform.position.y, 700f);
            }
            GoalKeeper keeper;
            // Bench slots may be empty or hold a keeper, so each slot is checked for a FieldPlayer
            // first and a GoalKeeper second.
            foreach (GameObject player in playerTeam.subPlayers)
            {
                if (player)
                {
                    fieldPlayer = player.GetComponent<FieldPlayer>();
                    if (fieldPlayer)
                    {
                        fieldPlayer.ChangeLayerTo(player.transform, FIELD_PLAYER_TAG);
                        fieldPlayer.ShowOrHide(true);
                        fieldPlayer.transform.position = new Vector3(fieldPlayer.transform.position.x, fieldPlayer.transform.position.y, 700f);
                    }
                    else
                    {
                        keeper = player.GetComponent<GoalKeeper>();
                        if (keeper)
                        {
                            keeper.ChangeLayerTo(keeper.transform, GOALKEEPER_TAG);
                            keeper.ShowOrHide(true);
                            keeper.transform.position = new Vector3(keeper.transform.position.x, keeper.transform.position.y, 700f);
                        }
                    }
                }
            }
            // The starting keeper is handled last and is not null-checked, unlike the bench slots.
            keeper = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
            keeper.ChangeLayerTo(keeper.transform, GOALKEEPER_TAG);
            keeper.ShowOrHide(true);
            keeper.transform.position = new Vector3(keeper.transform.position.x, keeper.transform.position.y, 700f);
        }

        yield return true;
    }
    /// <summary>
    /// Rebuilds the lineup list from playerTeam and stores each player's list position in
    /// startingListIndex. The formation list is also rebuilt, and the selection frame is moved onto
    /// the selected formation.
    /// </summary>
    public IEnumerator UpdateMemberList()
    {
        int i = 0;
        startingLinups.list.ClearList(true);
        startingLinups.AddStartingLineupsLabel();
        startingLinups.AddStartingLinup(playerTeam.goalKeeper);
        // The keeper's index is fixed at 1 because item 0 is the heading label added just before.
        playerTeam.goalKeeper.GetComponent<GoalKeeper>().startingListIndex = GOALKEEPER_LIST_INDEX;

        while (i < FIELD_PLAYER_NUM)
        {
            startingLinups.AddStartingLinup(playerTeam.fieldPlayers[i]);
            playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>().startingListIndex = i + FIELD_PLAYER_LIST_INDEX;
            i++;
        }
        i = 0;
        GameObject player;
        while (i < SUB_PLAYER_NUM)
        {
            player = playerTeam.subPlayers[i];
            if (player != null)
            {
                // The bench label is added only when slot 0 is filled. The bench indexes 13 + i
                // assume that label sits at item 12.
                if (i == 0)
                {
                    startingLinups.AddSubLabel();
                }
                startingLinups.AddStartingLinup(player);

                if (player.tag == GOALKEEPER_TAG)
                {
                    player.GetComponent<GoalKeeper>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                }
                else
                {
                    player.GetComponent<FieldPlayer>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                }
            }
            i++;
        }
        i = 0;
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        // Reserves are listed only outside the second half, or when there is no match at all.
        if (game == null || !game.is2ndHalf)
        {
            if (playerTeam.reserves != null)
            {
                startingLinups.AddReservesLabel();
                while (i < playerTeam.reserves.Length)
                {
                    player = playerTeam.reserves[i];
                    // Empty reserve slots add no list item but still move i on, so a reserve's
                    // index stays 19 + its slot number.
                    if (player == null)
                    {
                        i++;
                        continue;
                    }
                    startingLinups.AddStartingLinup(player);

                    if (player.tag == GOALKEEPER_TAG)
                    {
                        player.GetComponent<GoalKeeper>().startingListIndex = i + RESERVER_LIST_INDEX;
                    }
                    else
                    {
                        player.GetComponent<FieldPlayer>().startingListIndex = i + RESERVER_LIST_INDEX;
                    }
                    i++;
                }
            }
        }
        // The frame is hidden and moved off the formation items before ClearList runs; it is
        // attached to the new item and shown again below.
        selectFrame.renderer.enabled = false;
        selectFrame.transform.parent = this.transform;

        formaitionList.list.ClearList(true);
        formaitionList.AddTopLabel();
        i = 0;
        while (i < playerTeam.formationList.Count)
        {
            // formationList ids are 1-based; AddFormation takes the 0-based index.
            formaitionList.AddFormation(playerTeam.formationList[i]-1);
            i++;
        }

        //find where to put the frame
        int no = playerTeam.formationList.IndexOf(playerTeam.SelectedFormationID+1)+1;
        // SelectedFormationID is 0-based while formationList holds 1-based ids, hence the +1 in
        // the lookup; the second +1 skips the top label at item 0. For example, with list [1,3,5]
        // and selection 2, id 3 is found at position 1, which gives item 2.
        GameObject obj = formaitionList.list.GetItem(no).gameObject;
        selectFrame.transform.parent = obj.transform;
        selectFrame.transform.position = obj.transform.position + new Vector3(0f, 0f, -1f);

        // The frame takes the active state of the formation panel, so it stays hidden while that
        // panel is inactive.
        GameStateManager.DeactivateChildren(selectFrame.gameObject, formaitionList.gameObject.active);
        selectFrame.SetActiveRecursively(formaitionList.gameObject.active);

        selectFrame.renderer.enabled = true;
        yield return true;
    }
    /// <summary>
    /// Fills the lineup list with the opponent's keeper and ten starters only. The formation list
    /// is emptied to its top label, so no formation can be picked while scouting. The opponent
    /// keeper's startingListIndex is not set here.
    /// </summary>
    public IEnumerator ShowOpponentsList()
    {
        int i = 0;
        startingLinups.list.ClearList(true);
        startingLinups.AddStartingLineupsLabel();
        startingLinups.AddStartingLinup(opposingTeam.goalKeeper);

        while (i < FIELD_PLAYER_NUM)
        {
            startingLinups.AddStartingLinup(opposingTeam.fieldPlayers[i]);
            opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>().startingListIndex = i + FIELD_PLAYER_LIST_INDEX;
            i++;
        }
        selectFrame.renderer.enabled = false;
        selectFrame.transform.parent = this.transform;

        formaitionList.list.ClearList(true);
        formaitionList.AddTopLabel();

        yield return true;
    }
    /// <summary>
    /// Picks the source TeamData (stored, cup, legend, or a Clone() of them), sets formations, then
    /// loads keeper, starters, bench and reserves. Bench and reserve lists are planned first in one
    /// of three branches (cup helpers, legend helpers, plain) and loaded afterwards by shared
    /// loops.
    /// </summary>
    IEnumerator LoadPlayerTeam()
    {
        DebugTool.Log("LoadPlayerTeam");
        int i = 0;
        // Reuses an existing playerTeam; a new "Player Team" object is made only when the field is
        // null.
        if (playerTeam == null) //either load the team or look up an already existing team
        {
            GameObject playerTeamObj = new GameObject("Player Team");
            playerTeam = playerTeamObj.AddComponent<Team>();
        }

        nowShowing = playerTeam;
        TeamData tData = GameStateManager.TeamData.Value;
        UserData uData = GameStateManager.UserData.Value;
		// The stored team data is prepared first; any cup or legend data chosen below has its own
		// matching AfterSetup*TradeOut call.
		tData.AfterSetupTradeOut();

        // カップ大会情報
        bool isCupDeckSignUp = GameStateManager.IsCupDeckSignUp();
        bool isLegendDeckSignUp = GameStateManager.IsLegendDeckSignUp();
        
        // On the cup sign-up screen the cup deck replaces the stored data when one is registered.
        // cupSaveTeamData gets another Clone() of the result.
        if (this.teamSignUp)
        {
            if (isCupDeckSignUp)
            {
                tData = (TeamData)GameStateManager.GetCupTeamData().Clone();
            }
            tData.AfterSetupCupTradeOut();
            cupSaveTeamData = (TeamData)tData.Clone();
            cupSaveTeamData.AfterSetupCupTradeOut();
        }

        if (this.teamLegend)
        {
            // Same pattern for the legend sign-up screen, using the legend deck.
            if (isLegendDeckSignUp)
            {
                tData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
            }
            tData.AfterSetupLegendTradeOut();
            LegendSaveTeamData = (TeamData)tData.Clone();
            LegendSaveTeamData.AfterSetupLegendTradeOut();
            
            DebugTool.Log(" <color=green>******************レジェンドデッキ登録画面******************</color>");
        }

        //カップ戦だったら
        if(game != null && game.matchType == TheGame.MatchType.RepresentationGame)
        {
            // カップ大会情報
            CupScheduleData __cupData = CupScheduleDataManager.Get(game.cup_schedule_id);
            // Only cups whose registration value is 1 load the cup deck, and only when a cup deck
            // sign-up exists.
            if(__cupData != null)
            {
                //デッキ作成OKタイプならカップデッキロード
                if(__cupData.registration == 1 && isCupDeckSignUp)
                {
                    tData = (TeamData)GameStateManager.GetCupTeamData().Clone();
                    tData.AfterSetupCupTradeOut();
                }
            }
        }

        else if (game != null && game.matchType == TheGame.MatchType.LegendMission)
        {
            // In a legend mission the registered legend deck replaces the data, and it is also
            // kept as pTeamBackUp, with its formation id as the starting change_formation_id.
            if(isLegendDeckSignUp)
            {
                DebugTool.Log(" <color=green>******************isLegendDeckSignUp******************</color>");
                tData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
                tData.AfterSetupLegendTradeOut();
            }

            this.pTeamBackUp = tData;

            DebugTool.Log("<color=lime>pTeamBackUp.formation_id = </color>" + this.pTeamBackUp.formation_id);

            this.change_formation_id = this.pTeamBackUp.formation_id;
        }

        // TeamData formation ids are 1-based and the Team fields 0-based, hence the -1.
        playerTeam.originalFormationID  = tData.formation_id - 1;
        playerTeam.teamName             = uData.club_name;
        playerTeam.emblermID            = uData.emblem_id;
        playerTeamUniform               = uData.field_uniform;

        // ゲーム取得
        game = FindObjectOfType(typeof(TheGame)) as TheGame;

        // トレーニングマッチか
        if(game != null && game.matchType == TheGame.MatchType.TrainingMatch)
        {
            // A training match replaces the formation list with the single formation from its
            // training data and selects it. The 0-based and 1-based conversions apply as above.
            playerTeam.formationList = new List<int>();
            TacticalTrainingData __analysis = TacticalTrainingDataManager.Get(game.trainingMatch_id);
            
            // フォーメーションを書き換える。リストも作り直す
            int __formationId = __analysis.formation_id;
            DebugTool.Log("This Is Training Match. New Formation ID is " + __formationId);
            playerTeam.SelectedFormationID  = __formationId - 1;
            playerTeam.selectableFormatons[__formationId-1] = true;
            playerTeam.formationList.Add(__formationId);
        }
        else
        {
            // Otherwise every owned formation becomes selectable and the team's saved formation is
            // selected.
            playerTeam.formationList = GameStateManager.FomationData.Value;

            // 取得データのフォーメーションにひとまずする。
            playerTeam.SelectedFormationID  = tData.formation_id - 1;

            foreach (int formationID in playerTeam.formationList)
            {
                playerTeam.selectableFormatons[formationID - 1] = true;
            }
        }
        // Keeper first, then field slots 0..9 in order. The slot index becomes each player's
        // positionID and sets its shirt number.
        yield return StartCoroutine(LoadGoalKeeper(tData, uData));
        i = 0;
        while (i < FIELD_PLAYER_NUM)
        {
            yield return StartCoroutine(LoadFieldPlayer(i, tData, uData));
            i++;
        }
        i = 0;

        // Planning state for bench and reserves. benchList entries give a bench slot id and either
        // an owned player id or a helper flag; reservesList entries give an owned id or helper
        // data, and reservesLength sizes the reserve array.
        int helpersCnt      = 0;
        int subFriendPlayerAddNum = 0;
        int subPlayerMax    = SUB_PLAYER_NUM;
        int max_reserves    = subPlayerMax;

        CupScheduleData _cupData = null;
        List<playerIdData> benchList = new List<playerIdData>();
        List<playerIdData> reservesList = new List<playerIdData>(); 
        int reservesLength = 0;

        // Cup match with helpers: helpers take bench slots first, own bench players fill the
        // remaining slots under the cup's reserve cap, and the own bench players pushed out by
        // helpers move to reserves.
        if( game != null && game.cup_helpers != null && game.matchType == TheGame.MatchType.RepresentationGame )
        {
            // ヘルパー
            helpersCnt   = game.cup_helpers.Count;
            _cupData    = CupScheduleDataManager.Get(game.cup_schedule_id);

            // ヘルパーをとにかく入れていく
            for( i = 0; i < game.cup_helpers.Count; i++)
            {
                // At most SUB_PLAYER_NUM helpers go on the bench; a larger helper list is cut at 5
                // and a warning is logged.
                if( i >= TeamManager.SUB_PLAYER_NUM )
                {
                    DebugTool.LogWarning( "wrong helper " + game.cup_helpers.Count + "/" + TeamManager.SUB_PLAYER_NUM );
                    break;
                }
                DebugTool.LogWarning( "ベンチ フレンド LoadSubPlayer "+ i );
                
                playerIdData _data = new playerIdData();
                _data.id        = i;
                // PlayerID -1 together with friend = true makes LoadSubPlayer take the helper at
                // index id instead of an owned player.
                _data.PlayerID  = -1;
                _data.reserves  = false;
                _data.friend    = true;
                benchList.Add(_data);
            }
            // After the loop i equals the number of helpers placed. For example, 2 helpers give 2,
            // and 7 helpers give 5 because of the break.
            subFriendPlayerAddNum = i;

            if( _cupData != null )
            {
                // The cup cap is limited to what the user actually has: own bench plus own
                // reserves. For example, a cap of 10 with 5 + 3 owned becomes 8.
                max_reserves= _cupData.max_reserves;
                int max_stockPlayerNum = tData.subPlayers.Length + tData.reserves.Length;
                if( max_reserves > max_stockPlayerNum )
                    max_reserves = max_stockPlayerNum;
            }

            // ベンチ
            for( i = 0; i < subPlayerMax-subFriendPlayerAddNum; i++)
            {
                if( i >= TeamManager.SUB_PLAYER_NUM )
                    break;
                // Stops filling the bench once the cup cap is spent, leaving the remaining bench
                // slots empty.
                if( max_reserves <= 0 )
                    break;

                DebugTool.LogWarning( "ベンチLoadSubPlayer "+ i + subFriendPlayerAddNum );

                playerIdData _data = new playerIdData();
                _data.id        = i + subFriendPlayerAddNum;
                _data.PlayerID  = tData.subPlayers[i];
                _data.reserves  = false;
                _data.friend    = false;
                benchList.Add(_data);

                max_reserves--;
            }
            
            // Number of own bench players placed; the players displaced to reserves start at this
            // subPlayers index.
            int subPlayerNum = i;

            i = 0;

            // メンバー外
            int helperIndex = subFriendPlayerAddNum;
            // Helpers that did not fit on the bench. This is 0 whenever there are 5 or fewer
            // helpers.
            int helperReserveNum = helpersCnt - subFriendPlayerAddNum;

            if( _cupData != null )
            {
                int ownedCount = GameStateManager.OwnedFootballerData.Value.Count;
                // benchNum counts owned footballers beyond the 11 starters, at most 5. The
                // (benchNum - 5) term shrinks reservesLength when the user owns too few to fill
                // the bench. For example, 14 owned give benchNum 3 and subtract 2; with 1 cap left
                // and no extra helpers the length is -1, which is clamped to 0.
                int benchNum = ownedCount - 11;
                if( benchNum > SUB_PLAYER_NUM )
                    benchNum = SUB_PLAYER_NUM;

                reservesLength = max_reserves + helperReserveNum + (benchNum - SUB_PLAYER_NUM);
                if(reservesLength <0)
                    reservesLength = 0;

                // When the user's footballer limit is positive, reservesLength may not exceed that
                // limit minus the 16 lineup slots. For example, a limit of 30 allows at most 14
                // reserves.
                int maxCnt = uData.max_footballer_cnt - SUB_PLAYER_NUM - FIELD_PLAYER_NUM - 1;
                if(maxCnt > 0 && reservesLength > maxCnt)
                    reservesLength = maxCnt;
            }

            int subPlayerIndex = subPlayerNum;
            long playerID = -1;
            CupHelper helperData = null;
            DebugTool.LogWarning("reservesLength "+reservesLength);
            DebugTool.LogWarning("subFriendPlayerAddNum "+subFriendPlayerAddNum);
            DebugTool.LogWarning("subPlayerIndex "+subPlayerIndex);
            DebugTool.LogWarning("helperIndex "+helperIndex);
            DebugTool.LogWarning("helpersCnt "+helpersCnt);
            DebugTool.LogWarning("max_reserves "+max_reserves);
            // Without cup schedule data reservesLength stays 0, so no reserves are planned in this
            // branch.
            if (reservesLength > 0)
            {
                playerTeam.reserves = new GameObject[reservesLength];
                int reserveNum = 0;
                // Each reserve slot is filled from the first non-empty source, in order: leftover
                // helpers, then own bench players displaced by helpers (one per helper placed on
                // the bench), then tData.reserves. For example, with 2 helpers and 3 own bench
                // players placed, the slots get subPlayers[3], subPlayers[4], reserves[0], and so
                // on.
                for (i = 0; i < reservesLength; i++)
                {
                    playerID = -1;
                    helperData = null;
                    if( helperReserveNum > 0 )
                    {
                        helperData = game.cup_helpers[helperIndex];
                        DebugTool.LogWarning("helperIndex > 0 "+helperIndex);
                    }
                    else if( subFriendPlayerAddNum > 0 )
                    {
                        DebugTool.LogWarning("subPlayerIndex > 0 "+subPlayerIndex);
                        playerID = tData.subPlayers[subPlayerIndex];
                    }
                    else
                    {
                        playerID = tData.reserves[reserveNum];
                    }
                    
                    playerIdData _data = new playerIdData();
                    _data.PlayerID  = playerID;
                    _data.helperData = helperData;
                    reservesList.Add(_data);

                    if( helperReserveNum > 0 )
                    {
                        helperReserveNum--;
                        helperIndex++;
                    }
                    else if( subFriendPlayerAddNum > 0 )
                    {
                        subFriendPlayerAddNum--;
                        subPlayerIndex++;
                    }
                    else
                    {
                        reserveNum++;
                    }
                }
            }
        }else if( game != null && game.legend_helpers != null && game.matchType == TheGame.MatchType.LegendMission )
        {
            // ヘルパー
            helpersCnt   = game.legend_helpers.Count;
            
            // ヘルパーをとにかく入れていく
            for( i = 0; i < helpersCnt; i++)
            {
                // The legend mission branch mirrors the cup branch, but no cup cap applies: the
                // own bench fills every slot left by helpers, and reservesLength starts from the
                // whole tData.reserves length.
                if( i >= TeamManager.SUB_PLAYER_NUM )
                {
                    DebugTool.LogWarning( "wrong helper " + helpersCnt + "/" + TeamManager.SUB_PLAYER_NUM );
                    break;
                }
                DebugTool.LogWarning( "ベンチ フレンド LoadSubPlayer "+ i );
                
                playerIdData _data = new playerIdData();
                _data.id        = i;
                _data.PlayerID  = -1;
                _data.reserves  = false;
                _data.friend    = true;
                benchList.Add(_data);
            }
            subFriendPlayerAddNum = i;

            // ベンチ
            for( i = 0; i < subPlayerMax-subFriendPlayerAddNum; i++)
            {
                if( i >= TeamManager.SUB_PLAYER_NUM )
                    break;

                DebugTool.LogWarning( "ベンチLoadSubPlayer "+ i + subFriendPlayerAddNum );

                playerIdData _data = new playerIdData();
                _data.id        = i + subFriendPlayerAddNum;
                _data.PlayerID  = tData.subPlayers[i];
                _data.reserves  = false;
                _data.friend    = false;
                benchList.Add(_data);
            }
            
            int subPlayerNum = i;

            i = 0;

            // メンバー外
            int helperIndex = subFriendPlayerAddNum;
            int helperReserveNum = helpersCnt - subFriendPlayerAddNum;

            {
                int ownedCount = GameStateManager.OwnedFootballerData.Value.Count;
                int benchNum = ownedCount - 11;
                if( benchNum > SUB_PLAYER_NUM )
                    benchNum = SUB_PLAYER_NUM;

                // Same formula as the cup branch, with tData.reserves.Length in place of the
                // remaining cup cap. For example, 6 reserves, no extra helpers and 20 owned give 6
                // + 0 + 0 = 6.
                reservesLength = tData.reserves.Length + helperReserveNum + (benchNum - SUB_PLAYER_NUM);
                if(reservesLength <0)
                    reservesLength = 0;

                int maxCnt = uData.max_footballer_cnt - SUB_PLAYER_NUM - FIELD_PLAYER_NUM - 1;
                if(maxCnt > 0 && reservesLength > maxCnt)
                    reservesLength = maxCnt;
            }

            int subPlayerIndex = subPlayerNum;
            long playerID = -1;
            LegendHelper helperData = null;
            if (reservesLength > 0)
            {
                playerTeam.reserves = new GameObject[reservesLength];
                int reserveNum = 0;
                for (i = 0; i < reservesLength; i++)
                {
                    playerID = -1;
                    helperData = null;
                    if( helperReserveNum > 0 )
                    {
                        helperData = game.legend_helpers[helperIndex];
                        DebugTool.LogWarning("helperIndex > 0 "+helperIndex);
                    }
                    else if( subFriendPlayerAddNum > 0 )
                    {
                        DebugTool.LogWarning("subPlayerIndex > 0 "+subPlayerIndex);
                        playerID = tData.subPlayers[subPlayerIndex];
                    }
                    else
                    {
                        playerID = tData.reserves[reserveNum];
                    }

                    playerIdData _data = new playerIdData();
                    _data.PlayerID  = playerID;
                    _data.legend_helperData = helperData;
                    reservesList.Add(_data);

                    if( helperReserveNum > 0 )
                    {
                        helperReserveNum--;
                        helperIndex++;
                    }
                    else if( subFriendPlayerAddNum > 0 )
                    {
                        subFriendPlayerAddNum--;
                        subPlayerIndex++;
                    }
                    else
                    {
                        reserveNum++;
                    }
                }
            }
        }
        else{
            // Without helpers, bench slots 0..4 map directly to subPlayers[0..4] and every stored
            // reserve is planned in order.
            for( i = 0; i < SUB_PLAYER_NUM; i++)
            {
                playerIdData _data = new playerIdData();
                _data.id        = i;
                _data.PlayerID  = tData.subPlayers[i];
                _data.reserves  = false;
                _data.friend    = false;
                benchList.Add(_data);
            }

            // メンバー外
            reservesLength = tData.reserves.Length;
            i = 0;
            if (reservesLength > 0)
            {
                for (i = 0; i < reservesLength; i++)
                {
                    playerIdData _data = new playerIdData();
                    _data.PlayerID  = tData.reserves[i];
                    _data.helperData = null;
                    _data.legend_helperData = null;
                    reservesList.Add(_data);
                }
            }
        }
        


        // ベンチロード
        for( i = 0; i < SUB_PLAYER_NUM; i++)
        {
            // Loads the planned bench in slot order. LoadSubPlayer itself skips helper slots with
            // no helper and owned slots whose id is 0.
            if( i >= benchList.Count){
                break;
            }

            playerIdData _data = benchList[i];
            if( _data == null ){
                break;
            }
            DebugTool.LogWarning( "ベンチLoadSubPlayer "+ i + _data.id );
            yield return StartCoroutine(LoadSubPlayer(_data.id, tData, uData, _data.PlayerID, _data.friend));
        }
        
        i = 0;
        // リザーブロード
        if (reservesLength > 0)
        {

            // Reserves are grouped by position in the order FW, MF, DF, GK, and each group is
            // sorted by rarity, highest first, before loading. rarity_id is filled in on each
            // entry here for the sort.
            List<playerIdData> fwList = new List<playerIdData>();
            List<playerIdData> mfList = new List<playerIdData>();
            List<playerIdData> dfList = new List<playerIdData>();
            List<playerIdData> gkList = new List<playerIdData>();
            List<int> idList = new List<int>();
            OwnedFootballerData pData = null;

            while (i < reservesLength)
            {
                playerIdData _data = reservesList[i];
                if( _data.helperData != null ){
                    pData = _data.helperData.user_footballer;
                } else if (_data.legend_helperData != null){
                    pData = _data.legend_helperData.user_footballer;
                }else{
                    // Own entries are looked up by PlayerID in the owned-footballer table; helper
                    // entries use the footballer carried by the helper.
                    pData = GameStateManager.OwnedFootballerData.Value[_data.PlayerID];
                }
                _data.rarity_id = pData.commonData.rarity_id;

                // An entry whose position is none of the four is dropped from the rebuilt list, so
                // the load loop below ends early and the last reserve slots stay null.
                if( pData.commonData.position_id == FootballerPositionType.FW )
                {
                    fwList.Add(_data);
                }
                else if( pData.commonData.position_id == FootballerPositionType.MF )
                {
                    mfList.Add(_data);
                }
                else if( pData.commonData.position_id == FootballerPositionType.DF )
                {
                    dfList.Add(_data);
                }
                else if( pData.commonData.position_id == FootballerPositionType.GK )
                {
                    gkList.Add(_data);
                }
                i++;
            }

            reservesList.Clear();
            if( fwList.Count > 0 )
            {
                BubSort(fwList);
                for( i = 0; i < fwList.Count; i++ )
                {
                    reservesList.Add(fwList[i]);
                }
            }
            if( mfList.Count > 0 )
            {
                BubSort(mfList);
                for( i = 0; i < mfList.Count; i++ )
                {
                    reservesList.Add(mfList[i]);
                }
            }
            if( dfList.Count > 0 )
            {
                BubSort(dfList);
                for( i = 0; i < dfList.Count; i++ )
                {
                    reservesList.Add(dfList[i]);
                }
            }
            if( gkList.Count > 0 )
            {
                BubSort(gkList);
                for( i = 0; i < gkList.Count; i++ )
                {
                    reservesList.Add(gkList[i]);
                }
            }
            i = 0;
            // The reserve array is allocated again at full length for every branch, including the
            // plain one, which never allocated it above.
            playerTeam.reserves = new GameObject[reservesLength];
            while (i < reservesLength)
            {
                if( i >= reservesList.Count)
                {
                    break;
                }

                playerIdData _data = reservesList[i];
                if( _data == null ){
                    break;
                }
                DebugTool.LogWarning("リザーブ LoadReserves "+ i + _data.PlayerID);
                // Helper entries carry PlayerID -1 and helper data; LoadReserves then ignores the
                // id and uses the helper's footballer.
                yield return StartCoroutine(LoadReserves(i, tData, uData, _data.helperData, _data.legend_helperData, _data.PlayerID));
                i++;
            }
        }
        // Roles are defined only after all starters exist, using the formation chosen above.
        playerTeam.DefineTheRole(playerTeam.SelectedFormationID);
        teamSetUp = true;
        yield return true;
    }
	
	/// <summary>
	/// Builds the tutorial team from tutorial data: keeper and ten starters only, with no bench or
	/// reserves. The formation list is set only when a TheGame object exists.
	/// </summary>
	private System.Collections.IEnumerator LoadTutorialTeam()
    {
        if (playerTeam == null)
        {
            GameObject playerTeamObj = new GameObject("Player Team");
            playerTeam = playerTeamObj.AddComponent<Team>();
        }

        nowShowing = playerTeam;
        TutorialTeamData tData = GameStateManager.TutoTeamData.Value;
        UserData uData = GameStateManager.UserData.Value;

        // Team name and emblem come from the tutorial data; the uniform still comes from the user.
        playerTeam.originalFormationID = tData.formation_id - 1;
        playerTeam.teamName = tData.name;
        playerTeam.emblermID = tData.emblem_id;

        playerTeamUniform = uData.field_uniform;

        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null)
        {
            playerTeam.formationList = GameStateManager.TutoFomationData.Value;
            playerTeam.SelectedFormationID = tData.formation_id - 1;

            foreach (int formationID in playerTeam.formationList)
            {
                playerTeam.selectableFormatons[formationID - 1] = true;
            }
        }

        yield return StartCoroutine(LoadTutorialGoalKeeper(tData, uData));
        int index = 0;
        while (index < FIELD_PLAYER_NUM)
        {
            yield return StartCoroutine(LoadTutorialFieldPlayer(index, tData, uData));
            index++;
        }
        playerTeam.DefineTheRole(playerTeam.SelectedFormationID);
        teamSetUp = true;

        yield return true;
    }
	
    /// <summary>
    /// Plan entry for one bench or reserve slot. id is the bench slot, PlayerID is an
    /// owned-footballer key or -1 for a helper, and rarity_id is filled only while sorting
    /// reserves.
    /// </summary>
    public class playerIdData
    {
        public int id;
        public long PlayerID;
        public bool friend;
        public bool reserves;
        public CupHelper helperData;
        public LegendHelper legend_helperData;
        public int rarity_id;
    }

    delegate void CallbackSendAfter();

    //レアリティの高い順にソート
    void BubSort(List<playerIdData> _list)
    {
        // Sorts in place by rarity_id, highest first: each pass carries the largest remaining
        // value from the end to position i. Equal rarities are never swapped, so their order is
        // kept. For example, [2,5,3] becomes [5,2,3] after the first pass and [5,3,2] after the
        // second.
        int i, j;
        int n = _list.Count;
        for( i=0; i<n-1; i++){
            for( j=n-1; j>i; j--){
                if(_list[j-1].rarity_id < _list[j].rarity_id){
                    playerIdData tmp = _list[j];
                    _list[j] = _list[j-1];
                    _list[j-1] = tmp;
                }
            }
        }
    }
    /// <summary>
    /// Fills the opponent texture arrays for field players and the keeper, one body part per loop
    /// step. When the opponent's shirt id and colour both match the player's, the field shirt and
    /// pants are replaced by the away models.
    /// </summary>
    void LoadOpponendtUniformTexture(UniformAvatarInfomation _field, UniformAvatarInfomation _keeper)
    {
        //プレイヤーが使っているユニフォームと被っていないか
        bool b1 = (_field.shirt_id == playerTeamUniform.shirt_id) && (_field.shirt_color_id == playerTeamUniform.shirt_color_id);
        // The away colour is 4 when the player's colour id is 5 and 5 otherwise, so it always
        // differs from the player's own shirt colour.
        bool b3 = (playerTeamUniform.shirt_color_id == 5); //Black

        int shirt_id;
        int shirt_color_id;
        int pants_id;
        int pants_color_id;
        int socks_id;
        int socks_color_id;
        int shoes_id;
        int shoes_color_id;
        int gloves_id;
        int gloves_color_id;

            
            // Seven steps match the array sizes; each index is treated as a PlayerAvatar.BodyPart.
            // Both slots are cleared first, so a part that loads no item ends up null.
            for(int i = 0; i < 7; i++)
            {
                opponentFieldBodyTextures[i] = null;
                opponentKeeperBodyTextures[i] = null;

                // All ids are reset to -1 every step. Only the branch for the current body part
                // sets its own values, so a texture is never loaded for the wrong part.
                shirt_id = -1;
                shirt_color_id = -1;
                pants_id = -1;
                pants_color_id = -1;
                socks_id = -1;
                socks_color_id = -1;
                shoes_id = -1;
                shoes_color_id = -1;
                gloves_id = -1;
                gloves_color_id = -1;

                ItemData itemData = null;

                //Field player
                if (i == (int)PlayerAvatar.BodyPart.Shirt) //shirt
                {
                    shirt_id = _field.shirt_id;
                    shirt_color_id = _field.shirt_color_id;

                    if(b1) //被っていたら
                    {
                        shirt_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
                        shirt_color_id = (b3) ? 4 : 5;
                    }

                    //keeper
                    gloves_id = _keeper.shirt_id;
                    gloves_color_id = _keeper.shirt_color_id;
                }
                else if (i == (int)PlayerAvatar.BodyPart.Pants) //pants
                {
                    pants_id = _field.pants_id;
                    pants_color_id = _field.pants_color_id;
                    
                    if(b1) //被っていたら
                    {
                        pants_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_PANTS;
                        pants_color_id = (b3) ? 4 : 5;
                    }

                    //keeper
                    gloves_id = _keeper.pants_id;
                    gloves_color_id = _keeper.pants_color_id;
                }
                else if (i == (int)PlayerAvatar.BodyPart.Socks) //socks
                {
                    // Socks and shoes keep the opponent's own items even when the shirt clashes.
                    socks_id = _field.socks_id;
                    socks_color_id = _field.socks_color_id;
                    
                    //keeper
                    gloves_id = _keeper.socks_id;
                    gloves_color_id = _keeper.socks_color_id;
                }
                else if (i == (int)PlayerAvatar.BodyPart.Shoes) //shoes
                {
                    shoes_id = _field.shoes_id;
                    shoes_color_id = _field.shoes_color_id;
                    
                    //keeper
                    gloves_id = _keeper.shoes_id;
                    gloves_color_id = _keeper.shoes_color_id;
                }
                //KEEPER
                else if (i == (int)PlayerAvatar.BodyPart.Gloves) //gloves
                {
                    gloves_id = _keeper.gloves_id;
                    gloves_color_id = _keeper.gloves_color_id;
                }
                

                // At most one of the four field checks passes per step. The resulting item is
                // loaded as a FieldPlayer texture for part i, and a missing item leaves the slot
                // null.
                if (shirt_id >= 0)
                {
                    itemData = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i,
                            PlayerAvatar.PlayerType.FieldPlayer, shirt_id, shirt_color_id);
                    if (itemData != null)
                    {
                        opponentFieldBodyTextures[i] = itemData.LoadTexture();
                    }
                }

                if (pants_id >= 0)
                {
                    itemData = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i,
                            PlayerAvatar.PlayerType.FieldPlayer, pants_id, pants_color_id);
                    if (itemData != null)
                    {
                        opponentFieldBodyTextures[i] = itemData.LoadTexture();
                    }
                }

                if (socks_id >= 0)
                {
                    itemData = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i,
                            PlayerAvatar.PlayerType.FieldPlayer, socks_id, socks_color_id);
                    if (itemData != null)
                    {
                        opponentFieldBodyTextures[i] = itemData.LoadTexture();
                    }
                }

                if (shoes_id >= 0)
                {
                    itemData = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i,
                            PlayerAvatar.PlayerType.FieldPlayer, shoes_id, shoes_color_id);
                    if (itemData != null)
                    {
                        opponentFieldBodyTextures[i] =
                            itemData.LoadTexture();
                    }
                }

                //keeper

                if (gloves_id >= 0)
                {
                    // The keeper texture is looked up with the GoalKeeper player type, so the same
                    // ids can resolve to keeper-specific items.
                    itemData = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i,
                            PlayerAvatar.PlayerType.GoalKeeper, gloves_id, gloves_color_id);
                    if (itemData != null)
                    {
                        opponentKeeperBodyTextures[i] = itemData.LoadTexture();
                    }
                }
            }
    }

    /// <summary>
    /// Builds a user-owned opponent from teamSource: name, formation (1-based in the data),
    /// textures, keeper, ten starters, roles, then positioning.
    /// </summary>
    IEnumerator LoadOpposingTeam()
    {
        DebugTool.Log("LoadOpposingTeam");
        int i = 0;
        opposingTeam.teamName = opposingTeam.teamSource.user.club_name;
        opposingTeam.SelectedFormationID = opposingTeam.teamSource.user_team.formation_id - 1;

        // Textures must be loaded before the avatars, since the keeper and field loaders pass
        // these arrays to avatar creation.
        LoadOpponendtUniformTexture(opposingTeam.teamSource.user.field_uniform, opposingTeam.teamSource.user.keeper_uniform);

        yield return StartCoroutine(LoadOpposingGoalKeeper(opposingTeam.teamSource));
        i = 0;

        while (i < FIELD_PLAYER_NUM)
        {
            yield return StartCoroutine(LoadOpposingFieldPlayer(i, opposingTeam.teamSource));
            i++;
        }
        opposingTeam.DefineTheRole(opposingTeam.SelectedFormationID);

        // Runs after DefineTheRole so that Positioning sees each player's role in the selected
        // formation.
        yield return StartCoroutine(GiveTactialPoints(opposingTeam));
        yield return true;
    }

    /// <summary>
    /// Builds an NPC opponent from npcTeamSource the same way. No formation is set here, so the
    /// opponent keeps whatever SelectedFormationID it already carries.
    /// </summary>
    IEnumerator LoadNPCTeam()
    {
        DebugTool.Log("LoadNPCTeam");
        int i = 0;

        opposingTeam.teamName = opposingTeam.npcTeamSource.name;

        LoadOpponendtUniformTexture(opposingTeam.npcTeamSource.field_uniform, opposingTeam.npcTeamSource.keeper_uniform);

        yield return StartCoroutine(LoadNPCGoalKeeper(opposingTeam.npcTeamSource));
        i = 0;

        while (i < FIELD_PLAYER_NUM)
        {
            yield return StartCoroutine(LoadNPCFieldPlayer(i, opposingTeam.npcTeamSource));
            i++;
        }
        opposingTeam.DefineTheRole(opposingTeam.SelectedFormationID);

        yield return StartCoroutine(GiveTactialPoints(opposingTeam));
        yield return true;
    }

    /// <summary>
    /// Builds a legend opponent from legendSource the same way. Its stats also depend on the shared
    /// LegendInfo adjustments.
    /// </summary>
    IEnumerator LoadLegendTeam()
    {
        DebugTool.Log("<color=lime>LoadLegendTeam</color>");
        int i = 0;

        opposingTeam.teamName = opposingTeam.legendSource.name;

        LoadOpponendtUniformTexture(opposingTeam.legendSource.field_uniform, opposingTeam.legendSource.keeper_uniform);

        yield return StartCoroutine(LoadLegendGoalKeeper(opposingTeam.legendSource));
        i = 0;

        while (i < FIELD_PLAYER_NUM)
        {
            yield return StartCoroutine(LoadLegendFieldPlayer(i, opposingTeam.legendSource));
            i++;
        }

        DebugTool.Log("<color=lime>opposingTeam.SelectedFormationID = </color>" + opposingTeam.SelectedFormationID);

        opposingTeam.DefineTheRole(opposingTeam.SelectedFormationID);

        yield return StartCoroutine(GiveTactialPoints(opposingTeam));
        yield return true;
    }

    /// <summary>
    /// Creates one power label on the opponent keeper and on each starter. ScoutingOpposingTeam
    /// calls it only while enemylabelList is empty, so the labels are made once.
    /// </summary>
    void SetupEnemyParam()
    {
        if (opposingTeam != null)
        {
            SetLabelsOnEnemyPlayer(opposingTeam.goalKeeper);
            for (int index = 0; index < FIELD_PLAYER_NUM; index++)
            {
                SetLabelsOnEnemyPlayer(opposingTeam.fieldPlayers[index]);
            }
        }
    }

    /// <summary>
    /// Looks up the starting keeper by its owned id and builds a non-reserve avatar in the user's
    /// keeper uniform with the shared keeper textures.
    /// </summary>
    IEnumerator LoadGoalKeeper(TeamData tData, UserData uData)
    {
        long keeperID = tData.goalKeeper;
        OwnedFootballerData keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];

        PlayerAvatar.AvatarController player =
            CreateKeeperAvatar(keeperData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture(), false);

        yield return StartCoroutine(LoadGoalKeeperCommon(keeperData, player));
    }

    IEnumerator LoadTutorialGoalKeeper(TutorialTeamData tData, UserData uData)
    {
        long keeperID = tData.goalKeeper;
        // AfterSetup is run on the tutorial entry before its ownData is read, which is where the
        // common loader gets its stats.
        TutorialFootballerData tmpData = GameStateManager.TutoFootballerData.Value[keeperID];
        tmpData.AfterSetup();

        OwnedFootballerData keeperData = tmpData.ownData;

        PlayerAvatar.AvatarController player =
            CreateKeeperAvatar(keeperData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture(), false);

        yield return StartCoroutine(LoadGoalKeeperCommon(keeperData, player));
    }

    /// <summary>
    /// Shared by both own-keeper loaders. The tag and layer come first, then the scale, then the
    /// GoalKeeper component and its stats, then the team link, the collider, and finally
    /// visibility.
    /// </summary>
    IEnumerator LoadGoalKeeperCommon(OwnedFootballerData keeperData, PlayerAvatar.AvatarController player)
    {
        player.name = keeperData.commonData.name;
        player.gameObject.tag = GOALKEEPER_TAG;

        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();

        yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, keeperData));
        goalKeeper.hisTeam = playerTeam;
        playerTeam.goalKeeper = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        goalKeeper.ShowOrHide(true);

        yield return true;
    }

    /// <summary>
    /// Looks up the owned footballer for field slot index and builds it in the user's field
    /// uniform.
    /// </summary>
    IEnumerator LoadFieldPlayer(int index, TeamData tData, UserData uData)
    {
        long playerID               = tData.fieldPlayers[index];
        OwnedFootballerData pData   = GameStateManager.OwnedFootballerData.Value[playerID];

        PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture(), false);
        yield return StartCoroutine(LoadFieldPlayerCommon(index, pData, player));
    }

    IEnumerator LoadTutorialFieldPlayer(int index, TutorialTeamData tData, UserData uData)
    {
        long playerID               = tData.fieldPlayers[index];
        TutorialFootballerData tmpData = GameStateManager.TutoFootballerData.Value[playerID];
        tmpData.AfterSetup();

        OwnedFootballerData pData   = tmpData.ownData;

        PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture(), false);
        yield return StartCoroutine(LoadFieldPlayerCommon(index, pData, player));
    }

    /// <summary>
    /// Shared by both own field-player loaders. index becomes positionID and the fieldPlayers slot,
    /// so it must be 0..9.
    /// </summary>
    IEnumerator LoadFieldPlayerCommon(int index, OwnedFootballerData pData, PlayerAvatar.AvatarController player)
    {
        player.name     = pData.commonData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
		
        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = playerTeam;
        yield return StartCoroutine(AddCollider(player.gameObject));
        fieldPlayer.ShowOrHide(true);
        playerTeam.fieldPlayers[index] = player.gameObject;

        yield return true;
    }


    /// <summary>
    /// Loads bench slot index. With friend set and a match present, the helper list for the match
    /// type is used (cup helpers for every type but legend) and playerID becomes the helper
    /// footballer's id; otherwise playerID is an owned key.
    /// </summary>
    IEnumerator LoadSubPlayer(int index, TeamData tData, UserData uData, long playerID, bool friend = false)
    {
        CupHelper helperData = null;
        LegendHelper l_helperData = null;

        OwnedFootballerData pData;
        if (game != null && friend)
        {
            if (game.matchType == TheGame.MatchType.RepresentationGame)
            {
                // A helper slot with no matching helper ends the coroutine and leaves the bench
                // slot as it was.
                if( game.cup_helpers == null || game.cup_helpers.Count <= index){
                    yield break;
                }
                if( game.cup_helpers.Count > TeamManager.SUB_PLAYER_NUM ){
                    DebugTool.LogWarning( "wrong helper " + game.cup_helpers.Count + "/" + TeamManager.SUB_PLAYER_NUM );
                }
                DebugTool.LogWarning( "LoadSubPlayer "+ index );
                helperData = game.cup_helpers[index];
                pData= helperData.user_footballer;
                playerID = pData.id;
            }else if( game.matchType == TheGame.MatchType.LegendMission){
                if( game.legend_helpers == null || game.legend_helpers.Count <= index ){
                    yield break;
                }
                if( game.legend_helpers.Count > TeamManager.SUB_PLAYER_NUM ){
                    DebugTool.LogWarning( "wrong helper " + game.legend_helpers.Count + "/" + TeamManager.SUB_PLAYER_NUM );
                }
                DebugTool.LogWarning( "LoadSubPlayer "+ index );
                l_helperData = game.legend_helpers[index];
                pData= l_helperData.user_footballer;
                playerID = pData.id;
            }
            else
            {
                if( game.cup_helpers == null || game.cup_helpers.Count <= index ){
                    yield break;
                }
                if( game.cup_helpers.Count > TeamManager.SUB_PLAYER_NUM ){
                    DebugTool.LogWarning( "wrong helper " + game.cup_helpers.Count + "/" + TeamManager.SUB_PLAYER_NUM );
                }
                DebugTool.LogWarning( "LoadSubPlayer "+ index );
                helperData = game.cup_helpers[index];
                pData= helperData.user_footballer;
                playerID = pData.id;
            }
        }
        else
        {
            // Id 0 marks an empty bench slot; nothing is created.
            if (playerID == 0)
            {
                yield break;
            }
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        }
        
        PlayerAvatar.AvatarController player;
        // A keeper on the bench gets a keeper avatar in the keeper uniform; everyone else gets the
        // field uniform.
        if (pData.commonData.position_id == FootballerPositionType.GK)
        {
            player = CreateKeeperAvatar(pData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture(), false);
            player.gameObject.tag = GOALKEEPER_TAG;
            ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
            GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
            yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
            // Bench positionIDs run 10..14. GetPlayerListIndex and SetFriendPlayerEffect rely on
            // this range.
            goalKeeper.positionID = index + SUB_PLAYER_INDEX;
            goalKeeper.NumberInTheClub  = playerID;
            goalKeeper.hisTeam = playerTeam;
            // Helper data is stored on the component; for an owned player both fields stay null.
            goalKeeper.helperData   = helperData;
            goalKeeper.legend_helperData = l_helperData;
        }
        else
        {
            player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture(), false);
            player.gameObject.tag = FIELD_PLAYER_TAG;
            ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
            FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
            yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

            fieldPlayer.positionID = index + SUB_PLAYER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;
            fieldPlayer.helperData      = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }
        player.name = pData.commonData.name;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        yield return StartCoroutine(AddCollider(player.gameObject));
        // Bench players are shown; reserves are created hidden.
        PlayerShowOrHide(player.gameObject, true);

        playerTeam.subPlayers[index] = player.gameObject;

        yield return true;
    }
    /// <summary>
    /// Loads reserve slot index. The footballer comes from a cup helper, a legend helper, stored
    /// reserves[index] when _playerID is -1, or the given id. Avatars are made with Create2 and
    /// positionID is 15 + index.
    /// </summary>
    IEnumerator LoadReserves(int index, TeamData tData, UserData uData, CupHelper helperData, LegendHelper l_helperData, long _playerID=-1)
    {
        long playerID = 0;
        OwnedFootballerData pData = null;
        if( helperData != null ){
            pData = helperData.user_footballer;
            playerID = pData.id;
        }else if (l_helperData != null){
            pData = l_helperData.user_footballer;
            playerID = pData.id;
        }
        else if( _playerID == -1 )
        {
            playerID = tData.reserves[index];
            DebugTool.LogWarning("LoadReserves:"+index+" "+playerID);
        }
        else{
            playerID = _playerID;
            DebugTool.LogWarning("LoadReserves_option:"+index+" "+playerID);
        }

        // Id 0 ends the coroutine without creating anything, leaving the reserve slot null.
        if (playerID == 0)
        {
            yield break;
        }
        // For helpers pData was already taken from the helper; own players are looked up now by
        // id.
        if( helperData == null && l_helperData == null )
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        PlayerAvatar.AvatarController player;
        if (pData.commonData.position_id == FootballerPositionType.GK)
        {
            player = CreateKeeperAvatar(pData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture(), true);
            player.gameObject.tag = GOALKEEPER_TAG;
            ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
            GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
            yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));

            goalKeeper.positionID = index + RESERVER_INDEX;
            goalKeeper.NumberInTheClub = playerID;
            goalKeeper.hisTeam = playerTeam;
            // Reserves also carry footballer_type.
            goalKeeper.footballer_type = pData.footballer_type;
            goalKeeper.helperData = helperData;
            goalKeeper.legend_helperData = l_helperData;
        }
        else
        {
            player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture(), true);
            player.gameObject.tag = FIELD_PLAYER_TAG;
            ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
            FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
            yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

            fieldPlayer.positionID = index + RESERVER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;
            fieldPlayer.footballer_type = pData.footballer_type;
            fieldPlayer.helperData      = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }
        player.name = pData.commonData.name;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        yield return StartCoroutine(AddCollider(player.gameObject));
        // Reserves are hidden when created; StartRunningAnimation and the list decide later what
        // is shown.
        PlayerShowOrHide(player.gameObject, false);

        playerTeam.reserves[index] = player.gameObject;
        
        yield return true;
    }

    /// <summary>
    /// Builds the opponent keeper from OpponentData with the opponent's keeper uniform and the
    /// prepared keeper textures. It stays hidden until scouting shows it.
    /// </summary>
    IEnumerator LoadOpposingGoalKeeper(OpponentData oData)
    {
        long keeperID               = oData.user_team.goalKeeper;
        OwnedFootballerData keeperData  = oData.userFootballers[keeperID];

        PlayerAvatar.AvatarController player =
            CreateKeeperAvatar(keeperData, oData.user.keeper_uniform, opponentKeeperBodyTextures);

        player.name = keeperData.commonData.name;
        player.gameObject.tag = GOALKEEPER_TAG;
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, keeperData));
        goalKeeper.hisTeam = opposingTeam;
        opposingTeam.goalKeeper = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        goalKeeper.ShowOrHide(false);

        yield return true;
    }

    /// <summary>
    /// Builds opponent field slot index. On a shirt clash the shirt and pants switch to the away
    /// models, their colours switch, and number_id is set to 0.
    /// </summary>
    IEnumerator LoadOpposingFieldPlayer(int index, OpponentData oData)
    {
        long playerID = oData.user_team.fieldPlayers[index];
        OwnedFootballerData pData = oData.userFootballers[playerID];
        //Opponent uniform
        UniformAvatarInfomation opponentUniform = oData.user.field_uniform;

            DebugTool.Log("LoadOpposingFieldPlayer---------------------------------------------------------");

            if (opponentUniform.shirt_id == playerTeamUniform.shirt_id &&
                opponentUniform.shirt_color_id == playerTeamUniform.shirt_color_id)
            {
                //change uniform
                opponentUniform.shirt_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
                opponentUniform.pants_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_PANTS;

                // The branch runs only when the two shirt colours already match, so testing the
                // opponent's colour here gives the same pick as the texture loader's test of the
                // player's colour: 4 when it is 5, otherwise 5.
                if (opponentUniform.shirt_color_id == 5)
                {
                    DebugTool.Log("White");
                    opponentUniform.shirt_color_id = 4;
                    opponentUniform.pants_color_id = 4;
                    opponentUniform.number_id = 0;
                }
                else
                {
                    DebugTool.Log("Black");
                    opponentUniform.shirt_color_id = 5;
                    opponentUniform.pants_color_id = 5;
                    opponentUniform.number_id = 0;
                }
            }

            DebugTool.Log("---------------------------------------------------------");

        PlayerAvatar.AvatarController player =
            CreateFieldPlayerAvatar(index, pData, opponentUniform, opponentFieldBodyTextures);

        player.name = pData.commonData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;
        opposingTeam.fieldPlayers[index] = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        // Opponent starters stay hidden until ScoutingOpposingTeam shows them.
        fieldPlayer.ShowOrHide(false);

        yield return true;
    }


    /// <summary>
    /// Builds the NPC keeper from the NPC table. CreateNPCKeeperAvatar forces the keeper player
    /// type on the uniform.
    /// </summary>
    IEnumerator LoadNPCGoalKeeper(NpcClubData npcClub)
    {
        int keeperID = npcClub.npc_footballer_id_keeper;
        NpcFootballerData npc = NpcFootballerDataManager.Get(keeperID);

        PlayerAvatar.AvatarController player =
            CreateNPCKeeperAvatar(npc, npcClub.keeper_uniform, opponentKeeperBodyTextures);

        player.name = npc.name;
        player.gameObject.tag = GOALKEEPER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetNPCKeeperPrameter(goalKeeper, npc));
        goalKeeper.hisTeam = opposingTeam;
        opposingTeam.goalKeeper = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        goalKeeper.ShowOrHide(false);

        yield return true;
    }

    IEnumerator LoadNPCFieldPlayer(int index, NpcClubData npcData)
    {
        int playerID = 0;
        // Maps slot 0..9 to the club's ten footballer fields. Any other index leaves id 0.
        switch (index)
        {
            case 0:
                {
                    playerID = npcData.npc_footballer_id1;
                }
                break;
            case 1:
                {
                    playerID = npcData.npc_footballer_id2;
                }
                break;
            case 2:
                {
                    playerID = npcData.npc_footballer_id3;
                }
                break;
            case 3:
                {
                    playerID = npcData.npc_footballer_id4;
                }
                break;
            case 4:
                {
                    playerID = npcData.npc_footballer_id5;
                }
                break;
            case 5:
                {
                    playerID = npcData.npc_footballer_id6;
                }
                break;
            case 6:
                {
                    playerID = npcData.npc_footballer_id7;
                }
                break;
            case 7:
                {
                    playerID = npcData.npc_footballer_id8;
                }
                break;
            case 8:
                {
                    playerID = npcData.npc_footballer_id9;
                }
                break;
            case 9:
                {
                    playerID = npcData.npc_footballer_id10;
                }
                break;
        }
        NpcFootballerData npc = NpcFootballerDataManager.Get(playerID);
        // Same clash handling as for user opponents.
        UniformAvatarInfomation npcUniform = npcData.field_uniform;

            DebugTool.Log("LoadNPCFieldPlayer---------------------------------------------------------");

            if (npcUniform.shirt_id == playerTeamUniform.shirt_id &&
                npcUniform.shirt_color_id == playerTeamUniform.shirt_color_id)
            {
                //change uniform
                npcUniform.shirt_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
                npcUniform.pants_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_PANTS;

                if (npcUniform.shirt_color_id == 5)
                {
                    DebugTool.Log("White");
                    npcUniform.shirt_color_id = 4;
                    npcUniform.pants_color_id = 4;
                    npcUniform.number_id = 0;
                }
                else
                {
                    DebugTool.Log("Black");
                    npcUniform.shirt_color_id = 5;
                    npcUniform.pants_color_id = 5;
                    npcUniform.number_id = 0;
                }
            }

            DebugTool.Log("---------------------------------------------------------");


        PlayerAvatar.AvatarController player =
            CreateNPCAvatar(index, npc, npcUniform, opponentFieldBodyTextures);

        player.name = npc.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetNPCFieldPlayerPrameter(fieldPlayer, npc));

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;
        opposingTeam.fieldPlayers[index] = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        fieldPlayer.ShowOrHide(false);

        yield return true;
    }

    /// <summary>
    /// Builds the legend keeper from the PC footballer table, using the legend keeper uniform.
    /// </summary>
    IEnumerator LoadLegendGoalKeeper(LegendClubData legendClub)
    {
        int keeperID = legendClub.footballer_id_keeper;
        PcFootballerData keepaerData = PcFootballerDataManager.Get(keeperID);

        PlayerAvatar.AvatarController player =
            CreateLegendKeeperAvatar(keepaerData, legendClub.keeper_uniform, opponentKeeperBodyTextures);

        player.name = keepaerData.name;
        player.gameObject.tag = GOALKEEPER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetLegendKeeperPrameter(goalKeeper, keepaerData));
        goalKeeper.hisTeam = opposingTeam;
        opposingTeam.goalKeeper = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        goalKeeper.ShowOrHide(false);

        yield return true;
    }

    IEnumerator LoadLegendFieldPlayer(int index, LegendClubData legendClub)
    {
        int playerID = 0;
        // Maps slot 0..9 to the legend club's ten footballer fields.
        switch (index)
        {
            case 0:
                {
                    playerID = legendClub.footballer_id1;
                }
                break;
            case 1:
                {
                    playerID = legendClub.footballer_id2;
                }
                break;
            case 2:
                {
                    playerID = legendClub.footballer_id3;
                }
                break;
            case 3:
                {
                    playerID = legendClub.footballer_id4;
                }
                break;
            case 4:
                {
                    playerID = legendClub.footballer_id5;
                }
                break;
            case 5:
                {
                    playerID = legendClub.footballer_id6;
                }
                break;
            case 6:
                {
                    playerID = legendClub.footballer_id7;
                }
                break;
            case 7:
                {
                    playerID = legendClub.footballer_id8;
                }
                break;
            case 8:
                {
                    playerID = legendClub.footballer_id9;
                }
                break;
            case 9:
                {
                    playerID = legendClub.footballer_id10;
                }
                break;
        }

        PcFootballerData playerData = PcFootballerDataManager.Get(playerID);
        UniformAvatarInfomation npcUniform = legendClub.field_uniform;

            DebugTool.Log("LoadLegendFieldPlayer---------------------------------------------------------");

            if (npcUniform.shirt_id == playerTeamUniform.shirt_id &&
                npcUniform.shirt_color_id == playerTeamUniform.shirt_color_id)
            {
                //change uniform
                npcUniform.shirt_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
                npcUniform.pants_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_PANTS;

                if (npcUniform.shirt_color_id == 5)
                {
                    DebugTool.Log("White");
                    npcUniform.shirt_color_id = 4;
                    npcUniform.pants_color_id = 4;
                    npcUniform.number_id = 0;
                }
                else
                {
                    DebugTool.Log("Black");
                    npcUniform.shirt_color_id = 5;
                    npcUniform.pants_color_id = 5;
                    npcUniform.number_id = 0;
                }
            }

            DebugTool.Log("---------------------------------------------------------");


        PlayerAvatar.AvatarController player =
            CreateLegendAvatar(index, playerData, npcUniform, opponentFieldBodyTextures);

        player.name = playerData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        // Passes the slot so the per-slot LegendInfo adjustment can be applied.
        yield return StartCoroutine(GetLegendFieldPlayerPrameter(fieldPlayer, playerData, index));

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;
        opposingTeam.fieldPlayers[index] = player.gameObject;
        yield return StartCoroutine(AddCollider(player.gameObject));
        fieldPlayer.ShowOrHide(false);

        yield return true;
    }

    /// <summary>
    /// Copies an owned footballer's stats to a FieldPlayer. Agility is taken from finish and
    /// Tactics from strategy. Up to three skills are copied when their id is positive. Rarity is
    /// resolved through RarityDataManager, and the legend flag is read only for PC footballers with
    /// pcData.
    /// </summary>
    IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData data)
    {
        player.NumberInTheClub = data.id;
        player.positionCategory = (int)data.commonData.position_id;
        player.ShotPower = data.dynamicData.kick;
        player.Header = data.dynamicData.heading;
        player.Agility = data.dynamicData.finish;
        player.Assist = data.dynamicData.assist;
        player.Control = data.dynamicData.control;
        player.Defense = data.dynamicData.defense;
        player.Tactics = data.dynamicData.strategy;
        player.Speed = data.dynamicData.speed;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;
        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        // rarityCount is set to the id of the looked-up rarity record.
        RarityData rarity = RarityDataManager.Get(data.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.commonData.nationality_id;
        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;

        if (player.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcData = data.pcData;
            
            if (pcData != null)
            {
                player.legend = pcData.legend;
            }
        }

        yield return true;
    }

    /// <summary>
    /// Keeper counterpart: only jump, defense, saving, toughness and stamina are copied, together
    /// with level, experience and skills.
    /// </summary>
    IEnumerator GetGoalKeeperPrameter(GoalKeeper player, OwnedFootballerData data)
    {
        player.NumberInTheClub = data.id;
        player.positionCategory = (int)data.commonData.position_id;
        player.Jump = data.dynamicData.jump;
        player.Defense = data.dynamicData.defense;
        player.Saving = data.dynamicData.saving;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;
        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(data.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.commonData.nationality_id;
        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;

        if (player.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcData = data.pcData;
            
            if (pcData != null)
            {
                player.legend = pcData.legend;
            }
        }

        yield return true;
    }

    /// <summary>
    /// NPC counterpart: it sets npcID rather than NumberInTheClub, and no bonus points, level cap
    /// or experience are copied.
    /// </summary>
    IEnumerator GetNPCFieldPlayerPrameter(FieldPlayer player, NpcFootballerData data)
    {
        player.npcID = data.id;
        player.positionCategory = (int)data.position_id;
        player.ShotPower = data.kick;
        player.Header = data.heading;
        player.Agility = data.finish;
        player.Assist = data.assist;
        player.Control = data.control;
        player.Defense = data.defense;
        player.Tactics = data.strategy;
        player.Speed = data.speed;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;
        player.CurrentLevel = data.level;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(data.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.nationality_id;

        // game is dereferenced without a check; the NPC and legend loaders are started only inside
        // Start's check for a TheGame object.
        if (game.league_id > LEAGUE_LEVEL_THRESHOLD)
        {
            yield return StartCoroutine(PowerUpFieldPlayerByLeagueLevel(player, game.league_id));
        }
        yield return true;
    }

    /// <summary>
    /// Adds (league - 15) * 2 to all ten field stats. For example, league 20 adds 10 to each.
    /// </summary>
    IEnumerator PowerUpFieldPlayerByLeagueLevel(FieldPlayer player, int leaguLevel)
    {
        DebugTool.LogWarning("League Level = " + leaguLevel + " Field Player Power Up");

        int powerUp = leaguLevel - LEAGUE_LEVEL_THRESHOLD;
        powerUp *= 2;

        player.ShotPower += powerUp;
        player.Header += powerUp;
        player.Agility += powerUp;
        player.Assist += powerUp;
        player.Control += powerUp;
        player.Defense += powerUp;
        player.Tactics += powerUp;
        player.Speed += powerUp;
        player.Toughness += powerUp;
        player.Stamina += powerUp;

        yield return true;
    }

    /// <summary>
    /// NPC keeper counterpart, boosted through PowerUpKeeperByLeagueLevel.
    /// </summary>
    IEnumerator GetNPCKeeperPrameter(GoalKeeper player, NpcFootballerData data)
    {
        player.npcID = data.id;
        player.positionCategory = (int)data.position_id;
        player.Jump = data.jump;
        player.Defense = data.defense;
        player.Saving = data.saving;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;
        player.CurrentLevel = data.level;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(data.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.nationality_id;
        if (game.league_id > LEAGUE_LEVEL_THRESHOLD)
        {
            yield return StartCoroutine(PowerUpKeeperByLeagueLevel(player, game.league_id));
        }
        yield return true;
    }

    /// <summary>
    /// Legend keeper: the base stats are shifted by the shared LegendInfo.GK_Param, and plus_minus
    /// decides whether the values are subtracted or added. The param indexes follow the
    /// ParramTypeGK order: jump 0, toughness 1, saving 2, stamina 3, defense 4.
    /// </summary>
    IEnumerator GetLegendKeeperPrameter(GoalKeeper player, PcFootballerData data)
    {
        player.npcID = data.id;
        player.positionCategory = (int)data.position_id;

        //Legend Info
        LegendInfo pInfo = GameStateManager.LegendInfo.Value;

        player.Jump = data.jump;
        player.Defense = data.defense;
        player.Saving = data.saving;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;

        if(pInfo.plus_minus)
        {
            DebugTool.Log("<color=lime>Minus</color>");
            player.Jump     = data.jump     - pInfo.GK_Param.param[0];
            player.Defense  = data.defense  - pInfo.GK_Param.param[4];
            player.Saving   = data.saving   - pInfo.GK_Param.param[2];
            player.Toughness= data.toughness- pInfo.GK_Param.param[1];
            player.Stamina  = data.stamina  - pInfo.GK_Param.param[3];
        }
        else{
            DebugTool.Log("<color=lime>Plus</color>");
            player.Jump     = data.jump     + pInfo.GK_Param.param[0];
            player.Defense  = data.defense  + pInfo.GK_Param.param[4];
            player.Saving   = data.saving   + pInfo.GK_Param.param[2];
            player.Toughness= data.toughness+ pInfo.GK_Param.param[1];
            player.Stamina  = data.stamina  + pInfo.GK_Param.param[3];
        }

        // Legend players are always level 1.
        player.CurrentLevel = 1;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(data.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.nationality_id;
        if (game.league_id > LEAGUE_LEVEL_THRESHOLD)
        {
            yield return StartCoroutine(PowerUpKeeperByLeagueLevel(player, game.league_id));
        }
        yield return true;
    }

    /// <summary>
    /// Legend field player: the slot index, clamped to 0..9, selects an FP_Param entry whose values
    /// are subtracted or added according to plus_minus. When FP_Param is empty the raw stats are
    /// used.
    /// </summary>
    IEnumerator GetLegendFieldPlayerPrameter(FieldPlayer player, PcFootballerData data, int _index)
    {
        player.npcID = data.id;
        player.positionCategory = (int)data.position_id;
        
        //Legend Info
        LegendInfo pInfo = GameStateManager.LegendInfo.Value;
        
        //Index check
        int index_buf = 0;
        index_buf = _index;
        if(index_buf < 0)
            index_buf = 0;
        if (index_buf > 9)
            index_buf = 9;

        DebugTool.Log("<color=lime>pInfo.FP_Param.Count = </color>" + pInfo.FP_Param.Count);
        if(pInfo.FP_Param.Count > 0)
        {
            if(pInfo.plus_minus)
            {
                DebugTool.Log("<color=lime>Minus</color>");
                // Most param indexes follow the ParramType order: kick 0, heading 1, speed 2,
                // toughness 3, finish 4, assist 5, control 6, defense 7, stamina 8. Strategy also
                // reads index 8.
                player.ShotPower    = data.kick     - pInfo.FP_Param[index_buf].param[0];
                player.Header       = data.heading  - pInfo.FP_Param[index_buf].param[1];
                player.Agility      = data.finish   - pInfo.FP_Param[index_buf].param[4];
                player.Assist       = data.assist   - pInfo.FP_Param[index_buf].param[5];
                player.Control      = data.control  - pInfo.FP_Param[index_buf].param[6];
                player.Defense      = data.defense  - pInfo.FP_Param[index_buf].param[7];
                player.Tactics      = data.strategy - pInfo.FP_Param[index_buf].param[8];
                player.Speed        = data.speed    - pInfo.FP_Param[index_buf].param[2];
                player.Toughness    = data.toughness- pInfo.FP_Param[index_buf].param[3];
                player.Stamina      = data.stamina  - pInfo.FP_Param[index_buf].param[8];
            }
            else{
                DebugTool.Log("<color=lime>Plus</color>");
                player.ShotPower    = data.kick     + pInfo.FP_Param[index_buf].param[0];
                player.Header       = data.heading  + pInfo.FP_Param[index_buf].param[1];
                player.Agility      = data.finish   + pInfo.FP_Param[index_buf].param[4];
                player.Assist       = data.assist   + pInfo.FP_Param[index_buf].param[5];
                player.Control      = data.control  + pInfo.FP_Param[index_buf].param[6];
                player.Defense      = data.defense  + pInfo.FP_Param[index_buf].param[7];
                player.Tactics      = data.strategy + pInfo.FP_Param[index_buf].param[8];
                player.Speed        = data.speed    + pInfo.FP_Param[index_buf].param[2];
                player.Toughness    = data.toughness+ pInfo.FP_Param[index_buf].param[3];
                player.Stamina      = data.stamina  + pInfo.FP_Param[index_buf].param[8];
            }
        }
        else
        {
            player.ShotPower = data.kick;
            player.Header = data.heading;
            player.Agility = data.finish;
            player.Assist = data.assist;
            player.Control = data.control;
            player.Defense = data.defense;
            player.Tactics = data.strategy;
            player.Speed = data.speed;
            player.Toughness = data.toughness;
            player.Stamina = data.stamina;
        }

        player.CurrentLevel = 1;
        int skillID = 0;
        skillID = data.skill_id1;
        if (skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(data.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = data.nationality_id;
        if (game.league_id > LEAGUE_LEVEL_THRESHOLD)
        {
            yield return StartCoroutine(PowerUpFieldPlayerByLeagueLevel(player, game.league_id));
        }

        yield return true;
    }

    /// <summary>
    /// Keepers get twice the field boost per level: (league - 15) * 4. For example, league 18 adds
    /// 12 to each of the five stats.
    /// </summary>
    IEnumerator PowerUpKeeperByLeagueLevel(GoalKeeper player, int leaguLevel)
    {
        DebugTool.LogWarning("League Level = " + leaguLevel + " Goal Keeper Power Up");

        int powerUp = leaguLevel - LEAGUE_LEVEL_THRESHOLD;
        powerUp *= 4;

        player.Jump += powerUp;
        player.Defense += powerUp;
        player.Saving += powerUp;
        player.Toughness += powerUp;
        player.Stamina += powerUp;

        yield return true;
    }

    /// <summary>
    /// Writes one skill row into ownedSkill. The row is the skill slot 0..2; the columns hold skill
    /// id, level and logic skill id from SkillDataManager.
    /// </summary>
    void CopySkillData(int index, Player player, int skillID)
    {
        SkillData skill = SkillDataManager.Get(skillID);
        player.ownedSkill[index, 0] = skill.skill_id;
        player.ownedSkill[index, 1] = skill.level;
        player.ownedSkill[index, 2] = skill.logic_skill_id;
    }

    /// <summary>
    /// Sets the appearance from the PC person or the barcode appearance, depending on
    /// footballer_type. The keeper wears number 1. Reserves are built with Create2, everyone else
    /// with Create.
    /// </summary>
    PlayerAvatar.AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures, bool _reserve=false)
    {
        if(pData.footballer_type == OwnedFootballerType.Pc )
        {
            PcFootballerData _pc = pData.pcData;
            src.person = _pc.person;
        }else{
            BarcodeFootballerData barcode = pData.barcodeData;
		    src.person = barcode.appearance;
        }
        src.uniform = uData;
        src.number = 1;

        avatarInfo.SetInfomation(src, _bodyTextures);
        if( _reserve == false ){
            return PlayerAvatar.AvatarController.Create(avatarInfo);
        }else{
            return PlayerAvatar.AvatarController.Create2(avatarInfo);   //reserve
        }
    }

    PlayerAvatar.AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures, bool _reserve=false)
    {
        if(pData.footballer_type == OwnedFootballerType.Pc )
        {
            PcFootballerData _pc = pData.pcData;
            src.person = _pc.person;
        }else{
            BarcodeFootballerData barcode = pData.barcodeData;
		src.person = barcode.appearance;
        }
        src.uniform = uData;
        // Field slot i wears number i + 2, so slots 0..9 wear 2..11. For an index of 10 or more
        // the number is left as the previous call set it in the shared buffer.
        if (index < FIELD_PLAYER_NUM)
        {
            src.number = index + 2;
        }
        avatarInfo.SetInfomation(src, _bodyTextures);

        if( _reserve == false ){
            return PlayerAvatar.AvatarController.Create(avatarInfo);
        }else{
            return PlayerAvatar.AvatarController.Create2(avatarInfo);    //reserve
        }
    }

    PlayerAvatar.AvatarController CreateNPCKeeperAvatar(NpcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures)
    {
        src.person = pData.person;
        src.uniform = uData;
        // Forces the keeper player type on the uniform before the avatar is built.
        src.uniform.player_type = PlayerAvatarType.GoalKeeper;
        src.number = 1;
        avatarInfo.SetInfomation(src, _bodyTextures);
        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    PlayerAvatar.AvatarController CreateNPCAvatar(int index, NpcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures)
    {
        src.person = pData.person;
        src.uniform = uData;
        if (index < FIELD_PLAYER_NUM)
        {
            src.number = index + 2;
        }
        avatarInfo.SetInfomation(src, _bodyTextures);
        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    PlayerAvatar.AvatarController CreateLegendKeeperAvatar(PcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures)
    {
        src.person = pData.person;
        src.uniform = uData;
        src.uniform.player_type = PlayerAvatarType.GoalKeeper;
        src.number = 1;
        avatarInfo.SetInfomation(src, _bodyTextures);
        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    PlayerAvatar.AvatarController CreateLegendAvatar(int index, PcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures)
    {
        src.person = pData.person;
        src.uniform = uData;
        if (index < FIELD_PLAYER_NUM)
        {
            src.number = index + 2;
        }
        avatarInfo.SetInfomation(src, _bodyTextures);
        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    /// <summary>
    /// The trigger box is sized in local units, and the loaders call this after
    /// SetScaleAndRotation. At scale 48 the box spans 48 by 96 by 96 world units, centred 48 units
    /// above the pivot.
    /// </summary>
    IEnumerator AddCollider(GameObject player)
    {
        BoxCollider collider = player.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.center = new Vector3(0f, 1f, 0f);
        collider.size = new Vector3(1f, 2f, 2f);
        yield return true;
    }

    /// <summary>
    /// Sets the layer on the target and on every descendant through recursion.
    /// </summary>
    void ChangeTargetLayer(Transform target, string layerName)
    {
        target.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in target)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
            ChangeTargetLayer(child, layerName);
        }
    }

    /// <summary>
    /// Lays out nowShowing. The keeper and ten starters are tweened to formation points around the
    /// anchor, with x mirrored. Bench players are placed instantly and only for the player team,
    /// and reserves only get their positioning updated. isMoving is set here and cleared in
    /// MoveEnded.
    /// </summary>
    public void MoveToThePosition()
    {
        DebugTool.Log("MoveToThePosition");
        Vector3 newPosition = Vector3.zero;

        PlayerDragAndDrop.isMoving = true;
        moveCompleted = 0;

        Vector3 keeperPos = anchor.position;
        // The keeper tween has no completion callback, so only the ten field tweens report to
        // MoveEnded.
        iTween.MoveTo(nowShowing.goalKeeper, iTween.Hash("position", keeperPos, "time", movingTime, "easeType", iTween.EaseType.easeInOutQuad));
        keeperLabel.transform.position = keeperPos + kepperNameLabelOffset;
        keeperLabel.text = nowShowing.goalKeeper.name;
        keeperIcon.SetIcon(4);
        keeperIcon.transform.position = keeperPos + categoryIconOffset;
        keeperIcon.enabled = true;

        // Formation points are multiplied by adjuster and added to the anchor, with x negated. For
        // example, point (2, 3) with adjuster 40 and anchor (0, -200) gives (-80, -80, 700).
        Vector2[] formation = Formation.formations[nowShowing.SelectedFormationID];
        int index = 0;
        for (; index < FIELD_PLAYER_NUM; index++)
        {
            newPosition = new Vector3(
                keeperPos.x - formation[index].x * adjuster, keeperPos.y + formation[index].y * adjuster, 700f);
            iTween.MoveTo(nowShowing.fieldPlayers[index], iTween.Hash(
                "onstart", "MoveStarted", "onstarttarget", gameObject,
                "position", newPosition, "time", movingTime, "easeType", iTween.EaseType.easeInOutQuad,
                "oncomplete", "MoveEnded", "oncompletetarget", gameObject));

            FieldPlayer player = nowShowing.fieldPlayers[index].GetComponent<FieldPlayer>();
            // positionID and formationID are reset before Positioning so each starter's role
            // matches its slot in the selected formation.
            player.positionID = index;
            player.formationID = nowShowing.SelectedFormationID;
            player.Positioning();
            fieldPlayersLabel[index].transform.position = newPosition + nameLabelOffset;
            fieldPlayersLabel[index].text = nowShowing.fieldPlayers[index].name;
            fieldPlayerIcons[index].transform.position = newPosition + categoryIconOffset;
            fieldPlayerIcons[index].enabled = true;
            fieldPlayerIcons[index].SetIcon(player.positionCategory);
        }
        index = 0;
        if (nowShowing == playerTeam)
        {
            for (; index < SUB_PLAYER_NUM; index++)
            {
                // Empty bench slots are skipped, and their labels and icons are left as they were.
                if (playerTeam.subPlayers[index])
                {
                    // team position
                    newPosition = new Vector3(
                        keeperPos.x - Formation.subsPossition[index].x * adjuster, keeperPos.y + Formation.subsPossition[index].y * adjuster, 700f);
                    playerTeam.subPlayers[index].transform.position = newPosition;
                    subMembersLabel[index].transform.position = newPosition + nameLabelOffset;
                    subMembersLabel[index].text = playerTeam.subPlayers[index].name;
                    subMembersIcons[index].transform.position = newPosition + categoryIconOffset;
                    subMembersIcons[index].enabled = true;

                    if (playerTeam.subPlayers[index].tag == FIELD_PLAYER_TAG)
                    {
                        FieldPlayer player = playerTeam.subPlayers[index].GetComponent<FieldPlayer>();
                        subMembersIcons[index].SetIcon(player.positionCategory);
                        player.formationID = nowShowing.SelectedFormationID;
                        player.Positioning();
                    }
                    else
                    {
                        // A bench keeper gets the same icon code as the starting keeper.
                        subMembersIcons[index].SetIcon(4);
                    }
                }
            }
            if (playerTeam.reserves != null)
            {
                index = 0;
                for (; index < playerTeam.reserves.Length; index++)
                {
                    if (playerTeam.reserves[index] != null)
                    {
                        FieldPlayer fieldPlayer = playerTeam.reserves[index].GetComponent<FieldPlayer>();
                        if (fieldPlayer != null)
                        {
                            fieldPlayer.formationID = nowShowing.SelectedFormationID;
                            fieldPlayer.Positioning();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// iTween completion callback. It counts finishes, and the tenth one resets the counter, clears
    /// the drag block and recalculates the shown team's totals.
    /// </summary>
    private void MoveEnded()
    {
        moveCompleted++;
        if (moveCompleted == FIELD_PLAYER_NUM)
        {
            moveCompleted = 0;
            PlayerDragAndDrop.isMoving = false;
            UpdateTheTotal(nowShowing);
        }
    }

    /// <summary>
    /// Every loader calls this: the player is put at z 510 and given scale 48 and a 180 degree Y
    /// rotation. MoveToThePosition later moves starters to z 700.
    /// </summary>
    private IEnumerator SetScaleAndRotation(GameObject player)
    {
        player.transform.position = new Vector3(0f, 0f, 510f);
        player.transform.localScale = new Vector3(48f, 48f, 48f);
        player.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        yield return true;
    }

    /// <summary>
    /// Switches every Player in the scene to cut-scene mode and destroys the down icons, helper
    /// effects and parameter labels.
    /// </summary>
    public IEnumerator ReadyForCutScene()
    {
        Player[] players = FindObjectsOfType(typeof(Player)) as Player[];

        foreach (Player player in players)
        {
            player.ReadyForCutScene();
        }
        ResetDownAnim();
        ResetLabel();

        yield return true;
    }

    public IEnumerator ResetAnimationState()
    {
        Player[] players = FindObjectsOfType(typeof(Player)) as Player[];

        foreach (Player player in players)
        {
            player.ResetAnimationState();
        }

        yield return true;
    }

    /// <summary>
    /// Starts the running animation and down icons for the keeper and starters of nowShowing. For
    /// the player team it also does so for the bench, and for reserve avatars whose IsClean is
    /// false, whose down icons are hidden.
    /// </summary>
    public void StartRunningAnimation()
    {
        GameObject agent;
        int index = 0;
        //goalkeeper
            agent = nowShowing.goalKeeper;
            agent.GetComponent<GoalKeeper>().StartRunningAnimation();
            SetDownAnimationIcon(agent,true);

        for (; index < FIELD_PLAYER_NUM; index++)
        {
            agent = nowShowing.fieldPlayers[index];
            agent.GetComponent<FieldPlayer>().StartRunningAnimation();
            SetDownAnimationIcon(agent,true);
        }
        if (nowShowing == playerTeam)
        {
            index = 0;
            for (; index < SUB_PLAYER_NUM; index++)
            {
                agent = nowShowing.subPlayers[index];
                if (agent)
                {
                    // A bench slot without a FieldPlayer is treated as a keeper.
                    FieldPlayer player = agent.GetComponent<FieldPlayer>();
                    if (player == null)
                    {
                        agent.GetComponent<GoalKeeper>().StartRunningAnimation();
                        SetDownAnimationIcon(agent,true);
                    }
                    else
                    {
                        player.StartRunningAnimation();
                        SetDownAnimationIcon(player.gameObject,true);
                    }
                }
            }
            if (nowShowing.reserves != null)
            {
                foreach (GameObject player in nowShowing.reserves)
                {
                    if (player)
                    {
                        PlayerAvatar.AvatarController avatarController = player.GetComponentInChildren<PlayerAvatar.AvatarController>();
                        if (!avatarController.IsClean())
                        {
                            FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
                            if (fieldPlayer == null)
                            {
                                player.GetComponent<GoalKeeper>().StartRunningAnimation();
                                SetDownAnimationIcon(player,false);
                            }
                            else
                            {
                                fieldPlayer.StartRunningAnimation();
                                SetDownAnimationIcon(fieldPlayer.gameObject,false);
                            }
                        }
                    }
                }
            }
        }
    }

    private void PlayerShowOrHide(GameObject player, bool flag)
    {
        FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
        if (fieldPlayer)
        {
            fieldPlayer.ShowOrHide(flag);
        }
        else
        {
            player.GetComponent<GoalKeeper>().ShowOrHide(flag);
        }
    }

    /// <summary>
    /// Switches the view to the opponent. Own players, icons and bench labels are hidden, opponent
    /// players are made visible and switched to management mode, the opponent list and layout are
    /// rebuilt, and own labels are swapped for opponent labels. Drag-and-drop is turned off during
    /// the switch and back on at the end.
    /// </summary>
    public void ScoutingOpposingTeam()
    {
        dAndD.enabled = false;
        nowShowing = opposingTeam;
        foreach (GameObject player in playerTeam.fieldPlayers)
        {
            PlayerShowOrHide(player, false);
            SetDownAnimationIcon(player,false);
        }
        foreach (GameObject player in playerTeam.subPlayers)
        {
            if (player)
            {
                PlayerShowOrHide(player, false);
                SetDownAnimationIcon(player,false);
            }
        }
        PlayerShowOrHide(playerTeam.goalKeeper, false);
        SetDownAnimationIcon(playerTeam.goalKeeper,false);

        foreach (Label label in subMembersLabel)
        {
            if (label)
            {
                label.renderer.enabled = false;
            }
        }
        foreach (PlayerPositionIcon icon in subMembersIcons)
        {
            if (icon)
            {
                icon.Hide();
            }
        }
        foreach (GameObject player in nowShowing.fieldPlayers)
        {
            player.GetComponent<FieldPlayer>().ReadyForManagement();
            // Layers are set again because the opponent's players may have been moved to other
            // layers since they were loaded.
            ChangeTargetLayer(player.transform, FIELD_PLAYER_TAG);
            PlayerShowOrHide(player, true);
        }

        nowShowing.goalKeeper.GetComponent<GoalKeeper>().ReadyForManagement();
        ChangeTargetLayer(nowShowing.goalKeeper.transform, GOALKEEPER_TAG);
        PlayerShowOrHide(nowShowing.goalKeeper, true);

        StartCoroutine(ShowOpponentsList());
        MoveToThePosition();
        StartRunningAnimation();
        dAndD.enabled = true;

        for (int i = 0; i < labelList.Count; i++)
        {
            GameStateManager.DeactivateChildren(labelList[i].gameObject, false);
            labelList[i].gameObject.SetActiveRecursively(false);
        }

        // Opponent labels are created on the first scouting only; later calls just show them
        // again.
        if (enemylabelList.Count == 0)
        {
            SetupEnemyParam();
        }

        for (int i = 0; i < enemylabelList.Count; i++)
        {
            GameStateManager.DeactivateChildren(enemylabelList[i].gameObject, true);
            enemylabelList[i].gameObject.SetActiveRecursively(true);
        }
    }
    /// <summary>
    /// Reverses ScoutingOpposingTeam: opponents are hidden, own players and bench are shown in
    /// management mode, the member list is rebuilt, and the own labels come back in place of the
    /// opponent labels.
    /// </summary>
    public void QuitScouting()
    {
        dAndD.enabled = true;
        nowShowing = playerTeam;

        foreach (GameObject player in opposingTeam.fieldPlayers)
        {
            PlayerShowOrHide(player, false);
            SetDownAnimationIcon(player,false);
        }
        PlayerShowOrHide(opposingTeam.goalKeeper, false);
        SetDownAnimationIcon(opposingTeam.goalKeeper, false);

        foreach (GameObject player in playerTeam.fieldPlayers)
        {
            player.GetComponent<FieldPlayer>().ReadyForManagement();
            PlayerShowOrHide(player, true);
        }
        foreach (GameObject player in playerTeam.subPlayers)
        {
            if (player)
            {
                FieldPlayer fPlayer = player.GetComponent<FieldPlayer>();
                if (fPlayer != null)
                {
                    fPlayer.ReadyForManagement();
                    PlayerShowOrHide(player, true);
                }
                else
                {
                    GoalKeeper gPlayer = player.GetComponent<GoalKeeper>();
                    if (gPlayer != null)
                    {
                        gPlayer.ReadyForManagement();
                        PlayerShowOrHide(player, true);
                    }
                }
            }
        }
        nowShowing.goalKeeper.GetComponent<GoalKeeper>().ReadyForManagement();
        PlayerShowOrHide(nowShowing.goalKeeper, true);

        // Started without waiting; the layout below runs in the same frame.
        StartCoroutine(UpdateMemberList());

        foreach (Label label in subMembersLabel)
        {
            if (label)
            {
                label.renderer.enabled = true;
            }
        }
        foreach (PlayerPositionIcon icon in subMembersIcons)
        {
            if (icon)
            {
                icon.enabled = true;
            }
        }

        for (int i = 0; i < enemylabelList.Count; i++)
        {
            GameStateManager.DeactivateChildren(enemylabelList[i].gameObject, false);
            enemylabelList[i].gameObject.SetActiveRecursively(false);
        }

        for (int i = 0; i < labelList.Count; i++)
        {
            GameStateManager.DeactivateChildren(labelList[i].gameObject, true);
            labelList[i].gameObject.SetActiveRecursively(true);
        }

        MoveToThePosition();
        StartRunningAnimation();
    }

    /// <summary>
    /// Sums each starter's Total and bonusTotal, then adds the keeper's five stats, which carry no
    /// bonus. The player team's totals are animated; an opponent's totals are masked with "???"
    /// when the DRAW_OPPPSING_STATUS constant is 0, and written directly otherwise.
    /// </summary>
    public void UpdateTheTotal(Team team)
    {
        team.total_Parameter = 0;
        team.total_Bonus = 0;
        foreach (GameObject player in team.fieldPlayers)
        {
            FieldPlayer fPlayer = player.GetComponent<FieldPlayer>();
            team.total_Parameter += fPlayer.Total;
            team.total_Bonus += fPlayer.bonusTotal;
        }
        GoalKeeper gPlayer = team.goalKeeper.GetComponent<GoalKeeper>();
        team.total_Parameter += gPlayer.Toughness + gPlayer.Jump + gPlayer.Defense + gPlayer.Saving +
                                gPlayer.Stamina;
        if (team == playerTeam)
        {
            StartCoroutine(ShowingTeamParameters(team));
            UpdateBonusLabel();
        }
        else if (team == opposingTeam &&
                 GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0)
        {
            baseParam.Text = "???";
            baseParam.textColor = baseParamColor;
            advantage.Text = "???";
            advantage.textColor = bonusColor;
            total.Text = "???";
        }else{
            // The base value is total minus bonus. For example, a total of 1200 with 45 bonus
            // shows 1155, 45 and 1200.
            baseParam.Text = (team.total_Parameter - team.total_Bonus).ToString();
            baseParam.textColor = baseParamColor;
            advantage.Text = team.total_Bonus.ToString();
            advantage.textColor = bonusColor;
            total.Text = team.total_Parameter.ToString();
        }
    }

    /// <summary>
    /// While isFirstTime is true the values are written directly and firstTimeCount goes up; the
    /// tenth call ends that phase. After that, each changed value animates from its previous value
    /// after a 0.6 s wait, and unchanged ones are written directly.
    /// </summary>
    IEnumerator ShowingTeamParameters(Team team)
    {
        if (isFirstTime)
        {
            // Without a match every call counts; during a match only calls for the player team
            // count.
            if (game == null)
            {
                firstTimeCount += 1;
            }
            else if (team == playerTeam)
            {
                firstTimeCount += 1;
            }
            if (firstTimeCount == 10)
            {
                isFirstTime = false;
            }

            prevBase = team.total_Parameter - team.total_Bonus;
            baseParam.text = (team.total_Parameter - team.total_Bonus).ToString();
            baseParam.textColor = baseParamColor;
            prevBonus = team.total_Bonus;
            advantage.text = team.total_Bonus.ToString();
            advantage.textColor = bonusColor;
            prevTotal = team.total_Parameter;
            total.text = team.total_Parameter.ToString();
        }
        else if (!showingChange)
        {
            // Set across the 0.6 s wait so that an overlapping call skips the change animation.
            showingChange = true;

            yield return new WaitForSeconds(0.6f);

            DebugTool.Log("Animation Start");
            if (prevBase != team.total_Parameter - team.total_Bonus)
            {
                StartCoroutine(NumberAnimation(baseParam, prevBase, team.total_Parameter - team.total_Bonus));

                prevBase = team.total_Parameter - team.total_Bonus;
            }
            else
            {
                baseParam.text = (team.total_Parameter - team.total_Bonus).ToString();
                baseParam.textColor = baseParamColor;
            }
            if (prevBonus != team.total_Bonus)
            {
                StartCoroutine(NumberAnimation(advantage, prevBonus, team.total_Bonus));

                prevBonus = team.total_Bonus;
            }
            else
            {
                advantage.text = team.total_Bonus.ToString();
                advantage.textColor = bonusColor;
            }
            if (prevTotal != team.total_Parameter)
            {
                StartCoroutine(NumberAnimation(total, prevTotal, team.total_Parameter));
                prevTotal = team.total_Parameter;
            }
            else
            {
                total.text = team.total_Parameter.ToString();
            }
            showingChange = false;
        }
        yield return true;
    }

    /// <summary>
    /// Shows the change between two values with a clone label 37 units to the left. A rise slides
    /// the clone in from below-left and fades it in over 0.7 s before updating the original. A fall
    /// updates the original after 0.15 s and then fades "-difference" out over 1 s. Callers start
    /// it only when the values differ.
    /// </summary>
    IEnumerator NumberAnimation(Label original, int preValue, int newValue)
    {
        float alphaTime = 0f;
        Vector3 startPos = Vector3.zero;

        DebugTool.Log("Instantiated");

        Label cloneLabel = Instantiate(original, original.gameObject.transform.position + new Vector3(-37f, 0f, 0f), original.gameObject.transform.rotation)
                            as Label;
        cloneLabel.Text = string.Empty;
        if (newValue - preValue > 0)
        {
            startPos = original.gameObject.transform.position - new Vector3(25f, 37f, 0f);
            alphaTime = 0.7f;
            iTween.MoveFrom(cloneLabel.gameObject, iTween.Hash(
                "position", startPos, "time", alphaTime, "easetype", iTween.EaseType.linear
                ));
            iTween.FadeFrom(cloneLabel.gameObject, iTween.Hash(
                "alpha", 0, "time", alphaTime, "easetype", iTween.EaseType.linear
                ));
            // Shows the bare difference. For example, 120 to 135 shows "15".
            cloneLabel.Text = (newValue - preValue).ToString();
            yield return new WaitForSeconds(alphaTime);
            original.Text = newValue.ToString();

            StartCoroutine(FlashText(original));
            iTween.Stop(cloneLabel.gameObject);
            yield return new WaitForSeconds(0.25f);
            Destroy(cloneLabel.gameObject);
        }
        else if (newValue - preValue < 0)
        {
            yield return new WaitForSeconds(0.15f);
            startPos = original.gameObject.transform.position - new Vector3(50f, 37f, 0f);
            alphaTime = 1f;
            cloneLabel.Text = "-" + (preValue - newValue).ToString();
            original.Text = newValue.ToString();
            StartCoroutine(FlashText(original));

            iTween.MoveTo(cloneLabel.gameObject, iTween.Hash(
                "position", startPos, "time", alphaTime, "easetype", iTween.EaseType.linear
                ));
            iTween.FadeTo(cloneLabel.gameObject, iTween.Hash(
                "alpha", 0, "time", alphaTime, "easetype", iTween.EaseType.easeInQuint
                ));
            yield return new WaitForSeconds(alphaTime);
            iTween.Stop(cloneLabel.gameObject);
            yield return new WaitForSeconds(0.25f);
            Destroy(cloneLabel.gameObject);
        }
        yield return true;
    }

    /// <summary>
    /// Draws a clone of the label at 55% alpha that doubles in size and fades out over 0.75 s; it
    /// is destroyed after a further 0.25 s.
    /// </summary>
    IEnumerator FlashText(Label original)
    {
        float time = 0.75f;
        Label cloneLabel = Instantiate(original, original.gameObject.transform.position + new Vector3(-37f, 0f, 0f), original.gameObject.transform.rotation)
                            as Label;
        cloneLabel.textColor.a = 0.55f;
        iTween.ScaleBy(cloneLabel.gameObject, iTween.Hash(
            "amount", new Vector3(2f, 2f, 0f), "time", time, "easetype", iTween.EaseType.linear
            ));
        iTween.FadeTo(cloneLabel.gameObject, iTween.Hash(
                "alpha", 0, "time", time, "easetype", iTween.EaseType.linear
                ));
        yield return new WaitForSeconds(time);
        iTween.Stop(cloneLabel.gameObject);
        yield return new WaitForSeconds(0.25f);
        Destroy(cloneLabel.gameObject);
        yield return true;
    }

    /// <summary>
    /// Scales an object by 1.15 over 0.15 s, then tweens it back to its starting scale.
    /// </summary>
    IEnumerator ScaleText(GameObject obj)
    {
        Vector3 originalScale = obj.transform.localScale;
        float scaleTime = 0.15f;
        iTween.ScaleBy(obj, iTween.Hash(
            "amount", new Vector3(1.15f, 1.15f, 0f), "time", scaleTime, "easetype", iTween.EaseType.linear
            ));
        yield return new WaitForSeconds(scaleTime);
        iTween.ScaleTo(obj, iTween.Hash(
            "scale", originalScale, "time", scaleTime, "easetype", iTween.EaseType.linear
            ));
        yield return true;
    }

    /// <summary>
    /// Converts a positionID into a lineup-list item index. The keeper flag matters only below the
    /// bench start, where it gives item 1. For example, bench positionID INDEX_START_BENCH + 2
    /// gives 13 + 2 = 15, and reserve INDEX_START_RESERVER + 1 gives 20.
    /// </summary>
    public int GetPlayerListIndex(bool _keeper,int _positionID)
    {
        int list_index = -1;
        if (_keeper && _positionID < PlayerPositionLabel.INDEX_START_BENCH )
        {
            list_index = GOALKEEPER_LIST_INDEX;
        }
        else if (_positionID < PlayerPositionLabel.INDEX_START_BENCH )
        {
            list_index = FIELD_PLAYER_LIST_INDEX + _positionID;
        }
        else if (_positionID < PlayerPositionLabel.INDEX_START_RESERVER)
        {
            list_index = SUB_PLAYER_LIST_INDEX + _positionID - PlayerPositionLabel.INDEX_START_BENCH;
        }
        else
        {
            list_index =  RESERVER_LIST_INDEX + _positionID - PlayerPositionLabel.INDEX_START_RESERVER;
        }
        return list_index;
    }

    /// <summary>
    /// Switches the drag state of the position icon on the list row for the given player.
    /// </summary>
    public void ChangeDragIcon(bool _drag, bool _keeper, int _positionID)
    {
        int list_index = GetPlayerListIndex(_keeper,_positionID);
        if (list_index >= 0)
        {
            PlayerListItem item = startingLinups.list.GetItem(list_index).gameObject.GetComponent(typeof(PlayerListItem)) as PlayerListItem;
            PlayerPositionLabel position_label = item.posLabel.GetComponent(typeof(PlayerPositionLabel)) as PlayerPositionLabel;
            position_label.icon.SetDrag(_drag);
        }
    }

    /// <summary>
    /// Returns a point 132 units left of the player's list row and 5 units nearer the camera, or
    /// Vector3.zero when no index is found.
    /// </summary>
    public Vector3 GetListIconPosition(bool _keeper, int _positionID)
    {
        Vector3 pos = Vector3.zero;
        int list_index = GetPlayerListIndex(_keeper, _positionID);
        if (list_index >= 0)
        {
            GameObject item = startingLinups.list.GetItem(list_index).gameObject;
            pos = new Vector3(item.transform.position.x - 132f, item.transform.position.y, item.transform.position.z - 5f);
        }
        return pos;
    }

    /// <summary>
    /// Updates the helper effect first, then picks a down-state icon from the avatar's current
    /// animation: the walk animation gives prefab 1 at height 105, decline gives prefab 2 at height
    /// 100, and any other animation gives no icon.
    /// </summary>
    private void SetDownAnimationIcon(GameObject _player, bool _show)
    {
        SetFriendPlayerEffect(_player,_show);

        PlayerAvatar.AvatarController avatar = _player.GetComponentInChildren<PlayerAvatar.AvatarController>();
        GameObject effectPrefab = null;
        float offsetY = 90f;
        float offsetZ = -35f;
        if (avatar != null)
        {
            if (avatar.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Fullspeed))
            {

            }
            else if (avatar.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Halfspeed))
            {

            }
            else if (avatar.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Walk))
            {
                effectPrefab = dowmAnim1Prefab;
                offsetY = 105f;
            }
            else if (avatar.IsPlayingAnimation(PlayerAvatar.AnimationId.F_Decline))
            {
                effectPrefab = dowmAnim2Prefab;
                offsetY = 100f;
            }
            else if (avatar.IsPlayingAnimation(PlayerAvatar.AnimationId.C_Select))
            {

            }
            if (effectPrefab != null)
            {
                DebugTool.LogWarning("SetDownAnimationIcon :"+_player.name);

                PackedSprite sprite = _player.GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;

                // When a PackedSprite already exists under the player, only its renderer is
                // toggled; a new icon is created only when showing, so hiding never creates one.
                if( sprite != null )
                {
                    sprite.renderer.enabled = _show;
                }
                else if (_show)
                {                   //else{...が大事
                    GameObject effect     = Instantiate(effectPrefab) as GameObject;
                    effect.transform.parent = _player.transform;
                    effect.transform.position = _player.transform.position + new Vector3(0f, offsetY, offsetZ);
                    downAnimList.Add( effect );
                }
            }
        }
    }

    /// <summary>
    /// Destroys the helper effects and every down icon, then clears the list.
    /// </summary>
    public void ResetDownAnim()
    {
        ResetFriendPlayerEffect();
        for (int index = 0; index < downAnimList.Count; index++)
        {
            Destroy(downAnimList[index]);
            downAnimList[index] = null;
        }
        downAnimList.Clear();
    }

    /// <summary>
    /// Changes the player team's formation to the 0-based _index. It does nothing while scouting,
    /// once the match has started, for a negative index, or when the formation is already selected.
    /// Otherwise it redefines roles, lays out the players again, saves, records the 1-based
    /// change_formation_id and moves the frame to _obj.
    /// </summary>
    public void SelectFormation(int _index, GameObject _obj )
    {
        DebugTool.Log("SelectFormation"+_index);
        if (nowShowing == playerTeam)
        {
            //チーム登録でフォーメーションの編集を無くす
            if (game != null && game.isStarting)
            {
                return;
            }

            int index = _index;
            if (index < 0)
            {
                return;
            }

            int selectedFormation = nowShowing.SelectedFormationID;
            
            if (index != selectedFormation)
            {
                nowShowing.SelectedFormationID = index;
                nowShowing.originalFormationID = index;
                nowShowing.DefineTheRole(index);

                MoveToThePosition();
                DebugTool.Log("Formation Change");
                playerTeam.SaveUserTeamData();

                this.change_formation_id = index + 1;
                DebugTool.Log("<color=lime>change_formation_id</color>" + this.change_formation_id);

                if (_obj != null)
                {
                    selectFrame.transform.parent = _obj.transform;
                    selectFrame.transform.position = _obj.transform.position + new Vector3(0f, 0f, -1f);
                    GameStateManager.DeactivateChildren(selectFrame, _obj.active);
                    selectFrame.SetActiveRecursively(_obj.active);
                    selectFrame.renderer.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Sets each starter's formation and runs Positioning; it needs roles from DefineTheRole first.
    /// </summary>
    IEnumerator GiveTactialPoints(Team team)
    {
        int i = 0;
        while (i < FIELD_PLAYER_NUM)
        {
            FieldPlayer fieldPlayer = team.fieldPlayers[i].GetComponent<FieldPlayer>();
            fieldPlayer.formationID = team.SelectedFormationID;
            fieldPlayer.Positioning();
            i++;
        }
        yield return true;
    }

    //Checks if any of the reserve members is not clean (a player) and if so it cleans it
    public bool ResetReserveAvatar()
    {
        // Returns true when any reserve avatar was cleaned or any label was removed. Labels are
        // taken out of labelList before being destroyed, so ResetLabel does not reach destroyed
        // objects.
        bool anySwitch = false;
        if (nowShowing.reserves != null)
        {
            foreach (GameObject player in nowShowing.reserves)
            {
                if (player != null)
                {
                    PlayerAvatar.AvatarController avatarController =
                        player.GetComponentInChildren<PlayerAvatar.AvatarController>();

                    if (avatarController != null && !avatarController.IsClean())
                    {
                        avatarController.CleanAvatar();
                        anySwitch = true;
                    }

                    //Remove labes
                    Label[] label = player.GetComponentsInChildren<Label>();
                    if (label != null)
                    {
                        for(int i = 0; i < label.Length;i++)
                        {
                            if (label[i] != null)
                            {
                                labelList.Remove(label[i]);
                                Destroy(label[i].gameObject);
                                label[i] = null;
                                anySwitch = true;
                            }
                        }
                    }
                }
            }
        }
        return anySwitch;
    }

    void OnClickFormationTab()
    {
        // The formation tab brings in panel 1 and the member tab brings in panel 0.
        panelManager.BringIn(1);
    }
    void OnClickMemberTab()
    {
        panelManager.BringIn(0);
    }

    /// <summary>
    /// Creates the two parameter labels on the keeper, the starters and filled bench slots.
    /// Reserves get none here; SetupPointLabels creates them on demand.
    /// </summary>
    void SetupBonusLabel()
    {
        DebugTool.Log("SetupBonusLabel");
        GameObject player = null;
        if (playerTeam != null)
        {
            player = playerTeam.goalKeeper;
            SetLabelsOnPlayer(player);
            int index = 0;

            for (; index < playerTeam.fieldPlayers.Length; index++)
            {
                player = playerTeam.fieldPlayers[index];
                if (player != null)
                {
                    SetLabelsOnPlayer(player);
                }
            }
            index = 0;
            for (; index < playerTeam.subPlayers.Length; index++)
            {
                player = playerTeam.subPlayers[index];
                if (player != null)
                {
                    SetLabelsOnPlayer(player);
                }
            }
            if (playerTeam.reserves != null)
            {
                index = 0;
                for (; index < playerTeam.reserves.Length; index++)
                {
                    player = playerTeam.reserves[index];
                    if (player != null)
                    {
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds a bonus-coloured label and a base-coloured label under the player. Offsets scale with
    /// localScale.x / 48, which is 1 at the loaders' default scale. UpdateParameterLabelsOnPlayer
    /// later finds each label by its colour and moves it.
    /// </summary>
    void SetLabelsOnPlayer(GameObject player)
    {
        DebugTool.Log("SetLabelsOnPlayer:" + player.name);

        float localScaleBaseX = player.transform.localScale.x / 48f;
        Label label1 = Instantiate(labelPrefab) as Label;
        label1.textWidth = 50;
        label1.gameObject.transform.parent = player.gameObject.transform;
        label1.gameObject.transform.position = player.gameObject.transform.position + new Vector3(50f * localScaleBaseX, 25f * localScaleBaseX, 0f * localScaleBaseX);
        label1.gameObject.transform.rotation = player.gameObject.transform.rotation;
        label1.Text = string.Empty;
        label1.textColor = bonusColor;
        labelList.Add(label1);
        Label label2 = Instantiate(labelPrefab) as Label;
        label2.textWidth = 50;
        label2.gameObject.transform.parent = player.gameObject.transform;
        label2.gameObject.transform.position = player.gameObject.transform.position + new Vector3(50f * localScaleBaseX, 50f * localScaleBaseX, 0f * localScaleBaseX);
        label2.gameObject.transform.rotation = player.gameObject.transform.rotation;
        label2.Text = string.Empty;
        label2.textColor = baseParamColor;
        labelList.Add(label2);
    }
    /// <summary>
    /// Adds one base-coloured label under an opponent showing PlayerPower, or the sum of the five
    /// stats for a keeper.
    /// </summary>
    void SetLabelsOnEnemyPlayer(GameObject player)
    {
        float localScaleBaseX = player.transform.localScale.x / 48f;
        Label label1 = Instantiate(labelPrefab) as Label;
        label1.textWidth = 50;
        label1.gameObject.transform.parent = player.gameObject.transform;
        label1.gameObject.transform.position = player.gameObject.transform.position + new Vector3(57f * localScaleBaseX, 32f * localScaleBaseX, 0f * localScaleBaseX);
        label1.gameObject.transform.rotation = player.gameObject.transform.rotation;
        int playerParam = 0;
        FieldPlayer fPlayer = player.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
        if (fPlayer != null)
        {
            playerParam = fPlayer.PlayerPower;
        }
        else
        {
            GoalKeeper gPlayer = player.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
            if (gPlayer != null)
            {
                playerParam = gPlayer.Jump + gPlayer.Toughness + gPlayer.Stamina + gPlayer.Saving + gPlayer.Defense;
            }
        }
        label1.Text = playerParam.ToString();
        label1.textColor = baseParamColor;
        enemylabelList.Add(label1);
    }

    /// <summary>
    /// Refreshes the labels of all own players; reserves pass false so their labels are emptied.
    /// </summary>
    void UpdateBonusLabel()
    {
        GameObject player = null;
        if (playerTeam != null)
        {
            player = playerTeam.goalKeeper;
            UpdateParameterLabelsOnPlayer(player, true);
            int index = 0;

            for (; index < playerTeam.fieldPlayers.Length; index++)
            {
                player = playerTeam.fieldPlayers[index];
                if (player != null)
                {
                    UpdateParameterLabelsOnPlayer(player, true);
                }
            }
            index = 0;
            for (; index < playerTeam.subPlayers.Length; index++)
            {
                player = playerTeam.subPlayers[index];
                if (player != null)
                {
                    UpdateParameterLabelsOnPlayer(player, true);
                }
            }
            if (playerTeam.reserves != null)
            {
                index = 0;
                for (; index < playerTeam.reserves.Length; index++)
                {
                    player = playerTeam.reserves[index];
                    if (player != null)
                    {
                        UpdateParameterLabelsOnPlayer(player, false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the labels found under the player by colour. The bonus label gets "+bonus" for field
    /// players only; the base label gets Total minus bonus, or the keeper's five-stat sum. A zero
    /// value, or a player off the pitch, shows empty text. For example, Total 320 with 15 bonus
    /// shows "+15" and "305".
    /// </summary>
    void UpdateParameterLabelsOnPlayer(GameObject player, bool onThePitch)
    {
        int bonus = 0;
        FieldPlayer fPlayer;
        GoalKeeper gPlayer;
        Label[] labels = player.gameObject.GetComponentsInChildren<Label>();
        foreach (Label label in labels)
        {
            if (label != null)
            {
                if (label.textColor == bonusColor)
                {
                    fPlayer = player.GetComponent<FieldPlayer>();
                    if (fPlayer != null)
                    {
                        bonus = fPlayer.bonusTotal;
                        if (onThePitch)
                        {
                            label.Text = bonus == 0 ? string.Empty : "+" + bonus;
                        }
                        else
                        {
                            label.Text = string.Empty;
                        }

                        //to accommodate for 100 and above
                        label.gameObject.transform.localScale = new Vector3(40f / 30f, 20f / 30f, 0.625f / 30f);
                        float localScaleBaseX = player.transform.localScale.x / 48f;
                        label.gameObject.transform.position = player.gameObject.transform.position +
                                                              new Vector3 (50f * localScaleBaseX, 12f * localScaleBaseX, 0f * localScaleBaseX);
                        label.gameObject.transform.rotation = player.gameObject.transform.rotation;
                    }
                }
                else if (label.textColor == baseParamColor)
                {
                    fPlayer = player.GetComponent<FieldPlayer>();
                    if (fPlayer != null)
                    {
                        bonus = fPlayer.Total - fPlayer.bonusTotal;
                    }
                    else
                    {
                        gPlayer = player.GetComponent<GoalKeeper>();
                        bonus = gPlayer.Toughness + gPlayer.Jump + gPlayer.Defense + gPlayer.Saving + gPlayer.Stamina;
                    }
                    if (onThePitch)
                    {
                        label.Text = bonus == 0 ? string.Empty : bonus.ToString();
                    }
                    else
                    {
                        label.Text = string.Empty;
                    }
                    label.gameObject.transform.localScale = new Vector3(40f / 30f, 20f / 30f, 0.625f / 30f);
                    float localScaleBaseX = player.transform.localScale.x / 48f;
                    label.gameObject.transform.position = player.gameObject.transform.position +
                                new Vector3(50f * localScaleBaseX, 26f * localScaleBaseX, 0f * localScaleBaseX);
                    label.gameObject.transform.rotation = player.gameObject.transform.rotation;
                }
            }
        }
    }

    /// <summary>
    /// Destroys every own and opponent parameter label and clears both lists.
    /// </summary>
    public void ResetLabel()
    {
        for (int i = 0; i < labelList.Count; i++)
        {
            Destroy(labelList[i].gameObject);
            labelList[i] = null;
        }
        labelList.Clear();

        for (int i = 0; i < enemylabelList.Count; i++)
        {
            Destroy(enemylabelList[i].gameObject);
            enemylabelList[i] = null;
        }
        enemylabelList.Clear();
    }

    /// <summary>
    /// Only helpers on the pitch or bench, whose positionID is below the reserve start, get the
    /// marker. An existing marker is toggled; a new one is created only when showing, at the
    /// player's origin and on the player's layer.
    /// </summary>
    public void SetFriendPlayerEffect(GameObject _player, bool _show)
    {
        Player p = _player.GetComponent<Player>();

        if (p == null)
        {
            DebugTool.LogWarning("not found Player player=" + _player);
            return;
        }

        DebugTool.LogWarning("player.IsHelper=" + p.IsHelper);
             

        if (p.IsHelper || p.IsLegendHelper )
        { //選手でヘルパーなら
            if(p.positionID < PlayerPositionLabel.INDEX_START_RESERVER )
            {
                //すでにエフェクトがあったら
                GameObject effect = SearchFriendPlayerEffect(p.gameObject);
                if( effect != null )
                {
                     GameStateManager.DeactivateChildren(effect, _show);
                     effect.SetActiveRecursively( _show );
                }
                else if (_show)
                {                   //else{...が大事
                    GameObject effect_obj = Instantiate(effectFriendPlayerPrefab) as GameObject;
                    effect_obj.transform.parent = p.transform;
                    effect_obj.transform.localPosition = Vector3.zero;
                    effectFriendPlayerList.Add( effect_obj );
                    Utility.SetLayerRecursively(effect_obj, p.gameObject.layer);
                }
            }
        }
    }
    /// <summary>
    /// Finds a marker by checking which one is parented to the player.
    /// </summary>
    GameObject SearchFriendPlayerEffect(GameObject _player)
    {
        //すでにエフェクトがあったら
        for (int i = 0; i < effectFriendPlayerList.Count; i++ ){
            GameObject e_obj = effectFriendPlayerList[i];
            if( e_obj.transform.parent == _player.transform ){
                 return e_obj;
            }
        }
        return null;
    }
    public void DeleteFriendPlayerEffect(GameObject _player)
    {
        //すでにエフェクトがあったら
        GameObject effect = SearchFriendPlayerEffect(_player.gameObject);
        if(effect != null ){
            for (int i = 0; i < effectFriendPlayerList.Count; i++ ){
                if(effectFriendPlayerList[i] == effect ){
                     effectFriendPlayerList.Remove(effect);
                     Destroy(effect);
                     effect = null;
                }
            }
        }
    }
    /// <summary>
    /// Destroys every helper marker and clears the list.
    /// </summary>
    public void ResetFriendPlayerEffect()
    {
        for (int i = 0; i < effectFriendPlayerList.Count; i++)
        {
            Destroy(effectFriendPlayerList[i]);
            effectFriendPlayerList[i] = null;
        }
        effectFriendPlayerList.Clear();
    }

    /// <summary>
    /// Refreshes each lineup row, counting only rows that carry a PlayerListItem so the header
    /// labels are skipped. Count 0 is the keeper, 1..10 the starters, 11..15 the bench and the rest
    /// reserves. For example, count 13 maps to subPlayers[2].
    /// </summary>
    public void UpdatePlayerList()
    {
        DebugTool.Log("UpdatePlayerList");
        if (startingLinups.list != null) {
            int count = startingLinups.list.Count;
            int p_cnt = 0;
            for (int index = 0; index < count; index++) {
                PlayerListItem item = startingLinups.list.GetItem(index).gameObject.GetComponent<PlayerListItem>();
                if (item != null) {
                    if( p_cnt == 0 ){
                        item.UpdatePlayerParam( playerTeam.goalKeeper );
                    } else if( p_cnt < FIELD_PLAYER_NUM+1 ){
                        item.UpdatePlayerParam( playerTeam.fieldPlayers[p_cnt-1] );
                    } else if( p_cnt < (SUB_PLAYER_NUM+FIELD_PLAYER_NUM+1) ){
                        item.UpdatePlayerParam( playerTeam.subPlayers[ p_cnt - (FIELD_PLAYER_NUM+1) ] );
                    }else{
                        item.UpdatePlayerParam( playerTeam.reserves[ p_cnt - (SUB_PLAYER_NUM+FIELD_PLAYER_NUM+1) ] );
                    }
                    p_cnt ++;
                }
            }
        }
    }

    /// <summary>
    /// Creates the two parameter labels when the player has none yet, then fills them.
    /// </summary>
    public void SetupPointLabels(GameObject _player, bool _onThePitch)
    {
        DebugTool.Log("SetupPointLabels:" + _player.name);
        Label[] labels = _player.gameObject.GetComponentsInChildren<Label>();

        if( labels.Length == 0 ){
            SetLabelsOnPlayer(_player);
        }

        UpdateParameterLabelsOnPlayer(_player, _onThePitch);
    }

    /// <summary>
    /// A maxCost of 0 hides the cost display. Otherwise both numbers are shown with two digits, for
    /// example "07/20", coloured red when over the limit and green otherwise.
    /// </summary>
    public void SetupCostLabel(int nowCost, int maxCost)
    {
        if( maxCost == 0 ){
            cost.text = string.Empty;
            scoreBoard.SetDeckCost(false);
        }else{
            scoreBoard.SetDeckCost(true);
            cost.text = string.Format("{0:00}/{1:00}", nowCost, maxCost);
            if(nowCost > maxCost){
                cost.textColor = new Color(255,0,0);
            }else{
                cost.textColor = new Color(0,255,0);
            }
        }
    }

    /// <summary>
    /// 交代している選手が居るかどうか
    /// </summary>
    /// <returns></returns>
    private bool IsExistBenchMember()
    {
        // Returns true at the first bench slot that is filled.
        foreach (GameObject benchPlayer in playerTeam.subPlayers)
        {
            if (benchPlayer != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ポイント振り分け可能な選手が居るか
    /// </summary>
    /// <returns></returns>
    private GameObject IsExistPointAllocatableMember()
    {
        // Searches in the order keeper, starters, bench, reserves, and returns the first player
        // with points to allocate, or null.
        if (IsPointAllocatable(playerTeam.goalKeeper))
        {
            return playerTeam.goalKeeper;
        }

        foreach (GameObject fieldPlayer in playerTeam.fieldPlayers)
        {
            if (IsPointAllocatable(fieldPlayer))
            {
                return fieldPlayer;
            }
        }

        foreach (GameObject subPlayer in playerTeam.subPlayers)
        {
            if (subPlayer == null)
            {
                continue;
            }

            if (IsPointAllocatable(subPlayer))
            {
                return subPlayer;
            }
        }

        if (playerTeam.reserves != null)
        {
            foreach (GameObject reservePlayer in playerTeam.reserves)
            {
                if (reservePlayer == null)
                {
                    continue;
                }

                if (IsPointAllocatable(reservePlayer))
                {
                    return reservePlayer;
                }
            }
        }

        return null;
    }

    private bool IsPointAllocatable(GameObject playerObj)
    {
        // An object without a Player component counts as having no points.
        Player player = playerObj.GetComponent<Player>();
        if (player == null)
        {
            return false;
        }

        return player.AllocatablePt > 0;
    }

    private void ScrollListToPlayer(GameObject playerObj)
    {
        if (playerObj == null)
        {
            return;
        }

        Player player = playerObj.GetComponent<Player>();
        if (player == null)
        {
            return;
        }

        if (startingLinups != null)
        {
            // Uses the startingListIndex that UpdateMemberList stored, so it only works after the
            // list is built.
            startingLinups.list.ScrollToItem(player.startingListIndex, 0);
        }
    }

    private GameObject GetAllocatableButtonGameObject(GameObject playerObj)
    {
        if (playerObj == null)
        {
            return null;
        }

        Player player = playerObj.GetComponent<Player>();
        if (player == null)
        {
            return null;
        }

        if (startingLinups != null)        
        {
            // Returns the allocate button on the player's lineup row, or null when the player or
            // list is missing.
            PlayerListItem item = (startingLinups.list.GetItem(player.startingListIndex).gameObject.GetComponent(typeof(PlayerListItem)) as PlayerListItem);            
            return item.allocatableButton;
        }    
        return null;        
    }
}
