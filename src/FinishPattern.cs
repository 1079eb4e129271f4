using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// One scoring chance. TheGame sets team (the attacking side), playerTeam, opposingTeam and
/// TheGoalKeeper (the defending keeper), then runs the coroutine of the picked pattern, which
/// chooses the players and decides the outcome; the cut scenes only replay it.
///
/// A chance runs up to five duels, each won with probability SuccessRate(attack, defence, base):
///   [0] initiator vs initiatorOpponent, [1] the last passer receiving the first pass,
///   [2] last pass vs lastPasserOpponent, [3] shooter vs shooterOpponent, [4] shot vs keeper.
/// degreesOfSuccess[stage] keeps that probability in percent (0 when the pattern skips the stage).
/// Values are stat + position bonus (GetParameter), scaled down by fatigue, plus the intensity of
/// any skill that fires (its SkillData possibility is the chance to fire). Losing stage 0-2 is
/// Intercepted, stage 3 Cleared (or Fauled in the box for foul-prone patterns, which gives a
/// penalty: result_PK), stage 4 Saved or Missed. A goal is written to GameResult at once.
/// </summary>
public class FinishPattern : MonoBehaviour
{
	public enum Result
	{
		None,
		Goaled,
		Saved,
		Missed,
		Cleared,
		Intercepted,
		Fauled,
	}

	public enum ShotType
	{
		DirectShot,
		Header,
	}

	public const int STAGE_INITIATE = 0;
	public const int STAGE_FIRST_PASS = 1;
	public const int STAGE_LAST_PASS = 2;
	public const int STAGE_SHOOTER = 3;
	public const int STAGE_SHOT = 4;

	// FieldPlayer.parameterIDs values.
	const int KICK = 2, HEAD = 3, SPEED = 4, TOUGH = 5, AGILITY = 6, ASSIST = 7, CONTROL = 8, DEFENSE = 9, STAMINA = 11;
	// Team.Roles values; negative ids name players chosen another way.
	const int NONE = -1, INITIATOR = -2, BEST_ASSIST = -3, BEST_HEADER = -4, DRIBBLER = -5;
	const int LS = 0, RS = 1, CMF = 2, LFW = 4, RFW = 5, CFW = 6, TOP = 7, ST = 8, DMF = 9, LDF = 10, RDF = 11, CB = 12, FC = 14, MP = 17;

	public int ChanceIndex;
	public int FinishPatternID;
	public int whenItHappend;
	public bool reverseFlag;

	public Team team;
	public Team playerTeam;
	public Team opposingTeam;
	public GameObject TheGoalKeeper;

	public GameObject initiator;
	public GameObject initiatorOpponent;
	public GameObject lastPasser;
	public GameObject lastPasserOpponent;
	public GameObject shooter;
	public GameObject shooterOpponent;
	public GameObject shooter_PK;
	public GameObject previousShooter;

	public Player.SkillID initiaterUsedSkill;
	public Player.SkillID initiaterOpponentSkill;
	public Player.SkillID lastPasserUsedSkill;
	public Player.SkillID lastPasserSecondSkill;
	public Player.SkillID lastPasserOponentSkill;
	public Player.SkillID shooterUsedSkill;
	public Player.SkillID shooterSecondSkill;
	public Player.SkillID shooterOpponentSkill;
	public Player.SkillID keeperSkill;

	public Result LevelOfSuccess;
	public Result result_PK;
	public ShotType whichTypeOfShot;
	public int[] degreesOfSuccess = new int[5];

	/// <summary>
	/// How one pattern is played: role (or chooser) and stat per duel. reverse marks the mirror
	/// patterns that share their cut scene with the left/right twin.
	/// </summary>
	class Spec
	{
		public int initRole, initStat, initOppRole, passRole, passOppRole, shooterRole, duelStat, shooterOppRole, oppStat;
		public float shotBase;
		public bool aerial, oneOnOne, foul, reverse;
		public Spec(int initRole, int initStat, int initOppRole, int passRole, int passOppRole,
			int shooterRole, int duelStat, int shooterOppRole, int oppStat, float shotBase,
			bool aerial, bool oneOnOne, bool foul, bool reverse)
		{
			this.initRole = initRole; this.initStat = initStat; this.initOppRole = initOppRole;
			this.passRole = passRole; this.passOppRole = passOppRole; this.shooterRole = shooterRole;
			this.duelStat = duelStat; this.shooterOppRole = shooterOppRole; this.oppStat = oppStat;
			this.shotBase = shotBase; this.aerial = aerial; this.oneOnOne = oneOnOne; this.foul = foul; this.reverse = reverse;
		}
	}

