using UnityEngine;
using System.Collections;
using Network;

/// <summary>
/// Runs the short first-play tutorial kept in the user's tutorial state (UserData.GetShortTutorial):
/// a first league match played from the team screen, three tutorial gacha draws (DF, MF, FW),
/// creating the club, and two closing messages; then the tutorial is complete. Each step points at
/// the button to press (screen mask with a push icon); the scenes report the pressed steps with
/// EndTutorialState, which saves the next state and starts its step. The manager also starts the
/// current step after each scene load. Its mask and push icon serve GuidanceManager too.
/// </summary>
public class ShortTutorialManager : MonoBehaviour
{
	/// <summary>The tutorial gacha being drawn, indexing GachaScene's DF, MF, FW group ids.</summary>
	public enum GachaType
	{
		NONE = -1,
		DF,
		MF,
		FW,
	}

	/// <summary>Name of the cover shown from the tutorial's start until the team screen is ready.</summary>
	public static readonly string COVER_OBJECT_NAME = "ShortTutorialCover";
	private static readonly string PREFAB_COVER = "Tutorial/ShortTutorialCover";
	private static readonly string PREFAB_PUSH_ICON = "Tutorial/PushIcon";
	private static readonly string PREFAB_CREATE_CLUB = "Tutorial/CreateClub";

	/// <summary>The steps in order; after the last one the tutorial is complete.</summary>
	private static readonly ShortTutorialState[] STEPS = {
		ShortTutorialState.START,
		ShortTutorialState.PURPOSE,
		ShortTutorialState.MATCH_PUSH_BUTTON_START,
		ShortTutorialState.MATCH_START,
		ShortTutorialState.MATCH_END,
		ShortTutorialState.TOP_PUSH_ICON_GACHAPON,
		ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM,
		ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF,
		ShortTutorialState.GACHAPON_EFFECT_DF,
		ShortTutorialState.GACHAPON_PLAY_RESULT_DF,
		ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF,
		ShortTutorialState.GACHAPON_EFFECT_MF,
		ShortTutorialState.GACHAPON_PLAY_RESULT_MF,
		ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW,
		ShortTutorialState.GACHAPON_EFFECT_FW,
		ShortTutorialState.GACHAPON_PLAY_RESULT_FW,
		ShortTutorialState.CREATECLUB,
		ShortTutorialState.SUMMARY,
		ShortTutorialState.GUIDE_TOUR,
	};

	private static ShortTutorialManager instance;

	private GameObject pushIcon;
	private bool isMasked;
	private GameObject createClub;
	private bool isDialogOpen;

	public static ShortTutorialManager GetInstance()
	{
		if (instance == null) {
			GameObject go = new GameObject("ShortTutorialManager");
			go.AddComponent<ShortTutorialManager>();
		}
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// The DialogManager drops its screen mask on a scene load, so on the top, league and gacha
	/// screens the step is started again a frame later, once their objects exist. The team screen
	/// starts it itself when it is ready; other screens take no part in the tutorial.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		isMasked = false;
		if (IsExec()) {
			StartCoroutine(StartTutorialNextFrame());
		}
	}

	private IEnumerator StartTutorialNextFrame()
	{
		yield return null;
		if (IsHost(typeof(TopScene)) || IsHost(typeof(LeagueManager)) || IsHost(typeof(GachaScene)) || IsHost(typeof(LoadMotionScene))) {
			StartTutorial();
		}
	}

	private static bool IsHost(System.Type sceneType)
	{
		return FindObjectOfType(sceneType) != null;
	}

	// ---- state --------------------------------------------------------------------------------

	/// <summary>True while the user has not completed the tutorial.</summary>
	public static bool IsExec()
	{
		UserData userData = GameStateManager.UserData.Value;
		return userData != null && !userData.IsCompletedTutorial();
	}

	private static ShortTutorialState CurrentState
	{
		get {
			ShortTutorialState state = GameStateManager.UserData.Value.GetShortTutorial();
			// The error variant of the gacha-icon step is the same step.
			return (state == ShortTutorialState.TOP_PUSH_ICON_GACHAPON_ERROR) ? ShortTutorialState.TOP_PUSH_ICON_GACHAPON : state;
		}
	}

	public static bool IsTutorialStateEasy(ShortTutorialState state)
	{
		return IsExec() && CurrentState == state;
	}

	public static void StartTutorialEasy()
	{
		if (IsExec()) {
			GetInstance().StartTutorial();
		}
	}

	public static void EndTutorialStateEasy(ShortTutorialState state)
	{
		if (IsExec()) {
			GetInstance().EndTutorialState(state);
		}
	}

	/// <summary>The tutorial gacha of the current step; NONE outside the gacha steps.</summary>
	public static GachaType GetGachaTypeForProgressStatus()
	{
		if (!IsExec()) {
			return GachaType.NONE;
		}
		ShortTutorialState state = CurrentState;
		if (state >= ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW && state <= ShortTutorialState.GACHAPON_PLAY_RESULT_FW) {
			return GachaType.FW;
		}
		if (state >= ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF && state <= ShortTutorialState.GACHAPON_PLAY_RESULT_MF) {
			return GachaType.MF;
		}
		if (state >= ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF && state <= ShortTutorialState.GACHAPON_PLAY_RESULT_DF) {
			return GachaType.DF;
		}
		return GachaType.NONE;
	}

