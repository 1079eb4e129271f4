/*
 * Drives the league screen before a match: it shows the player's standing in the current league,
 * picks the next opponent, and launches the match from the start button. Awake loads the league
 * NPC and award tables, removes leftover FinishPattern objects, opens either the result screen or
 * the league panel, and lays out labels depending on whether titles are shown. Start waits for
 * resultScreenIsOpen to turn false, then UpdateTheLeagueInformation runs GetUserLeagueData, which
 * reads the stored counts and either fetches a user opponent over the network or takes an NPC from
 * the table, before filling the labels. Update redraws the match-point figures each frame, and
 * GoToLockerRoom spends the cost and builds the match from the state gathered here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeagueManager : MonoBehaviour
{
    public UIPanelManager leaguePanel;
    /// <summary>
    /// Filled only when a user opponent is picked in GetOpposingUser; GoToLockerRoom and LockerRoom
    /// build the opposing team from it.
    /// </summary>
    public OpponentData opponent;
    public UserData opposingUser;
    public TeamData opposingTeamData;
    /// <summary>
    /// Set by GetOpposingNPC or GetRandomNPC; used to build the NPC team and, in away games, to
    /// choose the stadium.
    /// </summary>
    NpcClubData npcOpponent;
    OpponentType opponentType;
    int gameCost;			// 消費コスト
    int leagueID;			// リーグのId
    int winCount;			// 勝数
    int lostCount;			// 敗数
    int drawCount;			// 引分数	
    int gamePoints;			// ゲームで獲得したポイント
    int neededGamePoints;	// 昇格に必要なポイント
    int neededWins;			// 昇格に必要な勝数
    /// <summary>
    /// Taken from the league's user_match_cnt; with a value N, every (N+1)th match slot goes to an
    /// NPC (see JudgeOpponentType).
    /// </summary>
    int neededUserMatchCount;
    bool isThisUserMatch;	// ユーザー戦
    /// <summary>
    /// Set by the network callback when the server returns no opponents, which ends the wait in
    /// WaitingForUserLoaded; cleared again once the switch to an NPC is made.
    /// </summary>
    bool noUser;			// ユーザーマッチからnpcへの変更のための処置
    /// <summary>
    /// Set by GetRandomNPC so that GetUserLeagueData does not pick a second NPC after the fallback
    /// from a user match.
    /// </summary>
    bool opposingNPCisSet;	// ユーザーマッチで相手が不在だった時に、カウンターを進めるため用
    int opposingTeamEmbremID;
    /// <summary>
    /// Polled by WaitingForStatsLoaded; set inside the stats callback.
    /// </summary>
    bool gotOpposingUserData;
    int opposingTeamWinCount;
    int opposingTeamLostCount;
    int opposingTeamDrawCount;
    /// <summary>
    /// Stored one lower than the formation_id in the NPC match table, then passed to
    /// OpposingTeamManager.InstantiateNPCTeam.
    /// </summary>
    int npc_formation_id;
    string opponentName;
    string leagueName;		// リーグ名
    string nextLeagueName;	// 次のリーグ名
	
	/// <summary>
	/// Stays empty when titles are off, so the title labels get empty text.
	/// </summary>
	string m_playerNickName = "";
	string m_opponentNickName = "";

    public GameObject playerEmblem;
    public GameObject emblemImageView;
	
	
    
    public Label leagueNameLabel;
    public Label nextLeagueNameLabel;
    public Label playerTeamName;
    public Label opponentNameLabel;
	public Label playerTitleLabel;
	public Label opponentTitleLabel;
    public Label playerClubLevel;
    public Label opponentClubLevel;
    public NumberRenderer neededGamePointsR;
    public NumberRenderer gamePointsR;
    public NumberRenderer neededWinsR;
    public NumberRenderer winCountR;
    public NumberRenderer lostCountR;
    public NumberRenderer drawCountR;
    public NumberRenderer matchCountR;
    public NumberRenderer opponentWins;
    public NumberRenderer opponentLosts;
    public NumberRenderer opponentDraws;
    public NumberRenderer opponentMatchCount;

    public Label promotion;
    public Label win;
    public Label opponentWin;
    public Label lost;
    public Label opponentLost;
    public Label draw;
    public Label opponentDraw;
    public Label needs;
    public Label games;
    public Label opponentGames;
    public Label gamePts;
    public Label win2;

    public LabelButton startButton;
    public GameObject theGame;
    public GameObject resultScreen;

    public Label neededGameCost;
    public Label currentGameCost;
    public Label maxGameCost;
    public Label afterGameCost;

    public Label labelNeededGameCost;
    public Label labelCurrentGameCost;
    public Label labelAfterGameCost;
    public Label labelCanNotMatch;

    string userClubName;
    int playerLevel;
    int opponentLevel;
	
    public PackedSprite meterBlue;
    bool isStartResultScreen;
    /// <summary>
    /// True from Awake until Start has finished, and again while a match launch is in progress, so
    /// GoToLockerRoom ignores presses in those windows.
    /// </summary>
    bool isPushButton;
    
    public GameObject textFrameL,textFrameR,statusL,statusR,culbLevelTextL,culbLevelTextR;
    public GameObject ExpUpObj;
    
    
    public NGUILabel labelVIPSelf;
    public NGUILabel labelVIPOther;
	/// <summary>
	/// Mirrors the LEGEND_ONOFF constant; decides the label layout and whether nicknames are filled
	/// in.
	/// </summary>
	bool isLegendOn=false;
	/// <summary>
	/// Starts true; Awake clears it when no game has just finished, otherwise it stays true until
	/// other code clears it. Start waits on it, and UpdateTheCost does nothing while it is true.
	/// </summary>
	public bool resultScreenIsOpen=true;

    void Awake()
    {
		isPushButton = true;

        GameStateManager.SetUseFullScreen(false);//リーグターゲット画面では、広告の使用を許可しない

        // Tables are loaded only when empty, so returning to this scene reuses loaded data;
        // OnDestroy resets them.
        if (LeagueNpcMatchDataManager.Count == 0)
        {
            LeagueNpcMatchDataManager.Instance.Load();
        }

        if (LeagueAwardDataManager.Count == 0)
        {
            LeagueAwardDataManager.Instance.Load();
        }

        // Every FinishPattern found in the scene is destroyed together with its whole GameObject.
        FinishPattern[] destroyingFP = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];

        foreach (FinishPattern fp in destroyingFP)
        {
            Destroy(fp.gameObject);
        }

        // After a finished game the result screen prefab is created at z 500 and
        // resultScreenIsOpen stays true; otherwise the flag is cleared and the league panel
        // appears without its transition.
        isStartResultScreen = GameResult.isGameFinished;
        if (GameResult.isGameFinished)
        {
            Instantiate(resultScreen, new Vector3(0, 0, 500), Quaternion.identity);
        }
        else
        {
            resultScreenIsOpen = false;
            leaguePanel.BringInImmediate();
        }
        // Hidden here; UpdateTheLeagueInformation shows it only when GameStateManager.bTeamExpItem
        // is set.
        ExpUpObj.SetActive(false);
        
        {
            win.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
            opponentWin.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
            lost.text = TextDataManager.Change("C_LEAGUE_LABEL_LOST");
            opponentLost.text = TextDataManager.Change("C_LEAGUE_LABEL_LOST");
            draw.text = TextDataManager.Change("C_LEAGUE_LABEL_DRAW");
            opponentDraw.text = TextDataManager.Change("C_LEAGUE_LABEL_DRAW");
            games.text = TextDataManager.Change("C_LEAGUE_LABEL_GAMES");
            opponentGames.text = TextDataManager.Change("C_LEAGUE_LABEL_GAMES");
            win2.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
        }

        
        //userclub
        UserData userClub = GameStateManager.UserData.Value;

        userClubName = userClub.club_name;
        playerLevel = userClub.level;

        EmblemData playerEmblemData = EmblemDataManager.Get(userClub.emblem_id);

        playerEmblem.renderer.material.mainTexture = playerEmblemData.LoadIcon();

        CameraUtility.setupCamera();
        //タイトル表示の有無
        if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue==1){

            playerTitleLabel.gameObject.SetActive(true);
            opponentTitleLabel.gameObject.SetActive(true);
            playerClubLevel.gameObject.transform.localPosition=new Vector3(91,-12,-1);
            playerTeamName.gameObject.transform.localPosition=new Vector3(42,43,-1);
            statusL.transform.localPosition=new Vector3(60,-40,-1);
            culbLevelTextL.transform.localPosition=new Vector3(19,-12,-1);
            opponentClubLevel.gameObject.transform.localPosition=new Vector3(69,-12,-1);
            opponentNameLabel.gameObject.transform.localPosition=new Vector3(20,43,-1);
            statusR.transform.localPosition=new Vector3(60,-40,-1);
            culbLevelTextR.transform.localPosition=new Vector3(-3,-12,-1);
            //scloll背景大きくしたらここ修正！

			isLegendOn = true;
        }
        else{
            playerTitleLabel.gameObject.SetActive(false);
            opponentTitleLabel.gameObject.SetActive(false);
            playerClubLevel.gameObject.transform.localPosition=new Vector3(91,1,-1);
            playerTeamName.gameObject.transform.localPosition=new Vector3(42,26,-1);
            statusL.transform.localPosition=new Vector3(60,-23,-1);
            culbLevelTextL.transform.localPosition=new Vector3(19,0,-1);
            opponentClubLevel.gameObject.transform.localPosition=new Vector3(69,1,-1);
            opponentNameLabel.gameObject.transform.localPosition=new Vector3(20,26,-1);
            statusR.transform.localPosition=new Vector3(60,-23,-1);
            culbLevelTextR.transform.localPosition=new Vector3(-3,0,-1);
            //scloll背景大きくしたらここ修正！

			isLegendOn = false;
        }
        //プレイヤーレべルとニックネーム
		if(isLegendOn)
		{
			// A missing nickname is replaced by the DEFAULT_NICKNAME text, so the title label is
			// never blank while titles are on.
			if (string.IsNullOrEmpty(userClub.nickname))
			{
				m_playerNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}
			else
			{
				m_playerNickName = userClub.nickname;
			}
		}
		else
		{
			m_playerNickName = string.Empty;
		}
		
    }

    /// <summary>
    /// Resets the table managers only when an instance exists, so tearing down the scene does not
    /// create one; this pairs with the load-when-empty checks in Awake.
    /// </summary>
    public void OnDestroy()
    {
        DebugTool.Log("OnDestroy");
        if (LeagueNpcMatchDataManager.IsExistInstance)
        {
            LeagueNpcMatchDataManager.Instance.Reset();
        }

        if (LeagueAwardDataManager.IsExistInstance)
        {
            LeagueAwardDataManager.Instance.Reset();
        }
    }
    /// <summary>
    /// Order matters: the league data is fetched only after the result screen closes, and the start
    /// button stays locked until the fetch and any tutorial dialog call are done.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(WaitingForTheScreenClosed());
        yield return StartCoroutine(UpdateTheLeagueInformation());
        
        UserData user = GameStateManager.UserData.Value;
        
        // Only at tutorial2.status 7 is the guidance dialog shown; its OK callback calls
        // MaskScreen and SetPushIcon on the object named "Locker Room Button".
        if (user!=null && user.tutorial2.status == 7)
        {
            DialogManager dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(TextDataManager.Change("C_LEAGUE_GUIDANCE_MESSAGE"), SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok,
                (Dialog _dialog, int _result) => 
                {
                    GameObject target = GameObject.Find("Locker Room Button");
                    ShortTutorialManager shortTutorialManager = ShortTutorialManager.GetInstance();
                    shortTutorialManager.MaskScreen(target, false);
                    shortTutorialManager.SetPushIcon(target, false);
                }, 0);
        }
		// Yielding a plain value waits one frame before isPushButton is cleared and the button
		// starts accepting presses.
		yield return false;
		isPushButton = false;
		
    }

    void Update()
    {
        // Runs every frame so the match-point labels follow changes to UserData.
        UpdateTheCost();
    }


    /// <summary>
    /// Polls once per frame until resultScreenIsOpen is false.
    /// </summary>
    IEnumerator WaitingForTheScreenClosed()
    {
        while(resultScreenIsOpen)
        {
            yield return null;
        }

        yield return true;
    }

    public IEnumerator GetUserLeagueData()
    {		
        // The league id comes first because every following lookup is keyed on it, and
        // JudgeOpponentType needs the counts and neededUserMatchCount read before it.
        leagueID = GetLeagueID();									// 自分のリーグIDを所得する。　　　
        leagueName = GetLeagueName(leagueID);						// 自分がいるリーグの名前
        nextLeagueName = GetNextLeagueName(leagueID);				// 次のリーグの名前
        winCount = GetWinCount(leagueID);							// 勝数
        lostCount = GetLostCount(leagueID);							// 負数
        drawCount = GetDrawCount(leagueID);							// 引分数
        neededUserMatchCount = GetUserMatchCount(leagueID);			// ユーザーマッチとNPCの交互出現回数
        neededGamePoints = GetNeededGamePoints(leagueID);			// 昇格に必要な勝点
        gameCost = GetCost(leagueID);								// 消費コスト
        opponentType = JudgeOpponentType();							// 次戦がユーザーかNPCかを判定する		
        // A win is worth 3 points and a draw 1; for example 4 wins and 2 draws give 14 points.
        gamePoints = (winCount * 3) + (drawCount * 1);				// 現在の勝点
        SetMeter(gamePoints, neededGamePoints);						// メーターを増加
        
        // These are two separate checks rather than if/else because GetOpposingUser can switch
        // opponentType to NpcTeam and pick a random NPC; opposingNPCisSet then keeps the second
        // check from picking another.
        if (opponentType == OpponentType.UserTeam)					// 対戦相手に関する情報を、ユーザーとNPCでわける
        {
            yield return StartCoroutine(GetOpposingUser());			// ユーザー対戦の時
        }

        if (opponentType == OpponentType.NpcTeam && !opposingNPCisSet)	// NPCが指定されていないときだけ通る
        {
            yield return StartCoroutine(GetOpposingNPC(leagueID));	// NPC対戦の時
        }
        
        yield return true;
    }

    /// <summary>
    /// Scales meterBlue to the share of promotion points reached, capped at full width, and shifts
    /// it so its left edge stays put. Example: 14 of 28 points gives rate 0.5, width 128, and x =
    /// -287 - 64 + the parent's x.
    /// </summary>
    void SetMeter(int _gamePoint, int _needGamePoint)
    {
        float meterMaxSpriteSize = 256.0f;	//metterMaxの幅
        float meterSpriteHeight = 28.0f;	//meterMaxの高さ
        float defaultMeterCenterPos = -287;	//Meterが空の状態の時のpositionのx値　　//要望により、多少の修正あり

        float rate = ((float)_gamePoint / (float)_needGamePoint);	//現リーグ勝点/次リーグ昇格点

        if (rate > 1.0f)
        {
            rate = 1.0f;
        }

        float meterWidth = meterMaxSpriteSize * rate;	//Meterの幅

        float xPos = defaultMeterCenterPos - (meterMaxSpriteSize - meterWidth) / 2 + meterBlue.gameObject.transform.parent.transform.position.x; //Meterが、幅に応じ位置をずらす

        meterBlue.SetSize(meterWidth, meterSpriteHeight);
        meterBlue.gameObject.transform.position = new Vector3(xPos, meterBlue.gameObject.transform.position.y, meterBlue.gameObject.transform.position.z);
    }

    /// <summary>
    /// Sends the opponent request and waits until the callback sets either a nonzero opponentLevel
    /// or noUser. With opponents, one is chosen at random; with none, the match falls back to a
    /// random NPC.
    /// </summary>
    IEnumerator GetOpposingUser()
    {
        new Network.MessageGetLeagueMatchOpponents(message =>
        {
            if (!message.IsSuccess)
            {
                return false;
            }
            // Zeroed so that WaitingForUserLoaded waits for this response instead of a level left
            // over from an earlier lookup.
            opponentLevel = 0;
            Network.MessageGetLeagueMatchOpponents modifiedMessage = (Network.MessageGetLeagueMatchOpponents)message;
            int max = modifiedMessage.Opponents.Count;
            int min = 0;

            if (max > 0)        // 昇格後、対戦相手のdataがいないとき、Npcチームと戦わせるようにする。
            {
                // The integer overload of Random.Range excludes max, so the index always falls
                // within the opponent list.
                min = UnityEngine.Random.Range(min, max);														// 対戦相手を、返り値のリストの数からランダムで決める
                opponent = modifiedMessage.Opponents[min];
                DebugTool.Log(opponent);
                DebugTool.Log(opponent.user.club_name);
                opposingUser = opponent.user;
                opposingTeamData = opponent.user_team;
                opponentName = opposingUser.club_name;																// 対戦相手の名前を上書きしてもらえるように

				

				// Same nickname rule as the player's in Awake: the default text when the opponent
				// has none, empty when titles are off.
				if(isLegendOn)
				{
					if (string.IsNullOrEmpty(opposingUser.nickname))
					{
						m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
					}
					else
					{
						m_opponentNickName = opposingUser.nickname;
					}
				}
				else
				{
					m_opponentNickName = string.Empty;	
				}
                opposingTeamEmbremID = opposingUser.emblem_id;
                opponentLevel = opposingUser.level;
            }
            else
            {
                noUser = true;
                DebugTool.LogWarning("There Is No Opposing User In This League!!");
            }
            return true;
        }).Send();

        yield return StartCoroutine(WaitingForUserLoaded());
        // A missing user opponent turns this slot into an NPC match, so the later stats and VIP
        // requests are skipped.
        if (noUser)
        {
            opponentType = OpponentType.NpcTeam;
            noUser = false;
            yield return StartCoroutine(GetRandomNPC(leagueID));
        }
        else
        {
            yield return StartCoroutine(GetOpponentStats());
        }

        yield return true;
    }

    /// <summary>
    /// The loop ends once the callback has stored a nonzero level or set noUser.
    /// </summary>
    IEnumerator WaitingForUserLoaded()
    {
        while (opponentLevel == 0 && !noUser)
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// Requests the chosen opponent's league record and waits for it; the VIP request is sent from
    /// inside the callback.
    /// </summary>
    IEnumerator GetOpponentStats()
    {
        new Network.MessageGetLeagueMatchStatsOfUsers(anotherMessage =>
        {
            if (!anotherMessage.IsSuccess)
            {
                return false;
            }

            Network.MessageGetLeagueMatchStatsOfUsers anotherModifiedMessage = (Network.MessageGetLeagueMatchStatsOfUsers)anotherMessage;
            // Only the first dictionary of States is read, and it is indexed by the player's own
            // leagueID, since the opponent was drawn from the same league.
            Dictionary<int, LeagueMatchState> dic_state = anotherModifiedMessage.States[0];
            LeagueMatchState opponentState = dic_state[leagueID];

            opposingTeamWinCount = opponentState.win_cnt;
            opposingTeamLostCount = opponentState.lose_cnt;
            opposingTeamDrawCount = opponentState.draw_cnt;
            // Set before the VIP request is sent, so WaitingForStatsLoaded does not wait for the
            // VIP reply.
            gotOpposingUserData = true;

            new Network.MessageGetUserVipLevel(GetUserVipLevelCallBack, opposingUser.id.ToString()).Send();

            return true;
        }, opposingUser.id).Send();

        yield return StartCoroutine(WaitingForStatsLoaded());

        yield return true;
    }


    /// <summary>
    /// A level of "0" leaves a label unchanged; any other value is shown with a V prefix. Both
    /// labels are written only here, so they are updated only in user matches.
    /// </summary>
    bool GetUserVipLevelCallBack(Network.Message message)
    {
        Network.MessageGetUserVipLevel vipMessage = message as Network.MessageGetUserVipLevel;

        if(!vipMessage.IsSuccess)
        {
            return false;
        }

        if(GameStateManager.VipInfo.level != "0")
        {
            labelVIPSelf.text = "[b]V" + GameStateManager.VipInfo.level;
        }

        if(vipMessage.data != "0")
        {
            labelVIPOther.text = "[b]V" + vipMessage.data;
        }

        return true;
    }

    IEnumerator WaitingForStatsLoaded()
    {
        while (!gotOpposingUserData)
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// Picks NPCs from the league table in turn. NPC slots fall where the played count is a
    /// multiple of N+1, so played/(N+1) counts earlier NPC matches; with N=2 and 6 played the index
    /// is 2, which wraps to 0 for a two-entry table.
    /// </summary>
    IEnumerator GetOpposingNPC(int leagueID)
    {
        LeagueNpcMatchData[] leagueData = LeagueNpcMatchDataManager.MakeList(leagueID);			// リーグIDで選ばれたリーグのNPCチームを参照するListを所得
        DebugTool.Log("This League has " + leagueData.Length + " NPC Teams.");
        int pastMatchCount = winCount + lostCount + drawCount;
        int opponentCount;
        if (pastMatchCount == 0)
        {
            opponentCount = 0;
        }
        else
        {
            opponentCount = pastMatchCount / (neededUserMatchCount + 1);							// 何回目の試合であるかを割り出す
            if (opponentCount >= leagueData.Length)
            {
                opponentCount = opponentCount % leagueData.Length;
            }
        }

        int opponentID = leagueData[opponentCount].npc_club_id;									// 試合回数に沿ったNpcチームの名前を取得する。
        DebugTool.Log(opponentID);
        npc_formation_id = leagueData[opponentCount].formation_id - 1;
        npcOpponent = NpcClubDataManager.Get(opponentID);
        opponentName = npcOpponent.name;

		if(isLegendOn)
		{
			m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_opponentNickName = string.Empty;
		}
		
        opposingTeamEmbremID = npcOpponent.emblem_id;
        opponentLevel = npcOpponent.level;
        yield return true;
    }

    /// <summary>
    /// Used only as the fallback when no user opponent exists; any entry of the league's NPC table
    /// can come up.
    /// </summary>
    IEnumerator GetRandomNPC(int leagueID)
    {
        DebugTool.LogWarning("Random NPC Team comes.");
        LeagueNpcMatchData[] leagueData = LeagueNpcMatchDataManager.MakeList(leagueID);			// リーグIDで選ばれたリーグのNPCチームを参照するListを所得
        DebugTool.Log("This League has " + leagueData.Length + " NPC Teams.");
        int opponentCount;
        opponentCount = leagueData.Length;
        opponentCount = UnityEngine.Random.Range(0, opponentCount);
        int opponentID = leagueData[opponentCount].npc_club_id;
        DebugTool.Log(opponentID);
        npc_formation_id = leagueData[opponentCount].formation_id - 1;
        npcOpponent = NpcClubDataManager.Get(opponentID);
        opponentName = npcOpponent.name;

		if(isLegendOn){
			m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_opponentNickName = string.Empty;
		}
		
        opposingTeamEmbremID = npcOpponent.emblem_id;
        opponentLevel = npcOpponent.level;
        opposingNPCisSet = true;
        yield return true;
    }


    /// <summary>
    /// Fills every label from the fields set by GetUserLeagueData, so it must run after that
    /// coroutine, as it does here.
    /// </summary>
    public IEnumerator UpdateTheLeagueInformation()
    {
        yield return StartCoroutine(GetUserLeagueData());

        DebugTool.Log("UpdateTheInformation");
        leagueNameLabel.text = leagueName;
        nextLeagueNameLabel.text = nextLeagueName;
        opponentNameLabel.text = opponentName;
		opponentTitleLabel.text = m_opponentNickName;
        playerTeamName.text = userClubName;
		playerTitleLabel.text = m_playerNickName;
        playerClubLevel.text = playerLevel.ToString();
        opponentClubLevel.text = opponentLevel.ToString();

        // neededGamePoints is -1 when no next league exists, and then both renderers show "-".
        if (neededGamePoints >= 0)
        {
            // Rounds the missing points up to whole wins; with 20 needed and 14 held, 6/3 gives 2
            // wins, and with 15 held, 5 leaves a remainder, so 1+1 gives 2 wins.
            if ((neededGamePoints - gamePoints) % 3 == 0)						// ある程度のポイントをあげなくてはいけないのなら、残りの差分を3で割った商がそのまま勝利数になる。
            {																	// 引き分けをしても残りの差分を3で割ったときに商は0になるので問題ない。
                neededWins = (neededGamePoints - gamePoints) / 3;
            }
            else																// 3で割ったときに、余りが出たら切り上げとして+1してllimitを越えられるようにする。
            {																	// 例としては、2戦で勝てて引き分けとかだと、小数で2/3と出力されて、3戦以内では昇格できるようにはなっていない。
                neededWins = ((neededGamePoints - gamePoints) / 3 + 1);			// そのままであると 切り捨てとして表示されてしまうのでそれを防ぐ
            }
        }
        else
        {
            neededWins = -1;
        }

        gamePointsR.UpdateTheNumber(gamePoints);
        if (neededGamePoints < 0)
        {
            neededGamePointsR.SetText("-");
        }
        else
        {
            neededGamePointsR.UpdateTheNumber(neededGamePoints);
        }
        if (neededWins < 0)
        {
            neededWinsR.SetText("-");
        }
        else
        {
            neededWinsR.UpdateTheNumber(neededWins);
        }
        winCountR.UpdateTheNumber(winCount);
        lostCountR.UpdateTheNumber(lostCount);
        drawCountR.UpdateTheNumber(drawCount);
        matchCountR.UpdateTheNumber(winCount + drawCount + lostCount);

        // The cost is shown as a negative amount, such as "- 5".
        neededGameCost.text = "- " + gameCost.ToString();

        // NPC opponents have no record here, so their renderers are left as they were.
        if (opponentType == OpponentType.UserTeam)
        {
            opponentWins.UpdateTheNumber(opposingTeamWinCount);
            opponentLosts.UpdateTheNumber(opposingTeamLostCount);
            opponentDraws.UpdateTheNumber(opposingTeamDrawCount);
            opponentMatchCount.UpdateTheNumber(opposingTeamWinCount + opposingTeamLostCount + opposingTeamDrawCount);
        }

        // The emblem id was set by whichever opponent path ran, user or NPC.
        EmblemData opponentEmblemData = EmblemDataManager.Get(opposingTeamEmbremID);
        
        emblemImageView.renderer.material.mainTexture = opponentEmblemData.LoadIcon();
        
        if (GameStateManager.bTeamExpItem)
        {
            ExpUpObj.SetActive(true);
        }
        else
        {
            ExpUpObj.SetActive(false);
        }
        

        yield return true;
    }

    /// <summary>
    /// Guarded by isPushButton against repeat presses; the flag is released when the cost cannot be
    /// spent or no team is built, and otherwise stays set while the "Blank" scene loads.
    /// </summary>
    public void GoToLockerRoom()
    {
        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
        // When the cost process does not start, nothing is created and the button is unlocked
        // again.
        if (!CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true))
        {
            isPushButton = false;
            return;
        }

        Team team;
        GameObject instantiatedGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
        TheGame theGameScript = instantiatedGame.GetComponent<TheGame>();
        theGameScript.gameCost = gameCost;
        theGameScript.matchType = TheGame.MatchType.OfficialLeague;
        // Home and away alternate by the played count: 0 played gives a home game, 1 an away game.
        theGameScript.isHomeGame = isHomeGame();
        theGameScript.stadiumID = GetStadiumID();
        theGameScript.isYaocho = isYaochoGame();
        // Win, loss, draw and finish rewards are copied from this league's data onto the game
        // object.
        LeagueData leagueData = LeagueDataManager.Get(leagueID);
        theGameScript.award_win_exp = leagueData.award_win_exp;
        theGameScript.award_lose_exp = leagueData.award_lose_exp;
        theGameScript.award_draw_exp = leagueData.award_draw_exp;
        theGameScript.award_win_supporter_cnt = leagueData.award_win_supporter_cnt;
        theGameScript.award_lose_supporter_cnt = leagueData.award_lose_supporter_cnt;
        theGameScript.award_draw_supporter_cnt = leagueData.award_draw_supporter_cnt;
        theGameScript.award_finish_exp = leagueData.award_finish_exp;
        theGameScript.league_id = leagueID;
        theGameScript.leagueName = leagueName;


        // The opposing team comes from opponent for user matches and from npcOpponent plus
        // npc_formation_id for NPC matches, including the fallback case.
        if (opponentType == OpponentType.UserTeam)
        {
            team = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
        }
        else
        {
            team = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
        }

        GameResult.opponentEmblemID = opposingTeamEmbremID;

        // The scene changes only when the created object has a Team component; otherwise the
        // button is unlocked again.
        if (team)
        {
            GameStateManager.LoadLevelAndEffect("Blank");
        }
        else
        {
            isPushButton = false;
        }
    }

    #region 利用する情報取得メソッド
    string GetLeagueName(int id)
    {
        LeagueData leagueData = LeagueDataManager.Get(id);
        return leagueData.name;
    }

    /// <summary>
    /// Returns the name of league _id + 1 while _id is below LeagueDataManager.Count, and an empty
    /// string otherwise.
    /// </summary>
    string GetNextLeagueName(int _id)
    {
        string nextLeague = string.Empty;
        if (_id < LeagueDataManager.Count)
        {
            LeagueData LeagueData_ = LeagueDataManager.Get(_id + 1);
            nextLeague = LeagueData_.name;
        }

        return nextLeague;
    }

    int GetLeagueID()
    {
        UserData userData = GameStateManager.UserData.Value;
        return userData.league_id;
    }

    int GetWinCount(int id)
    {
        // Each count is read from the stored LeagueMatchState indexed by league id.
        LeagueMatchState LeagueMatchState_ = GameStateManager.LeagueMatchState.Value[id];
        DebugTool.Log(LeagueMatchState_);

        return LeagueMatchState_.win_cnt;
    }

    int GetLostCount(int id)
    {
        LeagueMatchState LeagueMatchState_ = GameStateManager.LeagueMatchState.Value[id];
        return LeagueMatchState_.lose_cnt;
    }

    int GetDrawCount(int id)
    {
        LeagueMatchState LeagueMatchState_ = GameStateManager.LeagueMatchState.Value[id];
        return LeagueMatchState_.draw_cnt;
    }

    int GetUserMatchCount(int id)
    {
        LeagueData leagueData = LeagueDataManager.Get(id);
        return leagueData.user_match_cnt;
    }

    /// <summary>
    /// Returns -1 when id is not below LeagueDataManager.Count; UpdateTheLeagueInformation shows
    /// "-" for that.
    /// </summary>
    int GetNeededGamePoints(int id)
    {
        if (id < LeagueDataManager.Count)
        {
            LeagueData leagueData = LeagueDataManager.Get(id);
            return leagueData.promotion_score;
        }
        return -1;
    }

    int GetCost(int id)
    {
        LeagueData leagueData = LeagueDataManager.Get(id);
        return leagueData.match_point_cost;
    }

    /// <summary>
    /// With N = neededUserMatchCount, the first match and every match whose played count is a
    /// multiple of N+1 are against an NPC. For N=2: 0 played gives NPC, 1 and 2 give users, 3 gives
    /// NPC. For N=0 every match is against an NPC.
    /// </summary>
    OpponentType JudgeOpponentType()
    {
        int gameCount = winCount + lostCount + drawCount;
        if (gameCount == 0)
        {
            return OpponentType.NpcTeam;
        }

        if (gameCount % (neededUserMatchCount + 1) == 0)
        {
            return OpponentType.NpcTeam;
        }
        return OpponentType.UserTeam;
    }

    bool isHomeGame()
    {
        if ((winCount + drawCount + lostCount) % 2 == 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// At home the stadium follows the player's level, away it follows the opponent's; the level is
    /// looked up in ClubLevelDataManager to get stadium_id.
    /// </summary>
    int GetStadiumID()
    {
        int level;
        if (isHomeGame())
        {
            UserData userData = GameStateManager.UserData.Value;
            level = userData.level;
        }
        else
        {
            if (opponentType == OpponentType.NpcTeam)
            {
                level = npcOpponent.level;
            }
            else
            {
                level = opponent.user.level;
            }
        }

        ClubLevelData clubLevelData = ClubLevelDataManager.Get(level);
        return clubLevelData.stadium_id;
    }

    /// <summary>
    /// Returns ShortTutorialManager.IsExec(), which GoToLockerRoom passes on as isYaocho.
    /// </summary>
    bool isYaochoGame()
    {
        return ShortTutorialManager.IsExec();
    }

    /// <summary>
    /// Does nothing while the result screen is open or UserData is null; otherwise pads each figure
    /// with zeros to four digits, so 7 becomes "0007" and 1234 stays "1234".
    /// </summary>
    void UpdateTheCost()
    {
        if (!resultScreenIsOpen)
        {
            UserData userData = GameStateManager.UserData.Value;
            if (userData == null)
            {
                return;
            }

            if (maxGameCost.enabled)
            {
                if (userData.max_match_point < 10)
                {
                    maxGameCost.text = "000" + userData.max_match_point.ToString();
                }
                else if (userData.max_match_point < 100)
                {
                    maxGameCost.text = "00" + userData.max_match_point.ToString();
                }
                else if (userData.max_match_point < 1000)
                {
                    maxGameCost.text = "0" + userData.max_match_point.ToString();
                }
                else
                {
                    maxGameCost.text = userData.max_match_point.ToString();
                }
            }

            if (currentGameCost.enabled)
            {
                if (userData.match_point < 10)
                {
                    currentGameCost.text = "000" + userData.match_point.ToString();
                }
                else if (userData.match_point < 100)
                {
                    currentGameCost.text = "00" + userData.match_point.ToString();
                }
                else if (userData.match_point < 1000)
                {
                    currentGameCost.text = "0" + userData.match_point.ToString();
                }
                else
                {
                    currentGameCost.text = userData.match_point.ToString();
                }
            }

            // Match points left after paying the cost; with 12 points and a cost of 5 the result
            // is 7, shown as "0007".
            int gameCost_ = userData.match_point - gameCost;

            // A negative balance shows the cannot-match label and hides the after-cost figures; a
            // zero or positive balance does the opposite.
            if (gameCost_ < 0)
            {
                labelCanNotMatch.gameObject.DeactivateChildren(true);
                labelAfterGameCost.gameObject.DeactivateChildren(false);
                afterGameCost.gameObject.DeactivateChildren(false);
                labelCanNotMatch.gameObject.SetActiveRecursively(true);
                afterGameCost.gameObject.SetActiveRecursively(false);
                labelAfterGameCost.gameObject.SetActiveRecursively(false);
            }
            else
            {
                labelCanNotMatch.gameObject.DeactivateChildren(false);
                labelAfterGameCost.gameObject.DeactivateChildren(true);		// labelを非表示にしたかったらここをfalseにしてください
                afterGameCost.gameObject.DeactivateChildren(true);
                labelCanNotMatch.gameObject.SetActiveRecursively(false);
                afterGameCost.gameObject.SetActiveRecursively(true);
                labelAfterGameCost.gameObject.SetActiveRecursively(true);

                if (afterGameCost.enabled)
                {
                    string gameCostInText = string.Empty;
                    if (gameCost_ < 10)
                    {
                        gameCostInText = "000";
                    }
                    else if (gameCost_ < 100)
                    {
                        gameCostInText = "00";
                    }
                    else if (gameCost_ < 1000)
                    {
                        gameCostInText = "0";
                    }

                    afterGameCost.text = gameCostInText + gameCost_.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Loads the "RepresentationGame" scene through the same level-change call used for matches.
    /// </summary>
    public void GoToRepresentation()
    {
        GameStateManager.LoadLevelAndEffect("RepresentationGame");
    }
    #endregion
}