	/// <summary>Indexed by finish pattern id (TheGame's numbering).</summary>
	static readonly Spec[] SPECS = {
		new Spec(LS,  SPEED,   RDF,  INITIATOR,   RS,   CFW,       HEAD,    CB,  HEAD,    0.55f, true,  false, false, false), // 0 left cross
		new Spec(RS,  SPEED,   LDF,  INITIATOR,   LS,   CFW,       HEAD,    CB,  HEAD,    0.55f, true,  false, false, true),  // 1 right cross
		new Spec(LDF, CONTROL, RFW,  INITIATOR,   RS,   TOP,       SPEED,   CB,  SPEED,   0.55f, true,  false, false, false), // 2 left early cross
		new Spec(RDF, CONTROL, LFW,  INITIATOR,   LS,   TOP,       SPEED,   CB,  SPEED,   0.55f, true,  false, false, true),  // 3 right early cross
		new Spec(LDF, SPEED,   RFW,  LS,          RS,   LFW,       AGILITY, RDF, DEFENSE, 0.55f, false, false, true,  false), // 4 left short passes
		new Spec(RDF, SPEED,   LFW,  RS,          LS,   RFW,       AGILITY, LDF, DEFENSE, 0.55f, false, false, true,  true),  // 5 right short passes
		new Spec(DMF, ASSIST,  FC,   INITIATOR,   NONE, TOP,       SPEED,   CB,  SPEED,   0.55f, false, true,  false, false), // 6 counter
		new Spec(CMF, CONTROL, MP,   INITIATOR,   DMF,  TOP,       SPEED,   CB,  SPEED,   0.55f, false, true,  false, false), // 7 through pass
		new Spec(CMF, CONTROL, DMF,  LFW,         RDF,  INITIATOR, AGILITY, CB,  DEFENSE, 0.55f, false, false, false, false), // 8 one-two left
		new Spec(CMF, CONTROL, DMF,  RFW,         LDF,  INITIATOR, AGILITY, CB,  DEFENSE, 0.55f, false, false, false, true),  // 9 one-two right
		new Spec(CMF, ASSIST,  MP,   TOP,         CB,   ST,        AGILITY, DMF, DEFENSE, 0.55f, false, false, false, false), // 10 post play
		new Spec(DRIBBLER, AGILITY, DMF, CMF,     MP,   INITIATOR, AGILITY, CB,  DEFENSE, 0.55f, false, true,  true,  false), // 11 dribble
		new Spec(ST,  CONTROL, MP,   INITIATOR,   DMF,  CMF,       KICK,    DMF, DEFENSE, 0.30f, false, false, false, false), // 12 middle shot
		new Spec(NONE, 0,      NONE, BEST_ASSIST, NONE, BEST_HEADER, HEAD,  CB,  HEAD,    0.50f, true,  false, false, true),  // 13 left corner
		new Spec(NONE, 0,      NONE, BEST_ASSIST, NONE, BEST_HEADER, HEAD,  CB,  HEAD,    0.50f, true,  false, false, false), // 14 right corner
	};