	/// <summary>Tutorial draws left: 3 before the DF draw, 2 after it, 1 after MF, 0 after FW.</summary>
	public static int GetGachaRestCountForProgressStatus()
	{
		if (!IsExec()) {
			return 0;
		}
		ShortTutorialState state = CurrentState;
		if (state >= ShortTutorialState.GACHAPON_EFFECT_FW) return 0;
		if (state >= ShortTutorialState.GACHAPON_EFFECT_MF) return 1;
		if (state >= ShortTutorialState.GACHAPON_EFFECT_DF) return 2;
		return 3;
	}

	/// <summary>The cup's preparation screen explains itself the first time it is seen.</summary>
	public static void TutorialProc_FirstPrepareGame_RepresentationGame()
	{
		TutorialManager.ShowHelpOnce(HelpFlag.PrepareGame_RepresentationGame, false);
	}

	// ---- steps ---------------------------------------------------------------------------------

	/// <summary>Starts (again) the step of the current state.</summary>
	public void StartTutorial()
	{
		if (IsExec()) {
			RunStep(CurrentState, false);
		}
	}

	/// <summary>
	/// Closes the step when it is the current one: the next state is saved and its step begins.
	/// A report for another step is ignored.
	/// </summary>
	public void EndTutorialState(ShortTutorialState state)
	{
		if (!IsExec()) {
			return;
		}
		if (state == ShortTutorialState.MATCH_PUSH_BUTTON_START && CurrentState == ShortTutorialState.MATCH_START) {
			// The start button at half time reports the step already past: it starts the second half.
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
			if (game != null && game.is2ndHalf) {
				ResetMask();
				game.StartingGame();
			}
			return;
		}
		if (CurrentState != state) {
			return;
		}
		ResetMask();
		UserData userData = GameStateManager.UserData.Value;
		int index = System.Array.IndexOf(STEPS, state);
		if (index < 0 || index + 1 >= STEPS.Length) {
			userData.SetShortTutorialCompletion();
			StartCoroutine(SaveUser(userData));
			GameStateManager.GotoScene(GameScene.Top, true);
			return;
		}
		ShortTutorialState next = STEPS[index + 1];
		userData.SetShortTutorial(next);
		StartCoroutine(SaveUser(userData, next));
	}

	/// <summary>
	/// NetworkManager takes one request at a time: the save waits for a request that the reporting
	/// scene sends in the same frame, or one already under way, and the next step (completion: null)
	/// begins once the save is answered, so that its own requests do not meet the save.
	/// </summary>
	private IEnumerator SaveUser(UserData userData, ShortTutorialState? next = null)
	{
		do {
			yield return null;
		} while (DialogManager.Instance.IsNetworkAccess);
		new MessageSaveUser(delegate(Message message) {
			if (message.IsSuccess && next.HasValue) {
				RunStep(next.Value, true);
			}
			return message.IsSuccess;
		}, userData).Send();
	}

