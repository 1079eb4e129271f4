/*
 * Start button of the match-preparation screen. On Start it finds TeamManager and TheGame,
 * destroying itself if either is missing. It then labels itself for kickoff or the second half and
 * builds a DeckLimit for the current match type and cup schedule. Update keeps the DeckLimit's
 * checks current every frame without displaying them. StartTheGame plays the click sound, runs the
 * deck-limit checks that apply to the match type and, if they pass, either ends the short
 * tutorial's start step or starts the match.
 */
using UnityEngine;

public class GameStartButton : MonoBehaviour {
	public TheGame game;
	public SystemFontRenderer label;
	public TeamManager teamManager;
	public int deck_cost;
	public int nowCost;
	public int nowMaxRarity;
	public int nowBarcodeNum;
	public int nowLegendNum;
	public int nowNationalityNum;
	public int nowFriendPlayerNum;
	public int max_rarities;
	public int min_barcode;
	public int max_legend;
	public int nationality;
	public int nationality_foreigner;
	public int max_friends;
	public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM;
	public DeckLimit deckLimit;

	void Start() {
		teamManager = (TeamManager)FindObjectOfType(typeof(TeamManager)) as TeamManager;
		if (!teamManager) {
			Destroy (gameObject);
			return;
		}
		game = (TheGame)FindObjectOfType(typeof(TheGame)) as TheGame;
		if (!game) {
				Destroy(gameObject);
				return;
		}

		game.isStarting = false;

		if (game.is2ndHalf) {
				label.text = TextDataManager.Change("C_GAME_LABEL_SECOND");
		} else {
				label.text = TextDataManager.Change("C_GAME_LABEL_START");
		}

		// matchType and cup_schedule_id are assigned before Init, while award_check and match_mode
		// are set only after it.
		deckLimit = new DeckLimit ();
		deckLimit.matchType = game.matchType;
		deckLimit.cup_schedule_id = game.cup_schedule_id;
		deckLimit.Init (teamManager);
		deckLimit.award_check = true;
		deckLimit.match_mode = true;
	}

	public void Update() {
		if (game) {
			deckLimit.Update ();	// 各値のチェックは行うが、表示は行わない
		}
	}

	private void StartTheGame() {

			Sound.PlaySe (LabelButton.DEFAULT_SE_CLICK);

			if (game) {
					// Representation, night representation and legend matches go through the full
					// limit check, and legend matches must also pass SaveLegendFormationId. Every
					// other type only checks the legend-player maximum.
					if ((game.matchType == TheGame.MatchType.RepresentationGame) ||
							(game.matchType == TheGame.MatchType.NightRepresentationGame) ||
							(game.matchType == TheGame.MatchType.LegendMission)) {
							// formation_id is the selected formation index plus one, so selection
							// 2 gives 3.
							deckLimit.formation_id = teamManager.playerTeam.SelectedFormationID + 1;
							
			if (deckLimit.IsLimitCheck () == false) {
				return;
			}

			if (game.matchType == TheGame.MatchType.LegendMission) {
				// レジェンドでのゲーム開始時点で、フォーメーションのチェックを行い、変更されればポップアップを表示するよう変更
				// ここが走るのはレジェンドの時のみ
				DebugTool.Log("<color=cyan>TheGame.MatchType.LegendMission</color>");

				DebugTool.Log("<color=cyan>teamManager.pTeamBackUp.formation_id = </color>" + teamManager.pTeamBackUp.formation_id);
				DebugTool.Log("<color=cyan>teamManager.change_formation_id = </color>" + teamManager.change_formation_id);
				if (deckLimit.SaveLegendFormationId () == false) {
					DebugTool.Log("<color=cyan>!deckLimit.SaveLegendFormationId() </color>");
					return;
				}
			}
		} else {
			if (!deckLimit.IsLegendMaxCheck ()) {
				return;
			}
		}

		GameStart ();
			}
	}
	
	private void GameStart() {
		// During the short tutorial the button only advances the tutorial state, and the match is
		// not started here.
		if (ShortTutorialManager.IsExec ()) {
				ShortTutorialManager.EndTutorialStateEasy (ShortTutorialState.MATCH_PUSH_BUTTON_START);
				return;
		}
		game.StartingGame ();
	}
}
