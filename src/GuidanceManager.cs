using UnityEngine;

/// <summary>
/// One-off guidance for a feature (barcode, member change, uniform, emblem, bonus points and the
/// first visits of other screens), started by the screens, mostly as a challenge guidance from the
/// tutorial-2 board. Each step shows its explanation (text C_GUIDANCE_MESSAGE_&lt;state&gt;) and/or
/// masks the screen around what to press; the screens report finished steps with
/// EndGuidanceStateEasy, which moves on to the next step or ends the guidance. The mask and push
/// icon are ShortTutorialManager's.
/// </summary>
public class GuidanceManager : MonoBehaviour
{
	public delegate void CallbackFinish();

	private static GuidanceManager sInstance;
	private static GuidanceState state = GuidanceState.NONE;

	private CallbackFinish callbackFinish;
	private GameObject target;

	/// <summary>The manager, made on first use.</summary>
	public static GuidanceManager instance
	{
		get { return GetInstance(); }
	}

	public static GuidanceManager GetInstance()
	{
		if (sInstance == null) {
			GameObject go = new GameObject("GuidanceManager");
			go.AddComponent<GuidanceManager>();
		}
		return sInstance;
	}

	void Awake()
	{
		if (sInstance != null && sInstance != this) {
			Destroy(gameObject);
			return;
		}
		sInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (sInstance == this) {
			sInstance = null;
		}
	}

	public static bool IsExec()
	{
		return state != GuidanceState.NONE;
	}

	public static bool IsGuidanceStateEasy(GuidanceState _state)
	{
		return state == _state;
	}

	/// <summary>Shows the current step's mask again (after the screen took it away).</summary>
	public static void StartGuidanceStateEasy()
	{
		if (!IsExec()) {
			return;
		}
		GuidanceManager manager = GetInstance();
		if (IsFirstDialog(state)) {
			PointAt(manager.target);
		} else {
			manager.RunStep(state, true);
		}
	}

	/// <summary>
	/// Starts a step. A first-dialog step starts a guidance; any other step only continues the one
	/// whose next step it is. isExist false means what the guidance is about is missing (no bench member, no
	/// points to allocate): its "nothing" message is shown and the guidance ends. target is what to
	/// press, when the screen knows it.
	/// </summary>
	public static void StartGuidanceStateEasy(GuidanceState _state, bool isExist = true, GameObject target = null)
	{
		if (!IsFirstDialog(_state) && !(IsExec() && NextState(state) == _state)) {
			return;
		}
		GuidanceManager manager = GetInstance();
		if (IsFirstDialog(_state)) {
			manager.callbackFinish = null;
		}
		manager.target = target;
		state = _state;
		manager.RunStep(_state, isExist);
	}

	/// <summary>As StartGuidanceStateEasy; callback runs when the guidance ends.</summary>
	public static void StartGuidanceStateWithCallbackFinishEasy(GuidanceState _state, CallbackFinish callback)
	{
		StartGuidanceStateEasy(_state, true, null);
		if (IsExec()) {
			GetInstance().callbackFinish = callback;
		}
	}

	/// <summary>The screen finished the step; a report for another step is ignored.</summary>
	public static void EndGuidanceStateEasy(GuidanceState _state)
	{
		if (!IsExec()) {
			return;
		}
		// The two footballer effects of the barcode guidance are one step, ended by either name.
		bool isEffect = IsBarcodeEffect(_state) && IsBarcodeEffect(state);
		if (state != _state && !isEffect) {
			return;
		}
		GetInstance().Next(_state);
	}

	public static void ResetMaskIfExec()
	{
		if (IsExec()) {
			ShortTutorialManager.GetInstance().ResetMask();
		}
	}

	public static void MaskScreenIfExec(string objectName, bool withPushIcon)
	{
		if (IsExec()) {
			ShortTutorialManager.GetInstance().MaskScreen(GameObject.Find(objectName), withPushIcon);
		}
	}

	/// <summary>Member change guidance: the bench player is to be dragged onto the field player.</summary>
	public void StartMemberChange(GameObject subPlayer, GameObject fieldPlayer)
	{
		ShortTutorialManager manager = ShortTutorialManager.GetInstance();
		manager.ResetMask();
		manager.MaskScreen(subPlayer, false);
		manager.SetPushIcon(fieldPlayer, false);
	}