	void Awake()
	{
		// The results are replayed by the cut scenes after several scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator LtoC_Cross() { return Play(0); }
	public IEnumerator RtoC_Cross() { return Play(1); }
	public IEnumerator LtoC_EarlyCross() { return Play(2); }
	public IEnumerator RtoC_EarlyCross() { return Play(3); }
	public IEnumerator LtoL_ShortPass() { return Play(4); }
	public IEnumerator RtoR_ShortPass() { return Play(5); }
	public IEnumerator CtoC_Counter() { return Play(6); }
	public IEnumerator CtoC_Through() { return Play(7); }
	public IEnumerator CtoL_OneTwo() { return Play(8); }
	public IEnumerator CtoR_OneTwo() { return Play(9); }
	public IEnumerator CtoC_PostPlay() { return Play(10); }
	public IEnumerator CtoC_Dribble() { return Play(11); }
	public IEnumerator CtoC_Middle() { return Play(12); }
	public IEnumerator L_CornerKick() { return Play(13); }
	public IEnumerator R_CornerKick() { return Play(14); }

	/// <summary>
	/// Stat of a field player as the match uses it: the stat plus its position bonus (Tactics,
	/// level and experience without), times the fatigue factor. parameterID is a
	/// FieldPlayer.parameterIDs value.
	/// </summary>
	public static int GetParameter(FieldPlayer player, int parameterID)
	{
		if (player == null)
		{
			return 0;
		}
		int value = 0;
		switch ((FieldPlayer.parameterIDs)parameterID)
		{
		case FieldPlayer.parameterIDs.Level: return player.CurrentLevel;
		case FieldPlayer.parameterIDs.Exp: return player.CurrentEXP;
		case FieldPlayer.parameterIDs.ShotPower: value = player.ShotPower + player.ShotBonus; break;
		case FieldPlayer.parameterIDs.Header: value = player.Header + player.HeaderBonus; break;
		case FieldPlayer.parameterIDs.Speed: value = player.Speed + player.SpeedBonus; break;
		case FieldPlayer.parameterIDs.Toughness: value = player.Toughness + player.ToughnessBonus; break;
		case FieldPlayer.parameterIDs.Agility: value = player.Agility + player.AgilityBonus; break;
		case FieldPlayer.parameterIDs.Assist: value = player.Assist + player.AssistBonus; break;
		case FieldPlayer.parameterIDs.Control: value = player.Control + player.ControlBonus; break;
		case FieldPlayer.parameterIDs.Defense: value = player.Defense + player.DefenseBonus; break;
		case FieldPlayer.parameterIDs.Tactics: value = player.Tactics; break;
		case FieldPlayer.parameterIDs.Stamina: value = player.Stamina + player.StaminaBonus; break;
		}
		return Condition(player, value);
	}

	/// <summary>
	/// A keeper stat (pass the property, e.g. keeper.Saving) with the keeper's fatigue applied.
	/// </summary>
	public static int GKParam(GoalKeeper keeper, int value)
	{
		return keeper == null ? 0 : Condition(keeper, value);
	}

	/// <summary>
	/// Fatigue: at full energy a stat counts fully, with no energy left FATIGUE_FLOOR of it.
	/// </summary>
	static int Condition(Player player, int value)
	{
		float max = player.MaxEnergy;
		if (max <= 0f)
		{
			return value;
		}
		float rate = Mathf.Clamp01(player.Energy / max);
		float floor = Const("FP_FATIGUE_FLOOR", 0.7f);
		return (int)(value * (floor + (1f - floor) * rate));
	}

	/// <summary>
	/// Chance that the attacking side wins a duel: base plus the attacker's share of the margin,
	/// (attack - defense) / (attack + defense), kept within FP_MIN_RATE..FP_MAX_RATE.
	/// Example: base 0.55, attack 120, defense 80 gives 0.55 + 0.2 = 0.75.
	/// </summary>
	public static float SuccessRate(int attack, int defense, float baseRate)
	{
		int sum = attack + defense;
		float edge = sum > 0 ? (float)(attack - defense) / sum : 0f;
		return Mathf.Clamp(baseRate + edge, Const("FP_MIN_RATE", 0.05f), Const("FP_MAX_RATE", 0.95f));
	}

	/// <summary>
	/// Tuning value from the match constants when the table has it, else the built-in default.
	/// </summary>
	static float Const(string key, float defaultValue)
	{
		if (ManagerBase<MatchConstantDataManager, MatchConstantData>.ContainsId(key))
		{
			return ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(key).floatValue;
		}
		return defaultValue;
	}

	Team Defenders
	{
		get { return team == playerTeam ? opposingTeam : playerTeam; }
	}

	/// <summary>
	/// Resolves the chance of pattern id. Everything is decided before the first yield.
	/// </summary>
	IEnumerator Play(int id)
	{
		Resolve(id);
		yield return null;
	}

	void Resolve(int id)
	{
		Spec s = SPECS[id];
		FinishPatternID = id;
		reverseFlag = s.reverse;
		ResetOutcome();
		if (team == null || Defenders == null || TheGoalKeeper == null)
		{
			return;
		}
		List<GameObject> attackers = new List<GameObject>();
		List<GameObject> defenders = new List<GameObject>();

		// Players of each duel.
		initiator = s.initRole == DRIBBLER ? PickDribbler() : Pick(team, s.initRole, attackers);
		if (initiator != null && !attackers.Contains(initiator))
		{
			attackers.Add(initiator);
		}
		initiatorOpponent = Pick(Defenders, s.initOppRole, defenders);
		lastPasser = s.passRole == INITIATOR ? initiator : Pick(team, s.passRole, attackers);
		if (initiator == null)
		{
			initiator = lastPasser;
		}
		lastPasserOpponent = Pick(Defenders, s.passOppRole, defenders);
		shooter = s.shooterRole == INITIATOR ? initiator : Pick(team, s.shooterRole, attackers);
		shooterOpponent = Pick(Defenders, s.shooterOppRole, defenders);
		GoalKeeper keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
		if (shooter == null || keeper == null)
		{
			return;
		}

		FieldPlayer init = Fp(initiator), pass = Fp(lastPasser), shot = Fp(shooter);
		whichTypeOfShot = (s.aerial && GetParameter(shot, HEAD) >= GetParameter(shot, KICK)) ? ShotType.Header : ShotType.DirectShot;
		bool header = whichTypeOfShot == ShotType.Header;

		// [0] the move starts
		if (s.initRole != NONE && initiatorOpponent != null)
		{
			FieldPlayer opp = Fp(initiatorOpponent);
			initiaterUsedSkill = TrySkill(init, Player.SkillID.Dribbling, Player.SkillID.AmazingDribble, Player.SkillID.WindyDribble, Player.SkillID.CutInDribble, Player.SkillID.Overlap);
			initiaterOpponentSkill = TrySkill(opp, Player.SkillID.Intercept, Player.SkillID.Chasing, Player.SkillID.BusterChasing);
			if (!Duel(STAGE_INITIATE, GetParameter(init, s.initStat) + Power(init, initiaterUsedSkill),
					GetParameter(opp, DEFENSE) + Power(opp, initiaterOpponentSkill), Const("FP_BASE_INITIATE", 0.7f)))
			{
				Finish(Result.Intercepted, initiatorOpponent, initiator);
				return;
			}
		}
		// [1] the last passer gets the ball
		if (lastPasser != initiator && initiator != null)
		{
			FieldPlayer opp = Fp(lastPasserOpponent);
			if (!Duel(STAGE_FIRST_PASS, GetParameter(pass, CONTROL), GetParameter(opp, DEFENSE), Const("FP_BASE_FIRST_PASS", 0.8f)))
			{
				Finish(Result.Intercepted, lastPasserOpponent, lastPasser);
				return;
			}
		}
		// [2] the last pass
		if (lastPasserOpponent != null)
		{
			FieldPlayer opp = Fp(lastPasserOpponent);
			lastPasserUsedSkill = TrySkill(pass, Player.SkillID.KillerPass, Player.SkillID.PinpointCross, Player.SkillID.GeniusPass, Player.SkillID.ElegantPass);
			lastPasserSecondSkill = TrySkill(pass, Player.SkillID.Regista, Player.SkillID.Fantasista);
			lastPasserOponentSkill = TrySkill(opp, Player.SkillID.Intercept, Player.SkillID.DefenseCovering);
			if (!Duel(STAGE_LAST_PASS, GetParameter(pass, ASSIST) + Power(pass, lastPasserUsedSkill) + Power(pass, lastPasserSecondSkill),
					GetParameter(opp, DEFENSE) + Power(opp, lastPasserOponentSkill), Const("FP_BASE_LAST_PASS", 0.75f)))
			{
				Finish(Result.Intercepted, lastPasserOpponent, lastPasser);
				return;
			}
		}
		// [3] the shooter gets free of his marker
		if (shooterOpponent != null)
		{
			FieldPlayer opp = Fp(shooterOpponent);
			shooterOpponentSkill = TrySkill(opp, Player.SkillID.SuperClear, Player.SkillID.MayaClear, Player.SkillID.DefenseCovering);
			if (!Duel(STAGE_SHOOTER, GetParameter(shot, s.duelStat), GetParameter(opp, s.oppStat) + Power(opp, shooterOpponentSkill),
					Const("FP_BASE_SHOOTER", 0.65f)))
			{
				if (s.foul && Random.value < Const("FP_FOUL_RATE", 0.25f))
				{
					Penalty(keeper);
				}
				else
				{
					Finish(Result.Cleared, shooterOpponent, shooter);
				}
				return;
			}
		}
		// [4] the shot
		if (header)
		{
			shooterUsedSkill = TrySkill(shot, Player.SkillID.SuperHeader, Player.SkillID.MayaHead);
		}
		else
		{
			shooterUsedSkill = TrySkill(shot, Player.SkillID.ControlShot, Player.SkillID.SpinlessShot, Player.SkillID.DirectShot, Player.SkillID.TheLeft);
		}
		shooterSecondSkill = TrySkill(shot, Player.SkillID.Craque, Player.SkillID.TheGifted);
		if (s.oneOnOne)
		{
			keeperSkill = TrySkill(keeper, Player.SkillID.OneOnOne, Player.SkillID.SuperSaving);
		}
		else
		{
			keeperSkill = TrySkill(keeper, header ? Player.SkillID.PunchingSave : Player.SkillID.SuperSaving,
				header ? Player.SkillID.SuperSaving : Player.SkillID.PunchingSave);
		}
		int attack = GetParameter(shot, header ? HEAD : KICK) + Power(shot, shooterUsedSkill) + Power(shot, shooterSecondSkill);
		int save = GKParam(keeper, header ? keeper.Jump : keeper.Saving) + Power(keeper, keeperSkill);
		if (Duel(STAGE_SHOT, attack, save, Const(id == 12 ? "FP_BASE_MIDDLE_SHOT" : "FP_BASE_SHOT", s.shotBase)))
		{
			Finish(Result.Goaled, shooter, null);
		}
		else
		{
			Finish(save >= attack ? Result.Saved : Result.Missed, TheGoalKeeper, shooter);
		}
	}

	/// <summary>
	/// The marker fouled the shooter in the box: the team's best kicker takes a penalty
	/// (shooter_PK) against the keeper, whose StopPK skill may fire.
	/// </summary>
	void Penalty(GoalKeeper keeper)
	{
		previousShooter = shooter;
		shooter_PK = Best(team, KICK, null);
		FieldPlayer kicker = Fp(shooter_PK);
		keeperSkill = TrySkill(keeper, Player.SkillID.StopPK);
		bool goal = Duel(STAGE_SHOT, GetParameter(kicker, KICK), GKParam(keeper, keeper.Saving) + Power(keeper, keeperSkill), Const("FP_BASE_PK", 0.75f));
		result_PK = goal ? Result.Goaled : Result.Saved;
		if (goal)
		{
			Finish(Result.Fauled, shooter_PK, null);
		}
		else
		{
			Finish(Result.Fauled, TheGoalKeeper, shooter_PK);
		}
	}

	void ResetOutcome()
	{
		LevelOfSuccess = Result.None;
		result_PK = Result.None;
		whichTypeOfShot = ShotType.DirectShot;
		degreesOfSuccess = new int[5];
		initiator = initiatorOpponent = lastPasser = lastPasserOpponent = shooter = shooterOpponent = shooter_PK = previousShooter = null;
		initiaterUsedSkill = initiaterOpponentSkill = lastPasserUsedSkill = lastPasserSecondSkill = lastPasserOponentSkill = Player.SkillID.NULL;
		shooterUsedSkill = shooterSecondSkill = shooterOpponentSkill = keeperSkill = Player.SkillID.NULL;
	}

	bool Duel(int stage, int attack, int defense, float baseRate)
	{
		float rate = SuccessRate(attack, defense, baseRate);
		degreesOfSuccess[stage] = (int)(rate * 100f + 0.5f);
		return Random.value < rate;
	}

	/// <summary>
	/// Ends the chance: winner is the player who decided it (the scorer on a goal), loser the one
	/// who lost the last duel. Ratings move by FP_RATING_WIN / FP_RATING_LOSE, a goal gives the
	/// scorer FP_RATING_GOAL and the assist FP_RATING_ASSIST, costs the keeper FP_RATING_LOSE, and
	/// is entered in GameResult. Everyone who took part tires.
	/// </summary>
	void Finish(Result result, GameObject winner, GameObject loser)
	{
		LevelOfSuccess = result;
		bool goal = result == Result.Goaled || (result == Result.Fauled && result_PK == Result.Goaled);
		if (goal)
		{
			Rate(winner, Const("FP_RATING_GOAL", 1.0f));
			if (lastPasser != winner)
			{
				Rate(lastPasser, Const("FP_RATING_ASSIST", 0.5f));
			}
			Rate(TheGoalKeeper, -Const("FP_RATING_LOSE", 0.3f));
			RecordGoal(winner);
		}
		else
		{
			Rate(winner, Const("FP_RATING_WIN", 0.3f));
			Rate(loser, -Const("FP_RATING_LOSE", 0.3f));
		}
		GameObject[] involved = { initiator, initiatorOpponent, lastPasser, lastPasserOpponent, shooter, shooterOpponent, shooter_PK, TheGoalKeeper };
		List<GameObject> tired = new List<GameObject>();
		foreach (GameObject go in involved)
		{
			if (go != null && !tired.Contains(go))
			{
				tired.Add(go);
				Tire(go.GetComponent<Player>());
			}
		}
	}

	static void Rate(GameObject go, float delta)
	{
		if (go == null)
		{
			return;
		}
		Player p = go.GetComponent<Player>();
		if (p != null)
		{
			p.ratingOnThePlay = Mathf.Clamp(p.ratingOnThePlay + delta, 0f, 10f);
		}
	}

	/// <summary>
	/// Each action costs FP_ENERGY_COST * 100 / (100 + stamina) energy (of 100), so stamina slows
	/// the fall of GetParameter over the match.
	/// </summary>
	static void Tire(Player p)
	{
		if (p == null)
		{
			return;
		}
		FieldPlayer fp = p as FieldPlayer;
		GoalKeeper gk = p as GoalKeeper;
		int stamina = fp != null ? fp.Stamina + fp.StaminaBonus : (gk != null ? gk.Stamina : 0);
		float cost = Const("FP_ENERGY_COST", 8f) * 100f / (100f + Mathf.Max(0, stamina));
		p.Energy = Mathf.Max(0f, p.Energy - cost);
	}

	/// <summary>
	/// Adds the goal to the score, the scorer list (name and minute) and the scorer's tally. The
	/// side's reported scorer is whoever has scored most (the earlier one on a tie). A player-team
	/// goal also earns the scorer the match's award_finish_exp.
	/// </summary>
	void RecordGoal(GameObject scorerObject)
	{
		Player scorer = scorerObject.GetComponent<Player>();
		scorer.score++;
		string name = scorerObject.name;
		if (team == playerTeam)
		{
			int n = GameResult.playerTeamScore;
			GameResult.playerTeamScore = n + 1;
			if (n < GameResult.playerTeamsScoreres.Length)
			{
				GameResult.playerTeamsScoreres[n] = name;
				GameResult.playerTeamScoredTime[n] = whenItHappend;
			}
			if (GameResult.user_scorer_footballer_id == 0
				|| Count(GameResult.playerTeamsScoreres, name) > Count(GameResult.playerTeamsScoreres, GameResult.user_scorer_footballer_name))
			{
				GameResult.user_scorer_footballer_id = FootballerId(scorer);
				GameResult.user_scorer_footballer_name = name;
			}
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
			if (game != null)
			{
				scorer.EXPinTheGame += game.award_finish_exp;
			}
		}
		else
		{
			int n = GameResult.opposingTeamScore;
			GameResult.opposingTeamScore = n + 1;
			if (n < GameResult.opposingTeamsScoreres.Length)
			{
				GameResult.opposingTeamsScoreres[n] = name;
				GameResult.opposingTeamScoredTime[n] = whenItHappend;
			}
			if (GameResult.opponent_scorer_footballer_id == 0
				|| Count(GameResult.opposingTeamsScoreres, name) > Count(GameResult.opposingTeamsScoreres, GameResult.opponent_scorer_footballer_name))
			{
				GameResult.opponent_scorer_footballer_id = FootballerId(scorer);
				GameResult.opponent_scorer_footballer_name = name;
			}
		}
	}

	static int Count(string[] names, string name)
	{
		int n = 0;
		foreach (string s in names)
		{
			if (s != null && s == name)
			{
				n++;
			}
		}
		return n;
	}

	/// <summary>Owned footballer id for user teams, else the NPC/master id.</summary>
	static long FootballerId(Player p)
	{
		if (p.NumberInTheClub != 0)
		{
			return p.NumberInTheClub;
		}
		return p.npcID != 0 ? p.npcID : p.id;
	}

	static FieldPlayer Fp(GameObject go)
	{
		return go == null ? null : go.GetComponent<FieldPlayer>();
	}

	/// <summary>
	/// First skill of the list that fires: each is tried with its use ratio in percent.
	/// </summary>
	static Player.SkillID TrySkill(Player p, params Player.SkillID[] skills)
	{
		if (p == null)
		{
			return Player.SkillID.NULL;
		}
		foreach (Player.SkillID skill in skills)
		{
			int ratio = p.GetSkillUseRatioByLogicID(skill);
			if (ratio > 0 && Random.Range(0, 100) < ratio)
			{
				return skill;
			}
		}
		return Player.SkillID.NULL;
	}

	static int Power(Player p, Player.SkillID skill)
	{
		return (p == null || skill == Player.SkillID.NULL) ? 0 : p.GetSkillIntensityByLogicID(skill);
	}

	/// <summary>
	/// A random player of the role who is not yet in this chance; any unused field player when
	/// the role is empty. Chooser ids pick by stat. Returns null for NONE.
	/// </summary>
	GameObject Pick(Team side, int role, List<GameObject> used)
	{
		GameObject go = null;
		if (role == BEST_ASSIST)
		{
			go = Best(side, ASSIST, used);
		}
		else if (role == BEST_HEADER)
		{
			go = Best(side, HEAD, used);
		}
		else if (role >= 0)
		{
			List<GameObject> candidates = new List<GameObject>();
			if (side.roleIndex != null && role < side.roleIndex.Length && side.roleIndex[role] != null)
			{
				foreach (int i in side.roleIndex[role])
				{
					AddCandidate(candidates, side.fieldPlayers[i], used);
				}
			}
			if (candidates.Count == 0)
			{
				foreach (GameObject p in side.fieldPlayers)
				{
					AddCandidate(candidates, p, used);
				}
			}
			if (candidates.Count > 0)
			{
				go = candidates[Random.Range(0, candidates.Count)];
			}
		}
		if (go != null)
		{
			used.Add(go);
		}
		return go;
	}

	static void AddCandidate(List<GameObject> candidates, GameObject p, List<GameObject> used)
	{
		if (p != null && !used.Contains(p) && p.GetComponent<FieldPlayer>() != null)
		{
			candidates.Add(p);
		}
	}

	/// <summary>
	/// The field player with the highest stat, skipping those in used (may be null).
	/// </summary>
	static GameObject Best(Team side, int stat, List<GameObject> used)
	{
		GameObject best = null;
		int bestValue = int.MinValue;
		foreach (GameObject p in side.fieldPlayers)
		{
			if (p == null || (used != null && used.Contains(p)))
			{
				continue;
			}
			int v = GetParameter(p.GetComponent<FieldPlayer>(), stat);
			if (v > bestValue)
			{
				best = p;
				bestValue = v;
			}
		}
		return best;
	}

	/// <summary>
	/// The attacker with the strongest Dribbling skill (the pool TheGame's dribble bonus reads),
	/// else the best Agility.
	/// </summary>
	GameObject PickDribbler()
	{
		GameObject best = null;
		int bestLevel = 0;
		foreach (GameObject p in team.fieldPlayers)
		{
			FieldPlayer fp = Fp(p);
			if (fp == null)
			{
				continue;
			}
			int level = fp.GetSkillLevelByLogicID(Player.SkillID.Dribbling);
			if (level > bestLevel)
			{
				best = p;
				bestLevel = level;
			}
		}
		return best != null ? best : Best(team, AGILITY, null);
	}
}
