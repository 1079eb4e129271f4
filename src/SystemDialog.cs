/*
 * A paged popup dialog whose background, title, symbol, message label, buttons, optional image and
 * info list all depend on an appearance type. Callers set the appearance with SetAppearanceType,
 * then the message with SetMessage and the buttons with SetButtonType; SetAppearanceType chooses
 * the label that SetMessage writes into. A message is split into pages on CODE_NEW_PAGE, and each
 * page may carry one image tag, which is removed from the text and shown in the image view. Ok
 * steps through the pages and finishes with Result.Ok after the last one, Yes and No finish at
 * once, and an optional wait time presses Ok by itself.
 */
using System;
using System.Text;
using UnityEngine;

public class SystemDialog : Dialog
{
	// --------------------
	// enum

	public enum AppearanceType
	{
		SystemNotSet = -1,
		Non = 0,
		Error,
		Warning,
		Confirm,
		Infomation,
		Help,
		Tips,
		Tutorial,
		LoginBonus,
		FootballerLevelUp,
		ClubLevelUp,
		FormationGet,
		LeagueUp,
		Present,
		Kind,
	}

	public enum ButtonType
	{
		SystemNotSet = -1,
		Ok = 0,
		OkRed,
		YesNo,
		Kind,
	}

	public enum Result
	{
		Ok = 0,
		Yes,
		No,
		Kind,
	}

	// --------------------
	// interface

	public LabelButtonWrapper buttonOk = null;
	public LabelButtonWrapper buttonOkRed = null;
	public LabelButtonWrapper buttonYes = null;
	public LabelButtonWrapper buttonNo = null;
	/// <summary>
	/// listBack, listTitle, listSymbol, listMessage and offsetButton are indexed by AppearanceType
	/// value, so each needs exactly Kind entries, or Awake throws.
	/// </summary>
	public GameObject[] listBack = new GameObject[(int)AppearanceType.Kind];
	public GameObject[] listTitle = new GameObject[(int)AppearanceType.Kind];
	public GameObject[] listSymbol = new GameObject[(int)AppearanceType.Kind];
	public Label messageSmall = null;
	public Label messageLarge = null;
	public Label messageLargeWithImage = null;
	public ScrollList listInfo = null;
	public GameObject viewImage = null;
	public Label[] listMessage = new Label[(int)AppearanceType.Kind];
	private AppearanceType appearanceType = AppearanceType.SystemNotSet;
	private ButtonType buttonType = ButtonType.SystemNotSet;
    public AppearanceType checkTypeForEdit;

	// --------------------
	// process

    private GameObject SymbolObject = null;
    public Vector2[] offsetButton = new Vector2[(int)AppearanceType.Kind];
    public GameObject errorSymbol = null;
    public GameObject warningSymbol = null;

    public LevelUpReportListItem prefabLevelUpListItemForFootballer;
    public LevelUpReportListItem prefabLevelUpListItemForLeagueAward;

	public void Awake()
	{
		if (listBack.Length != (int)AppearanceType.Kind) {
			throw new Exception("broken listBack len=" + listBack.Length + "/" + (int)AppearanceType.Kind);
		}
		if (listTitle.Length != (int)AppearanceType.Kind) {
			throw new Exception("broken listTitle len=" + listTitle.Length + "/" + (int)AppearanceType.Kind);
		}
		if (listSymbol.Length != (int)AppearanceType.Kind) {
			throw new Exception("broken listBack len=" + listSymbol.Length + "/" + (int)AppearanceType.Kind);
		}
		if (listMessage.Length != (int)AppearanceType.Kind) {
			throw new Exception("broken listBack len=" + listMessage.Length + "/" + (int)AppearanceType.Kind);
		}
        if (offsetButton.Length != (int)AppearanceType.Kind)
        {
            throw new Exception("broken offsetButton len=" + offsetButton.Length + "/" + (int)AppearanceType.Kind);
        }
	}

