using Network;

/// <summary>
/// First-visit explanations of the screens: each is shown once per user (its HelpFlag is then set
/// and saved), or again whenever the screen's help button asks for it.
/// </summary>
public static class TutorialManager
{
	/// <summary>The team screen's explanation; force shows it even when already seen.</summary>
	public static void TutorialProc_FirstTeam(bool force)
	{
		ShowHelpOnce(HelpFlag.Team, force);
	}

	public static void ShowHelpOnce(HelpFlag flag, bool force)
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null || (!force && userData.IsHelp(flag))) {
			return;
		}
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_HELP_MESSAGE_" + flag.ToString().ToUpper()),
			SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, null);
		if (!userData.IsHelp(flag)) {
			userData.SetHelp(flag, true);
			new MessageSaveUser(null, userData).Send();
		}
	}
}
