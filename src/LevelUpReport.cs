/*
 * Shows a list of report entries one dialog at a time, then runs an optional callback and destroys
 * itself. StartReport creates a host GameObject with a LevelUpReport and copies the list and
 * callback into it. If the list holds a ClubLevelUp entry, a full-screen level-up image is shown
 * before the first dialog. CallbackDialogLevelup starts the chain and is also each dialog's close
 * callback, so index carries over between calls until it passes the end of the list.
 * LevelUpReportListItem holds the label and icon slots that the list rows fill.
 */
using UnityEngine;

//----------------------------------------
// レベルアップなどのレポートリスト作成・表示
//----------------------------------------
public class LevelUpReport : MonoBehaviour
{
	public delegate void Callback();

	/// <summary>
	/// Position of the next entry to show. It persists between dialog callbacks, so each close
	/// continues from where the previous call stopped.
	/// </summary>
	private int index;
	private LevelUpReportList list;
	private Callback callback;

	// レポートクラス生成
	public static void StartReport(LevelUpReportList list, Callback callback = null)
	{
		// Reporter作成
		GameObject obj = new GameObject();
		obj.name = "LevelUpReport";
		LevelUpReport reporter = obj.AddComponent<LevelUpReport>();
		reporter.index = 0;
		reporter.list = list;
		reporter.callback = callback;
		
		// With no ClubLevelUp entry the chain starts at once. The jingle plays only when there is
		// at least one entry, so an empty list goes straight to the callback and self-destruction.
		if (list.IsExistLvUpTeam() == false) {
			if (list.Count > 0) {
				Sound.PlayJingle("08_levelup");
			}
			reporter.CallbackDialogLevelup(null, 0);
		}
		else {
			// With a ClubLevelUp entry, the image screen comes first and its start delegate begins
			// the chain after destroying the screen.
			GameStateManager instance = GameStateManager.GetInstance();
			ImageScreenForLevelUp imageForLevelUp = Instantiate(instance.prefabImageScreenLevelUp) as ImageScreenForLevelUp;

			imageForLevelUp.SetReporter(reporter);
			imageForLevelUp.SetStart(delegate(ImageScreenForLevelUp screen){
				Destroy(screen.gameObject);

				// A reporter destroyed in the meantime compares equal to null under Unity's
				// overloaded ==, and then nothing more runs.
				if (reporter != null) {
					Sound.PlayJingle("08_levelup");
					reporter.CallbackDialogLevelup(null, 0);
				}
			});
		}
	}

	// レポート表示を順次表示する
	private void CallbackDialogLevelup(Dialog dialog, int result)
	{
		// The loop only repeats to skip null entries. A non-null entry opens one dialog and
		// returns, and closing that dialog re-enters here. Example: entries [null, A, B] show A
		// (index becomes 2); closing A shows B (index 3); closing B leaves the loop.
		while(true)
		{
			if (index >= list.Count) break;

			LevelUpReportData data = list[index++];
			if (data == null) {
				DebugTool.LogWarning("LevelUpReport skip null");
				continue;
			}

			SystemDialog.AppearanceType type;
			// An unknown type throws before any dialog is created.
			switch(data.type)
			{
				case LevelUpReportData.ReportType.FootballerLevelUp:	type = SystemDialog.AppearanceType.FootballerLevelUp;	break;
				case LevelUpReportData.ReportType.ClubLevelUp:			type = SystemDialog.AppearanceType.ClubLevelUp;			break;
				case LevelUpReportData.ReportType.FormationGet:			type = SystemDialog.AppearanceType.FormationGet;		break;
				case LevelUpReportData.ReportType.LeagueUp:				type = SystemDialog.AppearanceType.LeagueUp;			break;
				default:												throw new System.Exception("wrong report type=" + data.type);
			}
			// Passing this method as the dialog callback is what advances the chain. Its dialog
			// and result arguments are not read.
			SystemDialog systemDialog = (SystemDialog)DialogManager.Instance.CallAppliDialog(data.message, type, SystemDialog.ButtonType.Ok, CallbackDialogLevelup, (float)0);

			ScrollList scrollList = systemDialog.listInfo;

			// ClubLevelUp and FormationGet show only the message. FootballerLevelUp and LeagueUp
			// add one scroll-list row per item param, and a null itemParams adds no rows.
			switch(data.type) {
				case LevelUpReportData.ReportType.ClubLevelUp:
				case LevelUpReportData.ReportType.FormationGet: {
				} break;
				case LevelUpReportData.ReportType.FootballerLevelUp: {
					var prefab = systemDialog.prefabLevelUpListItemForFootballer;
					var itemParams = data.itemParams;
					if (itemParams != null) {
						for (int i = 0; i < itemParams.Count; ++i) {
							LevelUpReportData.ListItemParam param = itemParams[i];
							var item = (LevelUpReportListItem)scrollList.CreateItem(prefab.gameObject);
							item.viewName.Text = param.name;
							item.viewOldLevel.Text = param.oldLevel.ToString();
							item.viewNewLevel.Text = param.newLevel.ToString();
						}
					}
				} break;
				case LevelUpReportData.ReportType.LeagueUp: {
					var prefab = systemDialog.prefabLevelUpListItemForLeagueAward;
					var itemParams = data.itemParams;
					if (itemParams != null) {
						for (int i = 0; i < itemParams.Count; ++i) {
							LevelUpReportData.ListItemParam param = itemParams[i];
							var item = (LevelUpReportListItem)scrollList.CreateItem(prefab.gameObject);
							ItemData itemData = ItemDataManager.Get(param.itemId);
							item.viewIcon.renderer.material.mainTexture = itemData.LoadIcon();
							// Friend-point items use a separate text key. Both formats receive the
							// item name as {0} and the count as {1}.
							if( itemData.category_id == ItemCategoryId.FRIEND_POINT ) {
								item.viewLabel.Text = string.Format( TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_FRIENDPOINT"), itemData.name, param.itemCount);
							}
							else {
								item.viewLabel.Text = string.Format( TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_ITEM"), itemData.name, param.itemCount);
							}
						}
					}
				} break;
				default:
					throw new System.Exception("wrong report type=" + data.type);
			}

			// Returning leaves this component alive until the dialog closes. Only running past the
			// last entry reaches the callback below.
			return ;
		}
		
		// Runs once, after the last entry, before the host object is destroyed.
		if (callback != null) {
			callback();
		}
		
		Destroy(this.gameObject);
	}
}

/// <summary>
/// Row component for the report dialog's scroll list. Footballer rows fill viewName, viewOldLevel
/// and viewNewLevel; league award rows fill viewIcon and viewLabel.
/// </summary>
public class LevelUpReportListItem : UIListItem
{
	public Label viewName;
	public Label viewOldLevel;
	public Label viewLevelSpace;
	public Label viewNewLevel;
	public GameObject viewIcon;
	public Label viewLabel;
}