	private void Update()
	{
		// A positive waitTime counts down by frame time and then acts as an Ok press. It is zeroed
		// first so it fires once, and with several pages it advances only one page.
		if (waitTime > 0) {
			waitTime -= Time.deltaTime;
			if (waitTime <= 0) {
				waitTime = 0;
				OnButtonClickOk();
			}
		}
	}
	
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(GetType().Name);
		builder.Append("<");
		builder.Append(GetMessage());
		builder.Append(">");
		return builder.ToString();
	}

	public override void Enter()
	{
		string soundName;
		// Error and Warning get the error sound; every other type, SystemNotSet included, gets the
		// default popup sound.
		switch (appearanceType)
		{
		default:
			soundName = "15_popup_tuujyou";
			break;
		case AppearanceType.Error:
		case AppearanceType.Warning:
			soundName = "16_popup_error";
			break;
		}
		Sound.PlaySe(soundName);
	}

	public void OnButtonClickOk()
	{
		// page is incremented before the check, so on the last page, or with no messages, the
		// dialog finishes with Result.Ok. Otherwise the next page is shown and the buttons are
		// recomputed, because the last page may need the caller's button type.
		page++;
		if (messages != null && page < messages.Length) {
			SetMessageProcess(messages[page]);
			UpdateButtonType();
		} else {
			Finish((int)Result.Ok);
		}
	}

	public void OnButtonClickYes()
	{
		Finish((int)Result.Yes);
	}

	public void OnButtonClickNo()
	{
		Finish((int)Result.No);
	}

	// --------------------

	public string GetMessage()
	{
		return listMessage[0].Text;
	}

	public void SetMessage(string message)
	{
		if (message != null) {
            // StringSplitOptions.None keeps empty pages, so "A", marker, marker, "B" gives three
            // pages with an empty middle one. A null message leaves no pages, shows empty text and
            // lets UpdateButtonType use buttonType as set.
            messages = message.Split(new string[] { CODE_NEW_PAGE }, StringSplitOptions.None);
        } else {
			messages = null;
		}
		page = 0;
		SetMessageProcess(messages != null ? messages[page] : string.Empty);
		UpdateButtonType();
	}

	private void SetMessageProcess(string message)
	{
		// The image tag is removed before the text is stored; the image calls switch useMessage,
		// and UpdateMessage then writes pageMessage into it.
		message = SetMessageProcessImage(message);
		pageMessage = message;

		UpdateMessage();
	}

	private void UpdateMessage()
	{
		// All three message labels are cleared before writing, so a label left over from an
		// earlier appearance or image state keeps no stale text. useMessage may be one of them and
		// is refilled right after.
		messageSmall.Text = null;
		messageLarge.Text = null;
		messageLargeWithImage.Text = null;
		if (useMessage != null) {
			useMessage.Text = pageMessage;
		}
	}

	public readonly static string RESOURCE_IMAGE_PATH = string.Empty;
	public readonly static string CODE_NEW_PAGE = "#%$p#";

	/// <summary>
	/// A page may hold one CODE_IMAGE_START/END pair around a Resources texture name, or one
	/// CODE_ITEM_IMAGE_START/END pair around a numeric item id whose icon is shown.
	/// </summary>
	public readonly static string CODE_IMAGE_START = "#%$is#";
	public readonly static string CODE_IMAGE_END = "#%$ie#";
	public readonly static string CODE_ITEM_IMAGE_START = "#%$iis#";
	public readonly static string CODE_ITEM_IMAGE_END = "#%$iie#";

	private Label appearanceMessage = null;
	private Label useMessage = null;
	private string[] messages = null;
	private int page = 0;
	private string pageMessage = string.Empty;
	/// <summary>
	/// -1 means no countdown; only a positive value from SetWaitTime starts the auto-Ok timer in
	/// Update.
	/// </summary>
	private float waitTime = -1;
	private bool pageImageVisible = false;

	private string SetMessageProcessImage(string message)
	{
		string image;

		// The plain image tag is checked first. If it is found, the item tag is not looked for and
		// stays in the text, so a page shows at most one image.
		image = GetTag(ref message, CODE_IMAGE_START, CODE_IMAGE_END);
		if (image != null) {
			SetImage(image);
			return message;
		}

		image = GetTag(ref message, CODE_ITEM_IMAGE_START, CODE_ITEM_IMAGE_END);
		if (image != null) {
			// The id must parse as an int or int.Parse throws. If no item matches, the tag has
			// still been removed and the page falls through to ResetImage, so it shows no image.
			ItemData itemdat = ItemDataManager.Get(int.Parse(image));
			if (itemdat != null) {
				SetImage(itemdat.LoadIcon());
				AssetBundleLoader.UnLoadCurrentAssetBundle();
				return message;
			}
		}
		
		ResetImage();
		return message;
	}

	private string GetTag(ref string message, string start, string end)
	{
		// Only the first start and first end marker count. If both are missing, null is returned;
		// if one is missing or the end comes before the start, it throws. Example:
		// "ab"+start+"pic"+end+"cd" with 6-character markers gives startIndex 2, head 8 and
		// endIndex 11, so the result is "pic"; then 15 characters are removed from index 2,
		// leaving "abcd".
		int startIndex = message.IndexOf(start);
		int endIndex = message.IndexOf(end);
		if (startIndex < 0 && endIndex < 0) {
			return null;
		} else if (startIndex < 0 || endIndex < 0 || startIndex >= endIndex) {
			throw new Exception("wrong TAG start=" + start + " end=" + end + " message=[" + message + "]");
		}

		int head = startIndex + start.Length;
        string result = message.Substring(head, endIndex - head);
		endIndex += end.Length;
		message = message.Remove(startIndex, endIndex - startIndex);
		return result;
	}

	public void ResetImage()
	{
		viewImage.renderer.material.mainTexture = null;
		pageImageVisible = false;
		UpdateViewImage();
	}

	public void SetImage(string name)
	{
        string fullPath = RESOURCE_IMAGE_PATH + name;
        Texture image = Resources.Load(fullPath) as Texture;
		// A missing texture is only logged. The null texture is still applied and pageImageVisible
		// becomes true, so the image view is shown empty.
		if (image == null) {
			DebugTool.LogError("SystemDialog#SetImage not found path=" + fullPath);
		}
		SetImage(image);
	}

	public void SetImage(Texture image)
	{
		viewImage.renderer.material.mainTexture = image;
		pageImageVisible = true;
		UpdateViewImage();
	}

	private void UpdateViewImage()
	{
		GameStateManager.DeactivateChildren(viewImage.gameObject, pageImageVisible);
		viewImage.gameObject.SetActiveRecursively(pageImageVisible);
		// The page text goes to messageLargeWithImage when an image is shown and to the appearance
		// label otherwise. The other of the two is hidden and pageMessage is rewritten into the
		// chosen one.
		useMessage = (pageImageVisible ? messageLargeWithImage : appearanceMessage);
		appearanceMessage.SetVisible(useMessage == appearanceMessage);
		messageLargeWithImage.SetVisible(useMessage == messageLargeWithImage);
		UpdateMessage();
	}

	public void SetAppearanceType(AppearanceType type)
	{
		AppearanceType oldType = appearanceType;
		appearanceType = type;

		// Order matters: appearanceMessage must be set before UpdateViewImage reads it to choose
		// and show the label. useMessage is reset so the new appearance starts on its own label.
		SetAppearancePart<GameObject>(type, listBack);
		SetAppearancePart<GameObject>(type, listTitle);
        SetSymbolPart<GameObject>(type, listSymbol);
        // errorSymbol and warningSymbol are hidden for every type; the visible symbol is the clone
        // made by SetSymbolPart.
        if (errorSymbol != null)
        {
            GameStateManager.DeactivateChildren(errorSymbol, false);
            errorSymbol.SetActiveRecursively(false);
        }
        if (warningSymbol != null)
        {
            GameStateManager.DeactivateChildren(warningSymbol, false);
            warningSymbol.SetActiveRecursively(false);
        }
		appearanceMessage = SetAppearancePart<Label>(type, listMessage);

		useMessage = appearanceMessage;

		UpdateAppearanceButtonOffset(oldType, type);
		UpdateAppearanceListInfo(type);
		UpdateViewImage();
	}

	private T SetAppearancePart<T>(AppearanceType type, T[] list) where T:UnityEngine.Object
	{
		// GameObject entries are toggled directly; other types are taken as Components and toggled
		// through their gameObject. Every entry except the one at index type is deactivated, and
		// null entries are skipped. SystemNotSet matches no index, so nothing is shown and null is
		// returned.
		bool useGameObject = (typeof(T) == typeof(GameObject));
		T choice = null;

		for (int index = 0; index < list.Length; index++) {
			T current = list[index];
			if (index == (int)type) {
				choice = current;
			} else if (current != null) {
				if (useGameObject) {
					GameStateManager.DeactivateChildren(current as GameObject, false);
					(current as GameObject).SetActiveRecursively(false);
				} else {
					GameStateManager.DeactivateChildren((current as Component).gameObject, false);
					(current as Component).gameObject.SetActiveRecursively(false);
				}
			}
		}

		if (choice != null) {
			if (useGameObject) {
				GameStateManager.DeactivateChildren(choice as GameObject, true);
				(choice as GameObject).SetActiveRecursively(true);
			} else {
				GameStateManager.DeactivateChildren((choice as Component).gameObject, true);
				(choice as Component).gameObject.SetActiveRecursively(true);
			}
			return choice;
		}
		else {
			return null;
		}
	}

	private void SetSymbolPart<T>(AppearanceType type, T[] list) where T : UnityEngine.Object
    {
        // Only one symbol clone exists at a time: the previous one is destroyed, then a copy of
        // listSymbol[type] is instantiated and parented to the dialog.
        if (SymbolObject != null)
        {
            Destroy(SymbolObject);
            SymbolObject = null;
        }
		T choice = null;

        for (int index = 0; index < list.Length; index++)
        {
			T current = list[index];
			if (index == (int)type) {
				choice = current;
			}
		}

		if (choice != null)
        {
            SymbolObject = Instantiate(choice) as GameObject;
			SymbolObject.transform.parent = gameObject.transform;
		}
    }
	
	private void UpdateAppearanceButtonOffset(AppearanceType oldType, AppearanceType newType) {
		// Offsets are applied as deltas against the old type. Example: an old offset of (0,10) and
		// a new one of (5,-20) move the buttons, labels, info list and image by (5,-30), the same
		// as undoing the old offset and applying the new one.
		Vector2 oldOffset = (oldType == AppearanceType.SystemNotSet ? Vector2.zero : offsetButton[(int)oldType]);
		Vector2 diffOffset = offsetButton[(int)newType];
		Vector3 diff = new Vector3(diffOffset.x - oldOffset.x, diffOffset.y - oldOffset.y, 0);
		buttonOk.transform.position += diff;
		buttonOkRed.transform.position += diff;
		buttonYes.transform.position += diff;
		buttonNo.transform.position += diff;
		messageSmall.transform.position += diff;
		messageLarge.transform.position += diff;
		messageLargeWithImage.transform.position += diff;
		listInfo.transform.position += diff;
        viewImage.transform.position += diff;
	}
	
	private void UpdateAppearanceListInfo(AppearanceType newType) {
		bool visible;
		// This reads the appearanceType field, which SetAppearanceType has already set. The info
		// list is shown only for FootballerLevelUp and LeagueUp.
		switch (appearanceType)
		{
		default:
			visible = false;
			break;

		case AppearanceType.FootballerLevelUp:
		case AppearanceType.LeagueUp:
			visible = true;
			break;
		}
		
		GameStateManager.DeactivateChildren(listInfo.gameObject, visible);
		listInfo.gameObject.SetActiveRecursively(visible);
	}

	private LabelButtonWrapper GetButton(Result idnt)
	{
		switch (idnt)
		{
		case Result.Ok:
			// Under the Warning appearance the red Ok button is used, so ButtonType.Ok and
			// ButtonType.OkRed both show whichever button this returns.
			if (appearanceType == AppearanceType.Warning) {
				return buttonOkRed;
			}
			return buttonOk;
			
		case Result.Yes:
			return buttonYes;
			
		case Result.No:
			return buttonNo;
			
		default:
			throw new Exception("wrong button idnt=" + idnt);
		}
	}

	public void SetButtonType(ButtonType type)
	{
		buttonType = type;
		UpdateButtonType();
	}

	public void SetWaitTime(float _wait) {
		waitTime = _wait;
	}

	private void UpdateButtonType()
	{
		ButtonType useType = buttonType;
		// Every page but the last forces a single Ok so the user can page forward. Example with
		// three pages: pages 0 and 1 show Ok, and page 2 shows buttonType.
		if (messages != null && page < messages.Length - 1) {
			useType = ButtonType.Ok;
		}
		
		SetButtonTypeProcess(useType);
	}
	
	private void SetButtonTypeProcess(ButtonType type)
	{
		// All four buttons are hidden first, so switching from YesNo to Ok leaves no stray button.
		// SystemNotSet shows none; unknown values are logged and also show none.
		GameStateManager.DeactivateChildren(buttonOkRed.gameObject, false);
		GameStateManager.DeactivateChildren(buttonOk.gameObject, false);
		GameStateManager.DeactivateChildren(buttonYes.gameObject, false);
		GameStateManager.DeactivateChildren(buttonNo.gameObject, false);
		buttonOkRed.gameObject.SetActiveRecursively(false);
		buttonOk.gameObject.SetActiveRecursively(false);
		buttonYes.gameObject.SetActiveRecursively(false);
		buttonNo.gameObject.SetActiveRecursively(false);
		
		switch (type)
		{
		default:
			DebugTool.LogError("wrong button type=" + type);
			break;

		case ButtonType.SystemNotSet:
			break;
			
		case ButtonType.Ok:
		case ButtonType.OkRed:
			GameStateManager.DeactivateChildren(GetButton(Result.Ok).gameObject, true);
			GetButton(Result.Ok).gameObject.SetActiveRecursively(true);
			break;
			
		case ButtonType.YesNo:
			GameStateManager.DeactivateChildren(GetButton(Result.Yes).gameObject, true);
			GameStateManager.DeactivateChildren(GetButton(Result.No).gameObject, true);
			GetButton(Result.Yes).gameObject.SetActiveRecursively(true);
			GetButton(Result.No).gameObject.SetActiveRecursively(true);
			break;
		}
	}

	public void SetButtonLabel(Result idnt, string label)
	{
		LabelButtonWrapper button = GetButton(idnt);
		button.Text = label;
		if (button.Button != null) {
			button.Button.Text = label;
		}
	}
}