	/// <summary>
	/// Called on each scene change: the mask of the guidance of the screen being left goes. When no
	/// new challenge guidance follows (isEnd), a guidance still running is abandoned.
	/// </summary>
	public void FinalizeChallengeGuidance(bool isEnd)
	{
		ShortTutorialManager.GetInstance().ResetMask();
		if (isEnd) {
			state = GuidanceState.NONE;
			callbackFinish = null;
			target = null;
		}
	}

	private static bool IsFirstDialog(GuidanceState _state)
	{
		return _state.ToString().EndsWith("_FIRST_DIALOG");
	}

	private static bool IsBarcodeEffect(GuidanceState _state)
	{
		return _state == GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT || _state == GuidanceState.BARCODE_EXIST_FOOTBALLER_EFFECT;
	}

	/// <summary>The step after _state, NONE when the guidance ends with it.</summary>
	private static GuidanceState NextState(GuidanceState _state)
	{
		switch (_state) {
		case GuidanceState.BARCODE_FIRST_DIALOG:			return GuidanceState.BARCODE_PUSH_BUTTON_READ;
		// Which effect follows is only known when it ends, so the step waits as the "new" one.
		case GuidanceState.BARCODE_PUSH_BUTTON_READ:		return GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT;
		// A locally made footballer still needs its name; a known barcode is done.
		case GuidanceState.BARCODE_EXIST_FOOTBALLER_EFFECT:	return GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT;
		case GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT:	return GuidanceState.BARCODE_FINISH;
		case GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT:	return GuidanceState.BARCODE_FINISH;
		case GuidanceState.MEMBER_CHANGE_FIRST_DIALOG:		return GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN;
		case GuidanceState.UNIFORM_FIRST_DIALOG:			return GuidanceState.UNIFORM_CONFIRM;
		case GuidanceState.EMBLEM_FIRST_DIALOG:				return GuidanceState.EMBLEM_CONFIRM;
		default:											return GuidanceState.NONE;
		}
	}

	private void Next(GuidanceState ended)
	{
		ShortTutorialManager.GetInstance().ResetMask();
		state = NextState(ended);
		target = null;
		if (state == GuidanceState.NONE) {
			CallbackFinish callback = callbackFinish;
			callbackFinish = null;
			if (callback != null) {
				callback();
			}
			return;
		}
		RunStep(state, true);
	}

	private void RunStep(GuidanceState _state, bool isExist)
	{
		ShortTutorialManager.GetInstance().ResetMask();
		switch (_state) {
		case GuidanceState.BARCODE_PUSH_BUTTON_READ:
			PointAt(GameObject.Find("ConfirmButton"));
			break;
		case GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT:
			PointAt(GameObject.Find("NameField"));
			break;
		case GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN:
			ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
			PointAt((returnButton != null) ? returnButton.gameObject : null);
			break;
		case GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT:
		case GuidanceState.BARCODE_EXIST_FOOTBALLER_EFFECT:
		case GuidanceState.BARCODE_FINISH:
			// The screen plays these or asks itself, and reports the end.
			break;
		default:
			ShowMessage(_state, isExist);
			break;
		}
	}

	/// <summary>
	/// The explanation of a step. A step the screen ends itself then waits, pointing at its target
	/// when given; any other ends with the message, as does a missing subject ("nothing" message).
	/// </summary>
	private void ShowMessage(GuidanceState _state, bool isExist)
	{
		GuidanceState messageState = _state;
		if (!isExist) {
			if (_state == GuidanceState.MEMBER_CHANGE_FIRST_DIALOG) {
				messageState = GuidanceState.MEMBER_CHANGE_NOTHING_BENCH_MEMBER;
			} else if (_state == GuidanceState.BONUS_POINT_FIRST_DIALOG) {
				messageState = GuidanceState.BONUS_POINT_NOTHING_POINT;
			}
		}
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_GUIDANCE_MESSAGE_" + messageState),
			SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
			if (state != _state) {
				return;
			}
			if (!isExist || !WaitsForScreen(_state)) {
				Next(_state);
			} else {
				PointAt(target);
			}
		});
	}

	/// <summary>First-dialog steps that the screen ends itself, after the player's action.</summary>
	private static bool WaitsForScreen(GuidanceState _state)
	{
		return _state == GuidanceState.MEMBER_CHANGE_FIRST_DIALOG
			|| _state == GuidanceState.BONUS_POINT_FIRST_DIALOG
			|| _state == GuidanceState.UNIFORM_FIRST_DIALOG
			|| _state == GuidanceState.EMBLEM_FIRST_DIALOG;
	}

	private static void PointAt(GameObject _target)
	{
		ShortTutorialManager.GetInstance().MaskScreen(_target, true);
	}
}