	/// <summary>entered is true when the state has just been reached, false when it is resumed.</summary>
	private void RunStep(ShortTutorialState state, bool entered)
	{
		ResetMask();
		switch (state) {
		case ShortTutorialState.START:
			// The tutorial begins on the top screen.
			if (IsHost(typeof(TopScene))) {
				ShowCover();
				EndTutorialState(state);
			}
			break;
		case ShortTutorialState.PURPOSE:
			// The first match: from the top screen to the league, into the locker room (the team
			// screen), where the step is closed.
			if (IsHost(typeof(TeamManager))) {
				EndTutorialState(state);
			} else if (IsHost(typeof(LeagueManager))) {
				PointAt(GameObject.Find("Locker Room Button"));
			} else if (IsHost(typeof(TopScene))) {
				GameStateManager.GotoScene(GameScene.League);
			}
			break;
		case ShortTutorialState.MATCH_PUSH_BUTTON_START:
			PointAt(GameObject.Find("Game Start Button"));
			break;
		case ShortTutorialState.MATCH_START:
			// The start button only reports its press; the tutorial match starts here, once. The
			// motion scene leaves the first half's cut scenes to the tutorial (the second half's
			// follow from TheGame), and at half time the start button is pointed at again.
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
			if (game == null) {
				break;
			}
			if (entered) {
				game.StartingGame();
			} else if (!game.is2ndHalf && IsHost(typeof(LoadMotionScene))) {
				StartCoroutine(CutScene.PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID));
			} else if (game.is2ndHalf && IsHost(typeof(TeamManager))) {
				PointAt(GameObject.Find("Game Start Button"));
			}
			break;
		case ShortTutorialState.MATCH_END:
			// The match's result, on the league screen, leads to the top.
			if (IsHost(typeof(TopScene))) {
				EndTutorialState(state);
			} else if (IsHost(typeof(LeagueManager))) {
				GameStateManager.GotoScene(GameScene.Top);
			}
			break;
		case ShortTutorialState.TOP_PUSH_ICON_GACHAPON:
			if (IsHost(typeof(GachaScene))) {
				EndTutorialState(state);
			} else if (IsHost(typeof(TopScene))) {
				PointAtGachaMenu();
			} else if (IsHost(typeof(LeagueManager))) {
				GameStateManager.GotoScene(GameScene.Top);
			}
			break;
		case ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM:
			// The premium banner exists once the gacha screen shows its categories.
			GachaScene gacha = FindObjectOfType(typeof(GachaScene)) as GachaScene;
			if (gacha != null && GameObject.Find("Category00") != null) {
				gacha.SetMask();
			}
			break;
		case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF:
		case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF:
		case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW:
			if (IsHost(typeof(GachaScene))) {
				PointAt(GameObject.Find(GachaScene.getButtonNameForTutorial()));
			}
			break;
		case ShortTutorialState.GACHAPON_EFFECT_DF:
		case ShortTutorialState.GACHAPON_EFFECT_MF:
		case ShortTutorialState.GACHAPON_EFFECT_FW:
			// The draw's effect needs no press; the result follows at once.
			EndTutorialState(state);
			break;
		case ShortTutorialState.CREATECLUB:
			if (createClub == null) {
				GameObject prefab = Resources.Load(PREFAB_CREATE_CLUB) as GameObject;
				if (prefab != null) {
					createClub = Instantiate(prefab) as GameObject;
				} else {
					DebugTool.LogError("ShortTutorialManager: no prefab " + PREFAB_CREATE_CLUB);
				}
			}
			break;
		case ShortTutorialState.SUMMARY:
		case ShortTutorialState.GUIDE_TOUR:
			if (createClub != null) {
				Destroy(createClub);
				createClub = null;
			}
			if (!isDialogOpen) {
				isDialogOpen = true;
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_" + state),
					SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
					isDialogOpen = false;
					EndTutorialState(state);
				});
			}
			break;
		}
	}

	private void ShowCover()
	{
		if (GameObject.Find(COVER_OBJECT_NAME) != null) {
			return;
		}
		GameObject prefab = Resources.Load(PREFAB_COVER) as GameObject;
		GameObject cover = (prefab != null) ? Instantiate(prefab) as GameObject : new GameObject();
		cover.name = COVER_OBJECT_NAME;
		DontDestroyOnLoad(cover);
	}

	/// <summary>Masks the menu bar and points at its gacha entry.</summary>
	private void PointAtGachaMenu()
	{
		GameMenuBar menuBar = FindObjectOfType(typeof(GameMenuBar)) as GameMenuBar;
		if (menuBar == null) {
			return;
		}
		int index = (int)GameScene.Gachapon;
		IUIListObject item = menuBar.menuList.GetItem(index + menuBar.GetAdjustIdx(index));
		MaskScreen(menuBar.gameObject, false);
		if (item != null) {
			SetPushIcon(item.gameObject, false);
		}
	}

	private void PointAt(GameObject target)
	{
		MaskScreen(target, true);
	}

	// ---- mask and push icon -----------------------------------------------------------------

	/// <summary>
	/// Darkens the screen so that only the target can be used (DialogManager's UI limit); with
	/// withPushIcon the push icon points at it too. A null target leaves the screen as it is.
	/// </summary>
	public void MaskScreen(GameObject target, bool withPushIcon)
	{
		if (target == null) {
			return;
		}
		DialogManager dm = DialogManager.Instance;
		if (!isMasked && !dm.IsUiLimit) {
			dm.StartUiLimit(target);
			isMasked = true;
		}
		if (withPushIcon) {
			SetPushIcon(target, false);
		}
	}

	/// <summary>Places the push icon on the target, mirrored when isFlip.</summary>
	public void SetPushIcon(GameObject target, bool isFlip)
	{
		if (target == null) {
			return;
		}
		if (pushIcon == null) {
			GameObject prefab = Resources.Load(PREFAB_PUSH_ICON) as GameObject;
			pushIcon = (prefab != null) ? Instantiate(prefab) as GameObject : new GameObject();
			pushIcon.name = "PushIcon";
		}
		pushIcon.transform.parent = target.transform;
		pushIcon.transform.position = target.transform.position + new Vector3(0f, 0f, -1f);
		pushIcon.transform.localScale = new Vector3(isFlip ? -1f : 1f, 1f, 1f);
		pushIcon.layer = target.layer;
		pushIcon.SetActive(true);
	}

	/// <summary>Takes away this manager's mask and the push icon.</summary>
	public void ResetMask()
	{
		if (isMasked) {
			isMasked = false;
			DialogManager dm = DialogManager.Instance;
			if (dm.IsUiLimit) {
				dm.EndUiLimit();
			}
		}
		if (pushIcon != null) {
			Destroy(pushIcon);
			pushIcon = null;
		}
	}
}
